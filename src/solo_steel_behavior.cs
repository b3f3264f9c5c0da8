/*
 * Drives a companion unit that flies out from Max to a hack point or between enemy nodes, then
 * back. go_hack, go_fight and return_from place and show it. Update then lerps it from
 * previous_pos to target_pos while _move_progress rises from 0, and the move ends at 1. Each frame
 * Update picks one mode in this order: returning to Max and hiding, hacking, flying back when team
 * turbo is empty, or attacking the enemy on current_node.
 */
using UnityEngine;

[ AddComponentMenu( "Max Steel/Combat/solo_steel_behavior" ) ]
public class solo_steel_behavior:MonoBehaviour {
  public steel_solo_model_behavior model;
  public ParticleSystem vfx;
  public sfx_jukebox_behavior sfx_jukebox;
  public AudioSource hack_loop_audio_source;
  public float move_speed = 3.0f;
  public int attack_damage = 1;
  
  /// <summary>
  /// Index into maingame.node of the node being attacked; -1 until attack_random_enemy picks one.
  /// </summary>
  public int current_node = -1;
  
  public float y_offset = 1.0f;
  private Vector3 target_pos;
  private Vector3 previous_pos;
  private float _move_progress = 0.0f;
  private bool _returning = false;
  private combat_maingame_behavior _maingame;
  private hack_point_behavior _hack_point;
  
  
  /// <summary>
  /// Cached from globals.combat_maingame the first time it is read.
  /// </summary>
  private combat_maingame_behavior maingame { get { if ( ! _maingame ) _maingame = globals.combat_maingame; return _maingame; } }
  /// <summary>
  /// Setting a hack point first sends the unit flying there through go_hack. end_hack clears the
  /// field directly, so no flight starts.
  /// </summary>
  public hack_point_behavior hack_point { get { return _hack_point; } set { go_hack( value ); _hack_point = value; } }
  public bool returning { get { return _returning; } }
  public bool moving { get { return _move_progress < 1.0f; } }
  public bool active { get { return gameObject.active; } set { gameObject.SetActiveRecursively( value ); } }

  // Use this for initialization
  void Start () {
    // Starts hidden and only shows after go_hack, go_fight or return_from.
    active = false;
  }

  /// <summary>
  /// Starts at p raised by y_offset. target_pos is p only until the next Update, which retargets
  /// Max every frame while returning.
  /// </summary>
  public void return_from( Vector3 p ) {
    p += new Vector3( 0, y_offset, 0 );
    transform.position = p;
    _move_progress = 0.0f;
    active = true;
    _returning = true;
    previous_pos = p;
    target_pos = p;
    vfx.Clear( true );
    vfx.Play( true );
  }

  public void go_hack( hack_point_behavior h ) {
    transform.position = maingame.max.transform.position + new Vector3( 0, y_offset, 0 );
    previous_pos = transform.position;
    target_pos = h.steel_pos.position;
    _move_progress = 0.0f;
    active = true;
    _returning = false;
    vfx.Clear( true );
    vfx.Play( true );
    globals.combat_maingame.max.sfx_jukebox.play_from_set( "SFX_Unit_Max_Special_Turbo_Steel_Start" );
  }

  public void go_fight() {
    transform.position = maingame.max.transform.position + new Vector3( 0, y_offset, 0 );
    // Progress is set to 1, so the unit counts as not moving and the move_to inside
    // attack_random_enemy is not dropped.
    _move_progress = 1.0f;
    active = true;
    _returning = false;
    vfx.Clear( true );
    vfx.Play( true );
    globals.combat_maingame.max.sfx_jukebox.play_from_set( "SFX_Unit_Max_Special_Turbo_Steel_Start" );
    attack_random_enemy();
  }
  
  void lookat_ignore_y( Vector3 v ) {
    transform.LookAt( new Vector3( v.x, transform.position.y, v.z ) );
  }
  
  void move_to( Vector3 v ) {
    // A request made mid-move is dropped, not queued.
    if ( moving ) return;
    v += new Vector3( 0, y_offset, 0 );
    target_pos = v;
    previous_pos = transform.position;
    lookat_ignore_y( v );
    _move_progress = 0.0f;
    model.animation.CrossFade( "run", 0.1f );
  }
  
