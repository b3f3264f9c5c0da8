using UnityEngine;

[ AddComponentMenu( "Max Steel/Combat/stretch_bullet_behavior" ) ]
public class stretch_bullet_behavior: MonoBehaviour {
  private TweenScale tween;
  
  // Use this for initialization
  void Start () {
    tween = GetComponent<TweenScale>();
	}
	
	// Update is called once per frame
	void Update () {
    // The bullet is removed only once its scale tween reaches exactly the end.
    if ( tween && tween.tweenFactor == 1.0f ) Destroy( gameObject );
	}
}
