using UnityEngine;

/// <summary>
/// Persistent stopwatch for analytics: seconds since the last start or reset.
/// </summary>
public class Timer : MonoBehaviour
{
    public static Timer instance;

    private float _startTime;
    private bool _isRunning;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// restart counts from now; otherwise a running timer keeps its count.
    /// </summary>
    public void StartTimer(bool restart)
    {
        if (restart || !_isRunning)
            _startTime = Time.time;

        _isRunning = true;
    }

    public void ResetSceneTimer()
    {
        _startTime = Time.time;
    }

    public float GetTimeOnScene()
    {
        return Time.time - _startTime;
    }
}
