using System;
using System.Globalization;
using UnityEngine;

namespace BookStore
{
    /// <summary>
    /// Typed values kept in PlayerPrefs as invariant strings; UserPreferences.Save writes them to
    /// disk.
    /// </summary>
    public class Prefs
    {
        public bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public T Get<T>(string key, T defaultValue = default(T))
        {
            if (!PlayerPrefs.HasKey(key))
                return defaultValue;

            return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
        }

        public void Set<T>(string key, T value)
        {
            PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
