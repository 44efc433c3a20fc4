using UnityEngine;

// Scroll a material's texture
public class ScrollTexture : MonoBehaviour 
{
	public Vector2 scrollSpeed;
	private Vector2 currentOffset;
	private float totalUpdateDelta;
	private float updateInterval = 0.05f;

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		totalUpdateDelta += Time.deltaTime;
		// The offset changes at most every 0.05 s instead of every frame.
		if(totalUpdateDelta >= updateInterval) {
			
			currentOffset += scrollSpeed * totalUpdateDelta;		
			// Wraps into (-1, 1) to keep the offset small. C# % keeps the sign, so negative speeds
			// give values in (-1, 0].
			currentOffset.x = currentOffset.x % 1;
			currentOffset.y = currentOffset.y % 1;
			
			renderer.material.SetTextureOffset("_MainTex", currentOffset);
			
			totalUpdateDelta = 0;
		}
	}
}
