/*
 * Shared on-screen tutorial arrow with a label. activate shows the arrow and plays the
 * dialogue-open sound. set_label_pivot anchors the label right when the arrow is right of the UI
 * camera and left otherwise, so the text extends toward the middle.
 */
using UnityEngine;

public class tutorial_arrow_behavior : MonoBehaviour
{
	public UISprite arrow_sprite;
	public UILabel label;

	public bool active
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			gameObject.SetActiveRecursively(value);
		}
	}

	public void activate(bool arrow = true)
	{
		gameObject.SetActiveRecursively(true);
		globals.sound_master.play("SFX_UI_Dialogue_Open");
	}
	
	public void set_label_pivot()
	{
		if (transform.position.x > globals.mission_UI.ui_camera.transform.position.x)
		{
			label.pivot = UIWidget.Pivot.Right;
		}
		else
		{
			label.pivot = UIWidget.Pivot.Left;
		}
	}
}
