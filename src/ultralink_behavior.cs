/*
 * Collectible ultralink identified by number. When hit, it records the collection in globals,
 * hides its model and button, and plays an effect. It then shows a toast or plays a sound, flags
 * the new collection and reports both ultralink achievements. Until collected, a visible model
 * drifts by speed, and the object deactivates when its timeout runs out.
 */
using UnityEngine;

public class ultralink_behavior : MonoBehaviour
{
	public GameObject model;
	public button_behavior button;
	public ParticleSystem collect_vfx;
	
	public int number;
	public Vector3 speed = Vector3.zero;
	public bool start_inactive = true;
	
	/// <summary>
	/// Seconds a visible, uncollected ultralink lasts before the object deactivates. It counts down
	/// only while the model is active.
	/// </summary>
	private float _timeout_time = 600;
	
	// Use this for initialization
	void Awake ()
	{
		// Numbers at or beyond TOTAL_ULTRALINKS fall outside the tracked range, so the object is
		// destroyed.
		if (number >= globals.TOTAL_ULTRALINKS)
		{
			Debug.Log("ultralink has higher number than TOTAL_ULTRALINKS. Destroying. " + NGUITools.GetHierarchy(gameObject));
			Destroy(gameObject);
			return;
		}
		
		if (start_inactive)
		{
			gameObject.SetActiveRecursively(false);
		}	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// An already-collected ultralink stays hidden while a mission is running.
		if (globals.ultralink_collected(number) && globals.current_mission != null)
		{
			model.SetActiveRecursively(false);
			button.active = false;
			return;
		}
		
		if (button.hit)
		{
			globals.set_ultralink_collected(number);
			model.SetActiveRecursively(false);
			button.active = false;
			collect_vfx.Play();
			
			if (globals.mission_UI)
			{
				globals.mission_UI.ultralink_toast.show(number);
			}
			else
			{
				globals.sound_master.play("SFX_Ultralink_Storage_Bonus_Achieved");
			}
				
			globals.new_ultralink_collected = true;
			
			gamecenter_handler.report_achievement(achievement_enum.first_ultralink, 1.0f);
			// Progress is the collected fraction; for example, 3 collected out of 10 reports 0.3.
			gamecenter_handler.report_achievement(achievement_enum.all_ultralinks, (float)globals.total_ultralinks_collected() / globals.TOTAL_ULTRALINKS);
		}
		else if (model.active)
		{
			transform.localPosition += speed * Time.deltaTime;
			
			_timeout_time -= Time.deltaTime;
			if (_timeout_time < 0)
			{				
				gameObject.SetActiveRecursively(false);
			}
		}
	}
}
