using System;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// File access for the save data, which is kept as the object's public fields in JSON text.
/// </summary>
public static class IOHelper
{
    public static bool IsDirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }

    public static void SetData(string path, object data)
    {
        File.WriteAllText(path, JsonConvert.SerializeObject(data));
    }

    /// <summary>
    /// Null when the file is missing or can't be read as the type.
    /// </summary>
    public static object GetData(string path, Type type)
    {
        try
        {
            return JsonConvert.DeserializeObject(File.ReadAllText(path), type);
        }
        catch (Exception e) when (e is IOException || e is JsonException)
        {
            return null;
        }
    }
}
