/// <summary>
/// Serializes ints and strings into a signed-byte list and reads them back in the same big-endian
/// layout. DataOutputStream appends and toByteArray returns the buffer, while DataInputStream walks
/// an array with a cursor. MyStream itself holds nothing.
/// </summary>
public class MyStream
{
}

/// <summary>
/// Reads what DataOutputStream writes: big-endian ints, and texts as a two-byte length followed by
/// their UTF-8 bytes.
/// </summary>
public class DataInputStream
{
    private sbyte[] data;
    private int pos;

    public DataInputStream(sbyte[] data)
    {
        this.data = data;
    }

    public sbyte readByte()
    {
        // Reading past the end throws, including partway through a string.
        if (pos >= data.Length)
        {
            throw new System.IO.EndOfStreamException();
        }
        return data[pos++];
    }

    public int readInt()
    {
        int v = 0;
        for (int i = 0; i < 4; i++)
        {
            // The byte cast stops sign extension. Bytes 0, 0, 1, -1 give 511, whereas a
            // sign-extended -1 would fill the upper bits with ones.
            v = (v << 8) | (byte)readByte();
        }
        return v;
    }

    public string readUTF()
    {
        // Unsigned length from 0 to 65535.
        int length = ((byte)readByte() << 8) | (byte)readByte();
        byte[] bytes = new byte[length];
        for (int i = 0; i < length; i++)
        {
            bytes[i] = (byte)readByte();
        }
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
}

public class DataOutputStream
{
    private System.Collections.Generic.List<sbyte> data = new System.Collections.Generic.List<sbyte>();

    public void writeInt(int v)
    {
        for (int i = 3; i >= 0; i--)
        {
            // Casting keeps the low 8 bits of each shifted value, so 511 is written as 0, 0, 1,
            // -1.
            data.Add((sbyte)(v >> (8 * i)));
        }
    }

    public void writeUTF(string s)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
        // The length takes two bytes, so it carries only the low 16 bits of the UTF-8 byte count.
        data.Add((sbyte)(bytes.Length >> 8));
        data.Add((sbyte)bytes.Length);
        write(ArrayCast.cast(bytes));
    }

    public void write(sbyte[] bytes)
    {
        data.AddRange(bytes);
    }

    public sbyte[] toByteArray()
    {
        return data.ToArray();
    }
}
