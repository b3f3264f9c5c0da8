/*
 * Destroys the object it is attached to on Awake when globals.iphone4 is set.
 */
using UnityEngine;

[ AddComponentMenu( "Destruction/Destroy on iPhone4" ) ]
public class destroy_on_iphone4: MonoBehaviour {
  // Use this for initialization
  void Awake () {
    if ( globals.iphone4 ) Destroy( gameObject );	  
	}
}
