/*
 * Converts between byte and sbyte arrays element by element, and turns sbyte arrays into chars;
 * each method allocates and returns a new array of the same length.
 */
using UnityEngine;


public class ArrayCast
{
    public ArrayCast()
    {
    }

    public static sbyte[] cast(byte[] data)
    {
		sbyte[] da = new sbyte[data.Length];
		for(int i = 0; i < da.Length; i++){
            // Values above 127 wrap around, so 200 becomes -56.
            da[i] = (sbyte)data[i];
    	}
    	return da;
	}
	public static byte[] cast(sbyte[] data)
    {
    	byte[] da = new byte[data.Length];
    	for(int i = 0; i < da.Length; i++){
            da[i] = (byte)data[i];
    	}
    	return da;
	}
	public static char[] ToCharArray(sbyte[] data)
    {
    	char[] da = new char[data.Length];
    	for(int i = 0; i < da.Length; i++){
            da[i] = (char)data[i];
    	}
    	return da;
	}
}
