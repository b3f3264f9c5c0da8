/*
 * Passes an integer to the linked fence as block indicator visibility, positive meaning visible;
 * it does nothing when no fence is linked.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/laser_fence_model_behavior")]
public class laser_fence_model_behavior : MonoBehaviour {
	
	public laser_fence_behavior fence;
	
	private void set_block_indicators(int b) {
		if(fence)
			fence.block_indicators_visible = b > 0;
	}
}
