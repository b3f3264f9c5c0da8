using UnityEngine;

[System.Serializable]
public class dialogue_entry_class {
	public dialogue_speaker_enum speaker;
	public string text;
	public bool right;	// for speaker = both, determins if it's the right or left speaking
	public string sfx;
}


/// <summary>
/// Base for mission sections; subclasses must call start_section and end_section themselves.
/// </summary>
public class mission_section_behavior : MonoBehaviour {
	public dialogue_entry_class[] dialogue;
	public string music;
	public string stingerSet;
	
	public Transform default_camera_pos;
	

	// current state of the player in this section. this is set externally
	protected section_state_enum _state;

	// because we need to keep track of all the reticules that we create so we can destroy them if necessary,
	// we create an empty gameobject that we spawn the reticule parameters as children to	
	protected GameObject reticule_holder;
	
	// for dialogue certain section types display a single line of dialogue, some display a series of pages that
	// end when the user touches the screen
	protected int _dialogue_page;

	public Camera main_camera {
		get { return globals.mission_camera.camera; }
	}
	
	public bool paused {
		get {
			return _state == section_state_enum.paused;
		}
	}	
	

	// every object that extends this must call it's base's start at the appropriate time.
	// this method handles all the sutuff that we want all of them to do - reset a bunch of stuff and set the player loose. 
	protected void start_section() {
		// we should have destroyed the previous section already, but since these sections don't directly link
		// together we have to just verify that every time we create a new one and enforce it. this is especially important for flyto
		// sections which attach speech sections to token master sections. in theory, if everything went as planned, we would find
		// that the existing section ref is null here every time.
		if (globals.current_section && globals.current_section != this) {
			globals.current_section.destroy();
		}
		
		globals.current_section = this;
		
		_state = section_state_enum.start;
		
		// if we're showing dialogue, briefly show the darkener from the previous section. we want it up for the comic transition cards.
		// but the dialogue sections will hide it as soon as they start up. 
		globals.mission_UI.darkener.active = globals.mission_UI.dialogue_panel.showing;
		
		 globals.mission_UI.swipe_arrow_dir = swipe_direction_enum.none;
		globals.mission_UI.tutorial_arrow.active = false;
		
		// Placement comes from globals; only yaw is applied, so the section stays level.
		transform.position = globals.next_section_pos;
		transform.eulerAngles = new Vector3(0, globals.next_section_rot, 0);
		
		// if we have a default camera position, get there now
		globals.mission_camera.start_changing_focus(default_camera_pos, 1.0f);
		
		// now that there's crazy gameplay and dramatic music, we have to keep the music going when we're showing comic book panels
		if (!globals.mission_UI.comic_book_active) {
			globals.change_music(music, -1);
		}
		
		// Forcing a full collection here moves garbage collection pauses onto section transitions.
		System.GC.Collect();
	}
	
	
	
	// similarly, every object that overrides this must call it's base's end at an appropriate time. it does basic cleanup of things
	// it would be easy to forget to do elsewhere in the leaf classes
	protected void end_section() {
		// pretty darn important! but an easy thing to forget. because we don't directly link to the comic book from the scenes in it,
		// it's easy to not notice that this hasn't been cleared out if we transition into it from a scene it depends on. the 
		// corollary is that it's also hard to check and make sure that this is null in the destination scene because by definition
		// it comes from so many other places. but this is an important part of continuity on a lot of scenes, so we do the coding
		// due diligence here
		globals.continuing = false;
		
		// if the section has a set of dialogue, hand off to the dialogue panel. note that the content
		// could be on like 4 pages, but it's all handled in the dialogue panel so it's beyond the scope of what we need to do here.
		if (dialogue!=null && dialogue.Length > 0) {
			globals.mission_UI.dialogue_panel.dialogue = dialogue;
		}

		_state = section_state_enum.win;
		
		// if we're coming from something in the tutorial, notify the global tutorial handlers that we're done
		if (globals.current_tutorial_scene!=null) {
			globals.set_tutorial_step_finished( globals.current_tutorial_scene.step );
		}
	}
	
	
	/// <summary>
	/// The reticule holder is destroyed along with the section object; Unity carries out both
	/// destroys at the end of the frame.
	/// </summary>
	public void destroy() {
		if (reticule_holder) {
			Object.Destroy(reticule_holder);
		}
		Object.Destroy( gameObject );
	}


}
