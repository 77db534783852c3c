using UnityEngine;
using System.IO;

/// <summary>
/// Record store: one file per key in the documents folder. An int is kept as four big-endian bytes
/// and a string as a UTF record, the same way DataOutputStream writes them, so the file of a key is
/// the raw record that Data.saveData packs and Data.loadData gives back through saveRMS.
/// </summary>
public class Rms
{
    public static string GetiPhoneDocumentsPath()
    {
        string path = Path.Combine(Application.persistentDataPath, "Documents");
        Directory.CreateDirectory(path);
        return path;
    }

    private static string fileOf(string name)
    {
        return Path.Combine(GetiPhoneDocumentsPath(), name);
    }

    public static void saveRMS(string name, sbyte[] data)
    {
        File.WriteAllBytes(fileOf(name), ArrayCast.cast(data));
    }

    /// <summary>
    /// Null when the key was never saved.
    /// </summary>
    private static sbyte[] loadRMS(string name)
    {
        if (!File.Exists(fileOf(name)))
        {
            return null;
        }
        return ArrayCast.cast(File.ReadAllBytes(fileOf(name)));
    }

    public static void saveRMSInt(string name, int value)
    {
        DataOutputStream dataOut = new DataOutputStream();
        dataOut.writeInt(value);
        saveRMS(name, dataOut.toByteArray());
    }

    /// <summary>
    /// A key never saved reads -1.
    /// </summary>
    public static int loadRMSInt(string name)
    {
        sbyte[] data = loadRMS(name);
        if (data == null || data.Length < 4)
        {
            return -1;
        }
        return new DataInputStream(data).readInt();
    }

    public static void saveRMSString(string name, string value)
    {
        DataOutputStream dataOut = new DataOutputStream();
        dataOut.writeUTF(value);
        saveRMS(name, dataOut.toByteArray());
    }

    /// <summary>
    /// Null when the key was never saved.
    /// </summary>
    public static string loadRMSString(string name)
    {
        sbyte[] data = loadRMS(name);
        if (data == null || data.Length < 2)
        {
            return null;
        }
        return new DataInputStream(data).readUTF();
    }

    /// <summary>
    /// Called every frame. Every save is written to its file at once, so nothing waits for a frame.
    /// </summary>
    public static void update()
    {
    }
}
