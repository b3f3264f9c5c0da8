/*
 * Wraps a store icon. It forwards hit, clicked and disabled to the button_behavior on the same
 * GameObject, and it carries the icon's background, count label and the preview model and
 * animation it selects. The button is looked up on first use and cached.
 */
using UnityEngine;

public class store_item_behavior : MonoBehaviour {
    public UISprite background;
    public UILabel number;
    public store_preview_model_enum preview_model;
    public string preview_animation;

    private button_behavior button;
	
    public bool hit {
        get {
            if (button == null) button = GetComponent<button_behavior>();
            return button.hit;
        }
    }

    public bool clicked {
        get {
            if (button == null) button = GetComponent<button_behavior>();
            return button.clicked;
        }
    }

    public bool disabled {
        get {
            if (button == null) button = GetComponent<button_behavior>();
            return button.disabled;
        }
        set {
            if (button == null) button = GetComponent<button_behavior>();
            button.disabled = value;
        }
    }

	void Start () {
	}
	
	void Update () {
	}
}
