using UnityEngine;

public class BloodMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//Initializing the mesh and its components
		Vector3[] newVertices = new Vector3[4];
		int[] newTriangles = new int[6];
		Vector2[] newUV = new Vector2[4];
		Mesh mesh = new Mesh();

		// The orthographic view is 2 * size units high, and the width is that times the aspect;
		// for size 5 and aspect 1.6 that is 16 by 10.
		float w = 2.0f * Camera.main.orthographicSize * Camera.main.aspect;
		float h = 2.0f * Camera.main.orthographicSize;

		//vertices for two triangles
		newVertices[0] = new Vector3(-w / 2.0f,-h / 2.0f, 0);
		newVertices[1] = new Vector3(-w / 2.0f, h / 2.0f, 0);
		newVertices[2] = new Vector3(w / 2.0f, h / 2.0f, 0);
		newVertices[3] = new Vector3(w / 2.0f,-h / 2.0f, 0);

		// Two triangles over the corner order bottom-left, top-left, top-right, bottom-right cover
		// the whole screen rectangle.
		newTriangles[0] = 0;
		newTriangles[1] = 1;
		newTriangles[2] = 2;
		newTriangles[3] = 0;
		newTriangles[4] = 2;
		newTriangles[5] = 3;

		//UVs displacement
		newUV[0] = new Vector2(0, 0);
		newUV[1] = new Vector2(0, 1);
		newUV[2] = new Vector2(1, 1);
		newUV[3] = new Vector2(1, 0);

		//Finally assembling our mesh and attaching it to the gameObject
		mesh.vertices = newVertices;
		mesh.triangles = newTriangles;	
		mesh.uv = newUV;

		gameObject.GetComponent<MeshFilter>().mesh = mesh;


	}


	// Update is called once per frame
	void Update () {

	}
}
