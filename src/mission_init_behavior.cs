/*
 * Starts a mission run: it registers itself as the current section, resets health, turbo, score,
 * placement and run counters, and starts the music and metrics. It then loads the next mission
 * scene, or the init scene when no mission is set.
 */
using UnityEngine;

public class mission_init_behavior : mission_section_behavior {
	void Start() {
		globals.current_section = this;
		globals.max_current_hp = globals.max_maximum_hp;
		globals.init_turbo_fills();
		globals.mission_score = 0;
		globals.next_section_pos = Vector3.zero;
		globals.next_section_rot = 0;
		globals.mission_slidekicks = 0;
		globals.lost_grapples = 0;
		globals.continuing = false;
		globals.perfect_run = true;
		globals.change_music(music,-1f);
		metrics.start_run();
		
		if(globals.mission == null) {
			Debug.Log("no mission found. returning to init scene.");
			Application.LoadLevel("ms initialize");
		} else {
			globals.load_next_mission_scene();
		}
	}
}
