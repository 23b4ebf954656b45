/*
 * Forwards every message unchanged to Unity's Debug.Log, as one logging point.
 */
using UnityEngine;

public static class NDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
