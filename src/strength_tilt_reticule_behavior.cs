/*
 * Forwards a colour to the reticule sprite, and exposes the timer sprite that the tilt game
 * scales.
 */
using UnityEngine;

public class strength_tilt_reticule_behavior : MonoBehaviour {
    public UISprite sprite;
    public UISprite timer_sprite;

    public Color color {
        set { sprite.color = value; }
    }
}
