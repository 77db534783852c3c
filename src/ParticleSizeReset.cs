/*
 * Records each child particle system's start size, speed and rotation and its x scale in Awake, so
 * resetParticle can later put them all back.
 */
using UnityEngine;

public class ParticleSizeReset : MonoBehaviour
{

	ParticleSystem[] p;
	float[][] value;
	// Use this for initialization
	void Awake ()
	{
		p = GetComponentsInChildren<ParticleSystem> ();
		value = new float[p.Length][];
		for (int i = 0; i < p.Length; i++) {
			value [i] = new float[4];
			value [i] [0] = p [i].startSize;
			value [i] [1] = p [i].startSpeed;
			value [i] [2] = p [i].startRotation;
			// Only the x scale is kept, and resetParticle applies it to all three axes.
			value [i] [3] = p [i].transform.localScale.x;
		}
	}

	void Start ()
	{
	}

	public void resetParticle ()
	{
		for (int i = 0; i < p.Length; i++) {
			p [i].startSize = value [i] [0];
			p [i].startSpeed = value [i] [1];
			p [i].startRotation = value [i] [2];
			p [i].transform.localScale = new Vector3 (value [i] [3], value [i] [3], value [i] [3]);
		}
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
