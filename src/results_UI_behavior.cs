using UnityEngine;

/// <summary>
/// End-of-mission screen. A victory tallies the score, stars and currency; a defeat shows progress
/// and store prompts. It also saves data and reports achievements.
/// </summary>
public class results_UI_behavior : MonoBehaviour 
{
	public GameObject victory_panel;	//contains score, currency, and stars
	public GameObject defeat_panel;	//contains progress, steel insult, and plan again button
	public UILabel score_label;
	public UILabel currency_label;
	public tweenpath_behavior[] star;
	public UILabel progress_label;
	public GameObject new_best_score;
	public GameObject new_best_progress;
	public button_behavior[] retry_button;
	public button_behavior[] OK_button;
	public button_behavior quit_to_store_button;
	public UISprite defeat_throbber;
	public tutorial_arrow_behavior tutorial_arrow;
	public GameObject store_button_highlight;
	public sfx_jukebox_behavior sfx_jukebox;	//to play the star sfx
	public string victory_stinger;
	
	private float _score_counter_increment;
	private int _score_counter;		//for tally up effect
	public bool victory;
	
	/// <summary>
	/// Only missions 0 to 4 have completion achievements; any other number reports nothing.
	/// </summary>
	private void report_current_mission_completion( float completion = 1 )
	{
		switch( globals.current_mission_number )
		{
			case 0:
				gamecenter_handler.report_achievement( achievement_enum.mission_complete_0, completion );
				break;
			case 1:
				gamecenter_handler.report_achievement( achievement_enum.mission_complete_1, completion );
				break;
			case 2:
				gamecenter_handler.report_achievement( achievement_enum.mission_complete_2, completion );
				break;
			case 3:
				gamecenter_handler.report_achievement( achievement_enum.mission_complete_3, completion );
				break;
			case 4:
				gamecenter_handler.report_achievement( achievement_enum.mission_complete_4, completion );
				break;
		}
	}
	
	private void Start()
	{
		// Without a current mission, victory keeps its serialized value.
		if( globals.current_mission != null )
			victory = globals.mission_result == mission_result_enum.victory;
		
		if( victory )
		{
			defeat_panel.SetActiveRecursively( false );
			victory_panel.SetActiveRecursively( true );
			score_label.text = Localization.instance.Get( "results score" ) + " 0";
			currency_label.text = "0";
			//tally up to the final score over about three seconds
			_score_counter_increment = globals.mission_score / 3f;	//to tweak the time, just multiply this by delta time
			
			//add the currency for the stars earned
			// The first star comes with every victory, so its reward is the least paid. Only i = 1
			// and 2 are checked; the last threshold passed wins, so the reward is cumulative rather
			// than summed.
			int earned_currency = globals.current_mission.cumulative_reward( 0 );
			for( int i = 1; i < 3; i++ )
				if( globals.mission_score > globals.current_mission.score_threshold( i - 1 ) )	//note it goes 1, 2
					earned_currency = globals.current_mission.cumulative_reward( i );
			globals.change_currency( earned_currency, false );
			
			// The comparison must run before save_mission_score, or the new score would be
			// compared with itself.
			new_best_score.SetActiveRecursively( globals.mission_score > globals.load_high_score( -1 ) );
			globals.save_mission_score();
			
			globals.set_tutorial_step_finished( tutorial_step_enum.results );	//don't need to set it the rest of the way
			globals.set_tutorial_step_finished( tutorial_step_enum.health );	//don't give them the health tutorial after this victory screen
			
			score_label.audio.Play();
			globals.play_stinger_from_set( victory_stinger );
			globals.sound_master.play( "SFX_UI_Victory", null );
			globals.sound_master.play( "Speech_FX_Max_Dialogue_Victory", null );
			globals.fade_out_music( 0.5f );
			
			//report the mission results for iAds and Heyzap
			metrics.report_run( "victory" );
			
			//raise 100% on this level's achievement
			report_current_mission_completion( 1f );
			
			//perform other victory-related achievement reports like lost_grapples
			gamecenter_handler.report_achievement( achievement_enum.lost_grapples, globals.lost_grapples / (float)globals.ACHIEVEMENT_LOST_GRAPPLE_COUNT );
			globals.perfect_run_check();
		}
		else	//defeat
		{
			victory_panel.SetActiveRecursively( false );
			defeat_panel.SetActiveRecursively( true );
			progress_label.text = Localization.instance.Get( "results progress" ) + "\n" + globals.total_mission_progress.ToString() + "%";
			
			// The same order applies here: compare with the saved progress, then save.
			new_best_progress.SetActiveRecursively( globals.total_mission_progress > globals.load_mission_progress( -1 ) );
			globals.save_mission_progress();
			
			if( globals.can_afford_something )
			{
				store_button_highlight.gameObject.SetActiveRecursively( true );
				
				// The first defeat with affordable items forces the store route by hiding OK and
				// retry and showing the arrow. The step is then marked done, so this happens only
				// once.
				if( !globals.tutorial_step_finished( tutorial_step_enum.results ) )
				{
					//disable retry buttons and enable the tutorial arrow
					tutorial_arrow.active = true;
					defeat_throbber.gameObject.active = false;
					foreach( button_behavior button in OK_button )
						button.active = false;
					foreach( button_behavior button in retry_button )
						button.active = false;
					globals.set_tutorial_step_finished( tutorial_step_enum.results );
				}
				else
					tutorial_arrow.active = false;
			}
			else
			{
				store_button_highlight.gameObject.SetActiveRecursively( false );
				tutorial_arrow.active = false;
			}
			
			globals.sound_master.play( "SFX_UI_Defeated", null ); 
			
			//report the mission results for iAds and Heyzap
			metrics.report_run( "defeat" );
			
			//raise the partial achievement on this level
			report_current_mission_completion( globals.total_mission_progress / 100f );
		}
		
		// This runs after both branches, so it overrides any retry buttons activated above.
		if( globals.platform == platform_enum.android_play )
			foreach( button_behavior b in retry_button )
				b.active = false;	//don't let them restart the level on this platform
			
		globals.save_store_items();
		globals.save_current_goals();
		globals.report_currency_achievement_progress();
	}
	
