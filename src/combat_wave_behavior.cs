/*
 * Sends a wave from far_position to a chosen node, scrubbing its attack animation and shaking the
 * camera as it goes, then hands control back to the water elementor. far_position and
 * water_elementor must be set before activate, and hits land when the model raises its harmful
 * flag.
 */
using UnityEngine;

public class combat_wave_behavior : MonoBehaviour
{
	public combat_hazard_model_behavior model;
	public combat_node_behavior middle_node;
	public float speed = 2.0f;
	public int damage = 1;
	public float max_shake = 0.25f;
	public AnimationCurve shake_curve;
	public bool active
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			gameObject.SetActiveRecursively(value);
		}
	}
	
	internal Transform far_position;
	internal water_elementor_behavior water_elementor;
	Vector3 _starting_pos;
	Vector3 _target_pos;
	float _progress;
	int _target_node;
	
	public void activate(combat_node_behavior n)
	{
		// A wave already in flight ignores new targets.
		if(active) return;
		transform.position = far_position.position;
		_starting_pos = far_position.position;
		_target_pos = new Vector3(
			n.transform.position.x,
			transform.position.y,
			n.transform.position.z
			);
		_target_node = n.number;
		_progress = 0.0f;
		active = true;
		model.play_animation("attack");
	}

	void knock_down_max()
	{
		globals.combat_maingame.max.get_hurt(damage);
		if(globals.combat_maingame.max.state != max_combat_state_enum.dying)
			globals.combat_maingame.knock_back_max();
		globals.combat_maingame.max.sfx_jukebox.play_from_set("SFX_Unit_Max_Hit_By_Elemental");
	}

	void hit()
	{
		combat_max_behavior m = globals.combat_maingame.max;
		// Max is also hit on the middle node, not just on the target node.
		if(m.current_node == _target_node || m.current_node == middle_node.number)
		{
			m.get_hurt(damage);
			if(m.state != max_combat_state_enum.dying)
				m.model.play_animation("standup");
			m.sfx_jukebox.play_from_set("SFX_Unit_Max_Hit_By_Elemental");
		}
	}
	
	void Update()
	{
		// speed is the duration in seconds: at 2.0, progress reaches 1 after 2 s.
		_progress += Time.deltaTime / speed;
		if(_progress < 1.0f)
		{
			transform.position = Vector3.Lerp(_starting_pos, _target_pos, _progress);
			model.animation["attack"].normalizedTime = _progress;
			globals.mission_camera.shake = 1.0f;
			globals.mission_camera.shake_magnitude = shake_curve.Evaluate(_progress) * max_shake;
		}
		else
		{
			active = false;
			water_elementor.appear_at_left_node();
		}
		
		if(model.harmful)
		{
			hit();
			// Cleared so that one harmful flag deals damage only once.
			model.harmful = false;
		}
	}
}
