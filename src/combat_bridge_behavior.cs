/*
 * Plays a bridge's fall and explode animations, using whether hidden_anim is playing as its state:
 * fall runs only while hidden and explode only while not hidden.
 */
using UnityEngine;

public class combat_bridge_behavior : MonoBehaviour {
    public ParticleSystem   explode_vfx     = null;
    public animated_model_behavior model    = null;
    
    public string fall_anim     = "";
    public string hidden_anim   = "";

    public bool hidden {
        get { return model.animation.IsPlaying(hidden_anim); }
    }

    public void fall() {
        if ( ! hidden) {
            return;
        }

        model.play_animation(fall_anim);
    }

    public void explode() {
        if ( hidden ) {
            return;
        }

        if (explode_vfx) {
            explode_vfx.Play();    
        }

        model.play_animation(hidden_anim);
    }
}
