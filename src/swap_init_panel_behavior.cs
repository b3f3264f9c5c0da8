/*
 * Shows parts one index at a time, then swaps them all for a completion object whose scale and
 * alpha tweens replay.
 */
using UnityEngine;

public class swap_init_panel_behavior : MonoBehaviour {
	public GameObject[] M_part;
	public GameObject M_complete;
	public void hide_M_parts() 
	{
		foreach(GameObject part in M_part){
			part.SetActiveRecursively(false);
		}
	}
	public void show_M_part(int n)
	{
		this.gameObject.active = true;
		// Out-of-range indices like -1 show nothing, but the panel is still activated.
		if(n > -1 && n < M_part.Length){
			M_part[n].SetActiveRecursively(true);
		}
	}
	public void show_M_label()
	{
		hide_M_parts();
		
		M_complete.SetActiveRecursively(true);
		// Reset first so each call replays the tween from its start.
		M_complete.GetComponent<TweenScale>().Reset();
		M_complete.GetComponent<TweenScale>().Play(true);
		
		M_complete.GetComponent<TweenAlpha>().Reset();
		M_complete.GetComponent<TweenAlpha>().Play(true);
	}
	public void hide()
	{
		this.gameObject.SetActiveRecursively(false);
	}
}
