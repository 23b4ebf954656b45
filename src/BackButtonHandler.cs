/*
 * Maps the Escape key, which is also the Android back button, to navigation. It first closes the
 * newest open popup. Only when no popup is open does it act on the current scene: it quits from
 * Start, goes to Garage from City, and goes back one scene everywhere else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButtonHandler : MonoBehaviour
{
   private void Update()
   {
      if (Input.GetKeyDown(KeyCode.Escape))
      {
         if (PopupsController.instance != null && PopupsController.activePopups.Count > 0)
         {
             int count = PopupsController.activePopups.Count;
             PopupsController.activePopups[count-1].Hide();
           return;
         }
         
         switch (ScenesManager.instance.currentSceneName)
         {
            case "Start":
               Application.Quit();
               break;
            case "City":
               ScenesManager.instance.SwitchScene("Garage");
               break;
            default:
               ScenesManager.instance.LoadPreviousScene();
               break;
         }
      }
   }
}
