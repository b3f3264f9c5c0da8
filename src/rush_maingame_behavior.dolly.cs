/*
 * Holds the runner and the dolly transform that carries it along the track.
 */
using UnityEngine;

public partial class rush_maingame_behavior : mission_section_behavior 
{  
	public rush_max_behavior max;
	
	public Transform dolly;
}
