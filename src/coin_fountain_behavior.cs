/*
 * Turns a reward into a coin fountain. spawn moves the object beside the given transform, scales
 * the reward by a store bonus and credits the remainder at once. It then schedules CollectCoins,
 * which credits one equal share per call and reschedules itself through Invoke until spawn_count
 * shares are paid.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]

public class coin_fountain_behavior : MonoBehaviour {
    public int      spawn_count         = 10;
    public float    collection_delay    = 0.1f;
    public float    radius            = 0.5f;

    private int _pickup_value;
    private int _spawn_index   = 1;

    public void spawn( Transform t, int reward ) {

        transform.parent     = t.transform.parent;
        transform.position   = t.transform.position;
        transform.localScale = Vector3.one;
        name                 = "coin fountain";

        // apply Bolt's Bonus!
        float bolt_bonus = 1f + globals.store_item[store_item_type_enum.turbo_strength].total_value * 0.1f;
        // For example, reward 105 with a turbo_strength total_value of 2 gives 105 * 1.2 = 126,
        // truncated to an int.
        int b = (int)(reward * bolt_bonus);

        // Integer division: 126 / 10 pays 12 per coin, and the 6 left over is credited below so
        // none of the bonus is lost.
        _pickup_value = b / spawn_count;

        globals.sound_master.play("SFX_UI_Coin_Fountain", this.gameObject);
        GetComponent<ParticleSystem>().Play();

		if ((b % spawn_count) > 0) {
        	globals.change_currency(b % spawn_count, true);
		
		}
        Invoke("CollectCoins", collection_delay);
    }

    void CollectCoins() {

        globals.change_currency(_pickup_value, true);

        globals.mission_UI.sfx_jukebox.play_from_set("SFX_UI_Collect_Copper_Canyon_Coin");
        
		Vector3 lpos = transform.position + Random.insideUnitSphere * radius;
        Vector2 dpos = globals.mission_camera.camera.WorldToScreenPoint(lpos);

		globals.mission_UI.new_flying_coin(dpos, true);
    
        _spawn_index++;
        
        // _spawn_index starts at 1, so spawn_count 10 gives exactly ten CollectCoins calls.
        if ( _spawn_index <= spawn_count ) {    
            Invoke("CollectCoins", collection_delay);
        }
    }
}
