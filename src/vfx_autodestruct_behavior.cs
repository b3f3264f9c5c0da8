/*
 * Destroys its game object once the attached particle system has no live particles left.
 */
using UnityEngine;

[AddComponentMenu("Destruction/VFX Autodestruct")]
[RequireComponent (typeof (ParticleSystem))]
public class vfx_autodestruct_behavior : MonoBehaviour
{
	void LateUpdate()
	{
		if (!particleSystem.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
