#pragma warning disable SYSLIB0011
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Binary save files kept in Application.persistentDataPath.
/// </summary>
public static class IO
{
    static string GetPath(string _file)
    {
        return Path.Combine(Application.persistentDataPath, _file);
    }

    public static void Save<T>(T _data, string _file)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream stream = File.Create(GetPath(_file)))
        {
            bf.Serialize(stream, _data);
        }
    }

    public static T Load<T>(string _file)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream stream = File.OpenRead(GetPath(_file)))
        {
            return (T)bf.Deserialize(stream);
        }
    }

    public static bool FileExist(string _file)
    {
        return File.Exists(GetPath(_file));
    }

    /// <summary>
    /// Does nothing when the file is missing.
    /// </summary>
    public static void Delete(string _file)
    {
        string path = GetPath(_file);
        if (File.Exists(path))
            File.Delete(path);
    }
}
