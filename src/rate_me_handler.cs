using UnityEngine;

public class rate_me_handler {
	
	public rate_me_handler()
	{
	}

	// entry point for this class, must call initialize
	public static void initialize(int launches, int days)
	{
		// days is converted to hours, so 3 days becomes 72.
		EtceteraAndroid.askForReview(launches, days*24,24, 
			Localization.instance.Get("rate_me title"),
			Localization.instance.Get("rate_me body"),
			globals.platform == platform_enum.android_amazon);
	}
	
}