	private void Update()
	{
		if( victory )
		{
			// Star checks happen only while the tally is running. Once the counter reaches the
			// final score, no further stars can flip.
			if( _score_counter < globals.mission_score )	//the stars flip in every frame, so we need to keep ticking up the score until they're all flipped
			{
				// Casting truncates, so a small increment times deltaTime could be 0; the +1
				// guarantees progress every frame.
				_score_counter += (int)( _score_counter_increment * Time.deltaTime ) + 1;	//+ 1 to make sure this always advances
				if( _score_counter > globals.mission_score )
					_score_counter = globals.mission_score;
				
				// The first star waits for the panel's rotation tween to finish. The factor == 0
				// checks make each star play only once.
				if( victory_panel.GetComponent<TweenRotation>().tweenFactor == 1f && star[0].factor == 0f )
				{
					star[0].Play();
					// The label is set from the cumulative reward for that star, not added to, so
					// its value stays correct even if several stars flip in one frame.
					currency_label.text = globals.current_mission.cumulative_reward( 0 ).ToString();	//+= would cause accumulating errors here
					sfx_jukebox.play_by_name( "SFX_UI_Score_Star_Awarded_1" );
				}
				if( _score_counter > globals.current_mission.score_threshold( 0 ) && star[1].factor == 0f )
				{
					star[1].Play();
					currency_label.text =  globals.current_mission.cumulative_reward( 1 ).ToString();
					sfx_jukebox.play_by_name( "SFX_UI_Score_Star_Awarded_2" );
				}
				if( _score_counter > globals.current_mission.score_threshold( 1 ) && star[2].factor == 0f )
				{
					star[2].Play();
					currency_label.text =  globals.current_mission.cumulative_reward( 2 ).ToString();
					sfx_jukebox.play_by_name( "SFX_UI_Score_Star_Awarded_3" );
				}
				
				score_label.text = Localization.instance.Get( "results score" ) + " " + _score_counter.ToString();
			}
			else if( score_label.audio.isPlaying && sfx_jukebox ) {
				sfx_jukebox.play_by_name( "SFX_UI_Score_Tally_Loop_Locked" );	//this always sounds better when the score hits the final number
				score_label.audio.Stop();
			}
		}
		
		foreach( button_behavior button in OK_button )
			if( button.clicked )
			{
				globals.mute_all_music();
				globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );	//need to play a sfx before the scene change
				Application.LoadLevel( "ms main menu" );
			}
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			globals.mute_all_music();
			globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );	//need to play a sfx before the scene change
			Application.LoadLevel( "ms main menu" );
		}
		foreach( button_behavior button in retry_button )
			if( button.clicked )
			{
				globals.mute_all_music();
				globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );	//need to play a sfx before the scene change
				globals.sound_master.play( "Speech_FX_Max_Dialogue_Start", null );
				globals.start_mission();
			}
		if( quit_to_store_button.clicked )
		{
			globals.quit_to_store = true;
			globals.mute_all_music();
			globals.sound_master.play( "SFX_UI_Title_Button_Selected_a", null );	//need to play a sfx before the scene change
			Application.LoadLevel( "ms main menu" );
		}
	}
}
