/*
 * Animated hazard model that plays sounds on itself or on a danger node, and fires projectiles
 * from gunpoint toward endpoint through the rush game. It uses its own projectile prefab when one
 * is set, and the game's default bullet prefab otherwise.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/hazard_model_behavior")]
public class hazard_model_behavior : animated_model_behavior {
	public Transform gunpoint;
	public Transform endpoint;
	public rush_bullet_behavior projectile_prefab;
	[HideInInspector] public GameObject danger_node;
	
	private void play_sfx_on_danger_node(string sfx_set){
		// The sound plays only when both the sound master and a danger node exist; otherwise the
		// call does nothing.
		if(globals.sound_master && danger_node)
			globals.sound_master.play(sfx_set, danger_node);
	}
	private void play_sfx_from_set(string s) { play_sfx_on_self_once(s);}
	
	private void reset_last_sfx_set(){
		// Clearing the inherited last set lets the same set play again.
		_last_sfx_set = string.Empty;
	}

	public void shoot(){// fires a projectile
		// No shot is fired once the rush player has reached the defeat state.
		if(globals.rush_maingame.max.state == max_rush_state_enum.defeat)
			return;

		if(gunpoint && endpoint){
			if(projectile_prefab)
				globals.rush_maingame.new_bullet(projectile_prefab,gunpoint,endpoint);
			else
				globals.rush_maingame.new_bullet(globals.rush_maingame.bullet_prefab, gunpoint, endpoint);
		}else{
			// Gunpoint is checked first, so when both transforms are missing the warning names
			// only the gunpoint.
			if(!gunpoint)
				Debug.LogWarning("shoot called with no gunpoint");
			else
				Debug.LogWarning("shoot called with no endpoint");
		}
	}	
}
