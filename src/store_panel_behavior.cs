/*
 * Switches the store between its off, main and IAP states. Setting state plays this panel's scale
 * tween and the menu-off tween in opposite directions, activates only the matching sub-panel, and
 * shows the dialogue panel only for main. Start gives both sub-panels a back-reference to this
 * panel. main_menu must be assigned from outside before state is set.
 */
using UnityEngine;

public class store_panel_behavior : MonoBehaviour {
    public main_store_panel_behavior main_store_panel;
    public iap_panel_behavior iap_panel;
    public UILabel currency_label;
    public TweenScale menu_off_panel;

    [HideInInspector]
    public main_menu_behavior main_menu;

    private TweenScale _tween;
    /// <summary>
    /// Because the state starts as iap, setting iap before any other state returns early and
    /// changes nothing.
    /// </summary>
    private store_panel_state_enum _state = store_panel_state_enum.iap;

    #region properties

    public bool is_tweening {
        get { 
            if (_tween == null) _tween = GetComponent<TweenScale>();
            // The panel counts as tweening whenever the tween factor is above zero, so it stays
            // true while fully shown as well as during the transition.
            return (_tween.tweenFactor > 0);
        }
    }

    public store_panel_state_enum state {
        get { return _state; }
        set { 
            if (_state == value) return;
            if (_tween == null) _tween = GetComponent<TweenScale>();
            _tween.Play((value != store_panel_state_enum.off));
            menu_off_panel.Play(value == store_panel_state_enum.off);
            main_store_panel.active =  value == store_panel_state_enum.main;
            iap_panel.active = value == store_panel_state_enum.iap;
            main_menu.dialogue_panel.showing = value  == store_panel_state_enum.main;
            _state = value;
        }
    }
    #endregion

    void Start() {
        main_store_panel.store_panel = this;
        iap_panel.store_panel = this;
    }
}
