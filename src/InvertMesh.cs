using UnityEngine;

/// <summary>
/// Flips this object's shared mesh inside out once at start, so its faces render from the inside.
/// </summary>
public class InvertMesh : MonoBehaviour{
	
	void Start (){
		MeshFilter filter = gameObject.GetComponent<MeshFilter>();
		Mesh mesh = filter.sharedMesh;

		Mesh newMesh = new Mesh();

		newMesh.vertices = mesh.vertices;


		int[] tris = mesh.triangles;

		//need to invert all the sets of triangles.
		for(int i = 0; i < tris.Length; i += 3){
			
			//copy value temporarily
			int temp = tris[i];
			//get value across from start index
			tris[i] = tris[i+2];
			//place value temporairly stored... opposite end
			tris[i+2] = temp;
		}
		newMesh.triangles = tris;

		//create temporary normals
		Vector3[] normals = mesh.normals;

		//invert normals
		for(int i = 0; i < normals.Length;i++){
			// Normals must flip too, or lighting would still treat the old side as the front.
			normals[i] = -normals[i];
		}

		//assign temporary normals to mesh.
		newMesh.normals = normals;

		newMesh.uv = mesh.uv;
		newMesh.uv2 = mesh.uv2;


		newMesh.RecalculateBounds();

		//reassign to the original mesh
		filter.sharedMesh = newMesh;
		
	}
}
