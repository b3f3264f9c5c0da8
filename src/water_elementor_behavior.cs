/*
 * Controls an enemy through its parent enemy_behavior. Start parks the parent at far_position and
 * gives the big wave its far position and a back-reference to this component. The appear, geyser,
 * wave, freeze and hint methods act on the parent, Max or helper objects, and several are marked
 * as called by animation. Update reacts to the parent's current action: it escapes when Max
 * attacks during "laugh", and while "stunned" it shows the cemented model and a one-time hint.
 */
using UnityEngine;

public class water_elementor_behavior : MonoBehaviour {

	public GameObject		cemented_model;

	public Transform        far_position    = null;
    public combat_wave_behavior       big_wave        = null;
	public combat_node_behavior       left_node       = null;
	public combat_node_behavior       right_node      = null;
    public combat_hazard_behavior[]   geyser          = null;
	public enemy_behavior	cement_mixer	= null;
	public tutorial_element_behavior escape_hint	= null;

	private enemy_behavior	_parent			= null;

	public int    freeze_strength     = 5;
	private int   _last_inactive_geyser = -1;

	private bool _show_cemented_hint      = false;
	private bool _escape_hint_shown		 = false;

	/// <summary>
	/// Update also fetches _parent again when it is missing, so the enemy_behavior must sit on the
	/// immediate parent transform.
	/// </summary>
	void Start() {
		// get a reference to the parent so we have it in Update()
		_parent = transform.parent.GetComponent<enemy_behavior>();
		
        // start me off far away
		_parent.transform.position = far_position.position;

        // setup the big wave
        big_wave.far_position             = far_position;
        big_wave.water_elementor          = this;
        big_wave.active = false;

	}

    void play_opening_dialogue() {
        if ( globals.continuing ) {
            return;
        }

        GetComponent<tutorial_element_behavior>().enabled = true;
    }

    // called by animation: here for tutorial
    public void appear_at_left_node() {
        _parent.transform.position = left_node.enemy_pos.transform.position;
        // node records where the enemy stands; move_to_far_position sets it to -1 while the enemy
        // is off at the far position.
        _parent.node = left_node.number;
        _parent.set_current_action_by_name("appear close");
    }

    // called by animation
    public void appear_at_node(int n) {
        _parent.transform.position = globals.combat_maingame.node[n].enemy_pos.transform.position;
        _parent.node = n;
        _parent.set_current_action_by_name("appear close");
    }

    // called by animation
    void move_to_far_position() {
        _parent.transform.position = far_position.position;
        _parent.node               = -1;
    }

    void activate_geysers() {
        int index;
        // Reroll until the index differs from the geyser left out last time, so the same geyser
        // never stays quiet twice running. With 3 geysers and geyser 1 skipped before, 0 or 2 is
        // skipped now and the other two fire.
        do {
            index = Random.Range(0, geyser.Length);
        } while ( index == _last_inactive_geyser );

        _last_inactive_geyser = index;

        for ( int i = 0; i < geyser.Length; i++ ) {
            if ( i != index ) {
                geyser[i].activate();
            }
        }
    }

    /// <summary>
    /// Max on right_node gets the wave there; any other node sends it to left_node.
    /// </summary>
    void fire_big_wave() {
        // prefer the right node
        if ( globals.combat_maingame.max.current_node == right_node.number ) {
            big_wave.activate(right_node);
        }
        else {
            big_wave.activate(left_node);
        }
    }

    void freeze_max() {
        // No freeze while shooting is not allowed, like the hazard and explosion damage checks.
        if ( ! globals.combat_maingame.shooting_allowed() ) {
            return;
        }

        globals.combat_maingame.max.freeze_strength = freeze_strength;
        globals.combat_maingame.max.frozen = true;
    }

    void kill_cement_mixer() {
        cement_mixer.current_action = cement_mixer.dying_action;
    }

    void show_escape_hint() {
        if ( _escape_hint_shown ) {
            return;
        }

        escape_hint.enabled = true;
        _escape_hint_shown = true;
    }

    void enable_cemented_hint() {
        _show_cemented_hint = true;
    }
    void Update() {
		if (!_parent) {
			_parent = transform.parent.GetComponent<enemy_behavior>();
		}

        if ( _parent.current_action.name == "laugh" ) {
			
            if ( globals.combat_maingame.max.model.playing_attack_animation ) {
				// if laughing and max is attacking then get outta there!
                _parent.set_current_action_by_name("escape");	
				show_escape_hint();
                
            }
            else if ( _escape_hint_shown ) {
				// if max stops attacking while laughing, return to normal
				cement_mixer.GetComponent<tutorial_element_behavior>().enabled = true;
                // Clearing the flag lets show_escape_hint run again the next time Max attacks
                // during "laugh".
                _escape_hint_shown = false;
            }
            
        }

        // The cemented model is shown only while the parent's action is "stunned", rechecked every
        // frame.
        cemented_model.SetActiveRecursively(_parent.current_action.name == "stunned");

        // enable_cemented_hint arms this; the hint fires on the next stunned frame and then
        // disarms.
        if ( ( _parent.current_action.name == "stunned" ) && _show_cemented_hint ) {
            _parent.GetComponent<tutorial_element_behavior>().enabled = true;
            _show_cemented_hint = false;
        }
    }
}
