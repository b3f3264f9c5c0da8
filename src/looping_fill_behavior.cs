using UnityEngine;

// makes a component that repeatedly fills a filled sprite and wraps back to empty
[RequireComponent(typeof(UIFilledSprite))]
public class looping_fill_behavior : MonoBehaviour {

	private UIFilledSprite _sprite;
	
	// The fill amount added per second
	public float speed=1;

	void Start () {
		
	
	}
	
	void Update () {
		
		if(!_sprite) {
			_sprite = GetComponent<UIFilledSprite>();		
		}
		_sprite.fillAmount += Time.deltaTime*speed;
		
		// wraps a full bar back to empty so the fill starts over.
		_sprite.fillAmount %= 1;
		
	}
}
