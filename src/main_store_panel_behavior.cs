/*
 * Runs the main upgrade store. It keeps a selected item index into globals.store_item, shows that
 * item's name, price, level and 3D preview model, and spends currency when the buy button is
 * pressed. A first-time tutorial is driven by _tutorial_step, which indexes into tutorial_arrow.
 * While a step is current, that arrow decides whether item buttons are usable and whether only the
 * buy button is live. Any value past the last arrow index counts as the tutorial being done.
 * item_icon is indexed by casting positions to store_item_type_enum, so the icon order must match
 * that enum's order.
 */
using UnityEngine;
using System.Collections.Generic;

public class main_store_panel_behavior : MonoBehaviour {
    public UILabel preview_title;
    public TweenScale selector;
    public UILabel item_price;
    public TweenScale price_tween;
    public button_behavior buy_button;
    public button_behavior premium_button;
    public List<store_item_behavior> item_icon;

    public GameObject base_max_model;
    public GameObject flight_max_model;
    public GameObject strength_max_model;
    public GameObject hack_steel_model;
    public GameObject turborang_model;
    public GameObject pulse_max_model;
    public GameObject health_pickup_model;
    public GameObject shield_model;
    public GameObject turbo_gauges_model;
    public preview_health_meter_behavior health_meter_model;
    public GameObject coin_doubler_model;
    public GameObject repair_model;
    public string maxed_item_bg;

    public ParticleSystem first_maxed_vfx;

    [HideInInspector]
    public store_panel_behavior store_panel;
    public store_tutorial_arrow_behavior[] tutorial_arrow;

    private int _current_item;
    private int _tutorial_step;

    public bool active {
        get { return gameObject.active; }
        set {
            // Activation is skipped when there is no change, so reset and the tutorial restart
            // only when the panel is actually shown again.
            if (gameObject.active == value) return;
            gameObject.SetActiveRecursively(value);
            if (value) reset();
        }
    }

	void Start () {
        _current_item = 0;
        foreach (store_tutorial_arrow_behavior tutorial in tutorial_arrow) {
            tutorial.store_panel = this;
            tutorial.active = false;
        }
	}

    void reset() {
        foreach (store_tutorial_arrow_behavior tutorial in tutorial_arrow) tutorial.active = false;
        // Owning any max_health level counts as having finished the purchase tutorial.
        if (globals.store_item[store_item_type_enum.max_health].level > 0) globals.set_tutorial_step_finished(tutorial_step_enum.purchase);
        if (globals.tutorial_step_finished(tutorial_step_enum.purchase)) {
            // Setting the step to 100 puts it past the last arrow, as long as there are at most
            // 100 arrows, so every later check treats the tutorial as finished.
            _tutorial_step = 100;
        } else {
            // Starting at -1 lets advance_tutorial raise the step to 0 and show the first arrow.
            _tutorial_step = -1;
            advance_tutorial();
        }
        premium_button.active = IAP_handler.available;
        update_all_icons();
        update_current_item();
    }

    /// <summary>
    /// Each call shows the next arrow and its localized dialogue. Stepping past the last arrow
    /// records the tutorial as finished and leaves the step beyond the arrow range.
    /// </summary>
    public void advance_tutorial() {
        _tutorial_step++;
        if (_tutorial_step < tutorial_arrow.Length) {
            tutorial_arrow[_tutorial_step].active = true;
            store_panel.main_menu.dialogue_panel.text = Localization.instance.Get(tutorial_arrow[_tutorial_step].dialogue);
        } else globals.set_tutorial_step_finished(tutorial_step_enum.purchase);
    }

    /// <summary>
    /// Exactly one preview model is switched on, chosen by m. The health meter uses its own active
    /// property, which restarts its fill animation.
    /// </summary>
    void set_preview(store_preview_model_enum m, string anim = null) {
        base_max_model.SetActiveRecursively(m == store_preview_model_enum.max);
        flight_max_model.SetActiveRecursively(m == store_preview_model_enum.flight);
        strength_max_model.SetActiveRecursively(m == store_preview_model_enum.strength);
        hack_steel_model.SetActiveRecursively(m == store_preview_model_enum.hack);
        pulse_max_model.SetActiveRecursively(m == store_preview_model_enum.pulse);
        turborang_model.gameObject.SetActiveRecursively(m == store_preview_model_enum.turborang);
        health_pickup_model.SetActiveRecursively(m == store_preview_model_enum.health);
        shield_model.SetActiveRecursively(m == store_preview_model_enum.shield);
        turbo_gauges_model.SetActiveRecursively(m == store_preview_model_enum.turbo_gauges);
        health_meter_model.active = m == store_preview_model_enum.health_meter;
        coin_doubler_model.SetActiveRecursively(m == store_preview_model_enum.coin_doubler);
        repair_model.SetActiveRecursively(m == store_preview_model_enum.repair);
        if (anim != null && anim != string.Empty) {
            if (m == store_preview_model_enum.max) base_max_model.animation.Play(anim);
            else if (m == store_preview_model_enum.flight) flight_max_model.animation.Play(anim);
        }
        if (m == store_preview_model_enum.pulse) {
            pulse_max_model.animation.Play(anim);
        } else if (m == store_preview_model_enum.shield || m == store_preview_model_enum.turborang || m == store_preview_model_enum.repair) {
            base_max_model.SetActiveRecursively(true);
            base_max_model.animation.Play(anim);
        }
    }

