/*
 * Keeps a cement mixer's parent enemy at full health and, when squirt_cement runs, stuns the water
 * elementor if it stands on the adjacent node.
 */
using UnityEngine;

public class cement_mixer_behavior : MonoBehaviour
{
	public enemy_behavior water_elementor;
	public combat_node_behavior adjacent_node;
	public tutorial_element_behavior cement_tutorial;
	
	enemy_behavior _parent;
	bool _cement_hint_shown;
	
	void squirt_cement()
	{
		if(water_elementor.node == adjacent_node.number)
		{
			water_elementor.current_action = water_elementor.stunned_action;
			globals.sound_master.play("SFX_Unit_Water_Elementor_Truck_Freeze");
			globals.sound_master.play("Speech_FX_Max_Dialogue_Boss_Special_Go_Hit");
		}
		else if(!_cement_hint_shown)
		{
			cement_tutorial.enabled = true;
			_cement_hint_shown = true;
		}
	}

	void Update()
	{
		if(!_parent) _parent = transform.parent.GetComponent<enemy_behavior>();
		if(_parent.state != enemy_state_enum.dying && _parent.state != enemy_state_enum.dead)
		{
			// Refilled every frame until dying or dead, so damage never carries over to the next
			// frame.
			_parent.hp = 100;
		}
	}
}
