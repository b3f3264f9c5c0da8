/*
 * Sizes and lights one prize meter pip. The foreground is kept 10 units narrower than the
 * background, so width 66 gives 56.
 */
using UnityEngine;

public class prize_pip_behavior : MonoBehaviour {
	public Transform bg;
	public Transform fg;
	
	public bool lit { set { fg.gameObject.active = value; } }
	public float width { set { 
							bg.localScale = new Vector3(value, bg.localScale.y, 1); 
							fg.localScale = new Vector3(value - 10, fg.localScale.y, 1);
							} }
}
