/*
 * Keeps the device screen from dimming or sleeping once this object wakes.
 */
using UnityEngine;
public class ScreenSleepBlocker : MonoBehaviour {

	void Awake () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
