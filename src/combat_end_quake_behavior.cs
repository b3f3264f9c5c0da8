/*
 * Shakes the mission camera and plays quake_sfx once, on the first frame the enemy count is at or
 * below enemies_remaining, then disables itself.
 */
using UnityEngine;

public class combat_end_quake_behavior : MonoBehaviour {
    public float    magnitude           = 2f;
    public int      enemies_remaining   = 1;
    public string quake_sfx = "";   // sfx for a quake

    private combat_maingame_behavior _maingame;

    // Update is called once per frame
    void Update () {
        // globals.combat_maingame may not be set yet, so keep polling until it is.
        if ( ! _maingame ) {
            _maingame = globals.combat_maingame;

            return;
        }

        if ( _maingame.enemies_remaining() <= enemies_remaining ) {
            globals.mission_camera.shake = magnitude;
			globals.sound_master.play (quake_sfx, null);
			
			enabled = false;
        }
	}
}
