/*
 * Serializable link from a scene index to a tutorial step and scene name.
 */
using UnityEngine;

[ System.Serializable ]
public class tutorial_scene_class {
  public int scene;
  public tutorial_step_enum step;
  public string tutorial_scene;
}
