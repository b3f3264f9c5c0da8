/*
 * Base for hackable props. Activate and Deactivate switch the whole object on or off and play the
 * matching animation, particle and sound effects. SpawnPickup places a random prefab from
 * pickup_spawn_list at pickup_spawn_location. Subclasses override these virtual methods and reuse
 * the protected effect helpers, each of which does nothing when its field is empty or null.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Combat/combat_hackable_behavior")]

public class combat_hackable_behavior : MonoBehaviour {
    public hack_point_behavior               hack_point;
    
    public GameObject               		model               = null;
    
	public string                   		activate_animation  = "";
    public ParticleSystem           		activate_vfx        = null;
    public string                   		activate_sfx        = "";
    
    public string                   		disable_animation   = "";
    public ParticleSystem           		disable_vfx         = null;
    public string                   		disable_sfx         = "";
    
    public Transform                		pickup_spawn_location   = null;
    public int                      		pickup_spawn_bonus        = 0;
    public touchable_pickup_behavior[]  	pickup_spawn_list       = null;
    
    //
    // PUBLIC METHODS
    //
    
    public virtual void Activate() {
        gameObject.SetActiveRecursively(true);
        PlayActivateFX();
    }
    
    public virtual void Deactivate() {
        gameObject.SetActiveRecursively(false);
        PlayDeactivateFX();
    }
    
    /// <summary>
    /// The pickup is parented to the arena, not to this object, so turning this object off with
    /// Deactivate leaves the pickup in place.
    /// </summary>
    public virtual void SpawnPickup() {
        // With no spawn point or an empty list, no pickup is made.
        if ( ( ! pickup_spawn_location ) || pickup_spawn_list.Length < 1 ) {
            return;
        }
        
        // get a prefab
        touchable_pickup_behavior p = pickup_spawn_list[Random.Range(0, pickup_spawn_list.Length)];
        
        // The integer Random.Range above excludes its upper bound, so any slot can be picked. An
        // unassigned slot yields no pickup this time: with 1 empty slot out of 4, a quarter of
        // calls spawn nothing.
        if ( p == null ) {
            return;
        }
        
        // instance it
        touchable_pickup_behavior d = (touchable_pickup_behavior)GameObject.Instantiate(p);
        
        // parent it to the arena and move it to spawn point
        d.transform.parent      = globals.combat_maingame.arena.transform;
        d.transform.position    = pickup_spawn_location.position;
    }
    
    //
    // FX
    //
    
    public void PlayActivateFX() {
        PlayActivateAnimation();
        PlayActivateVFX();
        PlayActivateSFX();
    }
    
    protected void PlayActivateAnimation() {
        // Both a model and an animation name are needed, and the model must carry
        // animated_model_behavior, or nothing plays.
        if ( model && activate_animation != string.Empty ) {
            animated_model_behavior amb = model.GetComponent<animated_model_behavior>();
            
            if ( amb ) {
                amb.play_animation(activate_animation);
            }
        }
    }
    
    protected void PlayActivateVFX() {
        if ( activate_vfx != null ) {
            activate_vfx.Play();
        }
    }
    
    protected void PlayActivateSFX() {
        if ( activate_sfx != string.Empty ) {
            globals.sound_master.play(activate_sfx, null);
        }
    }
    
    
        
    public void PlayDeactivateFX() {
        PlayDeactivateAnimation();
        PlayDeactivateVFX();
        PlayDeactivateSFX();
    }
    
    protected void PlayDeactivateAnimation() {
        if ( model && disable_animation != string.Empty ) {
            animated_model_behavior amb = model.GetComponent<animated_model_behavior>();
            
            if ( amb ) {
                amb.play_animation(disable_animation);
            }
        }
    }
    protected void PlayDeactivateVFX() {
        if ( disable_vfx != null ) {
            disable_vfx.Play();
        }
    }
    
    protected void PlayDeactivateSFX() {
        if ( disable_sfx != string.Empty ) {
            globals.sound_master.play(disable_sfx, null);
        }
    }

}
