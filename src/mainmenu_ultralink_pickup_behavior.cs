/*
 * Treats the ultralink model being shown and then hidden as the pickup, then initializes the panel
 * once and disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(ultralink_behavior))]
public class mainmenu_ultralink_pickup_behavior : MonoBehaviour
{
	public ultralink_panel_behavior panel;
	
	private ultralink_behavior _ultralink;
	private bool _ready;
	
	void Start()
	{
		_ultralink = GetComponent<ultralink_behavior>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!_ultralink || !panel)
		{
			return;
		}
		
		if (_ultralink.model.active)
		{
			_ready = true;
		}
		else
		{
			if (_ready)
			{
				panel.init();
				enabled = false;
			}
		}
	}
}
