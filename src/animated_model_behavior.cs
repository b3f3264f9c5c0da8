using UnityEngine;

[AddComponentMenu("Max Steel/Model/animated_model_behavior")]

	 public class animated_model_behavior : MonoBehaviour {
		
		public ParticleSystem[] vfx_list;
		
		
		protected string _last_sfx_set;
		
		
		// in awake we turn off all our particle systems. 
		void Awake() {
			// and this is annoying except that we're copying some objects where one prefab should behave one way and
			//, the same prefab running another way we have to manually hunt em all down and make em play when we want
			if (vfx_list!=null && vfx_list.Length>0) {
				for (int i=0; i<vfx_list.Length; i++) {
					vfx_list[i].gameObject.SetActiveRecursively(false);
					vfx_list[i].Clear();
				}
						
			}
		}

// animation events
		protected void set_animation_properties( string anim, int layer, float speed = 1 ) {
			if (animation[anim]) {
				animation[anim].layer = layer;
				animation[anim].speed = speed;
			}
		}

		public void play_animation( string a ) {
			// Unknown names are ignored; when something is already playing, the switch is a 0.1
			// second crossfade.
			if (animation[a]) {
				// if we're already playing, crossfade into this one
				if (animation.isPlaying) {
					animation.CrossFade(a, 0.1f);
					
				// otherwise, just play the the thing
				} else {
					animation.Play(a);
				}
			}
		}

		public void stop_animation( string a ) {
			if (animation[a]) {
				animation.Stop(a);	
			}		
		}
		
		/// <summary>
		/// Repeat calls with the same set name are skipped until a different set is requested.
		/// </summary>
		protected void play_sfx_on_self_once(string sfx_set) {
			if (sfx_set!=_last_sfx_set) {
				play_sfx_on_self(sfx_set);
			}
			_last_sfx_set = sfx_set;
		}
		
		protected void play_sfx_on_self(string sfx_set) {
			if (globals.sound_master) {
				globals.sound_master.play(sfx_set, gameObject);
				}
		}
		
		protected void play_sfx_on_soundmaster(string sfx_set) {
			if (globals.sound_master) {
				globals.sound_master.play(sfx_set, null);
				}
		}
		
		
		// this is how we play a particle system that we have assigned to this model.
		protected void play_vfx_from_list( int n ) {
			// Indices past the end of the list, and null entries, are ignored.
			if (vfx_list!=null && n < vfx_list.Length && vfx_list[n]) {
				vfx_list[n].gameObject.SetActiveRecursively(true);
				vfx_list[n].Play();	
			}
		}	
		
		/// <summary>
		/// Stopping leaves the particle object active and lets existing particles finish.
		/// </summary>
		protected void stop_vfx_from_list( int n ) {
			if (vfx_list!=null && n < vfx_list.Length) {
				vfx_list[n].Stop();	
			}
		}
		
		// call this from the animation via the anim importer to make
		// the camera shake	
		private void shake_camera(int n) {
			globals.mission_camera.shake = n;		
		}


	}
