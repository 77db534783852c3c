/*
 * Sweeps a UI Image's fillAmount from 0 toward a target value after an optional delay in seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillImage : MonoBehaviour
	{
		private Image img;

		private float to;

		private float delay;

		private void Start()
		{
			this.img = GetComponent<Image>();
			this.img.fillAmount = 0f;
		}

		public void setDelay(float tDelay)
		{
			this.delay = tDelay;
		}

		public void setFill(float t)
		{
			this.to = t;
		}

		/// <summary>
		/// The delay counts down first. The fill then moves at 1 unit per second, so going from 0
		/// to 0.5 takes about 0.5 s, and it snaps to the target once within 0.02.
		/// </summary>
		private void Update()
		{
			if (this.delay > 0f)
			{
				this.delay -= Time.deltaTime;
			}
			else if (Mathf.Abs(this.to - this.img.fillAmount) > 0.02f)
			{
				this.img.fillAmount = Mathf.MoveTowards(this.img.fillAmount, this.to, 1f * Time.deltaTime);
			}
			else
			{
				this.img.fillAmount = this.to;
			}
		}
}
