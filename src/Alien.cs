/*
 * Runs one pooled alien through a spawn, move and explode cycle. Awake caches the start transform
 * and builds child helpers: the score label, the engine trail and two explosions. Activate places
 * and aims the alien, sets its velocity and starts a scale-in from zero. Update then steers it by
 * movementType until it is hit or has been off-screen for five seconds. DoExplode (a hit) and
 * DoBomb (a bomb alien reaching the centre) hide the body and disable the collider, then schedule
 * Reset. Reset deactivates the object so the spawner can reuse it.
 */
using UnityEngine;

public class Alien : MonoBehaviour {

	/// <summary>
	/// Seconds for the scale-in; each frame adds deltaTime/0.5 of startScale, so at 60 fps each
	/// step is 1/30 of the full size.
	/// </summary>
	const float fadeInTime = 0.5f;

	public int scoreValue = 100;
	public enum MovementType { Linear, Wobble, Spiral, IntoCenterTurbo, IntoCenterBomb, AcrossScreen }
	public MovementType movementType;
	public float baseVelocity = 40f;
	public float damageAmount = 10f;
	
	public bool isHit {get; private set;}
	/// <summary>
	/// A negative scoreValue marks a friendly alien: hitting it shows a penalty label, and
	/// AlienSpawn leaves it out of activeCount and its success result.
	/// </summary>
	public bool isFriendly {
		get {
			return scoreValue < 0;
		}
	}

	public GameObject engineTrailPrefab;

	public GameObject explosionPrefab;
	public GameObject bombExplosionPrefab;

	public GameObject alienBody;


	private GameObject explosion;
	private GameObject bombExplosion;
	private GameObject engineTrail;
	private Vector3 startPosition;
	private Vector3 startEulers;
	private Vector3 startScale;
	/// <summary>
	/// Velocity fixed at activation; Wobble and Spiral add their sideways offset to it each frame
	/// instead of re-aiming.
	/// </summary>
	private Vector3 assignedVelocity;
	private float assignedVelocityMultiplier;
	private Vector3 assignedTargetOffset;
	private float wobbleAngle;
	private float bombTime;
	private GameManager gameManager;
	private TextMesh tagText;
	private bool needsScaleIn;
	private Vector3 target;
	private float notVisibleTime;

	void Awake () {
		GameObject tagTextPrefab = Resources.Load ("TagText") as GameObject;
		if (tagTextPrefab) {
			tagTextPrefab = Instantiate (tagTextPrefab) as GameObject;
			tagTextPrefab.transform.position = transform.position;
			tagTextPrefab.transform.parent = this.transform;
			tagText = tagTextPrefab.GetComponent<TextMesh>();
		}
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
		startPosition = transform.position;
		startEulers = transform.eulerAngles;
		startScale = transform.localScale;
		InitializeExplosions();
		if (engineTrail == null) {
			engineTrail = Instantiate(engineTrailPrefab) as GameObject;
			engineTrail.transform.position = transform.position;
			engineTrail.transform.parent = this.transform;
		}
	}

	/// <summary>
	/// Restores the cached transform, clears hit state and re-arms the collider and explosions,
	/// then deactivates the object. An inactive alien is what AlienSpawn.AttemptActivation looks
	/// for.
	/// </summary>
	public void Reset () {
		ResetExplosions();
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		transform.position = startPosition;
		transform.eulerAngles = startEulers;
		alienBody.renderer.enabled = true;
		isHit = false;
		notVisibleTime = 0f;
		collider.enabled = true;
		gameObject.SetActive(false);
		wobbleAngle = Random.Range(0f, 360f);
		tagText.gameObject.GetComponent<Fade>().Reset();
		tagText.transform.parent = this.transform;
	}

