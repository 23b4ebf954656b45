/*
 * Lets a UI event switch scenes by name through ScenesManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    public void LoadScene(string name)
    {
        ScenesManager.instance.SwitchScene(name);
    }
}
