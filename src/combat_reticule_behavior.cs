/*
 * A tappable marker for a combat node; its mode setter switches the marker between hidden, enemy,
 * blocked and other looks.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Combat/combat_reticule_behavior")]
public class combat_reticule_behavior : MonoBehaviour {
	
	public UISprite normal_sprite;
	public UISprite blocked_sprite;
	public button_behavior button;

	[HideInInspector] public combat_node_behavior node;
	combat_reticule_mode_enum _mode;
	
	public combat_reticule_mode_enum mode
	{
		set
		{
			// An inactive object is always refreshed, even when the mode is unchanged.
			if(gameObject.active && _mode == value){ return; }
			
			if(value == combat_reticule_mode_enum.inactive)
			{
				gameObject.SetActiveRecursively(false);
			} else {
				// Showing the reticule also clears the node's start_disabled flag.
				node.start_disabled = false;
				gameObject.active = true;
				
				if(value == combat_reticule_mode_enum.blocked)
				{
					normal_sprite.gameObject.active = false;
					blocked_sprite.gameObject.active = true;
					button.active = false;					
					// A blocked reticule sits at the enemy position with its button off. Others
					// sit on the node, and enemy mode hides the normal sprite but keeps the
					// button.
					transform.position = node.enemy_pos.transform.position;
				} else {
					
					normal_sprite.gameObject.active = (value != combat_reticule_mode_enum.enemy);
					
					blocked_sprite.gameObject.active = false;
					button.active = true;					
					transform.position = node.transform.position;
				}
			}
			_mode = value;
		}
	}
	
	public bool hit
	{
		get
		{
			if(_mode == combat_reticule_mode_enum.blocked){ return false; }
			return button.hit;
		}
	}
}
