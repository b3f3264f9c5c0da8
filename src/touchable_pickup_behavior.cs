using UnityEngine;

/// <summary>
/// A consumable pickup in the combat arena, collected by a tap: it joins the combat's touchables
/// when it appears, warns before it expires, and leaves the list when collected or expired, so a
/// combat with one can still end.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class touchable_pickup_behavior : MonoBehaviour {
	public pickup_type_enum type = pickup_type_enum.health;
	public int quantity = 1;
	public float lifetime = 6f;
	public float warning_time = 2f;
	public ParticleSystem get_vfx;
	
	[HideInInspector] public touchable_pickup_state_enum state = touchable_pickup_state_enum.none;
	private float _timer = 0f;
	
	void Start() {
		if (globals.combat_maingame) {
			globals.combat_maingame.touchables.Add(this);
		}
		state = touchable_pickup_state_enum.registered;
	}
	
	void Update() {
		if (state == touchable_pickup_state_enum.expired || state == touchable_pickup_state_enum.none) { return; }
		_timer += Time.deltaTime;
		if (_timer >= lifetime) {
			state = touchable_pickup_state_enum.expired;
			leave();
		} else if (_timer >= lifetime - warning_time && state == touchable_pickup_state_enum.registered) {
			state = touchable_pickup_state_enum.warning;
		}
	}
	
	private void OnClick() {
		if (state != touchable_pickup_state_enum.registered && state != touchable_pickup_state_enum.warning) { return; }
		store_item_type_enum item = (type == pickup_type_enum.shield) ? store_item_type_enum.consumable_shield : store_item_type_enum.consumable_health;
		globals.store_item[item].level += quantity;
		globals.save_store_items();
		if (get_vfx) { get_vfx.Play(); }
		globals.mission_UI.start_flying_consumable(type, globals.mission_camera.camera.WorldToScreenPoint(transform.position));
		globals.mission_UI.consumable_button_panel.update_quantities();
		state = touchable_pickup_state_enum.expired;
		leave();
	}
	
	private void leave() {
		if (globals.combat_maingame) {
			globals.combat_maingame.touchables.Remove(this);
		}
		Destroy(gameObject);
	}
}
