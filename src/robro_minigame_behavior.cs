using UnityEngine;

/// <summary>
/// Hold-and-release charge minigame that awards continues. Each try fills a charge meter, and
/// releasing with the remaining charge inside the sweet spot wins.
/// </summary>
public class robro_minigame_behavior : MonoBehaviour 
{
	public int max_tries = 5;
	public int min_wins = 3;	//max_tries must be at least min_wins + 2 to win a perfect
	public float reset_speed = 0.5f;	//how long a load takes to reset
	
	public button_behavior main_button;
	public UILabel instructions_label;
	public robro_progress_dot_behavior progress_dot_prefab;
	public float max_pitch = 2f;
	public float progress_dot_rotation = 5;		//spin each dot a little so the progress looks cooler when filled
	public float dot_starting_rot;		//so progress_dot_rotation can be calibrated for 5 but still center on the 3 dots at pi/3, pi/2, and 2pi/3
	public Color empty_pip_color = Color.clear;
	public Color good_pip_color = Color.green;
	public Color bad_pip_color = Color.red;
	public UIFilledSprite sweet_spot_sprite;
	public UIFilledSprite charge_meter;
	public AudioSource static_loop;
	public AudioSource pitched_loop;
	public float_range sweet_spot_size;	//degrees around the sphere the player has to cross to win
	public float_range speed;			//degrees per frame to start and end the loading
	
	internal menu_steel_behavior steel;

	private int _wins;
	private int _fails;
	private int _tries;		//counts down from max_tries
	private float _rotation;	//for how full the charge meter is
	private bool _started;
	private bool _stopped;
	private bool _resetting;	//just played a win or a loss and is resetting the charge meter
	private bool _release_tweened;	//the release instruction has already been shown this try
	
	private bool _taptap;	//released early, so the next tap stops the charge
	
	private robro_progress_dot_behavior[] progress_dot;
	private TweenScale _instruction_tween;
	
	// Use this for initialization
	void Start () 
	{
		// One progress dot per try, fanned out by progress_dot_rotation degrees each.
		progress_dot = new robro_progress_dot_behavior[max_tries];
		for( int i = 0; i < max_tries; i++ )
		{
			progress_dot[i] = Object.Instantiate( progress_dot_prefab ) as robro_progress_dot_behavior;
			progress_dot[i].transform.parent = transform;
			progress_dot[i].transform.localPosition = Vector3.zero;
			progress_dot[i].transform.localScale = Vector3.one;
			progress_dot[i].transform.localEulerAngles = new Vector3( 0, 0, progress_dot_rotation * i + dot_starting_rot );
			progress_dot[i].color = empty_pip_color;
		}
		
		reset();
	}
	
	public void play_instruction_tween()
	{
		if( !_instruction_tween ) _instruction_tween = instructions_label.GetComponent<TweenScale>();
		_instruction_tween.Reset();
		_instruction_tween.Play( true );
	}
	
	public void reset()
	{
		for( int i = 0; i < max_tries; i++ )
			progress_dot[i].color = empty_pip_color;
		
		_wins = 0;
		_fails = 0;
		charge_meter.fillAmount = 0;
		sweet_spot_sprite.fillAmount = sweet_spot_size.max;
		_rotation = 0;
		
		//go to the next try, which renders any left behind in the array moot
		_tries = max_tries + 1;	//this will become max_tries when next_try is used
		next_try();
	}
	
	private void next_try()
	{
		_tries--;
		_started = false;
		_stopped = false;
		// Each try starts in resetting, so the meter drains and waits for the button to be
		// released before the next charge.
		_resetting = true;
		_release_tweened = false;
		_taptap = false;
	}
	
	private void resolve()	//switch from the robro minigame to the main menu and play reactions
	{
		steel.main_menu.dialogue_panel.speaker = dialogue_speaker_enum.steel;
		steel.main_menu.dialogue_panel.showing = true;
			
		// A perfect result needs every try won and adds 3 continues; a result of at least min_wins
		// but short of perfect adds 1.
		if( _wins == max_tries )
		{
			globals.store_item[store_item_type_enum.consumable_continue].level += 3;	//0-2 while 1-3 are displayed, so this effectively adds 3
			globals.max_shielded = true;
			steel.play_minigame_result_anim( steel_minigame_result_enum.perfect );
			steel.main_menu.dialogue_panel.text = Localization.instance.Get( "dialogue robro perfect" );
			globals.sound_master.play( "SFX_UI_Steel_Robro_3_Final_Best", null );
			globals.sound_master.play( "Speech_FX_Max_Dialogue_Victory", null );
		}
		else if( _wins >= min_wins )
		{
			globals.store_item[store_item_type_enum.consumable_continue].level++;
			globals.max_shielded = true;
			steel.play_minigame_result_anim( steel_minigame_result_enum.win );
			steel.main_menu.dialogue_panel.text = Localization.instance.Get( "dialogue robro win" );
			globals.sound_master.play( "SFX_UI_Steel_Robro_3_Final_Good", null );
		}
		else
		{
			steel.play_minigame_result_anim( steel_minigame_result_enum.lose );
			steel.main_menu.dialogue_panel.text = Localization.instance.Get( "dialogue robro lose" );
			globals.sound_master.play( "SFX_UI_Steel_Robro_3_Final_Fail", null );
			globals.sound_master.play( "Speech_FX_Max_Dialogue_Kidding", null );
		}
		steel.return_to_main_menu = true;
		
		// Resetting here restores _tries, which stops resolve from running again on the next step.
		reset();
	}
	
