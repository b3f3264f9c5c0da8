/*
 * Reports a direction from four held buttons, or none when the pad is inactive; if several are
 * held, the first in the order up, down, left, right wins.
 */
using UnityEngine;

public class crosspad_behavior : MonoBehaviour {
	public button_behavior up_button;
	public button_behavior down_button;
	public button_behavior left_button;
	public button_behavior right_button;
	
	public swipe_direction_enum direction {
		get {
			if(!gameObject.active)
				return swipe_direction_enum.none;
			
			if(up_button.pressed)
				return swipe_direction_enum.up;
			if(down_button.pressed)
				return swipe_direction_enum.down;
			if(left_button.pressed)
				return swipe_direction_enum.left;
			if(right_button.pressed)
				return swipe_direction_enum.right;
			return swipe_direction_enum.none;
		}
	}
}
