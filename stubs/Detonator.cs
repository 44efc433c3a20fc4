// Stand-in for the Detonator explosion package: it only marks the explosion and plays its particles.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public bool explodeOnStart = true;

	public bool exploded { get; private set; }

	void Start()
	{
		if (explodeOnStart)
		{
			Explode();
		}
	}

	public void Explode()
	{
		exploded = true;
		if (particleSystem)
		{
			particleSystem.Play();
		}
	}

	public void Reset()
	{
		exploded = false;
	}
}
