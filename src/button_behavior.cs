/*
 * Wraps a collider-backed UI button and turns its press and click callbacks into flags that other
 * behaviours poll each frame. OnPress and OnClick set the flags, and the clicked and hit getters
 * clear them as they are read, so only the first reader sees each event; pressed follows the live
 * press state instead. It also caches the child label and background and stores their starting
 * colors in initialize, so that disabling can grey the label and tints can later be undone.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Button/Button")]
public class button_behavior : MonoBehaviour {
	// when using onpress rather than onclick, you need _hit so you can't press and hold to sneakily activate a button
	private bool _pressed = false;
	private bool _clicked = false;
	private bool _hit = false;
	private UIButton uibutton = null;
	
	private Color label_color;
	private Color label_effectcolor;
	private Color background_color = Color.white;
	
	private UILabel _label = null;
	private UISprite _background = null;
	
	/// <summary>
	/// Found lazily on first use and cached; it stays null when there is no child label, which
	/// every caller here checks.
	/// </summary>
	public UILabel label {
		get {
			if(!_label)
				_label = GetComponentInChildren<UILabel>();
			return _label;
		}
	}
	
	public UISprite background {
		get {
			if(!_background)
				_background = GetComponentInChildren<UISprite>();
			return _background;
		}
	}
	
	public bool visible {
		set {
			if(label)
				label.gameObject.active = value;
			if(background)
				background.gameObject.active = value;
		}
	}
	
	public bool active {
		get {
			return gameObject.active;
		}
		set {
			gameObject.SetActiveRecursively(value);
		}
	}
	
	public bool pressed {
		get {
			// An inactive button never reports as pressed, even if OnPress(true) arrived before it
			// was hidden.
			if(!active)
				return false;
			return _pressed;
		}
	}
	
	public bool hit {
		get {
			bool temp = _hit;
			_hit = false;
			return temp;
		}
	}
	
	public bool clicked {
		get {
			bool temp = _clicked;
			_clicked = false;
			return temp;
		}
	}
	
	public bool disabled {
		get {
			// Without a UIButton component the button never counts as disabled, and setting
			// disabled does nothing.
			return uibutton && !uibutton.isEnabled;
		}
		set {
			if(uibutton) {
				uibutton.isEnabled = !value;
				if(value)
					disable_label();
				else
					enable_label();
			}
		}
	}

	// called in Awake and once in a while it didn't work so needed to be called elsewhere
	protected void initialize() {
		_pressed = false;
		_clicked = false;
		uibutton = GetComponent<UIButton>();	
		if(label) {
			label_color = label.color;
			label_effectcolor = label.effectColor;
		}
		if(background) {
			background_color = background.color;
		}
		// The collider is made a trigger; a missing collider is only logged.
		if(collider) {
			collider.isTrigger = true;
		}
		else
		{
			Debug.LogWarning("no collider on button: " + name);
		}
	}
	
	private void Awake() {
		initialize();
	}
	
	/// <summary>
	/// Clears any pending press, click or hit so an event from before the call is not acted on
	/// later.
	/// </summary>
	public void reset() {
		_clicked = false;
		_pressed = false;
		_hit = false;
	}
	
	private void disable_label() {
		if(label) {
			// Fixed greys for the disabled look; enable_label puts back the colors captured in
			// initialize.
			label.color = new Color(137/256.0f, 137/256.0f, 137/256.0f);
			label.effectColor = new Color(80/256.0f, 80/256.0f, 80/256.0f);
		}
	}
	
	private void enable_label() {
		if(label) {
			label.color = label_color;
			label.effectColor = label_effectcolor;
		}
	}
	
	public void tint_background(Color c) {
		if(background)
			background.color = c;
	}
	
	public void reset_background_color() {
		if(background)
			background.color = background_color;
	}
	
	public void tint_label(Color c) {
		if(label)
			label.color = c;
	}
	
	public void tint_label(Color c, Color c2) {
		if(label) {
			label.color = c;
			label.effectColor = c2;
		}
	}
	
	private void OnPress(bool isDown) {
		// _hit is set only on press-down and is not cleared on release, so it stays set until hit
		// is read.
		if(isDown)
			_hit = true;
		_pressed = isDown;
	}
	
	private void OnClick() {
		_clicked = true;
	}
}
