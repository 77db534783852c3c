/*
 * Animates the mesh every frame by adding a sine wave plus Perlin noise to each original vertex's
 * y, then recalculating normals.
 */
using UnityEngine;

public class WavesC : MonoBehaviour
{

	private Mesh mesh;
	private Vector3[] height;

	public float scale = 0.1f;
	public float speed = 1.0f;
	public float power = 0.3f;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () 
	{
		mesh = gameObject.GetComponent<MeshFilter>().mesh;
	}
	// Update is called once per frame
	void Update () {


		// The original vertices are captured once, so offsets are always applied to the rest shape
		// and never accumulate.
		if (height == null)
		{

			height = mesh.vertices;
		}

		Vector3[] newHeight = new Vector3[height.Length];

		for (int i = 0; i < newHeight.Length; i++)
		{

		
			Vector3 vertex = height[i];
			vertex.y += Mathf.Sin(Time.time* speed+height[i].x + height[i].y + height[i].z) * scale;
			vertex.y += Mathf.PerlinNoise(height[i].x, height[i].y + Mathf.Sin(Time.time * 0.1f)) * power;
			newHeight[i] = vertex;

		}

		mesh.vertices = newHeight;
		mesh.RecalculateNormals();
	}


}
