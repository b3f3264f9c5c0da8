/*
 * Keeps up to max_active_turrets turrets in play while the combat game runs. Each frame it checks
 * turrets that are neither dying nor dead. Those in the invisible_to_enemies state are spawn
 * candidates, with the last index winning, and the rest count as active.
 */
using UnityEngine;

[ RequireComponent( typeof( combat_maingame_behavior ) ) ]
public class turret_manager_behavior: MonoBehaviour {
  public enemy_behavior[] turret;
  
  private combat_maingame_behavior _maingame;
  
  public int max_active_turrets = 1;

  // Use this for initialization
  void Start () {
    _maingame = GetComponent<combat_maingame_behavior>();
	}
  
  // Update is called once per frame
  void Update () {
    if ( turret.Length < 1 || max_active_turrets < 1 ) return;
    if ( ! _maingame || ! _maingame.running ) return;
    int active = 0;
    int dead = -1; //take the last one
    for ( int i=0; i<turret.Length; i++ ) {
      if ( turret[ i ].state != enemy_state_enum.dying && turret[ i ].state != enemy_state_enum.dead ) {
        if ( turret[ i ].state == enemy_state_enum.invisible_to_enemies ) {
          dead = i;
        } else {
          active++;
        }
      }
    }
    // At most one turret spawns per frame, at Max's position, and it is added to the enemy list.
    if ( active < max_active_turrets && dead > -1 ) {
      turret[ dead ].spawn( _maingame.max.transform.position, false );
      _maingame.enemy.Add( turret[ dead ] );
    }
  }
}
