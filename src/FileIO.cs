using System.IO;
using Newtonsoft.Json;

/// <summary>
/// JSON and the files it is kept in.
/// </summary>
public static class FileIO
{
    public static T Deserialize<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }

    public static string Serialize(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }

    /// <summary>
    /// The file's text, or null when there is no such file.
    /// </summary>
    public static string Read(string path)
    {
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void Write(string path, string text)
    {
        File.WriteAllText(path, text);
    }
}
