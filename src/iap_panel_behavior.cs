/*
 * Drives the in-app purchase panel: it builds one row per entry in globals.iap_data, fills in each
 * row's price, chip amount and enticement text, and turns row clicks into store purchases. Update
 * polls IAP_handler.purchase_result every frame as a small state machine. At none it accepts
 * clicks, at success it credits chips, and at failed or cancelled it clears the pending purchase.
 * Every handled result is passed back to IAP_handler.reset_purchase_result so the state returns to
 * none. _item_purchased holds the row whose purchase is in flight and stays -1 when there is none.
 */
using UnityEngine;

public class iap_panel_behavior : MonoBehaviour {
    public iap_item_behavior item_prefab;
    public float item_spacing = 200;
    public UILabel purchase_result_label;
    public GameObject purchase_pending_indicator;

    [HideInInspector]
    public store_panel_behavior store_panel;

    private iap_item_behavior[] _item;
    private int _item_purchased = -1;

    #region properties
    public bool active {
        get { return gameObject.active; }
        // Showing the panel also refreshes every row, which clears the pending indicator and the
        // result message.
        set { gameObject.SetActiveRecursively(value); if (value) reset_items(); }
    }

    #endregion

    /// <summary>
    /// Row i sits item_spacing below row i-1, so with the default 200 the third row is at y = -400.
    /// </summary>
    void init_items() {
        _item = new iap_item_behavior[globals.iap_data.Count];
        for (int i = 0; i < globals.iap_data.Count; i++) {
            _item[i] = Instantiate(item_prefab) as iap_item_behavior;
            _item[i].transform.parent = transform;
            _item[i].transform.localScale = Vector3.one;
            _item[i].transform.localPosition = new Vector3(0, -item_spacing * i, 0);
        }
    }

    void reset_items() {
        // Rows are built lazily on first use, so this can run before init_items has been called
        // anywhere else.
        if (_item == null || _item.Length < 1) init_items();
        for (int i = 0; i < globals.iap_data.Count; i++) {
            _item[i].price_label.text = globals.iap_data[i].price;
            // A current_value above value marks a sale: the old amount is shown with a strikeout
            // and the new amount in yellow. For example, value 1000 and current_value 1500 give
            // "1,000" over "1,500 Chips".
            if (globals.iap_data[i].current_value > globals.iap_data[i].value) {
                _item[i].description_label.text = globals.iap_data[i].value.ToString("n0") + "\n[ffff00]" + globals.iap_data[i].current_value.ToString("n0") + "[-] Chips";
                // The strikeout is stretched to the printed width of the old amount, multiplied by
                // the label's own x scale, so it covers exactly that text.
                float strike_width = _item[i].description_label.font.CalculatePrintedSize(globals.iap_data[i].value.ToString("n0"), true, UIFont.SymbolStyle.None).x * _item[i].description_label.transform.localScale.x;
                _item[i].strikeout.transform.localScale = new Vector3(strike_width, _item[i].strikeout.transform.localScale.y, 1);
                _item[i].strikeout.SetActiveRecursively(true);
            } else {
                _item[i].description_label.text = globals.iap_data[i].current_value.ToString("n0") + " Chips";
                _item[i].strikeout.SetActiveRecursively(false);
            }
            _item[i].enticement_label.text = globals.iap_data[i].enticement;
        }
        purchase_pending_indicator.SetActiveRecursively(false);
        purchase_result_label.text = string.Empty;
    }

    void Update() {
        // If Update runs before the panel was ever activated, reset_items builds the rows.
        if (_item == null || _item.Length < 1) reset_items();
        switch (IAP_handler.purchase_result) {
            case purchase_result_enum.none:
                purchase_pending_indicator.SetActiveRecursively(false);
                for (int i = 0; i < _item.Length; i++) {
                    // The _item_purchased < 0 check allows only one purchase at a time, and
                    // further clicks are ignored until a result arrives.
                    if (_item[i].button.clicked && _item_purchased < 0) {
                        _item_purchased = i;
                        IAP_handler.purchase_product(globals.iap_data[i].product_id);
                        // The result label is never written on the android_amazon platform, here
                        // or in the result cases below.
                        if (globals.platform != platform_enum.android_amazon) purchase_result_label.text = Localization.instance.Get("purchase pending");
                    }
                }
                break;
            case purchase_result_enum.success:
                // Crediting runs only if this panel started the purchase. The message, the result
                // reset and the sound still happen either way.
                if (_item_purchased > -1) {
                    int i = _item_purchased;
                    // The chips credited are current_value, which is the sale amount when a sale
                    // is active.
                    globals.change_currency(globals.iap_data[i].current_value, false);
                    globals.save_store_items();
                    bool sale_active = globals.iap_data[i].current_value > globals.iap_data[i].value;
                    metrics.report_premium_purchase(globals.iap_data[i].product_id, globals.iap_data[i].current_value, sale_active);
                    store_panel.currency_label.text = globals.currency.ToString("n0");
                    _item_purchased = -1;
                    // On android_play the product is consumed after crediting.
                    if (globals.platform == platform_enum.android_play) IAP_handler.consume_product();
                }
                if (globals.platform != platform_enum.android_amazon) purchase_result_label.text = Localization.instance.Get("purchase " + IAP_handler.purchase_result.ToString());
                IAP_handler.reset_purchase_result();
                globals.sound_master.play("SFX_UI_Store_Purchase_Confirm_Selected");
                break;
            case purchase_result_enum.failed:
                _item_purchased = -1;
                if (globals.platform != platform_enum.android_amazon) purchase_result_label.text = Localization.instance.Get("purchase " + IAP_handler.purchase_result.ToString());
                IAP_handler.reset_purchase_result();
                globals.sound_master.play("SFX_UI_Store_Purchase_Cancel_Selected");
                break;
            case purchase_result_enum.cancelled:
                _item_purchased = -1;
                if (globals.platform != platform_enum.android_amazon) purchase_result_label.text = Localization.instance.Get("purchase " + IAP_handler.purchase_result.ToString());
                IAP_handler.reset_purchase_result();
                globals.sound_master.play("SFX_UI_Store_Purchase_Cancel_Selected");
                break;
            // Any other result value counts as still in progress and shows the pending indicator.
            default:
                purchase_pending_indicator.SetActiveRecursively(true);
                break;
        }
    }
}
