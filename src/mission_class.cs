/*
 * Describes a mission's scene list, score thresholds and rewards, and advances through its scenes.
 */
using UnityEngine;

[ System.Serializable ]
public class mission_class {
  public string name;
  public string init_scene;
  public string[] scene;
  public int[] ultralink;
  public int[] score;
  public int[] reward = { 100, 200, 300 };
  public string ending_comic = string.Empty;
  
  [ HideInInspector ]
  public int current_scene = 0;
  
  public int score_threshold( int n ) {
    // A missing score array or an index past its end reads as a threshold of 0.
    if ( score == null || score.Length <= n ) return 0;
    return score[ n ];
  }
  
  /// <summary>
  /// Sums rewards 0 through n, capped at the array length: with the default rewards, n=1 gives
  /// 100+200=300 and n=5 gives 600.
  /// </summary>
  public int cumulative_reward( int n ) {
    n++;
    if ( n > reward.Length ) n = reward.Length;
    int t = 0;
    for ( int i=0; i<n; i++ ) t += reward[ i ];
    return t;
  }
  
  /// <summary>
  /// current_scene starts at 0, so the first call loads scene[1]. After the last scene it shows
  /// ending_comic if one is set, otherwise it checks goals for victory.
  /// </summary>
  public void load_next_scene() {
    current_scene++;
    if ( current_scene > 1 ) gamecenter_handler.report_achievement( achievement_enum.rush, 1.0f );
    if ( current_scene > scene.Length - 1 ) {
      if ( ending_comic != string.Empty ) {
        globals.load_ending_comic( ending_comic );
      } else {
        globals.mission_UI.goals_panel.check_goals( mission_result_enum.victory );
      }
    } else {
      globals.current_scene_name = scene[ current_scene ];
      Application.LoadLevelAdditiveAsync( scene[ current_scene ] );
    }
  }
}
