using UnityEngine;

[AddComponentMenu("Max Steel/Rush/rush_hazard_behavior")]
public class rush_hazard_behavior : MonoBehaviour {

	public hazard_model_behavior model;								// hazard model (pos is offset from this object's pos) - assumes model has "hazard_model_behavior"
	public rush_node_behavior danger_node;						// node for which obstacle is active - assumes node has "rush_node_behavior"
	
	public ParticleSystem explosion_fx;

	public bool bOffsetExplosionFX;

	public string action_animation = "action";
	public string destroyed_animation = "destroyed";

	public string impact_sfx_set;	// set to play when hit
	
	public int damage = 2;

	public float animation_start_distance;

	public int slide_points;							// non-zero for this obstacle to be slide-kickable (gives out this amount of points) - note: sliding through obstacles *never* causes damage, even if this is 0

	public bool cactus;
	
	[HideInInspector]
	public bool[] danger_position;
	
	[HideInInspector]
	public bool destroyed;
	
	private rush_max_behavior max;
	private bool _passed;



	
	void Start() {
		
		if(!danger_node) { Debug.LogWarning("rush hazard at "+globals.full_path(transform)+" has no danger node!"); }
		else if(!model) { Debug.LogWarning("rush hazard at "+globals.full_path(transform)+" has no model!"); }
		else {
			// The hazard is registered only when both the node and the model are set.
			danger_node.add_hazard(this);

			model.danger_node = danger_node.gameObject;
		}
		
		
		max = globals.rush_maingame.max;


	}

	rush_hazard_position_enum max_position() {
		if(globals.rush_maingame.max_track == -1) { 	// left
			// Max only counts as jumping above half his apex height, so the early and late parts
			// of a jump still read as run or slide.
			if(max.jump_height > (max.jump_apex_height * 0.5f)) { return rush_hazard_position_enum.jump_left; }
			else if(max.state == max_rush_state_enum.sliding) { return rush_hazard_position_enum.slide_left; }
			else return rush_hazard_position_enum.run_left;
		}
		else if(globals.rush_maingame.max_track == 1) {	// right
			if(max.jump_height > (max.jump_apex_height * 0.5f)) { return rush_hazard_position_enum.jump_right; }
			else if(max.state == max_rush_state_enum.sliding) { return rush_hazard_position_enum.slide_right; }
			else return rush_hazard_position_enum.run_right;
		}
		else {		// center
			if(max.jump_height > (max.jump_apex_height * 0.5f)) { return rush_hazard_position_enum.jump_center; }
			else if(max.state == max_rush_state_enum.sliding) { return rush_hazard_position_enum.slide_center; }
			else return rush_hazard_position_enum.run_center;
		}
	}

	public void trigger() {
	
		// octoboss ramming activation
		if(!max) { max = globals.rush_maingame.max; }

		// lets see where max is...
		if(danger_position[(int)max_position()]) {
		
			// destroyed
			destroyed = true;
			
			// A slide through a hazard never hurts max; it scores only when slide_points is above
			// zero, and otherwise neither damage nor points are given.
			if(max.state == max_rush_state_enum.sliding && slide_points > 0) {
				
				// slide-kick
				globals.mission_score += slide_points;
				globals.increment_total_slidekicks();
				

				// sound-fx
				globals.sound_master.play("SFX_Object_General_Destroyed",null);
				globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Score_Enemy_Defeated");
				
			}
			else if(max.state != max_rush_state_enum.sliding) {
				
				// max damage
				max.get_hurt(damage);
				if(cactus) globals.increment_goal_progress(goal_type_enum.cactus, 1);
				
			}
			
			// hazard-model animation
			if((model) && (destroyed_animation != string.Empty)) { model.animation.Play(destroyed_animation); }
			
			// sound-fx
			if(impact_sfx_set != string.Empty) { globals.sound_master.play(impact_sfx_set, gameObject); }
			
			// particle-fx
			if(explosion_fx) {
				if(bOffsetExplosionFX){
					float posOffsetX;
					posOffsetX = globals.rush_maingame.track * globals.rush_maingame.current_track_width;
					// The offset is added to the current local position on every hit, so it
					// accumulates if this hazard is triggered more than once.
					explosion_fx.transform.localPosition = new Vector3(explosion_fx.transform.localPosition.x + posOffsetX, explosion_fx.transform.localPosition.y, explosion_fx.transform.localPosition.z);
				}
				explosion_fx.Play();
			}
		
		}
		else {
			
			// max dodged!
			if(damage > 0) { 
				
				// taunting banter
				max.play_banter();
			}
			
		}
		
		// it has been activated, even if not hit
		_passed = true;
	}
		
	void Update() {
		
		// Update can run before the main game exists; it waits until max can be fetched.
		if(!max) { if(!globals.rush_maingame) { return; } max = globals.rush_maingame.max; }
		
		// play approach animation as max gets close
		if((animation_start_distance > 0) && (!_passed) && (max.state != max_rush_state_enum.defeat)) {
			float dist = Vector3.Distance(transform.position, max.transform.position);
			if(dist < animation_start_distance) {
				if(model.animation[action_animation]) {
					if(!model.animation.IsPlaying(action_animation)) { model.play_animation(action_animation); }
					// Scrubs the clip by distance rather than playing it in time: at half of
					// animation_start_distance away the clip sits at 0.5, and it nears 1 as max
					// reaches the hazard.
					model.animation[action_animation].normalizedTime = 1 - (dist/animation_start_distance);	// set animation percentage
				}
				else Debug.LogWarning("rush hazard at "+globals.full_path(transform)+" has no animation named \""+action_animation+"\"");
			}
		}

	}

}
