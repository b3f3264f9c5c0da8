/*
 * A hackable bomb that counts down while its model is shown; at zero it explodes and deals Max
 * more than his remaining HP.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Combat/combat_nuke_behavior")]
public class combat_nuke_behavior : combat_hackable_behavior
{

	public float countdown = 5.0f;
	public string countdown_animation;

	public ParticleSystem explosion_vfx;
	public string explosion_sfx = "SFX_UI_Console_Explode";
	
	float _countdown_start = -1.0f;
	Material _material;

	void set_model_color(Color c)
	{
		if(!_material){ _material = model.GetComponentInChildren<MeshRenderer>().materials[0]; }
		_material.SetColor("_Color",c);
	}
	
	void Update()
	{
		// The first Update saves the inspector countdown so that elapsed time can be computed.
		if(_countdown_start < 0){ _countdown_start = countdown; }
		if(!model.active || globals.mission_UI.comic_book_active){ return; }
		
		// The countdown pauses while solo_steel is on this hack point.
		if(hack_point && globals.combat_maingame.solo_steel.hack_point == hack_point){ return; }
		
		countdown -= Time.deltaTime;
		if(countdown < 0.0f)
		{
			model.SetActiveRecursively(false);
			if(explosion_vfx)
			{
				explosion_vfx.Play();
			}
			globals.sound_master.play(explosion_sfx);
			globals.sound_master.play("Speech_FX_Max_Dialogue_Kidding");
			// hp + 1 is lethal unless a shield absorbs the whole hit.
			globals.combat_maingame.max.get_hurt(globals.max_current_hp + 1);
			if(hack_point){ hack_point.abort_hack(); }
			enabled = false;
		} else {
			// Animation speed equals seconds elapsed, so it starts at 0 and quickens: counting
			// from 5 with 2 left, it plays at 3x.
			model.animation[countdown_animation].speed = _countdown_start - countdown;
		}
	}
}
