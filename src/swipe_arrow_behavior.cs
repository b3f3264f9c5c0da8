/*
 * Shows or hides a swipe-hint arrow. Each time it is shown, its sprite's TweenPosition restarts,
 * and that tween is looked up on first use.
 */
using UnityEngine;

public class swipe_arrow_behavior : MonoBehaviour
{
	public UISprite sprite;
	
	private TweenPosition _tween;
	
	public bool active
	{
		set
		{
			if (!_tween)
			{
				_tween = sprite.GetComponent<TweenPosition>();
			}

			gameObject.SetActiveRecursively(value);
			
			if (value)
			{
				_tween.Reset();
			}
		}
	}
}