	/// <summary>
	/// Each explosion is created only once and then kept as a child at the alien's position. Its
	/// Detonator is re-armed without firing on Awake and on every Reset.
	/// </summary>
	void InitializeExplosions() {
		if (explosionPrefab) {
			if (!explosion) {
				explosion = Instantiate(explosionPrefab) as GameObject;
			}
			explosion.transform.position = transform.position;
			explosion.transform.parent = this.transform;
			explosion.GetComponent<Detonator>().explodeOnStart = false;
			explosion.GetComponent<Detonator>().Reset();
		}
		if (bombExplosionPrefab) {
			if (!bombExplosion) {
				bombExplosion = Instantiate(bombExplosionPrefab) as GameObject;
			}
			bombExplosion.transform.position = transform.position;
			bombExplosion.transform.parent = this.transform;
			bombExplosion.GetComponent<Detonator>().explodeOnStart = false;
			bombExplosion.GetComponent<Detonator>().Reset();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isHit) {
			tagText.gameObject.SetActive(true);
			tagText.transform.eulerAngles = Vector3.zero;
			if (scoreValue < 0) {
				tagText.text = "Friendly!\nPenalty!";
			}
			else {
			tagText.text = "" + scoreValue;
			}
		} else {
			tagText.gameObject.SetActive(false);
		}	
		if (alienBody.renderer.isVisible) {
			notVisibleTime = 0f;
		} else {
			notVisibleTime += Time.deltaTime;
			// After 5 seconds unrendered the alien is recycled; returning here skips steering an
			// object Reset has just deactivated.
			if (notVisibleTime > 5f) {
				notVisibleTime = 0;
				Reset();
				return;
			}
		}
		if (needsScaleIn) {
			transform.localScale += Time.deltaTime / fadeInTime * startScale;
			if (transform.localScale.x >= startScale.x) {
				transform.localScale = startScale;
				needsScaleIn = false;
			}
		}
		if (!isHit) {
			if (movementType == MovementType.Linear) {
				transform.LookAt(Camera.main.transform.position + assignedTargetOffset);
				rigidbody.velocity = baseVelocity * assignedVelocityMultiplier * transform.forward;
			}
			if (movementType == MovementType.Wobble) {
				float wobbleFrequency = assignedVelocityMultiplier * 2f;

				// With baseVelocity 40 and multiplier 1.5, the offset swings with amplitude 30 at
				// 3 radians per second of game time, along the fixed direction set by wobbleAngle.
				float wobbleAmount = baseVelocity * assignedVelocityMultiplier / 2f;
				float wobbleScaled = Mathf.Sin(Time.time * wobbleFrequency) * wobbleAmount;
				float wobbleX = wobbleScaled * Mathf.Sin(wobbleAngle * Mathf.Deg2Rad);
				float wobbleY = wobbleScaled * Mathf.Cos(wobbleAngle * Mathf.Deg2Rad);
				rigidbody.velocity = assignedVelocity + new Vector3(wobbleX, wobbleY, 0f);
			}
			else if (movementType == MovementType.Spiral) {
				float wobbleSpeed = assignedVelocityMultiplier * 3f;
				// The angle advances per frame, not per second; at multiplier 1 it turns 3 degrees
				// each frame around a circle of radius 10.
				wobbleAngle += wobbleSpeed;
				float wobbleAmount = baseVelocity * assignedVelocityMultiplier / 4f;
				float wobbleScaled = wobbleAmount;
				float wobbleX = wobbleScaled * Mathf.Sin(wobbleAngle * Mathf.Deg2Rad);
				float wobbleY = wobbleScaled * Mathf.Cos(wobbleAngle * Mathf.Deg2Rad);
				rigidbody.velocity = assignedVelocity + new Vector3(wobbleX, wobbleY, 0f);
			}
			else if (movementType == MovementType.IntoCenterTurbo || movementType == MovementType.IntoCenterBomb) {
				Vector3 centerTarget = Camera.main.transform.position;
				centerTarget.z = transform.position.z;
				if (Mathf.Abs(Vector3.Distance(transform.position, centerTarget)) > 10f) {
					// Beyond 10 units of XY distance from the camera axis, it heads for a point 20
					// units toward negative z from that centre, at a third of its speed.
					transform.LookAt(centerTarget + new Vector3(0,0,-20f));
					rigidbody.velocity = (baseVelocity * assignedVelocityMultiplier * transform.forward) / 3;
				}
				else {
					if (movementType == MovementType.IntoCenterTurbo) {
						transform.LookAt(Camera.main.transform.position + assignedTargetOffset);
						rigidbody.velocity = baseVelocity * assignedVelocityMultiplier * transform.forward*2;	
					}
					else {
						rigidbody.velocity = Vector3.zero;
						transform.LookAt(centerTarget + new Vector3(0,0,-20f));
						// Scale is startScale times (1 + sin(8t²)/8), so it swings by up to an
						// eighth and quickens as bombTime grows.
						transform.localScale = startScale + startScale * Mathf.Sin(bombTime*bombTime*8)/8;

						bombTime += Time.deltaTime;
						if (bombTime > 2f) {
							DoBomb();
						}
					}
				}
			}
			else if (movementType == MovementType.AcrossScreen) {
			}
		}
	}
	
