/*
 * Shows or hides the health and shield consumable buttons with a scale tween and displays how many
 * of each the player owns, disabling any button whose count is below one.
 */
using UnityEngine;

public class consumable_button_panel_behavior : MonoBehaviour {
	public button_behavior health_button;
	public button_behavior shield_button;
	
	public UILabel health_quantity;
	public UILabel shield_quantity;
	
	private TweenScale tween;
	
	public bool tweening { 
		get {
			// The tween is fetched in the showing setter, so this getter relies on Start having
			// run first.
			return tween.tweenFactor < 1;
		}
	}
	
	public bool showing {
		set {
			if(!tween)
				tween = GetComponent<TweenScale>();
			tween.Play(value);
		}
	}
	
	void Start () {
		showing = false;
		update_quantities();
	}
	
	public void update_quantities() {
		int q = globals.store_item[store_item_type_enum.consumable_health].level;
		health_quantity.text = q.ToString();
		health_button.disabled = q < 1;
		
		q = globals.store_item[store_item_type_enum.consumable_shield].level;
		shield_quantity.text = q.ToString();
		shield_button.disabled = q < 1;
	}
}
