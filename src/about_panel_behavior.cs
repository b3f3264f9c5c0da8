/*
 * Opens the terms-of-service, privacy-policy or EULA link when its button reports a click,
 * checking each button once per frame, and reports which link was tapped to metrics.
 */
using UnityEngine;

public class about_panel_behavior : MonoBehaviour {
	public button_behavior tos_button;
	public button_behavior privacy_button;
	public button_behavior eula_button;
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	private void open_url(string url) {
		// A null or empty URL is only logged, so Application.OpenURL is not called with nothing to
		// open.
		if(url == string.Empty || url == null) {
			Debug.Log("url empty");
			return;
		}
		
		Application.OpenURL(url);
	}
	
	private void Update () {
		if(tos_button.clicked) {
			open_url(ZalrizoTermsBinding.urlForTOS());
			metrics.report_link_clicked("tos");
		}
		
		if(privacy_button.clicked) {
			open_url(ZalrizoTermsBinding.urlForPrivacyPolicy());
			metrics.report_link_clicked("privacy");
		}
		
		if(eula_button.clicked) {
			open_url(ZalrizoTermsBinding.urlForEULA());
			metrics.report_link_clicked("eula");
		}
	}
}
