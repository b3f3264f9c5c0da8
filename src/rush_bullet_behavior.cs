/*
 * Moves a bullet in a straight line from start_pos to end_pos. It hurts the player on reaching
 * them while they are running, and counts a dodge when they are jumping or sliding. Progress
 * starts at 0 in Start or reset. hide hides the model and waits for its sound before deactivating
 * the object, so the same object can be reset and fired again.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Rush/rush_bullet_behavior")]
public class rush_bullet_behavior : MonoBehaviour {
	
	// bullet model
	public string type_tag;
	public GameObject model;
	
	public float speed;
	public int damage;
	
	public AudioClip[] impact_sfx;
	public AudioClip[] miss_sfx;
	public ParticleSystem impact_vfx;
	
	private Vector3 _start_pos;
	private Vector3 _end_pos;
	/// <summary>
	/// At -1, Update does nothing until Start sets progress to 0.
	/// </summary>
	private float _progress = -1;
	
	private bool _tagged_for_deactivation = false;
	
	private bool _dodged = false;
	
	
	void Start () {
		_progress = 0;
		// Sound effects play through this object's AudioSource, so one is added if none exists.
		if (!audio) {
			gameObject.AddComponent<AudioSource>();
		}
		
	}
	
	
	public Vector3 start_pos{ set { _start_pos = value; transform.position = value; }}
	
	public Vector3 end_pos{ set { _end_pos = value; }}

	public bool active { 
		get { return gameObject.active; } 
		set { gameObject.SetActiveRecursively(value); } // shut off all child meshes
	}
	
	public void reset()
	{
		_progress = 0;
		_tagged_for_deactivation = false;
		_dodged = false;
		active = true;
	}
	
	public void hide()
	{
		model.SetActiveRecursively(false);
		_tagged_for_deactivation = true;
	}

	private void play_random_sfx_from_set(AudioClip[] s)
	{
		if (globals.sfx_muted)
			return;
		
		if (s == null || s.Length < 1)
			return;
		
		AudioClip c = s[Random.Range(0,s.Length)];
		if (c)
		{
			audio.clip = c;
   			audio.Play();
		}
	}    
	
	void Update () {
	   
		if (_progress < 0)
		{
			return;
		}
		
		// wait for any impact sounds to finish
		if (_tagged_for_deactivation)
		{
			// The object stays active while the impact or miss clip finishes, then shuts off.
			if (!audio.isPlaying)
				active = false;
			return;
		}
		
		// speed is the fraction of the path covered per second, so a speed of 2 crosses it in 0.5
		// s. Lerp clamps past 1, so the bullet rests at end_pos.
		_progress += speed * Time.deltaTime;
		transform.position = Vector3.Lerp (_start_pos, _end_pos, _progress);
		transform.LookAt(_end_pos);
		
		// The hit test uses the XZ plane only. A squared distance under 1 means within 1 unit,
		// whatever the height.
		if (globals.xz(transform.position - globals.rush_maingame.max.transform.position).sqrMagnitude < 1)
		{ // HIT!!  no in air damage, so only damage if it hits him while he's on the ground
			if (globals.rush_maingame.max.state == max_rush_state_enum.running) {
				globals.rush_maingame.max.get_hurt(damage);
				play_random_sfx_from_set(impact_sfx);
				if (impact_vfx)
					impact_vfx.Play();
				hide();
			}else if (!_dodged) {
				if (globals.rush_maingame.max.state == max_rush_state_enum.jumping)
					globals.increment_goal_progress(goal_type_enum.bullet_jump, 1);
				else if (globals.rush_maingame.max.state == max_rush_state_enum.sliding)
					globals.increment_goal_progress(goal_type_enum.bullet_slide, 1);
				// _dodged makes the jump or slide goal count once per bullet, not once per frame
				// in range.
				_dodged = true;
			}
		}else if (_progress > 1)
		{
			play_random_sfx_from_set(miss_sfx);
			hide();
		}
	}
}
