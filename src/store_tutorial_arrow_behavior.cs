/*
 * Store tutorial arrow that, once its linked button is pressed, advances the store panel's
 * tutorial and hides itself. store_panel is hidden in the inspector, so code must set it; without
 * it a press does nothing.
 */
using UnityEngine;

public class store_tutorial_arrow_behavior : MonoBehaviour
{
	public button_behavior button;
	public string dialogue;
	public bool block_item_buttons;
	[HideInInspector]
	public main_store_panel_behavior store_panel;
	
	public bool active
	{
		set
		{
			gameObject.SetActiveRecursively(value);
		}
	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (button.pressed && store_panel)
		{
			store_panel.advance_tutorial();
			active = false;
		}
	}
}
