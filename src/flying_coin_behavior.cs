/*
 * Flies a coin sprite from a given world point to the tween's fixed destination, tinting it gold
 * or white and setting its draw depth.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class flying_coin_behavior : MonoBehaviour {
	public UISprite sprite;
	public Color gold_color;
	
	private TweenPosition _tween = null;
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	public bool tweening {
		get {
			return _tween && _tween.tweenFactor < 1;
		}
	}
	
	public void play(Vector2 from, bool gold, int depth) {
		if(!_tween)
			_tween = GetComponent<TweenPosition>();
		
		transform.position = from;
		// Assigning the world position and then reading localPosition turns the start point into
		// the tween's local space.
		_tween.from = transform.localPosition;
		
		sprite.depth = depth;
		
		_tween.Reset();
		active = true;
		_tween.Play(true);
		sprite.color = gold ? gold_color : Color.white;
	}
}
