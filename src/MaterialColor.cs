/*
 * Flashes an object's material to colorTo when active() is called, then eases it back to white
 * over about a second. After dead(), it keeps blending toward grey every frame. Start must find a
 * MeshRenderer or SkinnedMeshRenderer, because the other methods use that material.
 */
using UnityEngine;

public class MaterialColor : MonoBehaviour
{
    public Color colorTo;
    Color lastColor;
    Material m;
    bool isActive = false;
    float tActive = 0;
    bool isDead =false;


    void Start()
    {
        if (this.gameObject.GetComponent<MeshRenderer>() != null) m = this.gameObject.GetComponent<MeshRenderer>().material;
        // When both renderers exist, the skinned one's material wins.
        if (this.gameObject.GetComponent<SkinnedMeshRenderer>() != null) m = this.gameObject.GetComponent<SkinnedMeshRenderer>().material;

        m.color = Color.white;
        // White becomes the color every flash returns to.
        lastColor = m.color;
    }

    void Update()
    {
        if (isActive)
        {
            tActive += Time.deltaTime;
            m.color = Color.Lerp(m.color, lastColor, 5 * Time.deltaTime);
            // After one second the blend is cut short and the color snaps back exactly.
            if (tActive > 1)
            {
                tActive = 0;
                m.color = lastColor;
                isActive = false;
            }
        }
        if (isDead) m.color = Color.Lerp(m.color, colorTo, Time.deltaTime);


    }

    public void active()
    {
        this.tActive = 0;
        this.isActive = true;
        m.color = colorTo;
    }

    public void dead()
    {
        this.isDead = true;
        this.isActive = false;
        // Only the target changes here, so Update's lerp fades the material toward grey gradually.
        this.colorTo = new Color32(130, 130, 130, 255);
    }
}
