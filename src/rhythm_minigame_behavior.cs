using UnityEngine;

/// <summary>
/// Timing test: rings grow toward scale 1, and the player taps inside 1 ± wiggle. Each ring ends as
/// a win or a fail.
/// </summary>
public class rhythm_minigame_behavior : MonoBehaviour 
{
	public float wiggle = 0.1f;	//how close scale must be to one to be a valid hit
	public int total_rings = 20;
	public robro_expander_behavior expander;
	public float_range expand_speed;
	public float acceleration = 0.1f;
	public float rotation_scale = 1f;	//multiply the # of wins by it to get the speed
	public button_behavior miss_button;
	public button_behavior back_button;
	public button_behavior reset_button;
	public UILabel wins_label;
	public UILabel fails_label;
	public UILabel remaining_label;
	
	private int _wins;
	private int _fails;
	private int _remaining_rings;
	
	// Use this for initialization
	void Start () 
	{
		reset();
	}
	
	private void reset()
	{
		_wins = 0;
		_fails = 0;
		_remaining_rings = total_rings;
		
		back_button.active = false;
		reset_button.active = false;
		
		miss_button.reset();
		
		expander.reset();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// After the last ring, only the back and reset buttons are handled.
		if( _remaining_rings < 1 )	//end of the minigame
		{
			back_button.active = true;
			reset_button.active = true;
			expander.active = false;
			
			if( back_button.hit )
				Application.LoadLevel( "ms main menu" );
			else if( reset_button.hit )
				reset();
			
			return;
		}
		
		// Rings speed up as they run out: at full rings the lerp gives max, and it moves toward
		// min, since speed here is seconds to reach scale 1.
		float current_speed = Mathf.Lerp( expand_speed.min, expand_speed.max, (float)_remaining_rings / total_rings );
		expander.scale += Time.deltaTime / current_speed;
		expander.transform.localScale = new Vector3( expander.scale, expander.scale, 1 );
		
		// Rotation speed grows with wins, and direction is chosen per ring.
		expander.transform.Rotate( 0, 0, _wins * Time.deltaTime * rotation_scale * ( expander.clockwise ? -1 : 1 ) );
		
		// A miss tap counts only once the ring is past half size, so early stray taps are ignored.
		if( miss_button.hit && expander.scale > 0.5f )
		{
			_fails++;
			expander.reset();
			_remaining_rings--;
		}
		else if( expander.scale > 1 + wiggle )	//expander went too far
		{
			_fails++;
			expander.reset();
			_remaining_rings--;
		}
		else if( Mathf.Abs( expander.scale - 1 ) < wiggle )
		{
			expander.good = true;
			
			if( expander.button.hit )
			{
				_wins++;
				expander.reset();
				_remaining_rings--;
			}
		}
			
		wins_label.text = _wins.ToString();
		fails_label.text = _fails.ToString();
		remaining_label.text = _remaining_rings.ToString();
	}
}
