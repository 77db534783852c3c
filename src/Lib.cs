/*
 * Static helpers for the game. They format seconds as short time strings, store a seconds count
 * through Rms, and build colours from packed ints or 0–255 parts. They also move and turn
 * GameObjects by steps scaled with Time.deltaTime, measure distances and test box-collider
 * overlap, and loop, scale or restart particle systems. Other helpers find, destroy or toggle
 * child objects. RotateAround is an iterator that advances one frame per step, so it must be
 * driven with StartCoroutine. One private instance method turns the component's own transform.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Lib : MonoBehaviour
{
	/// <summary>
	/// Splits the seconds into days, hours, minutes and seconds, each unit taken out only once it
	/// overflows, then prints only the two largest non-zero units.
	/// </summary>
	public static string getTime(int timeRemainS)
	{
		int minutes = 0;
		if (timeRemainS>=60) {
			minutes = timeRemainS/60;
			timeRemainS = timeRemainS%60;
		}
		int hours = 0;
		if (minutes>=60) {
			hours = minutes/60;
			minutes = minutes%60;
		}
		int days = 0;
		if (hours>=24) {
			days = hours/24;
			hours = hours%24;
		}
		
		string timeStr = string.Empty;
		// Example: 90061 gives 1 day 1 hour and "1d1h", 3725 gives "1h2'", and 65 gives the
		// zero-padded "01:05".
		if (days>0) {
			timeStr+=days;
			timeStr+="d";
			timeStr = timeStr + hours + "h";
		} else if (hours>0) {
			timeStr+=hours;
			timeStr+="h";
			timeStr = timeStr + minutes+"'";
		} else {
			if (minutes>9) 
				timeStr+=minutes;
			else 
				timeStr = timeStr + "0" + minutes;
			timeStr+=":";
			if (timeRemainS>9) 
				timeStr+=timeRemainS;
			else 
				timeStr = timeStr + "0" + timeRemainS;
		}
		return timeStr;
	}

	public static void setAlpha(UnityEngine.UI.Image img, float alpha)
	{
		img.color = new Color (img.color.r, img.color.g, img.color.b, alpha);
	}

	public static void setAlpha(UnityEngine.UI.Text text, float alpha)
	{
		text.color = new Color (text.color.r, text.color.g, text.color.b, alpha);
	}
    

    public static long getCurrDateTime()
    {
        // DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds since
        // DateTime's zero point; fractions of a second are dropped.
        DateTime date = UnbiasedTime.Instance.Now();
        long currtime = date.Ticks / 10000000;
        return currtime;
    }

   
    /// <summary>
    /// Stores the current seconds count as a decimal string under saveName, or an empty string when
    /// clear is true, so the slot reads as unset.
    /// </summary>
    public static void saveDateTime(string saveName, bool clear)
    {
        if (clear == false)
        {
            DateTime date = UnbiasedTime.Instance.Now();
            long currtime = date.Ticks / 10000000;
            Rms.saveRMSString(saveName, currtime + string.Empty);
        }
        else
        {
            Rms.saveRMSString(saveName, string.Empty);
        }
    }

    /// <summary>
    /// Expects six space-separated integers in year, month, day, hour, minute, second order; a
    /// non-numeric token makes int.Parse throw, fewer than six tokens throws on the array index,
    /// and out-of-range parts throw in the DateTime constructor.
    /// </summary>
    public static DateTime loadDateTime(string a)
    {
        string str = a;
        string[] strArr2 = str.Split(' ');
        int y = int.Parse(strArr2[0]);
        int m = int.Parse(strArr2[1]);
        int d = int.Parse(strArr2[2]);
        int h = int.Parse(strArr2[3]);
        int mm = int.Parse(strArr2[4]);
        int s = int.Parse(strArr2[5]);
        DateTime date1 = new DateTime(y, m, d, h, mm, s);
        return date1;
    }

    public static float getDistanceGameobject(GameObject obj1, GameObject obj2)
    {
        return Vector3.Distance(obj1.transform.position, obj2.transform.position);
    }



    public static void setLoop(ParticleSystem pa, bool l)
    {
        // GetComponentsInChildren includes the object itself but skips inactive children, so only
        // active systems are changed.
        ParticleSystem[] cc = pa.gameObject.GetComponentsInChildren<ParticleSystem>();
        for (int j = 0; j < cc.Length; j++)
        {
            cc[j].loop = l;
        }
    }

    public static void setLoop(GameObject g, bool l)
    {
        ParticleSystem[] cc = g.GetComponentsInChildren<ParticleSystem>();
        for (int j = 0; j < cc.Length; j++)
        {
            cc[j].loop = l;
        }
    }

    /// <summary>
    /// Reads the low 24 bits as 0xRRGGBB; dividing by 256 maps 255 to about 0.996 and 0 to 0, and
    /// the alpha stays at Color's default of 1.
    /// </summary>
    public static Color GetColorByInt(int rgb)
    {
        int b = (rgb & 0xff);
        int g = ((rgb >> 8) & 0xff);
        int r = ((rgb >> 16) & 0xff);
        float b1 = b / 256f;
        float g1 = g / 256f;
        float r1 = r / 256f;
        return new Color(r1, g1, b1);
    }

    public static Color GetColorByInt(int rgb, float alpha)
    {
        int b = (rgb & 0xff);
        int g = ((rgb >> 8) & 0xff);
        int r = ((rgb >> 16) & 0xff);
        float b1 = b / 256f;
        float g1 = g / 256f;
        float r1 = r / 256f;
        return new Color(r1, g1, b1) { a = alpha };
    }

    /// <summary>
    /// Turns g toward the target position around the vertical axis only and reports whether it is
    /// within 30 degrees. It returns false without turning when the target is the world origin,
    /// coincides with g, or lies straight above or below it.
    /// </summary>
    public static bool SmoothLookNotY(Transform g, Vector3 newDirection, int speed)
    {
        if (newDirection == Vector3.zero)
        {
            return false;
        }
        if ((newDirection - g.position) == Vector3.zero)
        {
            return false;
        }
        // Flattening the target to g's own height keeps LookRotation from pitching the object up
        // or down.
        newDirection.y = g.position.y;
        if ((newDirection - g.position) == Vector3.zero)
        {
            return false;
        }
        Quaternion rotation = Quaternion.LookRotation(newDirection - g.position);
        // Slerp covers the fraction speed × deltaTime of the remaining angle, so speed 6 at 60 fps
        // closes about a tenth of the gap each frame and never quite lands on the target.
        g.rotation = Quaternion.Slerp(g.rotation, rotation, speed * Time.deltaTime);
        // True once within 30 degrees of the target, taken as roughly facing it.
        if (Quaternion.Angle(rotation, g.rotation) < 30.0f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Like SmoothLookNotY but tilts on every axis and returns nothing; a target at the world
    /// origin is likewise ignored.
    /// </summary>
    public static void SmoothLook(GameObject g, Vector3 newDirection, int speed)
    {

        if (newDirection == Vector3.zero)
        {
            return;
        }
        if ((newDirection - g.transform.position) == Vector3.zero)
        {
            return;
        }

        Quaternion rotation = Quaternion.LookRotation(newDirection - g.transform.position);
        g.transform.rotation = Quaternion.Slerp(g.transform.rotation, rotation, speed * Time.deltaTime);

    }

    /// <summary>
    /// Each call moves 5 × deltaTime of the remaining distance, so the object slows as it nears the
    /// target and approaches it without a fixed arrival time.
    /// </summary>
    public static void moveFastTo(GameObject g1, GameObject g2)
    {
        g1.transform.position = Vector3.Lerp(g1.transform.position, g2.transform.position, 5 * Time.deltaTime);
    }
    public static void moveFastTo(GameObject g1, Vector3 g2)
    {
        g1.transform.position = Vector3.Lerp(g1.transform.position, g2, 5 * Time.deltaTime);
    }
    public static void moveFastTo(GameObject g1, GameObject g2, float speed)
    {
        g1.transform.position = Vector3.Lerp(g1.transform.position, g2.transform.position, speed * Time.deltaTime);
    }
        /// <summary>
        /// Moves at a constant speed in x and y only; MoveTowards stops exactly at the target
        /// instead of overshooting.
        /// </summary>
        public static void moveTowardsNotZ(GameObject g1, GameObject g2, float speed)
    {
        Vector3 pos = g2.transform.position;
        pos.z = g1.transform.position.z;
        g1.transform.position = Vector3.MoveTowards(g1.transform.position, pos, speed * Time.deltaTime);
    }

    public static void moveTowards(GameObject g1, GameObject g2, float speed)
    {
        g1.transform.position = Vector3.MoveTowards(g1.transform.position, g2.transform.position, speed * Time.deltaTime);
    }

    /// <summary>
    /// Unlike the GameObject overload, a null or destroyed g is ignored here.
    /// </summary>
    public static void moveTowards(GameObject g1, Vector3 g2, float speed)
    {
        if (g1 == null)
        {
            return;
        }
        g1.transform.position = Vector3.MoveTowards(g1.transform.position, g2, speed * Time.deltaTime);
    }

    public static float distance(GameObject g1, Vector3 g2)
    {
        return Vector3.Distance(g1.transform.position, g2);
    }
    public static float distanceX(GameObject g1, GameObject g2)
    {
        return Mathf.Abs(g1.transform.position.x - g2.transform.position.x);
    }
    public static float distanceY(GameObject g1, GameObject g2)
    {
        return Mathf.Abs(g1.transform.position.y - g2.transform.position.y);
    }
    public static float distanceX(GameObject g1, Vector3 g2)
    {
        return Mathf.Abs(g1.transform.position.x - g2.x);
    }
    public static float distanceY(GameObject g1, Vector3 g2)
    {
        return Mathf.Abs(g1.transform.position.y - g2.y);
    }
    public static float distance(GameObject g1, GameObject g2)
    {
        return Vector3.Distance(g1.transform.position, g2.transform.position);
    }
    /// <summary>
    /// Compares the world-space axis-aligned bounds of each object's BoxCollider; false when either
    /// object or either collider is missing.
    /// </summary>
    public static bool checkBoxcolider(GameObject obj1, GameObject obj2)
    {
        if (obj1 == null || obj2 == null)
        {
            return false;
        }
        // Unity's overloaded == treats destroyed objects as null, so these checks also catch
        // objects that were destroyed.
        if (obj1 != null && obj1.gameObject == null)
        {
            return false;
        }
        if (obj2 != null && obj2.gameObject == null)
        {
            return false;
        }
        BoxCollider col1 = obj1.GetComponent<BoxCollider>();
        BoxCollider col2 = obj2.GetComponent<BoxCollider>();
        if (col1 == null || col2 == null)
        {
            return false;
        }
        if (col1.bounds.Intersects(col2.bounds))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Takes 0–255 components, so getColor(255, 128, 0, 255) gives opaque orange with green at
    /// about 0.5.
    /// </summary>
    public static Color getColor(float red, float green, float blue, float alpha)
    {
        return new Color(1f / 255 * red, 1f / 255 * green, 1f / 255 * blue, 1f / 255 * alpha);
    }
    /// <summary>
    /// Percent 0 returns start, 1 returns end, 0.5 the midpoint; values outside 0–1 extend past the
    /// ends along the same line.
    /// </summary>
    public static Vector3 getPointBetweenTwoPoint(Vector3 start, Vector3 end, float percent)
    {
        return start + (percent * (end - start));
    }

    public static void setX(GameObject g, float x)
    {
        if (g == null)
        {
            return;
        }
        g.transform.position = new Vector3(x, g.transform.position.y, g.transform.position.z);
    }

    public static void setZ(GameObject g, float z)
    {
        if (g == null)
        {
            return;
        }
        g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, z);
    }
    public static void setY(GameObject g, float y)
    {
        if (g == null)
        {
            return;
        }
        g.transform.position = new Vector3(g.transform.position.x, y, g.transform.position.z);
    }
    /// <summary>
    /// Turns this component's own transform to face the given direction, lerping by deltaTime so
    /// roughly that fraction of the gap closes each frame.
    /// </summary>
    private void SmoothLook(Vector3 newDirection)
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(newDirection), Time.deltaTime);
    }
    /// <summary>
    /// Maps the two's-complement value back to 0–255, so -1 becomes 255 and -128 becomes 128.
    /// </summary>
    public static byte convertSbyteToByte(sbyte var)
    {
        if (var > 0)
        {
            return (byte)var;
        }
        else
        {
            return (byte)(var + 256);
        }
    }
    public static bool I_Can_See(GameObject g)
    {
        if (g == null)
        {
            return false;
        }
        // Viewport coordinates run 0–1 across the main camera's view, and z > 0 means the point is
        // in front of the camera; the strict comparisons treat points exactly on an edge as off
        // screen.
        Vector3 screenPoint = Camera.main.WorldToViewportPoint(g.transform.position);
        bool onScreen = screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1;
        return onScreen;
    }

    public static Color setColor(int rgb)
    {
        int b = (rgb & 0xff);
        int g = ((rgb >> 8) & 0xff);
        int r = ((rgb >> 16) & 0xff);

        float b1 = b / 256f;
        float g1 = g / 256f;
        float r1 = r / 256f;

        return new Color(r1, g1, b1);
    }

    /// <summary>
    /// Scales start size, start speed and start rotation by the factor, and multiplies the system's
    /// local transform scale as well.
    /// </summary>
    public static void Scale(ParticleSystem particle, float scale)
    {
        particle.startSize = particle.startSize * scale;
        particle.startSpeed = particle.startSpeed * scale;
        particle.startRotation = particle.startRotation * scale;

        particle.transform.localScale *= scale;
    }

    public static void ScaleParticle(GameObject g, float scale)
    {
        // A factor of 1 changes nothing, so the child search is skipped.
        if (scale == 1)
        {
            return;
        }
        var systems = g.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < systems.Length; i++)
        {
            Scale(systems[i], scale);
        }
    }

    /// <summary>
    /// Handles legacy ellipsoid emitters, which keep their particle size range as minSize and
    /// maxSize.
    /// </summary>
    public static void ScaleParticleEmitter(GameObject g, float scale)
    {
        var systems = g.GetComponentsInChildren<EllipsoidParticleEmitter>();

        for (int i = 0; i < systems.Length; i++)
        {
            systems[i].minSize *= scale;
            systems[i].maxSize *= scale;
        }
    }

	
	
    public static GameObject loadResource(string path)
    {
        // Resources.Load returns null when no GameObject exists at the path under a Resources
        // folder.
        GameObject res = Resources.Load<GameObject>(path);
        return res;
    }
    public static GameObject loadGameObj(GameObject g)
    {
        GameObject res = GameObject.Instantiate(g) as GameObject;
        return res;
    }
     /// <summary>
     /// Searches tr itself and its active descendants and returns the first Transform whose name
     /// matches exactly, or null.
     /// </summary>
     public static Transform findChild(Transform tr, string name)
    {
        Transform[] objs = tr.GetComponentsInChildren<Transform>();
        foreach (Transform o in objs)
        {
            if (o.name.Equals(name))
            {
                return o;

            }
        }
        return null;
    }
    public static void clearChild(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            // Destroy takes effect only at the end of the frame, so childCount and the child
            // indices stay stable while this loop runs.
            GameObject.Destroy(t.GetChild(i).gameObject);
        }

    }
    /// <summary>
    /// Affects direct children only; deeper descendants keep their own active flags.
    /// </summary>
    public static void activeChild(Transform t, bool at)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetActive(at);
        }

    }
    /// <summary>
    /// Turns the transform about its own position by angle degrees spread over duration seconds,
    /// one step per frame.
    /// </summary>
    public static IEnumerator RotateAround(Transform transform, Vector3 axis, float angle, float duration)
    {
        float elapsed = 0f;
        float rotated = 0f;

        while (elapsed < duration)
        {
            float step = (angle / duration) * Time.deltaTime;

            transform.RotateAround(transform.position, axis, step);

            elapsed += Time.deltaTime;
            rotated += step;
            yield return null;
        }

        // Makes up for the overshoot from the last frame: angle 90 over 1 s with three 0.4 s
        // frames rotates 108, so this step turns back 18; with a duration of 0 the whole angle is
        // applied here at once.
        transform.RotateAround(transform.position, axis, angle - rotated);
    }

    public static GameObject loadParticle(UnityEngine.Object g, float scale)
    {
        // g must be a GameObject; any other Object makes the as-cast null and SetActive throw.
        GameObject res = GameObject.Instantiate(g) as GameObject;
        res.SetActive(true);
        if (scale != 1)
        {
            Lib.ScaleParticle(res, scale);
        }

        return res;
    }

    public static void reActiveParticle(GameObject g)
    {
        // Restarts the first particle system found on g or its active children, with Play(true)
        // also starting its child systems; g needs at least one, or Stop throws.
        ParticleSystem res = g.GetComponentInChildren<ParticleSystem>();
        res.Stop();
        res.Play(true);
    }
}
