/*
 * Narrows a label to fit its line count: on a text change it resets the x scale to the y scale and
 * applies the ~ and hyphen break rules, then each frame shrinks x by step while the text wraps
 * past lines and x is above min_width times y.
 */
using UnityEngine;

[AddComponentMenu("Text Squisher")]
[RequireComponent(typeof(UILabel))]

public class text_squisher_behavior : MonoBehaviour {
	
	public int lines = 1;
	public float min_width = 0.75f;
	public float step = 1f;
	public bool hyphen_break = false;
	
	private UILabel _label;
	private string _text;
	
	
	void Update () {
		if( !_label ) { _label = GetComponent<UILabel>(); }
		if(_text != _label.text) {
			float height = _label.transform.localScale.y;
			_label.transform.localScale = new Vector3(height, height, 1f);
			if(hyphen_break) {
				_label.text = _label.text.Replace("-", "-\n");
				_label.text = _label.text.Replace("~", "\n");
			} else {
				_label.text = _label.text.Replace("~", " ");
			}
			// Storing the rewritten text stops the replacements from being applied again on the
			// next frame.
			_text = _label.text;
		}
		if(_label.processedText.Split('\n').Length > lines) {
			if(_label.transform.localScale.x > _label.transform.localScale.y * min_width) {
				_label.transform.localScale += new Vector3(-step, 0f, 0f);
				_text = _label.text;
			}
		}
	}
}
