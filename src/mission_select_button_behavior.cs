using UnityEngine;

/// <summary>
/// Level select button. The locked state swaps the background sprite and hides the score and star
/// data every frame.
/// </summary>
public class mission_select_button_behavior : button_behavior 
{
	public UISprite background_sprite;
	public UISprite glow;
	public GameObject data;
	public GameObject new_indicator;
	public UISprite[] star;
	public UILabel mission_name;
	public UILabel high_score;
	public string shown_name;
	public string locked_name;
	public int star_rating;
	
	private bool _locked = false;
	
	public bool locked 
	{
		get
		{
			return _locked;
		}
		set
		{
			// The sprite is swapped before the flag is stored, so setting the same value twice
			// simply reapplies the same sprite.
			background_sprite.spriteName = value ? locked_name : shown_name;
			_locked = value;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Hiding the data every frame keeps it hidden even if the panel reactivates it
		// recursively.
		if( _locked )
		{
			data.SetActiveRecursively( false );
			return;
		}
		
		//show as many stars as the star rating
		for( int i = 0; i < star.Length; i++ )
			star[i].gameObject.active = (i < star_rating);
	}
}
