/*
 * Keeps one persistent object that receives age-verification messages from the terms binding and
 * manages its session. initialize creates and registers the object once but starts a session on
 * every call, and the session closes on focus loss or quit and starts again on focus gain. Only
 * the pending-dialog message acts, by showing the terms UI; the others just log when debug is set.
 */
using UnityEngine;

public class zalrizo_tos_handler : MonoBehaviour {
	
	private static zalrizo_tos_handler _handler;
	
	public static bool debug = false;
	
	
	public static void initialize() {
		if( !_handler ) {
			GameObject handler_object = new GameObject();
			handler_object.AddComponent<zalrizo_tos_handler>();
			// Callbacks are addressed by object name and method name, so the name is set before
			// registration and the three handler methods must keep these names.
			handler_object.name = "Zalrizo TOS Handler";
			DontDestroyOnLoad(handler_object);
			_handler = handler_object.GetComponent<zalrizo_tos_handler>();
			
			ZalrizoTermsBinding.registerForTermsNotification(ZalrizoTermsBinding.AgeVerificationCallbackIdentifier.CriteriaMet, handler_object.name, "OnAgeVerificationCriteriaMet");
			ZalrizoTermsBinding.registerForTermsNotification(ZalrizoTermsBinding.AgeVerificationCallbackIdentifier.CriteriaNotMet, handler_object.name, "OnAgeVerificationCriteriaNotMet");
			ZalrizoTermsBinding.registerForTermsNotification(ZalrizoTermsBinding.AgeVerificationCallbackIdentifier.PendingDialogDisplay, handler_object.name, "OnAgeVerificationPendingDialogDisplay");
		}
		_handler.start_session();
	}
	
	public void start_session() {
		ZalrizoTermsBinding.initialiseTermsSession(false, false, ZalrizoTermsBinding.ComplianceLevel.Default);
	}
	
	void end_session() {
		ZalrizoTermsBinding.closeTermsSession();
	}
	
	void OnAgeVerificationCriteriaMet(string message) {
		if(debug) {
			Debug.Log("ZalrizoTOS: OnAgeVerificationCriteriaMet message received");
		}
	}
	
	void OnAgeVerificationCriteriaNotMet(string message) {
		if(debug) {
			Debug.Log("ZalrizoTOS: OnAgeVerificationCriteriaNotMet message received");
		}
	}
	
	void OnAgeVerificationPendingDialogDisplay(string message) {
		if(debug) {
			Debug.Log("ZalrizoTOS: OnAgeVerificationPendingDialogDisplay message received");
		}
		ZalrizoTermsBinding.showTermsUI();
	}
	
	void OnApplicationQuit() {
		end_session();
	}
	
	void OnApplicationFocus(bool focusStatus) {
		if(focusStatus) {
			start_session();
		} else {
			end_session();
		}
	}
}
