// Stand-in for Easy Save 3 (ES3): a small working replacement that keeps keys and typed values in
// one JSON file. Every call reads the file, changes it and writes it back; nothing is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

public static class ES3
{
    private static string folder;
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        WriteIndented = true,
    };

    /// <summary>Folder of the save file: set it, or else ES3_SAVE_DIR, or else "es3" in the temp dir.</summary>
    public static string Folder
    {
        get
        {
            if (folder != null)
            {
                return folder;
            }
            string env = Environment.GetEnvironmentVariable("ES3_SAVE_DIR");
            return string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "es3") : env;
        }
        set { folder = value; }
    }

    /// <summary>Full path of the one save file.</summary>
    public static string FilePath
    {
        get { return Path.Combine(Folder, "SaveFile.es3"); }
    }

    public static void Save<T>(string key, T value)
    {
        JsonObject root = ReadFile();
        root[key] = JsonSerializer.SerializeToNode(value, options);
        Directory.CreateDirectory(Folder);
        File.WriteAllText(FilePath, root.ToJsonString(options));
    }

    public static T Load<T>(string key)
    {
        JsonObject root = ReadFile();
        if (!root.TryGetPropertyValue(key, out JsonNode node))
        {
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + FilePath + "\"");
        }
        return node == null ? default(T) : node.Deserialize<T>(options);
    }

    public static T Load<T>(string key, T defaultValue)
    {
        return KeyExists(key) ? Load<T>(key) : defaultValue;
    }

    public static string LoadString(string key, string defaultValue)
    {
        return Load<string>(key, defaultValue);
    }

    public static bool KeyExists(string key)
    {
        return ReadFile().ContainsKey(key);
    }

    public static void DeleteFile()
    {
        if (File.Exists(FilePath))
        {
            File.Delete(FilePath);
        }
    }

    private static JsonObject ReadFile()
    {
        if (!File.Exists(FilePath))
        {
            return new JsonObject();
        }
        return JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject ?? new JsonObject();
    }
}
