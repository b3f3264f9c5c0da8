/*
 * Screen tap effect: Start caches the child sprites and hides the object, and play_at moves it to
 * a point, shows it and restarts each sprite's alpha and scale tweens.
 */
using UnityEngine;

public class tap_vfx_behavior : MonoBehaviour {
	
	public bool randomRotation = false;
	private UISprite[] sprite;
	
	
	void Start () {
		sprite = GetComponentsInChildren<UISprite>();
		gameObject.SetActiveRecursively(false);
	}
	
	public void play_at(Vector2 v) {
		transform.position = v;
		gameObject.SetActiveRecursively(true);
		foreach(UISprite s in sprite) {
			if(randomRotation == true) {
				// The rotation is added to the current angle, so it accumulates across plays.
				s.transform.Rotate(0f, 0f, Random.Range(0, 360));
			}
			TweenAlpha a = s.GetComponent<TweenAlpha>();
			if(a) {
				a.Reset();
				a.Play(true);
			} else {
				Debug.Log("sprite " + s.name + " has no tweenalpha!");
			}
			TweenScale b = s.GetComponent<TweenScale>();
			if(b) {
				b.Reset();
				b.Play(true);
			} else {
				Debug.Log("sprite " + s.name + " has no tweenscale!");
			}
		}
	}
	
	
	
	void Update () {
	
	}
}
