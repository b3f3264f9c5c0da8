/*
 * A button_behavior variant that shows a cooldown through a filled sprite's fill amount and blocks
 * input by turning off its BoxCollider, tinting the fill with disabled_color.
 */
using UnityEngine;

[AddComponentMenu("Button/Cooldown Button")]
public class cooldown_button_behavior : button_behavior {
	public Color enabled_color = Color.white;
	public Color disabled_color = Color.gray;
	
	internal UIFilledSprite fill_sprite = null;
	
	private TweenScale _tween = null;
	private BoxCollider _collider;
	
	public float fill {
		get {
			return fill_sprite ? fill_sprite.fillAmount : 0;
		}
		set {
			if(fill_sprite)
				fill_sprite.fillAmount = value;
		}
	}
	
	/// <summary>
	/// Declared with new, so code that holds a button_behavior reference still reaches the base,
	/// UIButton-based disabled.
	/// </summary>
	public new bool disabled {
		get {
			if(!_collider)
				_collider = GetComponent<BoxCollider>();
			return !_collider.enabled;
		} 
		set {
			if(!_collider)
				_collider = GetComponent<BoxCollider>();
			_collider.enabled = !value;
			fill_sprite.color = value ? disabled_color : enabled_color;	
		}
	}
	

	void Start() {
		// The disabled setter writes to fill_sprite, so it needs this lookup in Start to have run
		// first.
		fill_sprite = GetComponentInChildren<UIFilledSprite>();
		
		initialize();
	}
	
	public void play_tween() {
		if(!_tween)
			_tween = GetComponent<TweenScale>();
		_tween.Reset();
		_tween.Play(true);
	}
}
