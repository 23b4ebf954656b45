/*
 * Button handlers that reload the Race scene or load Garage directly through SceneManager, without
 * going through ScenesManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIRace : MonoBehaviour
{
    public void ReloadRaceScene()
    {
        SceneManager.LoadScene("Race");
    }

    public void LoadGarageScene()
    {
        SceneManager.LoadScene("Garage");
    }
}
