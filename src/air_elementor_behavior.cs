/*
 * Child of an enemy_behavior that runs an air boss fight: it toggles tornadoes, effects and audio,
 * wakes turret enemies, and forwards stasis beam hits to the parent as actions. The parent is
 * cached lazily in Update, so activating tornadoes needs at least one Update to have run first.
 */
using UnityEngine;
    
[AddComponentMenu("Max Steel/Combat/air_elementor_behavior")]
public class air_elementor_behavior : MonoBehaviour
{
	public ParticleSystem[] vfx;
	public combat_tornado_behavior[] tornado;
	public enemy_behavior[] turret;
	public ParticleSystem stasis_beam_vfx;
	public hack_point_behavior hack_point;

	public AudioSource storm_loop_audio_source;
	public AudioSource ambient_loop_audio_source;
	public GameObject ultralink;
	
	enemy_behavior _parent;
	bool _stasis_beam_hit;
	bool _turrets_active;
	bool _ultralink_shown;

	void play_vfx_collection()
	{
		for(int i = 0; i < vfx.Length; ++i)
		{
			vfx[i].Play();
		}
	}

	void stop_vfx_collection()
	{
		for(int i = 0; i < vfx.Length; ++i)
		{
			vfx[i].Stop();
		}
	}

	void activate_tornadoes()
	{
		for(int i = 0; i < tornado.Length; ++i)
		{
			tornado[i].transform.position = _parent.transform.position;
			tornado[i].running = true;
		}
		storm_loop_audio_source.enabled = true;
	}

	void deactivate_tornadoes()
	{
		for(int i = 0; i < tornado.Length; ++i)
		{
			tornado[i].running = false;
		}
		storm_loop_audio_source.enabled = false;
	}

	void activate_turrets()
	{
		foreach(enemy_behavior e in turret)
		{
			// Dead turrets are skipped, but the flag below is set either way, so Update checks the
			// turrets on the next frame.
			if(e.state != enemy_state_enum.dead)
				e.set_current_action_by_name("activate");
		}
		_turrets_active = true;
	}

	void reset_hack_point()
	{
		hack_point.reset();
	}

	void disable_ambient_loop()
	{
		ambient_loop_audio_source.enabled = false;
	}

	void Update()
	{
		if(!_parent) _parent = transform.parent.GetComponent<enemy_behavior>();
		if(_turrets_active)
		{
			// all_turrets_open ends true if at least one living turret is off its default action;
			// dead turrets count toward neither flag.
			bool all_turrets_open = false;
			bool all_turrets_dead = true;

			foreach(enemy_behavior e in turret)
			{
				if(e.state != enemy_state_enum.dead)
				{
					all_turrets_dead = false;
					if(e.current_action != e.default_action)
					{
						all_turrets_open = true;
					}
				}
			}

			if(!all_turrets_open)
			{
				_parent.set_current_action_by_name("appear");
			}

			// Clearing the flag here means "appear" is sent once per activation, on the first
			// frame that no living turret is busy.
			_turrets_active = all_turrets_open;

			if(all_turrets_dead && !_ultralink_shown)
			{
				ultralink.SetActiveRecursively(true);
				_ultralink_shown = true;
			}
		}

		if(stasis_beam_vfx.isPlaying)
		{
			// Edge trigger: "stasis hit" goes to the parent once per beam playback, and the flag
			// rearms only after the beam stops.
			if(!_stasis_beam_hit)
			{
				_parent.set_current_action_by_name("stasis hit");
				_stasis_beam_hit = true;
			}
		}
		else
		{
			_stasis_beam_hit = false;
		}
	}
}