	/// <summary>
	/// Called on a hit, including from a friendly alien's collision; the alien stays hidden until
	/// Reset runs four seconds later.
	/// </summary>
	public void DoExplode() {
		explosion.GetComponent<Detonator>().Reset();
		explosion.GetComponent<Detonator>().Explode();
		alienBody.renderer.enabled = false;
		collider.enabled = false;
		isHit = true;
		engineTrail.particleSystem.Stop();
		Invoke("Reset", 4);
	}

	/// <summary>
	/// Update keeps calling this every frame once bombTime passes 2, because isHit stays false.
	/// Testing and then disabling the collider makes the damage apply once per activation.
	/// </summary>
	void DoBomb() {
		if (collider.enabled) {
			bombExplosion.GetComponent<Detonator>().Reset();
			bombExplosion.GetComponent<Detonator>().Explode();
			alienBody.renderer.enabled = false;
			collider.enabled = false;
			gameManager.ApplyDamage(damageAmount);
			engineTrail.particleSystem.Stop();
			Invoke("Reset", 4);
		}
	}

	void FadeEngineTrail() {
	}

	void ResetExplosions() {
		InitializeExplosions();
	}
	
	/// <summary>
	/// Reset must run first because it deactivates the object and restores the start transform. The
	/// position, heading and velocity set after it then stick when the object is reactivated.
	/// </summary>
	public void Activate(Vector3 position, Vector3 targetOffset, float velocityMultiplier) {
		bombTime = 0F;
		assignedVelocityMultiplier = velocityMultiplier;
		assignedTargetOffset = targetOffset;
		Reset();
		transform.position = position;
		if (movementType == MovementType.AcrossScreen) {
			Vector3 xRotation = transform.eulerAngles;
			if (targetOffset.x > 0) {
				// AcrossScreen ignores the target and pitches the alien instead; the sign of
				// targetOffset.x picks which range the pitch comes from.
				xRotation.x = Random.Range(-60,60);
			}
			else {
				xRotation.x = Random.Range(120,240);
			}
			transform.eulerAngles = xRotation;
		} 
		else {
			transform.LookAt(Camera.main.transform.position + assignedTargetOffset);
		}
		rigidbody.velocity = baseVelocity * velocityMultiplier * transform.forward;
		assignedVelocity = rigidbody.velocity;
		gameObject.SetActive(true);
		engineTrail.particleSystem.Clear();
		engineTrail.particleSystem.Play();
		transform.localScale = Vector3.zero;
		needsScaleIn = true;
	}

	public void OnCollisionEnter(Collision collision) {
		if (isFriendly) {
			Alien possibleAlien = collision.collider.gameObject.GetComponent<Alien>();
			if (possibleAlien) {
				possibleAlien.DoExplode();
			}
		}
	}

}
