/*
 * Holds yes and no buttons; setting active shows or hides everything beneath.
 */
using UnityEngine;

public class quit_panel_behavior : MonoBehaviour 
{
	public button_behavior yes_button;
	public button_behavior no_button;
	
	public bool active
	{
		set
		{
			gameObject.SetActiveRecursively( value );
		}
	}
}
