/*
 * Sets global shader values for translucency, shadows and wind once, then each frame swings the
 * wind colours with a sine of real time.
 */
using UnityEngine;

public class TreeMap : MonoBehaviour
{
    private float timeSound = 0;
    private Color VertexLitTranslucencyColor = new Color(0.73f, 0.85f, 0.40f, 1.0f);
    private float ShadowStrength = 0.8f;
    private Vector4 Wind = new Vector4(1f, 0f, 0f, 0.02f);
    private float WindFrequency = 0.2f;
    private float GrassWindFrequency = 0.5f;
    private float TreeDistance = 500f;
    private float MediumDetailsDistance = 5f;

    private void Start()
    {
        Shader.SetGlobalColor("_Wind", Wind);
        Shader.SetGlobalColor("_GrassWind", Wind);

        float[] distances = new float[32];
        distances[ 8] = this.TreeDistance;
        distances[ 9] = this.MediumDetailsDistance;

        Shader.SetGlobalColor("_TranslucencyColor", this.VertexLitTranslucencyColor);
        Shader.SetGlobalFloat("_TranslucencyViewDependency", 0.65f);

        Shader.SetGlobalFloat("_ShadowStrength", ShadowStrength);
        Shader.SetGlobalFloat("_ShadowOffsetScale", 1.0f);
    }
    private void Update()
    {
        // Multiplying a Color by the sine also scales alpha, so alpha is restored to Wind.w
        // (0.02); realtimeSinceStartup keeps the sway going when timeScale is 0.
        Color windValue = Wind * Mathf.Sin(Time.realtimeSinceStartup * WindFrequency);
        windValue.a = Wind.w;

        // Grass uses frequency 0.5 instead of 0.2, so it cycles every 12.6 s instead of every 31.4
        // s.
        Color grassWindValue = Wind * Mathf.Sin(Time.realtimeSinceStartup * GrassWindFrequency);
        grassWindValue.a = Wind.w;

        Shader.SetGlobalColor("_Wind", windValue);
        Shader.SetGlobalColor("_GrassWind", grassWindValue);
    }
}
