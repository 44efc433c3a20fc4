/*
 * Fires pooled Detonator children in turn at random points around this object on a timer. When
 * useInput is on, a touch or click sets the delay and the number of explosions per burst.
 */
using UnityEngine;

public class ExplosionContainer : Container {
	
	public float explosionFireDelay = 5f;
	public float explosionsPerCycle = 1f;
	
	public float explosionOffset = 10f;

	public bool show = false;
	public bool useInput = false;
	
	private int index = 0;
	private float lastExplosionTime = 0;
	private float currentDelay;
	private float currentCycleAmount;
	
	// Use this for initialization
	void Start () {
		currentDelay = explosionFireDelay;
		currentCycleAmount = explosionsPerCycle;
		for (int i=0; i < transform.childCount; i++) {
			Detonator D = transform.GetChild(i).gameObject.GetComponent<Detonator>();
			D.explodeOnStart = false;
		}	
	}
	
	// Update is called once per frame
	void Update () {
		if (useInput) {
			// An x of -1 marks that there was no input this frame; a mouse press overrides a
			// touch.
			Vector3 touch = new Vector3(-1,0,0);
			if (Input.touchCount > 0) {
				touch = Input.touches[0].position;
			}
			if (Input.GetMouseButtonDown(0)) {
				touch = Input.mousePosition;
			}
			if (touch.x >= 0) {
				// The delay is the cube of the horizontal fraction times three times
				// explosionFireDelay. At half width with a delay of 5, that is 0.125 × 15 = 1.875
				// seconds, clamped to between 1/60 and 10.
				currentDelay = Mathf.Pow(touch.x / Screen.width, 3f);
				currentDelay *= explosionFireDelay * 3;
			 	currentDelay = Mathf.Clamp(currentDelay, 1/60.0f, 10);
				
				currentCycleAmount = Mathf.Pow((1 + touch.y * 3 / Screen.width), 3);
				currentCycleAmount *= explosionsPerCycle;
				currentCycleAmount = Mathf.Clamp(currentCycleAmount, 1, 10);
			}
		}
		if (Time.time > lastExplosionTime + currentDelay) {
			lastExplosionTime = Time.time;
			// With a float bound, a cycle amount of 2.5 fires 3 explosions.
			for (int i=0; i<currentCycleAmount; i++) {
				DoNextExplosion();
			}
		}
	}
	
	void DoNextExplosion() {
		// The index wraps by modulo, so bursts cycle through the children in order.
		index ++;
		Detonator D = transform.GetChild(index%transform.childCount).gameObject.GetComponent<Detonator>();
		D.gameObject.transform.position = transform.position + new Vector3(
			Random.Range(-explosionOffset, explosionOffset),
			Random.Range(-explosionOffset, explosionOffset),
			Random.Range(-explosionOffset, explosionOffset)
		);
		D.Reset();
		D.Explode();
	}
	
	void OnGUI() {
		if (show) {
			GUI.Label(new Rect(0, Screen.height / 2, 200, 600), "Delay : " + 
				currentDelay + "\nPer Cycle : " + currentCycleAmount + "\nPer Second : " + currentCycleAmount / currentDelay);	
		}
	}

}
