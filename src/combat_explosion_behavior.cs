/*
 * A particle explosion that hurts Max once if he stands still on its node while harmful_duration
 * lasts. It then stops its particles, and once they have died it removes itself from the main
 * game's explosion list and is destroyed.
 */
using UnityEngine;


[AddComponentMenu("Max Steel/Combat/combat_explosion_behavior")]
public class combat_explosion_behavior : MonoBehaviour {
    public ParticleSystem   vfx             = null;

    public int              damage          = 0;
    public float            harmful_duration= 0f;

    [HideInInspector]
    public int              node            = 0;
	
	void Start() {
		
	}
	
	public void play() {
		vfx.Play();
	}

	void Update() {
		if ( vfx && ! vfx.IsAlive() ) {
			globals.combat_maingame.explosion.Remove(this);
			GameObject.Destroy(gameObject);
		}
		else {
			// apply damage if Max is dumb enough to stay near
			if ( harmful_duration > 0f ) {
				harmful_duration -= Time.deltaTime;

				if ( ( node == globals.combat_maingame.max.current_node ) && 
					 ( ! globals.combat_maingame.max.moving ) &&
					 ( damage > 0 ) ) {

					if ( globals.combat_maingame.shooting_allowed() ) {
						globals.combat_maingame.max.get_hurt(damage);
					}
					
					// Zeroing the timer also lets the next frame reach vfx.Stop.
					harmful_duration = 0f;	// only damage once!
				}
			}
			else {
				vfx.Stop();

			}
		}

	}
}
