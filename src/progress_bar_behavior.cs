using UnityEngine;

/// <summary>
/// Vertical mission progress bar, with one sprite per scene and a max_sprite marker that moves
/// along it.
/// </summary>
public class progress_bar_behavior : MonoBehaviour 
{
	public int sprite_spacing;
	public Vector2 starting_pos;
	public UISprite max_sprite;
	public UISprite boss_sprite;	//instantiate all sprites as children of gameObject
	public UISprite rush_sprite;
	public UISprite combat_sprite;
	public string passed_rush_sprite_name;
	public string passed_combat_sprite_name;
	public ParticleSystem vfx;
	
	private UISprite[] section_sprite;
	private TweenPosition _tween;
	private int _previous_progress;
	
	public bool showing
	{
		set
		{
			if( !_tween ) _tween = GetComponent<TweenPosition>();
			_tween.Play( value );
		}
	}
	
	private void init()
	{
		// The array is sized from the scene count. Indexes 0, 1 and the last one are filled
		// directly, so a mission needs at least two scenes; with exactly two, index 1 is
		// overwritten by the boss sprite.
		section_sprite = new UISprite[globals.current_mission.scene.Length];
		
		//the first one will never be a boss, so we can set it immediately
		section_sprite[0] = rush_sprite;
		section_sprite[1] = combat_sprite;
		section_sprite[section_sprite.Length - 1] = boss_sprite;
		
		for( int i = 0; i < section_sprite.Length; i++ )
		{
			// Middle scenes alternate by index: odd indexes get combat copies and even indexes get
			// rush copies, so scenes 2 to 4 go rush, combat, rush.
			if( i > 1 && i < section_sprite.Length - 1 )	//2nd scene will always be combat; boss is always last; rush is only for other scenes
				if( i % 2 == 1 )
				{
					UISprite combat_copy = Object.Instantiate( combat_sprite ) as UISprite;
					combat_copy.transform.parent = transform;
					combat_copy.transform.localScale = combat_sprite.transform.localScale;
					section_sprite[i] = combat_copy;
				}
				else
				{
					UISprite rush_copy = Object.Instantiate( rush_sprite ) as UISprite;
					rush_copy.transform.parent = transform;
					rush_copy.transform.localScale = rush_sprite.transform.localScale;
					section_sprite[i] = rush_copy;
				}
			
			// Sprites are stacked sprite_spacing apart along y, starting from starting_pos.
			section_sprite[i].transform.localPosition = starting_pos + new Vector2( 0, sprite_spacing * i );
		}
		
		max_sprite.transform.localPosition = starting_pos;
		
		_previous_progress = 0;
	}
	
	private void Update()
	{
		if( globals.current_mission == null )
			return;
		
		// init is deferred until a current mission exists, because the scene count is unknown
		// before that.
		if( section_sprite == null || section_sprite.Length < 1 )
			init();
		
		//clamp the progress sprite to the current level; avoid crashing on the report screen when we lose a level though
		float clamped_progress = globals.section_progress > 1f ? 1f : globals.section_progress;	//clamping goes over the pixel size by about half a pixel, so it's pretty sloppy
		// Progress is capped at 1 so the marker never passes the current scene's slot. For
		// example, scene 2 at 0.5 progress gives 2 + 1 - 1 = 2 spacings.
		float current_sprite_position = globals.current_mission.current_scene + clamped_progress * 2 - 1;	//the - 1 is for the past, horiztonal scrolling mission

		max_sprite.transform.localPosition = starting_pos + new Vector2( 0, current_sprite_position * sprite_spacing );
		
		//highlight sections that the player has passed
		if( globals.current_mission.current_scene > _previous_progress )
		{
			// Passed sprites use the same odd-is-combat rule, so the boss slot at the end also
			// gets a passed rush or combat name.
			for( int i = 0; i < globals.current_mission.current_scene; i++ )
			{
				if( i % 2 == 1 )
					section_sprite[i].spriteName = passed_combat_sprite_name;
				else
					section_sprite[i].spriteName = passed_rush_sprite_name;
			}
			
			// The vfx plays at the previous scene's sprite. The bound check prevents indexing past
			// the end once every scene is complete.
			if( vfx && _previous_progress < section_sprite.Length )	//don't do the vfx if they finished the mission
			{
				vfx.transform.position = section_sprite[_previous_progress].transform.position;
				vfx.Play();
			}
			
			_previous_progress = globals.current_mission.current_scene;
		}
	}
}
