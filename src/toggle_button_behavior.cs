/*
 * Adds an on/off sprite to a button: state swaps the sprite name and resizes it pixel-perfect, and
 * clicked forwards the sibling button's click.
 */
using UnityEngine;

[RequireComponent(typeof(button_behavior))]
[AddComponentMenu("Button/Toggle Button")]

public class toggle_button_behavior : MonoBehaviour {
	
		public UISprite toggle_sprite;
		public string on_name;
		public string off_name;
	
		private button_behavior _button;

		public button_behavior button{ 
			get{
				if( !_button ) { _button = GetComponent<button_behavior>(); }
				return _button;
			}
		}
	
	public bool state {
		set {
			toggle_sprite.spriteName = value ? on_name : off_name;
			toggle_sprite.MakePixelPerfect();

		}
	}
	
	public bool clicked {
		get {
			return button.clicked;
		}
	} 
	
}
