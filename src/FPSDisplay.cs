/*
 * Draws a smoothed frame time, the frame rate and scene-wide vertex and triangle totals in the
 * top-left corner. Update smooths the frame time and recounts the mesh totals every frame, and
 * OnGUI reads those fields to build the label.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	int verts;
	int tris;
	void Update()
	{
		// Exponential moving average that moves 10% toward the newest frame time. For example, a
		// stored 0.020 and a new frame of 0.030 give 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		GetObjectStats();
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		// Label height and font size are 2% of screen height in integer maths, so a height of 1080
		// gives 21.
		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = Color.grey;
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps)+"vert= "+verts +" tris="+tris;
		GUI.Label(rect, text, style);
	}

	// Sum mesh triangles and vertices.
	void GetObjectStats()
	{
		verts = 0;
		tris = 0;
		// Each found object also sums the filters on its children. A mesh is therefore counted
		// once for itself and once more for each found ancestor.
		GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach (GameObject obj in objects) 
		{
			GetObjectStats(obj);
		}
	}
	void GetObjectStats(GameObject obj) {
		// NB GetComponentsInChildren also gets components on the current object.
		MeshFilter[] meshFilters = obj.GetComponentsInChildren<MeshFilter>();

		foreach (MeshFilter meshFilter in meshFilters) 
		{
			// The triangles array holds three vertex indices per triangle.
			tris += meshFilter.sharedMesh.triangles.Length / 3;
			verts += meshFilter.sharedMesh.vertexCount;
		}
	}

}
