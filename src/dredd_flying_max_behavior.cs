/*
 * After the balcony boss dies, teleports Max to the pit bottom. Once he is in strength mode, it
 * moves the camera, plays this object's animation and disables itself.
 */
using UnityEngine;
    
public class dredd_flying_max_behavior : MonoBehaviour
{
	public enemy_behavior balcony_dredd;
	public Transform camera_pos;
	public Transform pit_bottom_pos;

	bool _moved_max;

	void Update()
	{
		if(balcony_dredd.state == enemy_state_enum.dead)
		{
			if(!_moved_max)
			{
				globals.combat_maingame.max.transform.position = pit_bottom_pos.position;
				globals.combat_maingame.max.strength_model.animation.Stop();
				_moved_max = true;
			}
			else if(globals.combat_maingame.max.mode == max_combat_mode_enum.strength)
			{
				globals.mission_camera.start_changing_focus(camera_pos, 1.0f);
				animation.Play();
				enabled = false;
			}
		}
	}
}
