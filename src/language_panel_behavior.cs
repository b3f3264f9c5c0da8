/*
 * Lets the player pick a language from a row of buttons, one per Localization language in order.
 * The current language is tinted white and the rest gray.
 */
using UnityEngine;

public class language_panel_behavior : MonoBehaviour {
	public button_behavior[] button;

	public bool active { 
		get { return gameObject.active; }
		set { gameObject.SetActiveRecursively(value); }
	}

	/// <summary>
	/// Gives each button the key "language " plus the language name for its label. Extra buttons
	/// get no key, a warning and a gray tint.
	/// </summary>
	void Start() {
		for (int i = 0; i < button.Length; i++) {
			if (i < Localization.instance.languages.Length) {
				button[i].label.GetComponent<UILocalize>().key = "language " + Localization.instance.languages[i].name;
				button[i].name = Localization.instance.languages[i].name + " button";
			} else {
				Debug.LogWarning("more language buttons than languages!");
			}
			if (i < Localization.instance.languages.Length && Localization.instance.currentLanguage == Localization.instance.languages[i].name) {
				button[i].tint_background(Color.white);
			} else {
				button[i].tint_background(Color.gray);
			}
		}
	}

	/// <summary>
	/// Only buttons that have a language are retinted, using the same white and gray rule as Start.
	/// </summary>
	void set_button_tints() {
		for (int i = 0; i < Localization.instance.languages.Length; i++) {
			if (i < button.Length) {
				if (Localization.instance.currentLanguage == Localization.instance.languages[i].name) {
					button[i].tint_background(Color.white);
				} else {
					button[i].tint_background(Color.gray);
				}
			}
		}
	}

	void Update() {
		for (int i = 0; i < button.Length; i++) {
			if (button[i].clicked && i < Localization.instance.languages.Length) {
				// A button with no language does nothing; the choice is saved so it survives restarts.
				Localization.instance.currentLanguage = Localization.instance.languages[i].name;
				PlayerPrefs.SetString("language",Localization.instance.currentLanguage);
				globals.sound_master.play("SFX_UI_Main_Menu_Button_Selected");
				set_button_tints();
			}
		}
	}
}
