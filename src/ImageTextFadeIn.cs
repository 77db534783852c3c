/*
 * Fades in every Text and Image under this object, its own included, from alpha 0 to 1 over one
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageTextFadeIn : MonoBehaviour
	{
		private Image[] img;

		private Text[] text;

		private float delta;

		private void Start()
		{
			// The components are collected once here, so children added later are not faded.
			this.text = base.GetComponentsInChildren<Text>();
			this.img = base.GetComponentsInChildren<Image>();
			this.delta = 0f;
			for (int i = 0; i < this.text.Length; i++)
			{
				Lib.setAlpha(this.text[i], 0f);
			}
			for (int j = 0; j < this.img.Length; j++)
			{
				Lib.setAlpha(this.img[j], 0f);
			}
		}

		private void Update()
		{
			// delta rises by elapsed seconds and is capped at 1, then is applied as alpha to every
			// component on each frame.
			this.delta += Time.deltaTime;
			if (this.delta > 1f)
			{
				this.delta = 1f;
			}
			for (int i = 0; i < this.text.Length; i++)
			{
				Lib.setAlpha(this.text[i], this.delta);
			}
			for (int j = 0; j < this.img.Length; j++)
			{
				Lib.setAlpha(this.img[j], this.delta);
			}
		}
}
