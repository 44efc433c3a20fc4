/*
 * On particle collisions, takes stickers from a GameObjectPool found by name in Awake. Each
 * sticker is placed at the hit point, nudged out along the surface normal, optionally faced into
 * the surface, given a random scale and parented to the hit collider. It can also ramp emission
 * down to a stop over a given interval, or restart at a fraction of the emission rate and start
 * speed recorded in Awake. The stopReducingEmission flag lets a restart end a running ramp without
 * the ramp then stopping the system.
 */
using UnityEngine;
using System.Collections;

// Particles will collide with mesh colliders, and attach stickers (which are in a sticker object pool)
public class StickyParticles : MonoBehaviour 
{
	public string stickerPoolName;
	public float moveOutFactor = 0.01f;
	public bool alignToNormal = true;
	public bool scaleEvenly = false;
	public bool isReducing = false;
		
	private GameObjectPool stickerPool;
	
	private float startingEmissionRate = 0f;
	private float startingSpeed = 0f;
	
	private bool stopReducingEmission = false;
	/// <summary>
	/// OnParticleCollision grows this buffer whenever safeCollisionEventSize exceeds its length.
	/// </summary>
	ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[16];
	
	// Use this for initialization
	void Awake () 
	{
		startingEmissionRate = particleSystem.emissionRate;
		startingSpeed = particleSystem.startSpeed;
		
		GameObject go = GameObject.Find(stickerPoolName);
		if(go)
			stickerPool = go.GetComponent<GameObjectPool>();
		
		if(stickerPool == null)
		{
			Debug.LogError("ERROR: StickyParticles could not find source object pool named '"+stickerPoolName+"'");
		}
	}
	
	public void ReduceEmissionsOverTime(float interval)
	{
		if(!isReducing)
			StartCoroutine(ReduceEmissionsCoroutine(interval));
	}
	
	IEnumerator ReduceEmissionsCoroutine(float interval)
	{
		if(isReducing)
			yield break;
		
		isReducing = true;
		stopReducingEmission = false;
	
		// The ramp is linear: a rate of 50 over 5 seconds loses 10 per second, about 0.2 per 0.02
		// s fixed step. The loop ends once the rate is at or below 1.
		float reductionRate = startingEmissionRate/interval;
		while(!stopReducingEmission && particleSystem.emissionRate > 1)
		{
			particleSystem.emissionRate -= reductionRate * Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();	
		}

		// EnableEmissionAtRate ends the loop to keep the particles playing.
		if(!stopReducingEmission)
			particleSystem.Stop();
		// Clearing the flag lets a later ReduceEmissionsOverTime call start a new ramp.
		isReducing = false;
	}
	
	public void EnableEmissionAtRate(float fractionOfFullRate)
	{
		// The fraction is capped at 1, so rate and speed never go above their Awake values; there
		// is no lower bound.
		float rate = Mathf.Min(fractionOfFullRate, 1);
		stopReducingEmission = true;
		particleSystem.emissionRate = startingEmissionRate * rate;
		particleSystem.startSpeed = startingSpeed * rate;
		particleSystem.Play();
	}
	
	void OnParticleCollision(GameObject targetCollider)
	{
        ParticleSystem ps = GetComponent<ParticleSystem>();
		// We can optimize GetCollisionEvents by only testing for the target collider
		int colSize = ps.safeCollisionEventSize;
		if (collisionEvents.Length < colSize) 
		{
			collisionEvents = new ParticleSystem.CollisionEvent[colSize];
		}
	
		if(stickerPool == null)
		{
			Debug.LogError("StickyParticle OnParticleCollision() does not have a sticker pool!");
			return;
		}
		
		int numCollisionEvents = ps.GetCollisionEvents(targetCollider, collisionEvents);
		// i advances by two each pass, so only every second collision event (indices 0, 2, 4 and
		// so on) gets a sticker.
		for (int i=0;i<numCollisionEvents;i++,i++) 
		{						
			Vector3 pos = collisionEvents[i].intersection;
			pos += collisionEvents[i].normal * moveOutFactor;
			GameObject go = stickerPool.GetNextObject();

			go.transform.position = pos;
			if(alignToNormal) 
			{
				// The sticker's forward axis points into the surface it hit.
				go.transform.forward = -collisionEvents[i].normal;			
			}
			
			// Each axis is drawn between half and double the pooled object's current scale, and
			// scaleEvenly copies the X value to Y.
			float scaleX = Random.Range(go.transform.localScale.x/2, go.transform.localScale.x*2.0f);
			float scaleY = Random.Range(go.transform.localScale.y/2, go.transform.localScale.y*2.0f);
			if(scaleEvenly)
				scaleY = scaleX;
			go.transform.localScale = new Vector3(scaleX, scaleY, go.transform.localScale.z);
			
			// The parent is set after the world pose, and Unity's parent setter keeps that world
			// pose.
			go.transform.parent  = collisionEvents[i].collider.transform;
		}		
	}
}
