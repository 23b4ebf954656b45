using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Persistent analytics entry point. No analytics service is wired in, so every event and its
/// parameters go to the log.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    public static AnalyticsManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SendEvent(string eventName, Dictionary<string, object> eventParams = null)
    {
        var message = new StringBuilder("Analytics: ").Append(eventName);
        if (eventParams != null)
        {
            message.Append(' ');
            AppendValue(message, eventParams);
        }
        Debug.Log(message.ToString());
    }

    // Parameters may nest dictionaries (UIGarage sends one per department).
    private static void AppendValue(StringBuilder message, object value)
    {
        var dictionary = value as IDictionary;
        if (dictionary == null)
        {
            message.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            return;
        }

        message.Append('{');
        var first = true;
        foreach (DictionaryEntry entry in dictionary)
        {
            if (!first)
                message.Append(", ");
            first = false;
            message.Append(entry.Key).Append(": ");
            AppendValue(message, entry.Value);
        }
        message.Append('}');
    }
}