	private void FixedUpdate()
	{
		if( _resetting ) //go back to center and wait to start again
		{
			// The meter drains at 1/reset_speed per second. The next try starts only when it is
			// empty and the button is up.
			if( _rotation > 0f ) //full load was already released into the end result
				_rotation -= Time.deltaTime / reset_speed;
			else if( !main_button.pressed )
			{
				_rotation = 0f;
				_resetting = false;
				instructions_label.text = Localization.instance.Get( "robro hold" );
			}		
			charge_meter.fillAmount = _rotation;	
		}
		else if( _tries < 1 )	//don't play steel reactions during the reset at the end of the last try
			resolve();
		else if( _stopped )	//the charge was released, so score this try
		{
			static_loop.Stop();
			pitched_loop.Stop();
			
			// A rotation above 1 means the charge went past the top of the meter.
			if( _rotation > 1f )	//rotated past the reset threshold - failed
			{
				globals.sound_master.play( "SFX_UI_Steel_Robro_2_Release_Fail", null );
				_fails++;
				// Dots are colored from the last index down, because _tries counts down.
				progress_dot[_tries - 1].color = bad_pip_color;
				instructions_label.text = Localization.instance.Get( "robro late" );
				steel.play_minigame_miss();
			}
			else if( 1f - _rotation < sweet_spot_sprite.fillAmount )	//ROBRO is within the sweet spot - victory
			{
				// The sound index is the win count before incrementing, starting at 0.
				globals.sound_master.play( "SFX_UI_Steel_Robro_1_Release_" + _wins.ToString(), null );
				_wins++;
				progress_dot[_tries - 1].color = good_pip_color;
				if( _wins == max_tries )	//insta-won!
				{
					instructions_label.text = Localization.instance.Get( "robro good 3" );
					steel.play_minigame_success( 2 );
				}
				else if( _wins > max_tries / 2 )
				{
					instructions_label.text = Localization.instance.Get( "robro good 2" );
					steel.play_minigame_success( 1 );
				}
				else
				{
					instructions_label.text = Localization.instance.Get( "robro good" );
					steel.play_minigame_success( 0 );
				}
				play_instruction_tween();
			}
			else	//released before the sweet spot - failed early
			{
				globals.sound_master.play( "SFX_UI_Steel_Robro_2_Release_Fail", null );
				_fails++;
				progress_dot[_tries - 1].color = bad_pip_color;
				instructions_label.text = Localization.instance.Get( "robro early" );
				steel.play_minigame_miss();
			}
			
			next_try();
		}
		else if( main_button.pressed || _taptap )
		{
			// In tap mode, the next press stops the charge instead of continuing the fill.
			if( main_button.pressed && _taptap )
				_stopped = true;	
			else
			{
				// The sweet spot shrinks with wins, from max at 0 wins down to min when every try
				// is won.
				sweet_spot_sprite.fillAmount = Mathf.Lerp( sweet_spot_size.max, sweet_spot_size.min, (float)_wins / max_tries );    
				
				if( _rotation <= 1f )
				{
					//speed up every subsequent try
					float speed_multiplier = Mathf.Lerp( speed.min, speed.max, (float)_tries / max_tries );
					_rotation += Time.deltaTime / speed_multiplier;   //degrees per second times current frame time to get degrees for this frame
					charge_meter.fillAmount = _rotation;
					pitched_loop.pitch = Mathf.Lerp( 1, max_pitch, _rotation );
				}
				//if the charge has reached the sweet spot and the instruction hasn't been tweened
				if( 1f - _rotation < sweet_spot_sprite.fillAmount && !_release_tweened )	
				{
					instructions_label.text = Localization.instance.Get( _taptap ? "robro tap" : "robro release" );	//show and tween the instruction text
					play_instruction_tween();
					_release_tweened = true;
				}
				
				_started = true;
				if( !static_loop.isPlaying )
				{
					static_loop.Play();
					pitched_loop.Play();
					globals.sound_master.play( "SFX_UI_Steel_Robro_0_Tap", null );
				}
			}
		}
		else if( _started )	//we're not pressing the button, it was pressed before, and no ones taptapped before
		{
			// Releasing before half charge switches to tap mode, where the charge keeps filling
			// until the next press.
			if( _rotation < 0.5f )	//if you release immediately into the minigame, go to tapping mode
			{
				_taptap = true;
				instructions_label.text = string.Empty;
			}
			else
				_stopped = true;	//completely finished with the pressing, submission to outcome
		}
	}
}
