// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept as JSON in <persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    private static Dictionary<string, string> values;

    private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

    // Read from the file the first time they are needed.
    private static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
        : new Dictionary<string, string>();

    internal static void Drop() => values = null;

    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static void SetString(string key, string value) => Values[key] = value;
    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string s) ? s : defaultValue;

    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }
}
