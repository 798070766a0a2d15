// Stand-in for Easy Save 2: each "file?tag=name" value is kept in that file on disk as JSON, one entry
// a tag, so that values outlive the run.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class ES2
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static void Save<T>(T value, string path)
    {
        string file = FileOf(path);
        Dictionary<string, JsonElement> tags = Read(file);
        tags[TagOf(path)] = JsonSerializer.SerializeToElement(value, options);
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
        File.WriteAllText(file, JsonSerializer.Serialize(tags));
    }

    public static T Load<T>(string path) => Read(FileOf(path))[TagOf(path)].Deserialize<T>(options);

    public static T[] LoadArray<T>(string path) => Load<T[]>(path);

    /// <summary>Whether the file, or the tag in it, is there.</summary>
    public static bool Exists(string path)
    {
        return TagOf(path) == null ? File.Exists(path) : Read(FileOf(path)).ContainsKey(TagOf(path));
    }

    static string FileOf(string path) => path.Split("?tag=")[0];

    static string TagOf(string path) => path.Contains("?tag=") ? path.Split("?tag=")[1] : null;

    static Dictionary<string, JsonElement> Read(string file)
    {
        return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
    }
}
