/*
 * Animated model with no behavior beyond what its base class provides.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Model/hack_point_model_behavior")]
public class hack_point_model_behavior : animated_model_behavior {
}
