/*
 * Runs the tilt strength minigame. reset places targets in random distinct slots along a
 * horizontal track, and Update moves a reticule from tilt or horizontal-axis input. While the
 * reticule is over a target, that target's held value grows until it pops. The countdown runs only
 * while the reticule is over no target. The round is won when every non-coin target is gone, and
 * lost when time runs out first. Targets at index difficulty or above are bonus coins that do not
 * count toward winning.
 */
using UnityEngine;
using System.Collections.Generic;

public class strength_tilt_behavior : MonoBehaviour {
    public strength_tilt_reticule_behavior reticule;
    public List<strength_tilt_target_behavior> target;
    public button_behavior reset_button;
    public AudioSource target_loop;
    public AudioSource timer_loop;
    public float target_loop_max = 3;
    public float timer_loop_max = 3;

    internal strength_challenge_result_enum result;
    public float time_limit = 5;
    public int difficulty = 3;
    public float min_distance = 50;
    public float max_x = 300;
    public float max_hold_time = 2;
    public int base_coin_value = 10;
    public int max_targets = 5;

    private float _time_remaining;
    private float _reticule_dx;
    private float _reticule_x;
    private bool[] _target_slot;
    private int _coin_value;
    private bool _previously_on_a_target;

    #region properties
    public bool active {
        get { return gameObject.active; }
        set { gameObject.SetActiveRecursively(value); }
    }
    #endregion

    void Start() {
        target[0].name = "target 0";
        reset();
    }

    public void reset() {
        // There are max_x / min_distance + 1 slots. With 300 and 50 that gives 7 slots, 100 units
        // apart, from x = -300 to x = 300.
        if (_target_slot == null || _target_slot.Length < 1) _target_slot = new bool[(int)(max_x / min_distance) +1];
        // The target count grows with the turbo_strength upgrade level.
        int a = difficulty + globals.store_item[store_item_type_enum.turbo_strength].level;
        _coin_value = base_coin_value;
        // Capping max_targets at the slot count guarantees the slot search below always finds a
        // free slot.
        if (max_targets > _target_slot.Length) max_targets = _target_slot.Length;
        // Targets beyond the cap raise each coin's value instead. For example, difficulty 3 plus
        // level 4 gives 7 against a cap of 5, so there are 5 targets worth 10 + 2 = 12 each.
        if (a > max_targets) {
            _coin_value += a - max_targets;
            a = max_targets;
        }
        for (int i = 0; i < _target_slot.Length; i++) _target_slot[i] = false;
        int t = 0;
        for (int i = 0; i < a; i++) {
            // Extra targets are cloned from the first one and share its parent.
            if (i > target.Count - 1) {
                strength_tilt_target_behavior new_target = Instantiate(target[0]) as strength_tilt_target_behavior;
                new_target.transform.parent = target[0].transform.parent;
                new_target.transform.localScale = Vector3.one;
                new_target.name = "target " + i.ToString();
                target.Add(new_target);
            }
            int s;
            do {
                s = Random.Range(0, _target_slot.Length);
            }
            while (_target_slot[s]);
            _target_slot[s] = true;
            // Slot s maps to x = -max_x + s * 2 * min_distance. The hit radius is min_distance, so
            // neighbouring targets' zones touch but do not overlap.
            float x = -max_x + (s * min_distance * 2);
            target[i].transform.localPosition = new Vector3(x, 0, 0);
            target[i].held = 0;
            target[i].active = true;
            target[i].coin = i >= difficulty;
            target[i].coin_value = _coin_value;
            t = i;
        }
        // Targets left over from an earlier, larger round are hidden.
        for (int i = t+1; i < target.Count; i++) target[i].active = false;
        _reticule_x = 0;
        _time_remaining = time_limit;
        _previously_on_a_target = false;
        result = strength_challenge_result_enum.none;
    }

    bool remaining_targets() {
        for (int i = 0; i < target.Count; i++) {
            if (target[i].active && target[i].coin == false) return true;
        }
        return false;
    }

    void Update() {
        if (_time_remaining > 0 && remaining_targets()) {
            // The timer ring shrinks with the time left. With min_distance 50 it is 600 at 5 s and
            // 100 at 0.
            float factor = (min_distance * 2) * (_time_remaining + 1);
            reticule.timer_sprite.transform.localScale = new Vector3(factor, factor, 1);
            bool inverted = Screen.orientation == ScreenOrientation.LandscapeRight;
            // The accelerometer sign is flipped in LandscapeRight so that tilting moves the
            // reticule the same way in either landscape orientation.
            float input = Input.GetAxis("Horizontal") + Input.acceleration.y * (inverted ? 1 : -1);

            // An input of 0.5 aims the reticule at x = 0.5 * 300 * 2 = 300, smoothed over about
            // 0.1 s.
            _reticule_x = Mathf.SmoothDamp(_reticule_x, (input * max_x * 2), ref _reticule_dx, .1f);
            reticule.transform.localPosition = new Vector3(_reticule_x, 0, 0);

            bool on_a_target = false;
            for (int i = 0; i < target.Count; i++) {
                if (target[i].active) {
                    if (Mathf.Abs(reticule.transform.localPosition.x - target[i].transform.localPosition.x) < min_distance) {
                        on_a_target = true;
                        target[i].held += Time.deltaTime;
                        reticule.color = Color.green;
                        // Lerp clamps held to the range 0 to 1, so the pitch climbs from 1 to
                        // target_loop_max over one second of holding.
                        target_loop.pitch = Mathf.Lerp(1, target_loop_max, target[i].held);
                        target_loop.mute = globals.sfx_muted;
                    }
                }
            }
            if (!on_a_target) {
                reticule.color = Color.white;
                _time_remaining -= Time.deltaTime;
                timer_loop.pitch = Mathf.Lerp(timer_loop_max, 1, _time_remaining / time_limit);
                target_loop.mute = true;
                if (_previously_on_a_target) globals.sound_master.play("SFX_Grapple_Target_Off");
            } else if (!_previously_on_a_target) globals.sound_master.play("SFX_Grapple_Target_On");
            _previously_on_a_target = on_a_target;
        } else {
            // Once time runs out or no non-coin targets remain, the result is set every frame
            // until reset is pressed.
            result = remaining_targets() ? strength_challenge_result_enum.lose : strength_challenge_result_enum.win;
            if (reset_button && reset_button.clicked) reset();
        }
        

        // The E and R keys set the result directly.
        if (Input.GetKeyDown(KeyCode.E)) result = strength_challenge_result_enum.win;
        else if (Input.GetKeyDown(KeyCode.R)) result = strength_challenge_result_enum.lose;
    }
}
