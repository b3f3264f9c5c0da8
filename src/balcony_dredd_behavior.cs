/*
 * Runs a boss that moves between balcony positions, each with its own batteries, camera spot and
 * enemy type to spawn. While the current position's batteries live, Update refills the empty
 * global spawn list with that enemy. Once the batteries are down and fewer than four enemies
 * remain, Update sends the parent to "jump down". The last position, or the test flag, puts the
 * super variant on the floor instead of the normal one.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class balcony_position_class
{
	public enemy_behavior[] battery;
	
	public Transform dredd_pos;
	public Transform camera_pos;
	public enemy_behavior spawn_enemy_prefab;
	
	/// <summary>
	/// Registers each battery with the global enemy list and starts it on its spawn action.
	/// </summary>
	public void activate_batteries()
	{
		for(int i = 0; i < battery.Length; ++i)
		{
			globals.combat_maingame.enemy.Add(battery[i]);
			battery[i].current_action = battery[i].spawn_action;
		}
	}

	/// <summary>
	/// True while any battery has hp above zero; an empty array counts as all down.
	/// </summary>
	public bool batteries_alive()
	{
		for(int i = 0; i < battery.Length; ++i)
		{
			if(battery[i].hp > 0) return true;
		}
		return false;
	}
}

[RequireComponent(typeof(enemy_model_behavior))]
public class balcony_dredd_behavior : MonoBehaviour
{
	public balcony_position_class[] balcony_pos;
	public int current_pos;
	public enemy_behavior normal_dredd_prefab;
	public enemy_behavior super_dredd_prefab;

	public Animation floor;
	public tutorial_element_behavior tutorial_battery;

	public float tutorial_wait = 10.0f;
	public bool test_super_dredd;
	enemy_behavior _parent;

	internal static balcony_dredd_behavior instance;
	float _tutorial_wait_start = -1;

	void activate_batteries()
	{
		balcony_pos[current_pos].activate_batteries();
	}

	public void next_pos()
	{
		current_pos++;
		_parent.gameObject.transform.position = balcony_pos[current_pos].dredd_pos.position;
		globals.combat_maingame.default_camera_pos = balcony_pos[current_pos].camera_pos;
		_parent.set_current_action_by_name("jump up");
		_parent.gameObject.SetActiveRecursively(true);
	}
	
	void spawn_floor_dredd()
	{
		globals.combat_maingame.spawn_list.Clear();
		// With three positions, current_pos 0 or 1 spawns the normal prefab and 2 spawns the super
		// one.
		if((current_pos < balcony_pos.Length - 1) && !test_super_dredd)
		{
			globals.combat_maingame.spawn_list.Add(normal_dredd_prefab.gameObject);
		}
		else
		{
			globals.combat_maingame.spawn_list.Add(super_dredd_prefab.gameObject);
		}
		globals.combat_maingame.spawn_now();
		_parent.gameObject.SetActiveRecursively(false);
	}

	public void collapse_floor()
	{
		if(floor)
		{
			floor.Play();
		}
	}

	public void tutorial_check()
	{
		// The first call stores the configured wait as the reset value, with -1 marking it unset.
		if(_tutorial_wait_start < 0) _tutorial_wait_start = tutorial_wait;
		if(test_super_dredd) return;
		if( current_pos > 0 ) return;
		if( balcony_pos[0].battery[0].hp < 1 || balcony_pos[0].battery[1].hp < 1 ) return;
		if( globals.combat_maingame.turborang.active || globals.combat_maingame.solo_steel.active) return;
		
		// The countdown runs only on frames that pass the checks above and pauses on the others;
		// with 10 s, the battery hint shows after 10 qualifying seconds and again every 10 after
		// that.
		tutorial_wait -= Time.deltaTime;
		if( tutorial_wait < 0 )
		{
			tutorial_battery.enabled = true;
			tutorial_wait = _tutorial_wait_start;
		}
	}

	void Update()
	{
		if(!instance) instance = this;
		if(!_parent) _parent = transform.parent.GetComponent<enemy_behavior>();
		// A negative position stops both the spawning and the tutorial check.
		if(current_pos < 0) return;

		if(globals.combat_maingame.spawn_list.Count < 1)
		{
			if(balcony_pos[current_pos].batteries_alive() && !test_super_dredd)
			{
				globals.combat_maingame.spawn_list.Add(balcony_pos[current_pos].spawn_enemy_prefab.gameObject);
			}
			else if(globals.combat_maingame.enemies_remaining() < 4)
			{
				_parent.set_current_action_by_name("jump down");
			}
		}

		tutorial_check();
	}
}
