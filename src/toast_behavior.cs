using UnityEngine;

[RequireComponent(typeof (tweenpath_behavior))]
public class toast_behavior : MonoBehaviour {
	
    // the label that we use to present the information in the popup 
    public UILabel description_label;
    public string[] sfx;
	
	protected tweenpath_behavior _tweenpath;
	
	public bool showing {
		get {
			if (!_tweenpath)
				_tweenpath = GetComponent<tweenpath_behavior>();
			
			return _tweenpath.playing;
		}
	}
	
	
	/// <summary>
	/// Every listed set plays at once through the sound master, which must already exist.
	/// </summary>
	protected void play_sfx() {
		for (int i = 0; i < sfx.Length; i++) {	
			globals.sound_master.play( sfx[i], null );
		}
	}	
}
