/*
 * Runs the in-mission pause menu. Setting active to true refreshes mission progress, the ultralink
 * count and fill bar, and the daily challenge letters from globals, and hides the store button
 * while the results tutorial step is unfinished. Start matches the mute toggles to the saved
 * settings and removes the test skip button when test buttons are off. check_buttons acts on each
 * button's clicked flag.
 */
using UnityEngine;

public class pause_panel_behavior : MonoBehaviour 
{
	public button_behavior resume_button;
	public button_behavior quit_button;
	public button_behavior store_button;
	public toggle_button_behavior mute_music_button;
	public toggle_button_behavior mute_sfx_button;
	public button_behavior goals_button;
	public UILabel ultralink_collected_label;
	public UIFilledSprite ultralink_collected_sprite;
	public UILabel progress_label;
	public button_behavior skip_cheat_button;
	public UILabel daily_challenge_letters;
	public UILabel daily_challenge_description_label;
	
	/// <summary>
	/// Once progress is 1 or more, M and the characters below index progress are cyan and the rest
	/// are gray; e.g. progress 3 gives M plus characters 1 and 2 in cyan. Under 1, everything is
	/// gray.
	/// </summary>
	public void update_daily_challenge_letters()
	{
		if( globals.daily_challenge_progress < 1 )
			daily_challenge_letters.text = "[444444]M A X S T E E L[-]";
		else
		{
			bool grayed = false;
			string text = "[00ffff]M ";
			for( int i = 1; i < globals.daily_challenge_character.Length; i++ )
			{
				if( i >= globals.daily_challenge_progress && !grayed )
				{
					text += "[-][444444]";
					grayed = true;
				}
				text += globals.daily_challenge_character[i];
			}
			text += "[-]";
			daily_challenge_letters.text = text;
		}
		
		// Progress reaching the character count means every letter is lit, so the done text shows
		// instead.
		if( globals.daily_challenge_progress < globals.daily_challenge_character.Length )
			daily_challenge_description_label.text = Localization.instance.Get( "daily challenge description" );
		else
			daily_challenge_description_label.text = Localization.instance.Get( "daily challenge done" );
	}
	
	public bool active
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			// There is no early return here, so each assignment reactivates the panel and, when
			// true, refreshes everything below.
			gameObject.SetActiveRecursively( value );
			
			if( value )
			{
				//update the progress as a percentage
				progress_label.text = globals.total_mission_progress.ToString() + "% " + Localization.instance.Get( "paused complete" );
				
				//update the ultralinks
				int collected = globals.mission_ultralinks_collected( globals.current_mission_number );
				int total_count = globals.mission_ultralinks_total( globals.current_mission_number );
				ultralink_collected_label.text = collected.ToString() + " / " + total_count.ToString() + "\n" + Localization.instance.Get( "pause ultralink count" );
				// The float cast avoids integer division: 3 of 8 gives 0.375, not 0.
				ultralink_collected_sprite.fillAmount = (float)collected / total_count;
				
				update_daily_challenge_letters();
				
				if( !globals.tutorial_step_finished( tutorial_step_enum.results ) )
					store_button.active = false;
			}
		}
	}
	
	private void Start()
	{
		if( skip_cheat_button && !globals.using_test_buttons )
		{
			skip_cheat_button.gameObject.SetActiveRecursively( false );
			Destroy( skip_cheat_button.gameObject );
		}
		
		mute_music_button.state = !globals.music_muted;
		mute_sfx_button.state = !globals.sfx_muted;
	}
	
	public void check_buttons()
	{
		if( mute_music_button.clicked ) {
			globals.toggle_music_mute();
			// Reading the state back from globals keeps the toggle matched to the real setting.
			mute_music_button.state = !globals.music_muted;
			globals.mission_UI.play_tap_vfx( mute_music_button.transform.position );
			globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );
		}
		if( mute_sfx_button.clicked ) {
			globals.toggle_sfx_mute();
			mute_sfx_button.state = !globals.sfx_muted;
			globals.mission_UI.play_tap_vfx( mute_sfx_button.transform.position );
			globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );
		}
		if( goals_button.clicked ) {
			globals.mission_UI.goals_panel.active = true;
			active = false;	//hide the pause panel while the goals are shown
			globals.mission_UI.play_tap_vfx( goals_button.transform.position );
			globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );
		}
		//if they quit to the menu or store, clear the mission data so an error doesn't occur that can't be recovered from
		if( globals.mission_UI.pause_panel.quit_button.clicked ) {
			// Quit takes priority: when it is clicked, the store branch below is skipped that
			// frame.
			globals.fade_out_music( 0.1f );
			globals.quit_to_title();
			globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );
		}
		else if( globals.mission_UI.pause_panel.store_button.clicked ) {
			// The flag is set before quit_to_title runs, so it is already true during that call.
			globals.quit_to_store = true;
			globals.fade_out_music( 0.1f );
			globals.quit_to_title();
			globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );
		}
	}
}
