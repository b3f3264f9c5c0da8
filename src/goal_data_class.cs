/*
 * Computes a goal target as level times step, capped at max; levels below 1 count as 1.
 */
using UnityEngine;

public class goal_data_class {
  public int step;
  public int max;
  
  public goal_data_class( int s, int m ) {
    step = s;
    max = m;
  }
  
  public int target_at_level( int level ) {
    if ( level < 1 ) level = 1;
    if ( level * step > max ) return max;
    return level * step;
  }
}
