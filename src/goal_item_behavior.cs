/*
 * Restarts a goal row's scale tween from the beginning so it pops in again on every call.
 */
using UnityEngine;

public class goal_item_behavior : MonoBehaviour {
	public UISprite check_sprite;
	public UILabel description_label;
	public UILabel progress_label;
	public UILabel reward_label;
	
	private TweenScale _tween = null;
	
	public void play_tween() {
		if(!_tween)
			_tween = GetComponent<TweenScale>();
		_tween.Reset();
		_tween.Play(true);
	}
}
