/*
 * Destroys this object once its particle system's duration plus startLifetime have elapsed,
 * letting the last emitted particles play out.
 */
using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour
{
	void Start()
	{
		if(gameObject.particleSystem){
			Destroy(gameObject, gameObject.particleSystem.duration + gameObject.particleSystem.startLifetime);
		}
	}
}
