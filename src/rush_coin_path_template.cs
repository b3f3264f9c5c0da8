/*
 * Ordered local coin offsets, with x in half track widths. The last coin may be a bonus.
 */
using UnityEngine;
using System.Collections.Generic;
[AddComponentMenu("Max Steel/Rush/rush_coin_path_template")]
public class rush_coin_path_template : MonoBehaviour {
    
    public bool allow_last_coin_bonus = true;
    
    public List<Vector3> pickupLocations = new List<Vector3>();
}
