/*
 * Draws a black "LOD n" label above this object each GUI pass, reading the level from the assigned
 * LODSwitcher.
 */
using UnityEngine;

public class SimpleLODShowInfo : MonoBehaviour {

	public LODSwitcher	lodSwitcher;
	public float 		offsetY = 2;
	
	void OnGUI () {
		if (lodSwitcher != null)
		{
			Vector3 pos = Camera.main.WorldToScreenPoint((transform.position + new Vector3(0,offsetY,0)));
			// Positive z means the point is in front of the camera; otherwise no label is drawn.
			if (pos.z > 0)
			{
				GUIStyle lableStyle = new GUIStyle(GUI.skin.label);
				lableStyle.normal.textColor = Color.black;
				lableStyle.alignment = TextAnchor.LowerCenter;
				GUI.Label(new Rect(pos.x - 50, Screen.height - pos.y - 20, 100, 20), "LOD " + lodSwitcher.GetLODLevel(), lableStyle);
			}
		}
	}
}
