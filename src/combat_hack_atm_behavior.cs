/*
 * A hackable ATM whose Activate creates a coin fountain at its own position paying out reward.
 * Nothing is created if reward is zero or less, no prefab is set, or globals.iphone4 is set.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Combat/combat_hack_atm_behavior")]

public class combat_hack_atm_behavior : combat_hackable_behavior {
    public coin_fountain_behavior coin_fountain_prefab;
    
    public int reward       = 100;
    

    private Material _material            = null;

    public override void Activate() {
        if ( reward <= 0 || ( ! coin_fountain_prefab ) ) {
            return;
        }
        
        if ( coin_fountain_prefab && ! globals.iphone4 ) {
            coin_fountain_behavior fountain = (coin_fountain_behavior) GameObject.Instantiate(coin_fountain_prefab);

            fountain.spawn(this.transform, reward);
        }
    }

    void set_model_color( Color c ) {
        if ( ! _material ) {
            // Caches the first material of the model's first child MeshRenderer, so later calls
            // only change its _Color.
            _material = model.GetComponentInChildren<MeshRenderer>().materials[0];            
        }

        _material.SetColor ("_Color", c);
    }
}
