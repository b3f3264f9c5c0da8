/*
 * A hackable drainer that draws two line beams from its anchors to a point 1 unit above Max on
 * every frame until Activate. Activate stops the beams, plays the activate effects and starts a
 * chain of CollectCoins calls, each crediting pickup_value and flying a coin to the UI.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Combat/combat_hack_drainer_behavior")]

public class combat_hack_drainer_behavior : combat_hackable_behavior {
	public	LineRenderer	beam1			= null;
	public	Transform		beam1_anchor	= null;
	
	public	LineRenderer	beam2			= null;
	public	Transform		beam2_anchor	= null;
	
	private Material _material            = null;

	private int _spawn_index	= 0;

	public int      spawn_count         = 10;
    public int      pickup_value        = 5;
    public float    collection_delay    = 0.1f;
    public float    radius            	= 0.5f;

    

    private bool bDrawBeam = true;

	void Start() {
		// turn off the renderers until we drain something
		beam1.enabled = false;
		beam2.enabled = false;
	}
	
	void Update() {
		if ( bDrawBeam ) {
			// bDrawBeam starts true, so the renderers that Start turned off are switched back on
			// in the first frame.
			beam1.enabled = true;
			beam2.enabled = true;
			
            beam1.SetPosition(0, beam1_anchor.position);
            beam1.SetPosition(1, globals.combat_maingame.max.transform.position + new Vector3(0f, 1f, 0f));
			
			beam2.SetPosition(0, beam2_anchor.position);
            beam2.SetPosition(1, globals.combat_maingame.max.transform.position + new Vector3(0f, 1f, 0f));
		}
		else {
			beam1.enabled = false;
			beam2.enabled = false;
		}
	}
	
    public override void Activate() {
        // stop drawing
        bDrawBeam = false;
        
        PlayActivateFX();

        Invoke("CollectCoins", collection_delay);
    }

    void CollectCoins() {

        globals.change_currency(pickup_value, true);

        globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Collect_Copper_Canyon_Coin");
        
		// A random point within radius of the drainer, converted to screen space as the flying
		// coin's start.
		Vector3 lpos = transform.position + Random.insideUnitSphere * radius;
        Vector2 dpos = globals.mission_camera.camera.WorldToScreenPoint(lpos);

		globals.mission_UI.new_flying_coin(dpos, true);
    
        _spawn_index++;
        
        // _spawn_index starts at 0, so spawn_count 10 gives ten calls, and 10 * 5 = 50 currency
        // with the defaults.
        if ( _spawn_index < spawn_count ) {    
            Invoke("CollectCoins", collection_delay);
        }
    }


    void set_model_color( Color c ) {
        if ( ! _material ) {
            _material = model.GetComponentInChildren<MeshRenderer>().materials[0];            
        }

        _material.SetColor ("_Color", c);
    }
}
