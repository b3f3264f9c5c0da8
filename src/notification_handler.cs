/*
 * Schedules and cancels Android local notifications through the plugin, converting delays to
 * seconds. For example, 1.5 hours becomes 5400 seconds.
 */
using UnityEngine;

class notification_handler {

	public notification_handler()
	{
		
	}
	
	public static void create_notification(float hours, string title, string body)
	{
		EtceteraAndroid.scheduleNotification((long)(hours * 60 * 60),title,body,body,string.Empty);
	}
	
	public static void create_notification_by_date(System.DateTime d, string title, string body)
	{
		//	schedule notification for a certain day
		System.TimeSpan t1 = d - System.DateTime.Today;
		// Counts whole days from today's midnight, so a date two days ahead at any hour gives
		// 172800 seconds.
		long s = (long)t1.Days * 24 * 60 * 60; // this gives me seconds from now
		EtceteraAndroid.scheduleNotification(s,title,body,body,string.Empty);
	}
	
	
	public static void clear()
	{
		EtceteraAndroid.cancelAllNotifications();
	}
}
