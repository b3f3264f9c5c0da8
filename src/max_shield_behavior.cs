/*
 * Each frame, mirrors globals.max_shielded onto the model's active state and enables the audio
 * only while shielded and sound effects are unmuted.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class max_shield_behavior : MonoBehaviour
{
	public GameObject model;
	private AudioSource _audio;
	
	void Update()
	{
		if (!_audio)
		{
			_audio = GetComponent<AudioSource>();
		}
		
		if (globals.max_shielded != model.active)
		{
			model.SetActiveRecursively(globals.max_shielded);
		}
		
		if (globals.sfx_muted)
		{
			_audio.enabled = false;
		}
		else
		{
			_audio.enabled = globals.max_shielded;
		}
	}
}
