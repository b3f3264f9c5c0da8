/*
 * A hackable container that opens and, after open_spawn_delay, either reveals its ultralink if
 * that ultralink has not been collected yet, or pays spawn_count coins of pickup_value each
 * through a self-rescheduling CollectCoins.
 */
using UnityEngine;

[AddComponentMenu("Max Steel/Combat/combat_hack_ultralink_container_behavior")]


public class combat_hack_ultralink_container_behavior : combat_hackable_behavior {
    public ultralink_behavior ultralink;
    

	private int _spawn_index	= 0;

	public float    open_spawn_delay    = 1f;
    public int      spawn_count         = 10;
    public int      pickup_value        = 5;
    public float    collection_delay    = 0.1f;
    public float    radius            	= 0.5f;
            
    public override void Activate() {
        PlayActivateAnimation();
        PlayActivateSFX();
        // SpawnReward is called by name through Invoke, so renaming it silently stops the reward.
        Invoke("SpawnReward", open_spawn_delay);
    }
    
    public override void SpawnPickup() {
        // don't spawn a pickup if the ultralink is there

        if ( ! globals.ultralink_collected(ultralink.number) ) {
            // While the ultralink is still uncollected it is the reward, so no extra pickup
            // spawns.
            return;
        }
        
        base.SpawnPickup();
    }
    
    void SpawnReward() {
        // if this UL has not been collected show it
        if ( ! globals.ultralink_collected(ultralink.number) ) {
            ultralink.gameObject.SetActiveRecursively(true);
        }
        // otherwise give loot
        else if ( spawn_count > 0 ) {
        	// Reached only when spawn_count is above zero; otherwise nothing is paid and no FX
        	// play.
        	PlayActivateFX();
            Invoke("CollectCoins", collection_delay);
        }
    }

    
    void CollectCoins() {

        globals.change_currency(pickup_value, true);

        globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Collect_Copper_Canyon_Coin");
        
		Vector3 lpos = transform.position + Random.insideUnitSphere * radius;
        Vector2 dpos = globals.mission_camera.camera.WorldToScreenPoint(lpos);

		globals.mission_UI.new_flying_coin(dpos, true);
    
        _spawn_index++;
        
        // Starting from 0, this gives exactly spawn_count calls.
        if ( _spawn_index < spawn_count ) {
            Invoke("CollectCoins", collection_delay);
        }
    }

}
