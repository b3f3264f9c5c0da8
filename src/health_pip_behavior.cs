/*
 * Switches one health pip between its full and empty sprites.
 */
using UnityEngine;

public class health_pip_behavior : MonoBehaviour {
	public string full_name;
	public string empty_name;
	UISprite sprite;
	
	void Start() {
		sprite = GetComponent<UISprite>();
		sprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// A positive value means full. Before Start has found the sprite, the call does nothing.
	/// </summary>
	public void set_value(int value) {
		if (sprite) {
			if (value <= 0) {
				sprite.spriteName = empty_name;
			} else if (value > 0){
				sprite.spriteName = full_name;
			}
			sprite.MakePixelPerfect();
		}
	}
}
