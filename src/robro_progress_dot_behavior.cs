/*
 * Colors every sprite of one progress dot together through a write-only color property.
 */
using UnityEngine;

public class robro_progress_dot_behavior : MonoBehaviour 
{
	public UISprite[] sprite;
	
	public Color color
	{
		set
		{
			for( int i = 0; i < sprite.Length; i++ )
				sprite[i].color = value;
		}
	}
}
