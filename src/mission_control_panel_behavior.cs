using UnityEngine;

/// <summary>
/// Mission select panel: computes stars and lock state from saved high scores, then shows
/// per-button data and the daily challenge letters.
/// </summary>
public class mission_control_panel_behavior : MonoBehaviour 
{
	public mission_select_button_behavior[] mission_button;
	public TweenScale loading_tween;	//tween, which when started, will disable the whole panel
	public UILabel total_score_label;
	public UILabel daily_challenge_label;
	
	private string _last_language;
	
	[HideInInspector] public bool loading = false;	//flagged when we start loading a new mission to prevent multiple button presses
	
	public bool active
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			// The early return also skips set_button_data_visibility, so re-activating an already
			// active panel does not refresh the buttons.
			if( gameObject.active == value ) return; //if we're being activated/deactivated over and over, do it only once
			gameObject.SetActiveRecursively( value );
			
			// Button data is refreshed on every activation because lock and progress state may
			// have changed while the panel was hidden.
			if( value ) set_button_data_visibility();
		}
	}
	
	private void update_daily_challenge_text()
	{
		if( globals.daily_challenge_progress < 1 )
			daily_challenge_label.text = Localization.instance.Get( "daily challenge" ) + ": [444444]M A X S T E E L[-]";
		else
		{
			bool grayed = false;
			// The first letter is always shown lit once progress is at least 1; the loop starts at
			// index 1 and appends every later character.
			string text = Localization.instance.Get( "daily challenge" ) + ": [00ffff]M ";
			for( int i = 1; i < globals.daily_challenge_character.Length; i++ )
			{
				// Letters at indexes below daily_challenge_progress stay lit. The gray color tag
				// is opened only once, at the first index that reaches progress; for example,
				// progress 3 lights indexes 0 to 2.
				if( i >= globals.daily_challenge_progress && !grayed )
				{
					text += "[-][444444]";
					grayed = true;
				}
				text += globals.daily_challenge_character[i];
			}
			text += "[-]";
			daily_challenge_label.text = text;
		}
	}
	
	private void update_best_text( int n )
	{
		int high_score = globals.load_high_score( n );
		int mission_progress = globals.load_mission_progress( n );
		// A high score takes priority over a percentage. Missions with neither show an empty label
		// rather than "0".
		if( high_score > 0 )
			mission_button[n].high_score.text = Localization.instance.Get( "mission best" ) + ": " + high_score.ToString("n0");
		else if( mission_progress > 0 )
			mission_button[n].high_score.text = Localization.instance.Get( "mission best" ) + ": " + mission_progress.ToString() + "%";
		else	//no progress or high score
			mission_button[n].high_score.text = string.Empty;
	}
	
	private void set_button_data_visibility()
	{
		//get whether the mission has been played and won (so it has a best progress/score) to determine whether it's locked or unlocked
		for( int i = 0; i < mission_button.Length; i++ )
		{
			if( mission_button[i].locked )
			{
				mission_button[i].glow.gameObject.active = false;
				mission_button[i].data.SetActiveRecursively( false );
				mission_button[i].new_indicator.SetActiveRecursively( false );
			}
			else if( globals.load_mission_progress( i ) == 0 ) //this mission shouldn't be locked but it hasn't been played yet
			{
				mission_button[i].data.SetActiveRecursively( false );
				mission_button[i].glow.gameObject.active = true;
				mission_button[i].new_indicator.SetActiveRecursively( true );
			}
			else	//this mission has already been played
				mission_button[i].new_indicator.SetActiveRecursively( false );
			
			// Best-score text is only rebuilt when the language differs from the last pass, so a
			// new high score alone does not refresh these labels.
			if( _last_language != Localization.instance.currentLanguage )
				update_best_text( i );
		}
		
		if( _last_language != Localization.instance.currentLanguage )
			update_daily_challenge_text();
		
		// The language is recorded after all buttons are updated, so every button sees the same
		// comparison result on this pass.
		_last_language = Localization.instance.currentLanguage;
	}
	
	/// <summary>
	/// Stars and locks are set once here from saved scores; set_button_data_visibility then reads
	/// the locked flags written below.
	/// </summary>
	private void Start()
	{
		//figure out how many missions they've unlocked
		int unlocked_count = 0;
		int total_score = 0;
		for( int i = 0; i < mission_button.Length; i++ )
		{
			int high_score = globals.load_high_score( i );
			total_score += high_score;
		
			//mission buttons
			if( high_score > 0 )
			{
				// Stars are only computed for indexes below mission_count, because globals.mission
				// has no entry beyond that.
				if( i < globals.mission_count )
				{
					//don't work on mission 6 if there's no mission 6
					if( high_score > globals.mission[i].score_threshold( 1 ) )
						mission_button[i].star_rating = 3;
					else if( high_score > globals.mission[i].score_threshold( 0 ) )
						mission_button[i].star_rating = 2;
					else if( high_score > 0 )
						mission_button[i].star_rating = 1;
					else
						mission_button[i].star_rating = 0;	//only for when the level doesn't exist
				}

				//unlock the next level
				if( i < globals.mission_count - 1 )
					unlocked_count = i + 1;	
			}
			else	//high score is zero, no stars for you!
				mission_button[i].star_rating = 0;
		}
		
		//lock all the levels after the last unlocked level
		for( int i = unlocked_count + 1; i < mission_button.Length; i++ )
			mission_button[i].locked = true;
		
		total_score_label.text = Localization.instance.Get( "mission total score" ) + ": " + total_score.ToString("n0");
		
		set_button_data_visibility();
	}

	/// <summary>
	/// Every unlocked button that reports clicked starts loading. The loading flag is not checked
	/// here.
	/// </summary>
	public void check_buttons()
	{
		for( int i = 0; i < mission_button.Length; i++ )
			if( mission_button[i].clicked && !mission_button[i].locked )
			{
				globals.set_current_mission( i );
				globals.sound_master.play( "SFX_UI_Main_Menu_Button_Level_Selected", null );
				globals.sound_master.play( "Speech_FX_Max_Dialogue_Start", null );
				start_loading();
				
				//report the mission start to metrics
				metrics.report_mission_start( i );
			}
	}
	
	/// <summary>
	/// Plays this panel's own TweenScale in reverse while the loading tween plays forward; the
	/// loading tween is what disables the panel.
	/// </summary>
	public void start_loading()
	{
		loading = true;
		GetComponent<TweenScale>().Play( false );
		loading_tween.Play( true );
	}
}
