using UnityEngine;


/// <summary>
/// Moves a projectile from its start to the target node along one of several trajectories, damages
/// Max within 1 unit of his body point, and otherwise misses at progress 1.
/// </summary>
[AddComponentMenu("Max Steel/Combat/bullet_behavior")]
public class bullet_behavior : MonoBehaviour {
    
    // bullet properties
    public  GameObject					model			= null;
    /// <summary>
    /// Fraction of the path covered per second: 0.5 takes two seconds to go from start to end.
    /// </summary>
    public  float						speed			= 0f;
    public  int                         damage          = 0;
    public  int                         hp				= 1;
    public	bullet_trajectory_enum		trajectory		= bullet_trajectory_enum.straight;
    public	AnimationCurve				curve			= null;
	public	float						curve_multiplier= 1f;
	public	combat_explosion_behavior	explosion		= null;
    public AudioClip[]                  impact_sfx      = null;
	public AudioClip[]                  miss_sfx		= null;
	public	ParticleSystem				miss_vfx		= null;

	[HideInInspector]
	public	button_behavior			button		= null;

    // private vars
    private Vector3	_start_pos  = new Vector3();
    private Vector3	_end_pos    = new Vector3();
	
	private int   	_end_node	= -1;
    private float 	_progress   = -1f;
	private bool		_tagged_for_destruction = false;
    public bool     destructible    = true;  // Max can shoot them down
    
    /// <summary>
    /// Set after trajectory, because ground and homing_wait change how the start point is read.
    /// </summary>
    public Vector3 start_pos {
        set {
            Vector3 new_value;

            // adjust bullet so it is on the ground, if the trajectory calls for that
            if ( trajectory == bullet_trajectory_enum.ground ) {
                // Ground bullets take the parent's height, keeping the start on the arena floor.
                new_value = new Vector3(value.x, transform.parent.position.y, value.z);
            }
            else {
                new_value = value;
            }
            _start_pos = new_value;

            // WAIT and HOMING are special. They apply 'curve' to the bullet's height from the start
            if ( trajectory == bullet_trajectory_enum.homing_wait ) {
                // Only the shown position is offset by the curve; _start_pos stays at the base, so
                // Update adds the curve on top of it.
                new_value = new_value + new Vector3(0f, curve.Evaluate(0f) * curve_multiplier, 0f);
            }

             // immediately move the bullet to the new start_pos
            transform.position = new_value;
        }
    }

	public int	end_node  {
		// the end node for a bullet should be the node to where the bullet is traveling *to* (the target node).
		// Why do I say this? Well, there is some variance as to where the bullet actually ends, and that is
		// easiest determined if you know the end node.
		//
		get	{ return _end_node; }
		set {
			// set the end node
			_end_node = value;
			
			// set the end position. Happens once in this setter so it's more efficient to do it here.
			// i.e. less operational at runtime
			if ( ( trajectory == bullet_trajectory_enum.straight ) ||
				 ( trajectory == bullet_trajectory_enum.suck     ) ) {
				// Straight and suck bullets aim one unit above the node, at the same body height
				// used for hit tests against Max.
				_end_pos = globals.combat_maingame.node[value].transform.position + new Vector3(0f, 1f, 0f);
			} else {
				_end_pos = globals.combat_maingame.node[value].transform.position;
			}
		}
	}
	
    void Start() {
        // Progress starts at -1, so Update holds the bullet still until Start has run.
        _progress = 0f;

		// it's alive!!
		
		if (!GetComponent<AudioSource>()) {
			gameObject.AddComponent<AudioSource>();
		}
	}

	public void hurt() {
		hp--;
		if ( hp < 1 ) {
			shot_down();
		}
	}
	
	/// <summary>
	/// Pulled out of the live bullet list at once, but the GameObject stays until miss VFX and
	/// audio finish; see Update.
	/// </summary>
	public void destroy() {
		globals.combat_maingame.bullet.Remove(this);
		
		// get rid of the button that shot it, if we can
		if (button) {
			GameObject.Destroy(button.gameObject);
		}

	    if (model) {
	        model.SetActiveRecursively(false);
	    }
	    else {
	        // trail has no model		
			Debug.Log("Danger! Model on bullet '" + gameObject.name + "' self-destructed! Don't set trails to self-destruct!");
		}
		
		// Marked here, destroyed later in Update, so sounds and particles are not cut off.
		_tagged_for_destruction = true;		
	}
	    
