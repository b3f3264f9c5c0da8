using UnityEngine;

// this class adds a script to an object which will disable it randomly just at start
// it can be used to randomly show and not show particle effects and apparently other stuff
// works well for randomizing particles so they don't all start simulating coherently

public class random_disable_on_start : MonoBehaviour {

	public int disable_chance = 50; // what % chance will this object disapear at start

	void Start ()
	{
		// Range(0,100) returns 0..99, so 0 never disables the object and 100 always does.
		if (Random.Range(0,100) < disable_chance)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
