/*
 * A hack point that solo_steel can work on. While not hacked, Update shows its button in normal UI
 * mode, and a click makes this the active hack_point. While it is the active hack_point, the
 * button and icon are hidden, and the on-screen meter follows steel_pos whenever solo_steel is not
 * moving. When progress reaches difficulty, the next Update runs the hacked actions, counts a hack
 * goal and deactivates the object, which stops further Updates.
 */
using UnityEngine;

public enum hacked_action_type_enum
{
   enable,
   disable,
   kill_enemy,
   trigger_activate,
   trigger_deactivate,
   spawn_pickup,
}

[System.Serializable]
public class hacked_action_class
{
   public hacked_action_type_enum type;
   public GameObject target;
}

[AddComponentMenu("Max Steel/Combat/hack_point_behavior")]
public class hack_point_behavior : MonoBehaviour {
   public combat_hackable_behavior hackable;

   public animated_model_behavior model;
   public button_behavior button;
   public GameObject hack_icon;
   public Transform steel_pos;

   public string hacked_animation;
   /// <summary>
   /// Applied in array order once the hack completes.
   /// </summary>
   public hacked_action_class[] hacked_action;

   [HideInInspector]
   public float progress;

   private combat_maingame_behavior _maingame;
   private hack_meter_behavior _meter;

   public int difficulty = 5;

   public bool active
   {
      set
      {
         gameObject.SetActiveRecursively(value);
         // Turning the point off also hides the shared meter.
         if (_meter && !value)
         {
            _meter.active = false;
         }
      }
   }

   public bool hacked
   {
      get { return progress >= difficulty; }
   }

   private void update_meter()
   {
      if (!_meter)
         _meter = globals.mission_UI.hack_meter;

      if (!_meter.active)
      {
         _meter.active = true;
      }

      // Projects steel_pos through the game camera to screen space, then back through the UI
      // camera, so the meter sits over it.
      Vector2 pos = _maingame.main_camera.WorldToScreenPoint(steel_pos.position);
      _meter.transform.position = globals.mission_UI.ui_camera.ScreenToWorldPoint(pos);
      // Converted to tenths, e.g. progress 2 of difficulty 5 gives 4.
      int prog = (int)((progress / difficulty) * 10);
      _meter.progress = prog;
   }
   
   private void do_hacked_actions()
   {
   	if (hacked_animation != string.Empty && model)
   	{
			model.play_animation(hacked_animation);
   	}
   	
   	if (hackable)
      {
         // getting the hack tool upgrade boosts the chances of a pickup spawning.
         // all the various sources are summed up.
         float spawn_chance = 2 + (8 * globals.store_item[store_item_type_enum.steel_hack].total_value / globals.store_item[store_item_type_enum.steel_hack].max_level) + hackable.pickup_spawn_bonus;

         if (Random.Range(0, 100) < spawn_chance)
         {
            hackable.SpawnPickup();
         }
      }

      foreach (hacked_action_class a in hacked_action)
      {
         switch (a.type)
         {
            // Forces the enemy straight into dying_action, bypassing its hp.
            case hacked_action_type_enum.kill_enemy:
               if (a.target && a.target.GetComponent<enemy_behavior>())
               {
                  enemy_behavior e = a.target.GetComponent<enemy_behavior>();
                  e.current_action = e.dying_action;
               }
               else
               {
                  Debug.LogWarning("kill_enemy called on non-enemy target by: " + globals.full_path(transform));
               }
               break;
            case hacked_action_type_enum.enable:
               if (a.target)
               {
                  a.target.SetActiveRecursively (true);
               }
               break;
            case hacked_action_type_enum.disable:
               if (a.target)
               {
                  a.target.SetActiveRecursively (false);
               }
               break;
            case hacked_action_type_enum.trigger_activate:
               if (a.target)
               {
               	combat_hackable_behavior hackable = a.target.GetComponent <combat_hackable_behavior>();
               	if (hackable)
                  	hackable.Activate();
               }
               break;
            case hacked_action_type_enum.trigger_deactivate:
               if (a.target)
               {
               	combat_hackable_behavior hackable = a.target.GetComponent <combat_hackable_behavior>();
               	if (hackable)
                  	hackable.Deactivate();
               }
               break;
            case hacked_action_type_enum.spawn_pickup:
               if (a.target)
               {
               	combat_hackable_behavior hackable = a.target.GetComponent <combat_hackable_behavior>();
               	if (hackable)
                  	hackable.SpawnPickup();
               }
               break;
         }
      }
   }



   public void reset()
   {
      active = true;
      progress = 0;
   }

   public void abort_hack()
   {
      active = false;
      progress = 0;
      // Also tells solo_steel to end its hack.
      _maingame.solo_steel.end_hack();
   }

   void Update()
   {
      if (hacked)
      {
      	do_hacked_actions();
         
         globals.increment_goal_progress(goal_type_enum.hack, 1);
         active = false;
      }
      else
      {
         if (!_maingame)
            _maingame = globals.combat_maingame;
         
         if (_maingame.UI_mode != combat_UI_mode_enum.normal)
         {
            // Outside normal UI mode the button stays hidden.
            button.active = false;
         }
         else
         {
            if (_maingame.solo_steel.hack_point == this || hacked)
            {
               button.active = false;
               if (hack_icon)
                  hack_icon.active = false;
               if (!_maingame.solo_steel.moving)
               {
                  update_meter();
               }
            }
            else
            {
               button.active = true;
               // Clicking hands this point to solo_steel, which hides the button next frame.
               if (button.clicked)
               {
                  globals.sound_master.play("SFX_UI_Steel_Hack_Start");
						globals.sound_master.play("Speech_FX_Max_Dialogue_Steel_Hack");
                  _maingame.solo_steel.hack_point = this;
               }
            }
         }
      }
   }

   /// <summary>
   /// Editor markers: red for the point, cyan for steel_pos, joined by a white line.
   /// </summary>
   void OnDrawGizmos()
   {
      Gizmos.color = Color.red;
      Gizmos.DrawSphere(transform.position, 0.1f);
      if (steel_pos)
      {
         Gizmos.color = Color.cyan;
         Gizmos.DrawSphere(steel_pos.position, 0.1f);
         Gizmos.color = Color.white;
         Gizmos.DrawLine(transform.position, steel_pos.position);
      }
   }

}