  public bool has_enemies_available() {
    foreach ( enemy_behavior e in maingame.enemy ) {
      // Same filter as attack_random_enemy: the enemy exists, is active, is not dying, is not on
      // Max's node and is not invulnerable.
      if ( e && e.active && e.state != enemy_state_enum.dying && e.node != maingame.max.current_node && ! e.invulnerable() ) {
        return true;
      }
    }
    return false;
  }
  
  public void attack_random_enemy() {
    System.Collections.Generic.List<enemy_behavior> elist = new System.Collections.Generic.List<enemy_behavior>();
    foreach ( enemy_behavior e in maingame.enemy ) {
      if ( e && e.active && e.state != enemy_state_enum.dying && e.node != maingame.max.current_node && ! e.invulnerable() ) {
        elist.Add( e );
      }
    }
    if ( elist.Count < 1 ) {
      // With no valid target the unit heads back. _returning stays set even if move_to was
      // dropped, because Update retargets Max while returning.
      _returning = true;
      move_to( globals.combat_maingame.max.transform.position );
    } else {
      current_node = elist[ UnityEngine.Random.Range( 0, elist.Count ) ].node;
      move_to( maingame.node[ current_node ].transform.position );
      globals.combat_maingame.max.sfx_jukebox.play_from_set( "SFX_Unit_Max_Special_Turbo_Steel_Move" );
    }
  }
  
  public void hit_enemy() {
    maingame.enemy_on_node( current_node ).get_hurt( attack_damage );
    sfx_jukebox.play_from_set( "SFX_Unit_Max_Foley_Punch_Steel_Impact" );
  }

  public void end_hack() {
    model.stop_animation( "hacking_idle" );
    hack_loop_audio_source.enabled = false;
    _returning = true;
    _hack_point = null;
    move_to( maingame.max.transform.position );
  }
  
  
  // Update is called once per frame
  void Update () {
    _move_progress += Time.deltaTime * move_speed;
    // Lerp clamps its factor, so once progress passes 1 the unit rests on target_pos.
    transform.position = Vector3.Lerp( previous_pos, target_pos, _move_progress );
    if ( _returning ) {
      // Follows Max each frame, so the return ends at his current spot.
      target_pos = maingame.max.transform.position + new Vector3( 0, y_offset, 0 );
      if ( ! moving ) {
        globals.combat_maingame.max.sfx_jukebox.play_from_set( "SFX_Unit_Max_Special_Turbo_Steel_End" );
        globals.sound_master.play( "Speech_FX_Max_Dialogue_Turborang_Return", null );
        active = false;
      }
    } else if ( _hack_point ) {
      if ( _hack_point.hacked ) {
        end_hack();
      } else if ( ! moving ) {
        transform.rotation = _hack_point.steel_pos.rotation;
        model.play_animation( "hacking_idle" );
        hack_loop_audio_source.enabled = ! globals.sfx_muted && ! _maingame.paused;     
        // Hack progress per second is 1 plus steel_hack total_value divided by its max_level; for
        // example, 3 over 5 gives 1.6.
        _hack_point.progress += Time.deltaTime * ( 1.0f + globals.store_item[ store_item_type_enum.steel_hack ].total_value / globals.store_item[ store_item_type_enum.steel_hack ].max_level );
      }
    } else if ( globals.turbo_fill[ (int)turbo_move_enum.team ] <= 0.0f ) {
        // Team turbo has run out, so the unit abandons the fight and flies back.
        _returning = true;
        move_to( maingame.max.transform.position );
    } else if ( ! moving ) {
      enemy_behavior e = maingame.enemy_on_node( current_node );
      // The target counts as gone when it is missing, dying, or now on Max's node; a new one is
      // then chosen.
      if ( e && e.state != enemy_state_enum.dying && current_node != maingame.max.current_node ) {
        lookat_ignore_y( e.transform.position );
        if ( ! model.animation.IsPlaying( "attack" ) ) {
          model.animation.CrossFade( "attack", 0.1f );
        }
      } else {
        attack_random_enemy();
      }
    }
  }
}
