/*
 * Shows a tug-of-war meter for the strength challenge. initialize builds two mirrored rows of gray
 * chevrons, one on each side of centre, with globals.STRENGTH_CHALLENGE_GOAL - 1 chevrons per
 * side. Update colours the first max_progress left chevrons with max_color and the first
 * enemy_progress right chevrons with enemy_color. reset zeroes both counts and greys the rows,
 * building them first if needed. Progress values are set from outside, and anything beyond the
 * chevron count is ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class strength_challenge_behavior : MonoBehaviour {
    public UISprite chevron_prefab;
    public button_behavior tap_button;
    public int max_progress;
    public float enemy_progress;
    public float chevron_spacing = 30;
    public float chevron_offset;
    public float base_pitch = 1;
    public float pitch_shift;
    public Color max_color;
    public Color enemy_color;

    private List<UISprite> max_chevron;
    private List<UISprite> enemy_chevron;

    public bool active {
        get { return gameObject.active; }
        set { gameObject.SetActiveRecursively(value); }
    }

    public void initialize() {
        max_chevron = new List<UISprite>();
        enemy_chevron = new List<UISprite>();
        for (int i = 0; i < globals.STRENGTH_CHALLENGE_GOAL -1; i++) {
            // Chevron i sits chevron_offset + i * chevron_spacing from centre. With offset 0 and
            // spacing 30, the third pair is at x = ±60.
            float h = chevron_spacing * i + chevron_offset;
            UISprite l = Instantiate(chevron_prefab) as UISprite;
            UISprite r = Instantiate(chevron_prefab) as UISprite;
            l.transform.parent = transform;
            r.transform.parent = transform;
            l.transform.localPosition = new Vector3(-h, 0, 0);
            r.transform.localPosition = new Vector3(h, 0, 0);
            l.MakePixelPerfect();
            r.MakePixelPerfect();
            // The right chevron is turned 180 degrees about y so the two rows point toward each
            // other.
            r.transform.localEulerAngles = new Vector3(0, 180, 0);
            l.color = Color.gray;
            r.color = Color.gray;
            max_chevron.Add(l);
            enemy_chevron.Add(r);
        }
    }

    public void reset() {
        max_progress = 0;
        enemy_progress = 0;
        if (max_chevron == null) {
            initialize();
        } else {
            foreach (UISprite chevron in max_chevron) chevron.color = Color.gray;
            foreach (UISprite enemy in enemy_chevron) enemy.color = Color.gray;
        }
    }

    public void play_tap_sfx() {
        if (globals.sfx_muted) return;
        // Pitch rises with progress. With base 1 and shift 0.05, progress 4 gives pitch 1.2.
        audio.pitch = base_pitch + max_progress * pitch_shift;
        audio.Play();
    }

    void Update() {
        if (max_chevron == null) initialize();
        for (int i = 0; i < max_progress; i++) {
            if (i < max_chevron.Count) max_chevron[i].color = max_color;
        }
        // enemy_progress is a float and is truncated, so 2.9 lights two chevrons.
        for (int i = 0; i < (int)enemy_progress; i++) {
            if (i < enemy_chevron.Count) enemy_chevron[i].color = enemy_color;
        }
    }
}
