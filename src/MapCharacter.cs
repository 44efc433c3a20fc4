/*
 * Moves a map figure toward the selected level button, or toward its target object when no button
 * is selected, using either physics hops (Bouncy) or a CharacterController with an Animator
 * (Animal). Each frame, UpdateMovement picks a movement state from the horizontal distance and
 * turns or moves the figure. Animal figures then map that state onto Animator bools. A figure more
 * than 20 units away is teleported close to the target with a particle burst. Bouncy figures hop
 * from a self-restarting coroutine that only pushes while collisions report contact with the
 * ground.
 */
using UnityEngine;
using System.Collections;

public class MapCharacter : MonoBehaviour {
	
	public GameObject target;
	
	private Vector3 targetPosition = Vector3.zero;
	private float oscillationRate;
	private GameObject teleportParticles;
	public enum MovementState {
		Idle,
		Walk,
		Run
	}
	
	public enum MovementType {
		Bouncy,
		Animal
	}
	public MovementType type;
	private MovementState movementState;
	private Terrain terrain;
	
	void Start () {
		terrain = FindObjectOfType<Terrain>();
		
		// A random sway rate for each figure keeps several figures from weaving in step.
		oscillationRate = Random.Range(2.1f, 8f);
		teleportParticles = GameObject.Find("LevelRevealParticles");
		// The scene's reveal particles are cloned so that each figure has its own burst.
		teleportParticles = Instantiate(teleportParticles) as GameObject;
		teleportParticles.particleSystem.Stop();
		
		if (constantForce)
		{
			// Applies a steady downward force proportional to mass, so every figure gets the same
			// extra pull per unit of mass.
			constantForce.force = new Vector3(0, -20.0f * rigidbody.mass, 0);
		}
		if (type == MovementType.Bouncy) {
			//Start jumping after a random delay
			StartCoroutine(Bounce());
		}
	}
	
	private bool isIdle = false;
	// Update is called once per frame
	void Update () {
		UpdateMovement();
		
		if (type == MovementType.Animal)
		{
			UpdateAnimalAnimation();
		}
	}
	
	private void UpdateMovement()
	{
		if (LevelButton.selectedLevelButton)
		{
			targetPosition = LevelButton.selectedLevelButton.transform.position;
		}
		else if (target) 
		{
			targetPosition = target.transform.position;
		}
		// Setting the target to the figure's own height makes every distance below horizontal.
		targetPosition.y = transform.position.y;
		
		float distance = Vector3.Distance(transform.position, targetPosition);
		if (distance > 20)
		{
			Vector3 direction = Vector3.Normalize(targetPosition - transform.position);
			// For example, with the figure at x 30 and the target at x 0, the direction is -x, so
			// the figure lands at x 19 and is then placed 3 units above the terrain surface.
			transform.position = targetPosition - (direction * 19); 
			transform.position = new Vector3(transform.position.x, terrain.SampleHeight(transform.position) + 3.0f + terrain.transform.position.y, transform.position.z);
			
			transform.LookAt(targetPosition);
			
			teleportParticles.transform.position = transform.position;
			
			teleportParticles.particleSystem.time = 0;
			teleportParticles.particleSystem.Play();
			movementState = MovementState.Walk;
			if (type == MovementType.Animal)
			{
				GetComponent<CharacterController>().SimpleMove(transform.forward * 3f);
			}
		}
		else if (distance > 0.5f)
		{
			// Animal figures stop 4 units short of the target, while Bouncy figures keep turning
			// until they are within 0.5.
			if (type == MovementType.Animal && distance <= 4.0f)
			{
				movementState = MovementState.Idle;
			}
			else
			{
				movementState = MovementState.Walk;
				if (type == MovementType.Animal)
				{
					GetComponent<CharacterController>().SimpleMove(transform.forward * 3f);
				}
				Vector3 adjustedTargetPosition = targetPosition;
				adjustedTargetPosition.x += Mathf.Sin(Time.time * oscillationRate);
				adjustedTargetPosition.y = transform.position.y;
				
				transform.rotation = Quaternion.Slerp(transform.rotation,
													  Quaternion.LookRotation(adjustedTargetPosition - transform.position),
													  3 * Time.deltaTime);
			}
		}
		else
		{
			movementState = MovementState.Idle;
		}
	}
	
	private void UpdateAnimalAnimation()
	{
		Animator animator = GetComponent<Animator>();
		if (!animator)
		{
			animator = transform.GetChild(0).gameObject.GetComponent<Animator>();
		}
		animator.SetBool("idle", false);
		animator.SetBool("walk", false);
		animator.SetBool("run", false);
		
		// idle is only raised on the first idle frame; isIdle holds it off until a Walk frame
		// clears the flag.
		if (movementState == MovementState.Idle && !isIdle)
		{
			animator.SetBool("idle", true);
			animator.speed = 1.0f;
			isIdle = true;
		}
		else if (movementState == MovementState.Walk)
		{
			isIdle = false;
			animator.SetBool("walk", true);
			animator.speed = 0.5f;
		}
		else if (movementState == MovementState.Run)
		{
			animator.SetBool("run", true);
			animator.speed = 1.0f;
			GetComponent<CharacterController>().SimpleMove(transform.forward * 4f);
		}
	}
	
	IEnumerator Bounce() {
		float bounceDelayMin = 0.01f;
		float bounceDelayMax = 0.1f;
		yield return new WaitForSeconds(Random.Range(bounceDelayMin, bounceDelayMax));
		if (isGrounded) {
			isGrounded = false;
			float bounceForce = 250.0f;
			float forwardForce = 100f;
			rigidbody.AddForce(rigidbody.mass * forwardForce * transform.forward.x,
							   rigidbody.mass * bounceForce,
							   rigidbody.mass * forwardForce * transform.forward.z);
		}
		// The flag is cleared after every tick, so a hop needs fresh ground contact from a
		// collision callback. Each tick starts the next one, so ticks repeat every 0.01 to 0.1
		// seconds.
		isGrounded = false;
		StartCoroutine(Bounce());
	}
	
	private static bool isColliderGround(Collider otherCollider)
	{
		// Ground is recognised only by collider name, ignoring case.
		return ((otherCollider.name.ToLower() == "ground") || (otherCollider.name.ToLower() == "terrain"));
	}
	
	private bool isGrounded = false;
	private void OnCollisionEnter(Collision collisionInfo) {
		if (isColliderGround(collisionInfo.collider))
		{
			isGrounded = true;
		}else
		{
			Debug.LogError("MAP CHARACTER - Collision not wioth ground: " + collisionInfo.collider.name);
		}
	}
	private void OnCollisionStay(Collision collisionInfo) {
		if (isColliderGround(collisionInfo.collider))
		{
			isGrounded = true;
		}
	}
}
