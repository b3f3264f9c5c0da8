/*
 * Draws a row of pip sprites that fill from the left as progress is set. The pips are built and
 * emptied when the meter is switched on.
 */
using UnityEngine;
using System.Collections.Generic;

public class hack_meter_behavior : MonoBehaviour {
	public UISprite pip_prefab;
	public string empty_pip_name;
	public string full_pip_name;
	public Transform pip_holder;
	List<UISprite> _pip;
	public float pip_spacing = 16;
	public bool active { 
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value);
			// Pips are rebuilt and emptied only when going from hidden to shown, so setting active
			// to true twice keeps the filled pips.
			if (value && !_active) { reset_pips();	} 
			_active = value;
		}
	}
	bool _active;
	
	int _max_progress = 10;
	/// <summary>
	/// Fills each pip whose index is below value, so 3.5 fills four pips. Values above
	/// _max_progress are clamped.
	/// </summary>
	public float progress { set { 
													if (value > _max_progress) { value = _max_progress; }
												  for (int i = 0; i < value; i++) {
														_pip[i].spriteName = full_pip_name;
													}
												} }
	
	void reset_pips() {
		if (_pip == null) { _pip = new List<UISprite>(); }
		float x;
		while (_pip.Count < _max_progress) {
			UISprite new_pip = Instantiate(pip_prefab) as UISprite;
			new_pip.transform.parent = pip_holder;
			new_pip.MakePixelPerfect();
			x = _pip.Count * pip_spacing;
			new_pip.transform.localPosition = new Vector3(x, 0, 0);
			_pip.Add(new_pip);
		}
		
		for (int i = 0; i < _pip.Count; i++) {
			if (i < _max_progress) { 
				_pip[i].spriteName = empty_pip_name; 
			} else {
				_pip[i].gameObject.SetActiveRecursively(false);
			}
		}
		
		// Centres the row: 10 pips at spacing 16 shift the holder to x -80.
		x = _max_progress * pip_spacing * -.5f;
		pip_holder.localPosition = new Vector3(x, pip_holder.localPosition.y, pip_holder.localPosition.z);
	}
}
