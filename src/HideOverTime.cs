/*
 * Deactivates its GameObject after time seconds, then restores the starting value so re-enabling
 * it repeats the same duration.
 */
using UnityEngine;

public class HideOverTime : MonoBehaviour
	{
		public float time;

		private float lastTime;

		private void Start()
		{
			this.lastTime = this.time;
		}

		private void Update()
		{
			this.time -= Time.deltaTime;
			if (this.time <= 0f)
			{
				this.time = this.lastTime;
				base.gameObject.SetActive(false);
			}
		}
}
