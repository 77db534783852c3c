using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Red flash over the screen when the player is hit: active() raises the image's alpha, which then
/// fades back to 0 over half a second.
/// </summary>
public class BloodFlash : MonoBehaviour
{
    private Image img;
    private float alpha;

    void Start()
    {
        img = GetComponent<Image>();
        Lib.setAlpha(img, 0);
    }

    public void active()
    {
        alpha = 0.5f;
    }

    void Update()
    {
        if (img == null || alpha <= 0)
        {
            return;
        }
        alpha -= Time.deltaTime;
        if (alpha < 0)
        {
            alpha = 0;
        }
        Lib.setAlpha(img, alpha);
    }
}
