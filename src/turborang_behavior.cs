/*
 * Flies a projectile from Max to target_enemy over duration seconds, reading the enemy's position
 * each frame so it homes in. On arrival it hurts enemies that are not bosses by the turborang
 * item's total_value, then hands its impact point to solo_steel.return_from and hides.
 */
using UnityEngine;

[ AddComponentMenu( "Max Steel/Combat/turborang_behavior" ) ]
public class turborang_behavior: MonoBehaviour {
  [ HideInInspector ]
  public enemy_behavior target_enemy;

  public ParticleSystem vfx;
  public float duration = 0.25f;
  
  private float _progress = 0.0f;
  
  private Vector3 _start_pos;
  
  public bool active { get { return gameObject.active; } set { gameObject.SetActiveRecursively( value ); } }
  public void activate() {
    // Without a target that exists and is active, nothing is reset or shown.
    if ( ! target_enemy || ! target_enemy.active ) return;
    _progress = 0.0f;
    _start_pos = globals.combat_maingame.max.transform.position;
    transform.position = _start_pos;
    active = true;
    vfx.Clear( true );
    vfx.Play( true );
  }

  void Start () {
    active = false;
  }
	
  // Update is called once per frame
  void Update () {
    // With duration 0.25, progress passes 1 after a little over 0.25 s, and impact waits until it
    // exceeds 1.
    _progress += Time.deltaTime / duration;
    transform.position = Vector3.Lerp( _start_pos, target_enemy.transform.position, _progress );   
    if ( _progress > 1.0f ) {
      if ( target_enemy.has_special_attribute( enemy_special_attribute_enum.boss ) ) {
        globals.sound_master.play( "SFX_Unit_Max_Turborang_Impact_Fail", null );
      } else {
        target_enemy.get_hurt( ( int )globals.store_item[  store_item_type_enum.turborang ].total_value );
        globals.sound_master.play( "SFX_Object_General_Destroyed", null );
        globals.mission_UI.sfx_jukebox.play_from_set( "SFX_UI_Grapple_Impact" );
        // Goal progress counts only kills of enemies that are not obstructions.
        if ( target_enemy.hp < 1 && ! target_enemy.has_special_attribute( enemy_special_attribute_enum.is_obstruction ) ) globals.increment_goal_progress( goal_type_enum.turborang, 1 );
      }
      globals.combat_maingame.solo_steel.return_from( transform.position );
      active = false;
    }
  }
}
