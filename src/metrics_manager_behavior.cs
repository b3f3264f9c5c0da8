/*
 * Keeps one persistent GameObject whose application focus and quit callbacks start and end
 * analytics sessions. metrics.start_session calls activate, and the static field stops a second
 * object from being created.
 */
using UnityEngine;

public class metrics_manager_behavior : MonoBehaviour {

	private static metrics_manager_behavior _metrics_manager = null;
	
	// Use this for initialization
	public static void activate()
	{	
		if (!_metrics_manager) {
			GameObject o = new GameObject();
			o.AddComponent<metrics_manager_behavior>();
			o.name = "Metrics Manager";
		    Object.DontDestroyOnLoad(o); // keep this object active across level loads
			_metrics_manager = o.GetComponent<metrics_manager_behavior>();
		}
	}
	
	void OnApplicationQuit()
	{
		metrics.end_session();
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus) {
			metrics.start_session();
		}else{
			metrics.end_session();
		}
	}
}