    void first_maxed() {
        first_maxed_vfx.Play();
        globals.sound_master.play("SFX_UI_Store_Purchase_Confirm_Selected_MAXED");
    }

    void update_all_icons() {
        for (int i = 0; i < item_icon.Count; i++) update_icon(i);
    }

    void update_icon(int n) {
        // Icons beyond the number of store items are left untouched.
        if (n > globals.store_item.Count -1) return;
        store_item_class item = globals.store_item[(store_item_type_enum)n];
        store_item_behavior icon = item_icon[n];
        // Consumables show a plain count. Upgrades show "level/max" until they reach max_level,
        // and then show MAX on the maxed background.
        if (item.consumable) {
            icon.number.text = item.level.ToString();
        } else {
            if (item.level < item.max_level) icon.number.text = item.level.ToString() + "/" + item.max_level.ToString();
            else {
                icon.number.text = "[dd8c00]MAX[-]";
                icon.background.spriteName = maxed_item_bg;
            }
        }
    }

    void update_current_item() {
        // An index beyond the store items disables buying and leaves the preview as it was.
        if (_current_item > globals.store_item.Count -1) {
            buy_button.disabled = true;
            return;
        }
        store_item_class item = globals.store_item[(store_item_type_enum)_current_item];

        string t = Localization.instance.Get("item " + ((store_item_type_enum)_current_item).ToString() + " name");
        string d = Localization.instance.Get("item " + ((store_item_type_enum)_current_item).ToString() + " description");
        string text = "[00ffff]" + t + "[-]\n" + d;
        
        preview_title.text = t;

        // The item's description replaces the dialogue only once the tutorial is over, so tutorial
        // text is not overwritten.
        if (_tutorial_step > tutorial_arrow.Length -1) store_panel.main_menu.dialogue_panel.text = text;

        string n = item.level.ToString();
        if (!item.consumable) n += "/" + item.max_level.ToString();
        item_icon[_current_item].number.text = n;
        
        int p = item.current_price;
        // A negative current_price marks an item that cannot be bought any more and is shown as
        // MAX.
        if (p < 0) {
            item_price.text = "MAX";
            item_icon[_current_item].number.text = "[dd8c00]MAX[-]";
            item_icon[_current_item].background.spriteName = maxed_item_bg;
            buy_button.disabled = true;
        } else {
            item_price.text = p.ToString();
            // The button is disabled when the price is above the currency held. For example, price
            // 500 with 499 currency disables it, and with 500 currency it stays enabled.
            buy_button.disabled = p > globals.currency;
        }        
        
        set_preview(item_icon[_current_item].preview_model, item_icon[_current_item].preview_animation);
    }

    void Update() {
        store_panel.currency_label.text = globals.currency.ToString("n0");
        // The || short-circuit keeps tutorial_arrow from being indexed once the step is past its
        // end. Item buttons respond after the tutorial, or during any step whose arrow does not
        // block them.
        if (_tutorial_step > tutorial_arrow.Length -1 || (tutorial_arrow[_tutorial_step].block_item_buttons == false)) {
            foreach (store_item_behavior item in item_icon) {
                if (item.hit) {
                    _current_item = item_icon.IndexOf(item);
                    update_current_item();
                    selector.Reset();
                    selector.Play(true);
                    buy_button.reset();
                    globals.sound_master.play("SFX_UI_Mission_Control_Button_Pressed");
                }
            }
        }
        // Buying is allowed after the tutorial, or during the step whose arrow points at the buy
        // button. Any other tutorial step keeps the button disabled.
        if ((_tutorial_step > tutorial_arrow.Length -1) || (tutorial_arrow[_tutorial_step].button == buy_button)) {
            // During that arrow's step the button is enabled without checking the price.
            if (_tutorial_step < tutorial_arrow.Length && tutorial_arrow[_tutorial_step].button == buy_button) buy_button.disabled = false;
            if (buy_button.hit) {
                // The price is read before the level increments, so the charge is the price of the
                // level being bought.
                globals.change_currency(-globals.store_item[(store_item_type_enum)_current_item].current_price, true);

                metrics.report_item_purchase((store_item_type_enum)_current_item);

                globals.store_item[(store_item_type_enum)_current_item].level++;
                globals.save_store_items();
                update_current_item();
                price_tween.Reset();
                price_tween.Play(true);
                // The maxed effect fires on the purchase that brings a non-consumable exactly to
                // max_level.
                if (globals.store_item[(store_item_type_enum)_current_item].level == globals.store_item[(store_item_type_enum)_current_item].max_level && globals.store_item[(store_item_type_enum)_current_item].consumable == false) first_maxed();
                globals.sound_master.play("SFX_UI_Store_Purchase_Confirm_Selected");
                globals.check_total_upgrade_progress();
            }
        } else buy_button.disabled = true;
        // The premium (IAP) button responds only after the tutorial.
        if (premium_button.clicked && _tutorial_step > tutorial_arrow.Length -1) {
            premium_button.active = false;
            store_panel.state = store_panel_state_enum.iap;
            metrics.report_menu_navigation("IAP");
        }
        // The selector follows the selected icon every frame.
        selector.transform.position = item_icon[_current_item].transform.position;
    }
}
