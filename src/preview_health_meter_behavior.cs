/*
 * Animates the health meter preview. Activating it shows the meter and its portrait and restarts a
 * timer, and Update then turns the pips on one at a time, every fill_speed seconds, until the last
 * pip is visible. With fill_speed 0.25, at 0.6 s the ratio is 2.4, so pips 0 to 2 are on.
 */
using UnityEngine;

public class preview_health_meter_behavior : MonoBehaviour {
    public UISprite portrait;
    public UISprite[] pip;
    public float fill_speed = 0.25f;

    private float _fill_timer;

    #region properties

    public bool active {
        set { 
            if (value) {
                // Only this object and the portrait are switched on here, so the pips stay as they
                // were until Update reveals them.
                gameObject.active = true;
                portrait.gameObject.active = true;
                _fill_timer = 0;
            } else {
                gameObject.SetActiveRecursively(false);
            }
        }
    }
    #endregion

    void Update() {
        // Filling stops once the last pip is visible.
        if (pip[pip.Length -1].gameObject.active) return;
        _fill_timer += Time.deltaTime;
        for (int i = 0; i < pip.Length; i++) {
            if (i < (_fill_timer / fill_speed)) pip[i].gameObject.active = true;
        }
    }
}