	public void shot_down() {
		if ( miss_vfx ) {
			miss_vfx.Play();
		}

		destroy ();
    }


    void play_random_sfx_from_set( AudioClip[] s ) {
        if (globals.sfx_muted) { return; }
		
		// An empty or null set plays nothing.
		if ( s == null || s.Length < 1 ) {
			return;
		}

        AudioClip c = s[Random.Range(0, s.Length)];
        if ( c ) {
            audio.clip = c;
            audio.Play();
        }
    }
	
    void Update() {

		// if we haven't started yet, hold
		if ( _progress < 0f ) {
			return;
		}

		if ( _tagged_for_destruction ) {
			// self destruct once VFX and SFX stop
			
			if ( ( miss_vfx && ! miss_vfx.IsAlive() ) || ( ! miss_vfx ) ) {
				if ( ! audio.isPlaying ) {
					GameObject.Destroy(gameObject);
				}
			}
			
			// bail out of Update() entirely
			return;
		}

		// MOVEMENT

		// increment the movement
		_progress += speed * Time.deltaTime;

        // special logic for fancy bullets
        if ( trajectory == bullet_trajectory_enum.homing_wait ) {
            float yval = curve.Evaluate(_progress) * curve_multiplier;
            transform.position = new Vector3(_start_pos.x, _start_pos.y + yval, _start_pos.z);

            // if wait animation is done, move to homing
            if ( _progress > 1f ) {
                // Once the wait curve passes 1, the bullet homes from where it is, with progress
                // reset and a fixed speed of 2.
                trajectory   = bullet_trajectory_enum.homing;
                _progress    = 0f;
                _start_pos   = transform.position;
				speed = 2f;

				if ( GetComponent<tutorial_element_behavior>() ) {
					GetComponent<tutorial_element_behavior>().enabled = true;
				}
            }
        }
        else if ( ( trajectory == bullet_trajectory_enum.suck ) && ( damage > 0 ) ) {
        	// suck bullets just move into max, doing damage
        	globals.combat_maingame.max.get_hurt(damage);
        	// Suck bullets deal their damage once, on the first moving frame, then carry zero
        	// damage, which also skips the hit and friendly-fire checks.
        	damage = 0;
        }
        else if ( trajectory == bullet_trajectory_enum.vertical ) {
			// move up and down vertically, stay over target
			
            float yval = curve.Evaluate(_progress) * curve_multiplier;
            transform.position = new Vector3(_end_pos.x, _end_pos.y + yval, _end_pos.z);
        }
        else {
			// normal interpolation, to end_pos
            transform.position = Vector3.Lerp(_start_pos, _end_pos, _progress);

            // special logic for more fancy bullets
            if ( trajectory == bullet_trajectory_enum.arc ) {
                transform.position = transform.position + new Vector3(0f, curve.Evaluate(_progress) * curve_multiplier, 0f);
            }
            else if ( trajectory == bullet_trajectory_enum.homing ) {
                // Homing keeps the target on Max each frame, so the lerp follows him as he moves.
                _end_pos = globals.combat_maingame.max.transform.position + new Vector3(0f, 1f, 0f);
            }            
        }

		
		// check for hits

        if ( damage > 0 && Vector3.Distance(transform.position, globals.combat_maingame.max.transform.position + new Vector3(0f, 1f, 0f )) < 1f ) {
            globals.combat_maingame.max.get_hurt(damage);
            play_random_sfx_from_set(impact_sfx);
            destroy();
        }
        else if ( _progress > 1f ) {
			// missed!
			
			if ( damage > 0 && globals.combat_maingame.enemy_on_node(end_node) ) {
				globals.combat_maingame.enemy_on_node(end_node).get_hurt(1);
				globals.increment_goal_progress(goal_type_enum.friendly_fire, 1);
			}

			play_random_sfx_from_set( miss_sfx );

			// if I have an explosion, call it on me. An existing explosion
			// will make MISS in "miss" any sounds, so I play my sfx before
			// this bit of code
			if ( explosion ) {
				globals.combat_maingame.new_explosion(explosion, end_node, false);
			}
			else if ( miss_vfx ) {
				miss_vfx.Play();
			}
			
			destroy();
        }
    }
}
