/*
 * Represents one tilt-game target. held is stored as the fill amount of its sprite, and reaching 1
 * pays out coin_value if it is a coin, plays the matching sound and effect, and hides the target.
 * coin switches between the coin and non-coin look, yellow for a coin and red otherwise. The tilt
 * game sets coin_value and coin on every reset.
 */
using UnityEngine;

public class strength_tilt_target_behavior : MonoBehaviour {
    public UISprite bg_sprite;
    public UIFilledSprite held_sprite;
    public UISprite coin_sprite;
    public UISprite not_coin_sprite;
    [HideInInspector] public int coin_value = globals.STRENGTH_TILT_COIN_VALUE;

    #region properties
    public bool active {
        get { return gameObject.active; }
        set { gameObject.SetActiveRecursively(value); }
    }

    public float held {
        get { return held_sprite.fillAmount; }
        set {
            held_sprite.fillAmount = value;
            // Hiding the target here removes it from the tilt game's count of remaining targets.
            if (value >= 1) {
                if (coin) {
                    globals.mission_UI.new_flying_coin_from_UI(transform.position, true, 20);
                    globals.change_currency(coin_value, true);
                    globals.sound_master.play("SFX_UI_Collect_Copper_Canyon_Coin_Gold");
                } else {
                    globals.sound_master.play("SFX_Grapple_Target_Pop");
                }

                globals.mission_UI.play_tap_vfx(transform.position);
                active = false;
            }
        }
    }

    public bool coin {
        get { return coin_sprite.gameObject.active; }
        set {
            coin_sprite.gameObject.SetActiveRecursively(value);
            // The non-coin sprite is optional.
            if (not_coin_sprite) not_coin_sprite.gameObject.SetActiveRecursively(!value);
            bg_sprite.color = value ? Color.yellow : Color.red;
        }
    }
    #endregion
}
