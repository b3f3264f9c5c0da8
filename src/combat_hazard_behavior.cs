/*
 * A hazard that hurts Max while its model's harmful flag is set. On harmful frames it swaps the
 * node's intact model for the damaged one and plays its sound. It then checks Max either by
 * distance from this object or, when distance is zero or less, by Max standing still on node. A
 * hit, or any frame where shooting isn't allowed, clears harmful, so damage lands once per harmful
 * period.
 */
using UnityEngine;


public class combat_hazard_behavior : MonoBehaviour {
    public combat_hazard_model_behavior     model           = null;    
    public string                           attack_animation= "attack";
    
    public  combat_node_behavior            node            = null;
    public  int                             damage          = 1;

    // just use the node?  if dist is 0, otherwise this
    public  float                           distance        = 1f;
    public  bool                            ignore_y_dist   = true;


    public  GameObject                      intact_node_model   = null;
    public  GameObject                      damaged_node_model  = null;
    public  string                          damaged_node_sfx    = "";


    // Use this for initialization
    void Start () {
        // Both node models are optional.
        if ( damaged_node_model ) {
            damaged_node_model.SetActiveRecursively(false);
        }
        if ( model.animation ) {
            // Layer 2 lets the attack animation take priority over lower-layer animations on the
            // same model.
            model.animation[attack_animation].layer = 2;    // hard-code layer?
        }
    }
    
    public void activate() {
        model.play_animation(attack_animation);
    }

    // Update is called once per frame
    void Update () {
        if ( ! model.harmful ) {
            return;
        }

        // since we are harmful, change model to damaged if one exists
        if ( damaged_node_model && ( ! damaged_node_model.active ) ) {
            // toggle models

            damaged_node_model.SetActiveRecursively(true);
            // The damaged model stays active afterwards, so this swap and its sound run only on
            // the first harmful frame.
            if ( intact_node_model ) {
                intact_node_model.SetActiveRecursively(false);
            }

            // and play sound
            if ( damaged_node_sfx != string.Empty ) {
                globals.sound_master.play(damaged_node_sfx, damaged_node_model);
            }
        }

        if ( ! globals.combat_maingame.shooting_allowed() ) {
            model.harmful = false;
            return;
        }

        if ( distance > 0f ) {
            Vector3 dist = transform.position - globals.combat_maingame.max.transform.position;

            if ( ignore_y_dist ) {
                dist = new Vector3(dist.x, 0f, dist.z);
            }
            
            // Squared lengths avoid a square root. With distance 1 and Max offset by (0.6, 5,
            // 0.6), ignore_y_dist gives 0.36 + 0.36 = 0.72 < 1, which is a hit.
            if ( dist.sqrMagnitude < distance * distance  ) {
                globals.combat_maingame.max.get_hurt(damage);
                model.harmful = false;
            }
        }
        else {
            // node-based collision
            if ( ( globals.combat_maingame.max.current_node == node.number ) && ( ! globals.combat_maingame.max.moving ) ) {
                globals.combat_maingame.max.get_hurt(damage);
                model.harmful = false;
            }
        }
    }
}
