using UnityEngine;

// plays and replays a particle effect very occasionally
// for atmosphere.


[RequireComponentAttribute(typeof(ParticleSystem))]
public class vfx_replay_behavior : MonoBehaviour {
	
	ParticleSystem vfx;
	
	public float min_delay = 5;
	public float max_delay = 10;
	
	/// <summary>
	/// A start value of -1 makes the first Update play the effect immediately.
	/// </summary>
	private float replay_time = -1;
	
	// Use this for initialization
	void Start () {			
		vfx = (ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem));
		if (vfx == null) {
			Debug.Log( "vfx_replay_behavior: UNABLE TO GET PARTICLESYSTEM COMPONENT!");	
		}		
	}
	
	// Update is called once per frame
	void Update () {
		if (replay_time <= Time.time) {
				vfx.Stop();
				vfx.Play();
				// The next replay is scheduled at a random point between min_delay and max_delay,
				// e.g. 5 to 10 s later.
				replay_time = Time.time + Random.Range(min_delay, max_delay);		
			}
	}
}
