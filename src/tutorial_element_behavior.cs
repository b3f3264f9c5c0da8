/*
 * Drives one tutorial prompt attached to a game object. A delay runs first, counting only while no
 * comic or dialogue is on screen. The element then hands its dialogue, if any, to the shared
 * dialogue panel. Next it takes the shared tutorial arrow, sets the arrow's localized text and
 * positions it every frame. Each frame it checks the completion condition for its type, such as a
 * button press, reaching a pickup's node or a hack starting; on completion it hides the arrow and
 * disables itself. For pulse and turborang steps it holds the matching turbo gauge at full until
 * then.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Tutorial Element")]
public class tutorial_element_behavior : MonoBehaviour
{
	public tutorial_element_type_enum type;
	public Vector3 offset;
	public string text;
	public float delay;
	public dialogue_entry_class[] dialogue;
	private bool _dialogue_done;

	private button_behavior _button;
	private pickup_behavior _pickup;
	private hack_point_behavior _hack_point;
	
	private float _current_delay;
	
	private tutorial_arrow_behavior _arrow;
		
	/// <summary>
	/// Ends the step: it hides and releases the shared arrow, clears the delay and disables the
	/// component so Update stops. _dialogue_done is not cleared, so a re-enabled element skips its
	/// dialogue.
	/// </summary>
	private void reset()
	{
		if (_arrow)
		{
			_arrow.active = false;
			_arrow = null;
		}
		_current_delay = 0;
		enabled = false;
	}
	
	void Update()
	{
		// Without a mission UI there is nowhere to show the arrow, so the element switches itself
		// off.
		if (!globals.mission_UI)
		{
			enabled = false;
			return;
		}
		
		// Time accrues only while no comic or dialogue is shown. For example, a delay of 2 takes 2
		// seconds of unobstructed play, however long a dialogue stays open.
		if (_current_delay < delay)
		{	
			if (!globals.mission_UI.comic_book_active && !globals.mission_UI.dialogue_panel.showing)
			{
				_current_delay += Time.deltaTime;
			}
			return;
		}
		
		// Dialogue is handed over only once. A dialogue_only element is finished at that point;
		// the other types return and wait below until the panel closes before the arrow appears.
		if (dialogue != null && dialogue.Length > 0 && !_dialogue_done)
		{
			globals.mission_UI.dialogue_panel.dialogue = dialogue;
			_dialogue_done = true; // just once
			if (type == tutorial_element_type_enum.dialogue_only)
			{
				enabled = false;
			}
			return;			
		}

		if (globals.mission_UI.dialogue_panel.showing)
		{
			return;
		}

		if (!_arrow && type != tutorial_element_type_enum.dialogue_only)
		{
			_arrow = globals.mission_UI.tutorial_arrow;
			// Non-empty text is treated as a localization key with the "tutorial " prefix.
			if (text == string.Empty)
			{
				_arrow.label.text = string.Empty;
			}
			else
			{
				_arrow.label.text = Localization.instance.Get("tutorial " + text);
			}
			_arrow.activate();
		}
		
		if (_arrow)
		{
			// For ui_button the arrow sits at the element's position plus offset, and for pulse it
			// points at the turbo pulse button. Every other type projects the world position
			// through the mission camera into UI camera space.
			if (type == tutorial_element_type_enum.ui_button)
			{
				_arrow.transform.position = transform.position + offset;
			}
			else if (type == tutorial_element_type_enum.pulse)
			{
				_arrow.transform.position = globals.mission_UI.turbo_button_panel.turbo_pulse_button.transform.position + offset;
			}
			else
			{
				// Going through Vector2 drops the screen depth, so ScreenToWorldPoint receives z
				// of 0.
				Vector2 v = globals.mission_camera.camera.WorldToScreenPoint(transform.position + offset);
				_arrow.transform.position = globals.mission_UI.ui_camera.ScreenToWorldPoint(v);
			}
			// Recomputed every frame because the arrow may have moved across the screen centre.
			_arrow.set_label_pivot();
		}
		
		switch(type)
		{
		case tutorial_element_type_enum.button:
			// The button is found once, trying the enemy, ultralink, hack point and bullet buttons
			// before a plain button_behavior on the same object.
			if (!_button)
			{
				if (GetComponent<enemy_behavior>())
				{
					_button = GetComponent<enemy_behavior>().button;
				}	
				else if (GetComponent<ultralink_behavior>())
				{
					_button = GetComponent<ultralink_behavior>().button;
				}
				else if (GetComponent<hack_point_behavior>())
				{
					_button = GetComponent<hack_point_behavior>().button;
				}
				else if (GetComponent<bullet_behavior>())
				{
					_button = GetComponent<bullet_behavior>().button;
				}
				else if (GetComponent<button_behavior>())
				{
					_button = GetComponent<button_behavior>();
				}
				else
				{
					Debug.LogWarning("tutorial element has no button at:" + globals.full_path(transform));
				}
			}
			
			// The step is done once the button is missing, inactive or pressed.
			if (!_button || !_button.active || _button.pressed)
			{
				reset();
			}
			break;
		
		case tutorial_element_type_enum.ui_button:
			if (!_button)
			{
				if (GetComponent<button_behavior>())
				{
					_button = GetComponent<button_behavior>();
				}
				else
				{
					Debug.LogWarning("tutorial element has no button at:" + globals.full_path(transform));
				}
			}
			
			if (!_button || _button.pressed || !_button.active)
			{
				reset();
			}
			break;	
		
		case tutorial_element_type_enum.pickup:
			if (!_pickup)
			{
				_pickup = GetComponent<pickup_behavior>();
				// When the pickup is first found, the target node's reticule button is reset
				// before its pressed state is checked below.
				globals.combat_maingame.node[_pickup.node].reticule.button.reset();
			}
			
			// The step is done when that node's reticule is pressed or max already stands on the
			// pickup's node.
			if (globals.combat_maingame.node[_pickup.node].reticule.button.pressed
				|| globals.combat_maingame.max.current_node == _pickup.node)
			{
				_pickup = null;
				reset();
			}
			break;
		
		case tutorial_element_type_enum.hack:
			if (!_hack_point)
			{
				_hack_point = GetComponent<hack_point_behavior>();
			}
			
			// The step is done once solo_steel's current hack point is this element's hack point.
			if (globals.combat_maingame.solo_steel.hack_point == _hack_point)
			{
				_hack_point = null;
				reset();
			}
			break;

		case tutorial_element_type_enum.pulse:
			if (!_button)
			{
				_button = globals.mission_UI.turbo_button_panel.turbo_pulse_button;
			}
			
			// The step is done if the pulse button is missing, pressed or inactive, or if
			// solo_steel is active. Otherwise the pulse gauge is set to 1.0 every frame.
			if (!_button || _button.pressed || !_button.active)
			{
				reset();
			}
			else if (globals.combat_maingame.solo_steel.active)
			{
				reset();
			}
			else
			{
				globals.turbo_fill[(int)turbo_move_enum.pulse] = 1.0f;
			}
			break;
		
		case tutorial_element_type_enum.turborang:
			// The step is done when max is throwing the turborang, or when solo_steel or the
			// turborang is active. Otherwise the turborang gauge is set to 1.0 every frame.
			if (globals.combat_maingame.max.state == max_combat_state_enum.throwing_turborang)
			{
				reset();
			}
			else if (globals.combat_maingame.solo_steel.active || globals.combat_maingame.turborang.active)
			{
				reset();
			}
			else
			{
				globals.turbo_fill[(int)turbo_move_enum.turborang] = 1.0f;
			}
			break;
		}
	}
}
