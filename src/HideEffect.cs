/*
 * Waits timeEffect seconds, then fades the alpha of the child renderer's material and deactivates
 * the object.
 */
using UnityEngine;

public class HideEffect : MonoBehaviour
	{
		private Material m;

		public float timeEffect = 5f;

		private float alpha = 1f;

		private void Awake()
		{
		}

		private void Start()
		{
			// If both a MeshRenderer and a SkinnedMeshRenderer are found, the skinned one's
			// material wins. timeEffect is forced back to 5 here, overriding the inspector value.
			if (base.gameObject.GetComponentInChildren<MeshRenderer>() != null)
			{
				this.m = base.gameObject.GetComponentInChildren<MeshRenderer>().material;
			}
			if (base.gameObject.GetComponentInChildren<SkinnedMeshRenderer>() != null)
			{
				this.m = base.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material;
			}
			this.timeEffect = 5f;
		}

		private void Update()
		{
			if (this.timeEffect < 0f)
			{
				this.m.color = new Color(this.m.color.r, this.m.color.g, this.m.color.b, this.alpha);
				this.alpha -= Time.deltaTime;
				// Alpha falls by 1 per second. Once at or below 0.1 it is reset to 1 before
				// deactivation, so the material is opaque when the object is shown again.
				if (this.alpha <= 0.1f)
				{
					this.alpha = 1f;
					this.m.color = new Color(this.m.color.r, this.m.color.g, this.m.color.b, this.alpha);
					base.gameObject.SetActive(false);
				}
			}
			else
			{
				this.timeEffect -= Time.deltaTime;
			}
		}
}
