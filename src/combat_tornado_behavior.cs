/*
 * Moves a tornado between combat nodes and hurts Max once per move when it passes within 0.5 units
 * of him. Setting running plays the start or end animation on a change and picks the first target.
 * Update then lerps to the node, waits a random time, and retargets. Linked tornadoes wait for
 * each other and pick distinct nodes; a lone one picks random nodes and can stop itself through
 * node_limit.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Combat/combat_tornado_behavior")]
public class combat_tornado_behavior : MonoBehaviour
{
	public GameObject model;

	public int target_node = -1;
	public int node_count = 3;

	public float speed = 1.0f;
	public float spawn_speed = 1.0f;
	public float wait_range_min = 0.5f;
	public float wait_range_max = 1.0f;

	public int node_limit = -1;

	public string hit_sfx;

	public combat_tornado_behavior other_tornado;

	Vector3 _start_pos;
	Vector3 _end_pos;
	float _progress = 1.0f;
	float _wait = 0.0f;
	bool _hurt_max;

	combat_maingame_behavior _maingame;
	bool _running;
	int _move_countdown;

	public bool moving
	{
		get
		{
			return _progress < 1.0f;
		}
	}

	public bool running
	{
		get
		{
			return _running;
		}
		set
		{
			if(value && !_running)
			{
				model.animation.Play("start");
				_move_countdown = node_limit;
				start_moving();
			}
			else if(!value && _running)
			{
				model.animation.Play("end");
			}
			_running = value;
		}
	}

	void Start()
	{
		model.animation["start"].speed = spawn_speed;
		model.animation["end"].speed = spawn_speed;
	}
	
	public void start_moving()
	{
		if(!_maingame) _maingame = globals.combat_maingame;
		int target = target_node;
		if(other_tornado)
		{
			// Steps to the next node modulo node_count, skipping both tornadoes' targets: with
			// node_count 3, own 0 and partner 1, the result is 2.
			while( (target == target_node) || (target == other_tornado.target_node) )
			{
				target += 1;
				target %= node_count;
			}
		}
		else
		{
			while( target == target_node )
			{
				// Range with ints excludes the upper bound, so this re-rolls among 0 to
				// node_count-1 until the node changes.
				target = UnityEngine.Random.Range(0, node_count);
			}
		}
		target_node = target;
		_start_pos = transform.position;
		_end_pos = _maingame.node[target_node].transform.position;
		_progress = 0.0f;
		_hurt_max = false;
		_wait = UnityEngine.Random.Range(wait_range_min, wait_range_max);
	}

	void Update()
	{
		if(model.animation.IsPlaying("start")) return;
		if(_running)
		{
			if(_progress < 1.0f)
			{
				// A move takes 1/speed seconds, and Lerp clamps at the end node.
				_progress += Time.deltaTime * speed;
				
				transform.position = Vector3.Lerp(_start_pos, _end_pos, _progress);
			}
			else if(!other_tornado || !other_tornado.moving)
			{
				_wait -= Time.deltaTime;
				if( _wait < 0.0f )
				{
					start_moving();

					if(other_tornado)
					{
						other_tornado.start_moving();
					}
					else if(node_limit > 0)
					{
						// With node_limit 2, running drops on the second retarget after an
						// arrival.
						_move_countdown -= 1;
						if(_move_countdown < 1)
						{
							running = false;
						}
					}

					globals.sound_master.play("SFX_Unit_Air_Elemental_Attack_Tornados_Spawn");
				}
			}
		
			if(!_hurt_max && Vector3.Distance(transform.position, _maingame.max.transform.position) < 0.5f)
			{
				_maingame.max.get_hurt(1.0f);
				_maingame.max.sfx_jukebox.play_from_set(hit_sfx);
				_hurt_max = true;
			}
		}
	}
}
