/*
 * Fades a UI Image out after setEffect is called, then deactivates its GameObject after 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FocusEff : MonoBehaviour
	{
		private Image img;

		private bool eff;

		private float time;

		private void Awake()
		{
			this.img = GetComponent<Image>();
		}

		private void Start()
		{
		}

		private void Update()
		{
			if (this.eff)
			{
				this.time += Time.deltaTime;
				// Lerps alpha toward 0 by a factor of deltaTime each frame, so the fade slows as
				// it nears zero.
				this.img.color = new Color(this.img.color.r, this.img.color.g, this.img.color.b, Mathf.Lerp(this.img.color.a, 0f, 1f * Time.deltaTime));
				if (this.time > 3f)
				{
					this.eff = false;
					base.gameObject.SetActive(false);
				}
			}
		}

		public void setEffect()
		{
			this.eff = true;
			this.time = 0f;
			// img is null until Awake has run, for example when the object has never been active.
			if (this.img != null)
			{
				this.img.color = new Color(this.img.color.r, this.img.color.g, this.img.color.b, 1f);
			}
		}
}
