/*
 * Animated model whose harmful flag is set by an integer, any positive value meaning true.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/combat_hazard_model_behavior")]
public class combat_hazard_model_behavior : animated_model_behavior {
	
	internal bool harmful;
	
	private void set_harmful(int b) { harmful = b > 0; }
}
