/*
 * Scales and spins a ring. good recolors its button and enables it, and reset returns everything
 * to a zero-size, random-angle start.
 */
using UnityEngine;

public class robro_expander_behavior : MonoBehaviour 
{
	internal float scale;
	public button_behavior button;
	public UISprite ring;
	public Color good_color = Color.green;
	public Color bad_color = Color.red;
	internal bool clockwise;
	
	public bool active
	{
		get
		{
			return gameObject.active;
		}
		set
		{
			gameObject.SetActiveRecursively( value );
		}
	}
	
	public bool good
	{
		set
		{
			button.background.color = value ? good_color : bad_color;
			button.active = value;
		}
	}
	
	public void reset()
	{
		scale = 0f;
		transform.localScale = Vector3.zero;
		transform.eulerAngles = new Vector3( 0, 0, Random.Range( 0, 360 ) );
		good = false;
		active = true;
		button.reset();
		// Integer Random.Range excludes 2, so this is a coin flip between 0 and 1.
		clockwise = Random.Range( 0, 2 ) > 0;
	}
}
