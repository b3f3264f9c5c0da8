/*
 * Plain data for one goal: its type, target, progress and done flag.
 */
using UnityEngine;

public class current_goal_class {
  public goal_type_enum type;
  public int target = 0;
  public int progress = 0;
  public bool done = false;
}
