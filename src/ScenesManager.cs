using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent scene switcher: shows the loading screen before a load, keeps the path taken for
/// the back button, and tells listeners when the main menu, car list or garage has loaded.
/// </summary>
public class ScenesManager : MonoBehaviour
{
    public static ScenesManager instance;

    public static event Action onMainMenuLoaded;
    public static event Action onCarsListLoaded;
    public static event Action onGarageLoaded;

    // The race tools' scenes "Race" and "TestRace" keep the name of the race they were loaded from.
    public string currentSceneName;

    private readonly Stack<string> _scenesPath = new Stack<string>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        currentSceneName = SceneManager.GetActiveScene().name;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public void SwitchScene(string sceneName, float delay = 0)
    {
        StartCoroutine(SwitchSceneCoroutine(sceneName, delay));
    }

    public void LoadLoadingScreen(Action onShown)
    {
        if (LoadingScreen.instance != null)
            LoadingScreen.instance.Show();

        if (onShown != null)
            onShown();
    }

    public void LoadScene(string sceneName)
    {
        // Going back to a scene already on the path drops the detour, so the back button never
        // returns into it (City -> Garage leaves Map and City off the path).
        if (_scenesPath.Contains(sceneName))
        {
            while (_scenesPath.Pop() != sceneName) { }
        }
        else if (!string.IsNullOrEmpty(currentSceneName) && currentSceneName != sceneName)
        {
            _scenesPath.Push(currentSceneName);
        }

        SceneManager.LoadScene(sceneName);
    }

    public void LoadPreviousScene()
    {
        if (_scenesPath.Count == 0)
            return;

        var previousScene = _scenesPath.Pop();
        LoadLoadingScreen(() => SceneManager.LoadScene(previousScene));
    }

    private IEnumerator SwitchSceneCoroutine(string sceneName, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        LoadLoadingScreen(() => LoadScene(sceneName));
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        var sceneName = scene.name == "Race" || scene.name == "TestRace" ? currentSceneName : scene.name;

        // Only the way back from a race leads from the City to the Garage.
        if (currentSceneName == "City" && sceneName == "Garage")
        {
            BookStore.UserPreferences.instance.trackFinishCount++;
            BookStore.UserPreferences.instance.Save();
            RateManager.instance.isStartFromRace = true;
        }

        // A scene on the back path that arrives past LoadScene (the race's ToGarage) drops the path down to it.
        if (_scenesPath.Contains(sceneName))
        {
            while (_scenesPath.Pop() != sceneName) { }
        }

        currentSceneName = sceneName;

        // In the City the TracksGenerator hides the loading screen once the track is built.
        if (scene.name != "City")
            StartCoroutine(HideLoadingScreen());

        switch (scene.name)
        {
            case "Start":
                if (onMainMenuLoaded != null) onMainMenuLoaded();
                break;
            case "OutDoor":
                if (onCarsListLoaded != null) onCarsListLoaded();
                break;
            case "Garage":
                if (onGarageLoaded != null) onGarageLoaded();
                break;
        }
    }

    private IEnumerator HideLoadingScreen()
    {
        // The scene's LoadingScreen shows itself in its Start, so it is hidden a frame later.
        yield return null;

        if (LoadingScreen.instance != null)
            LoadingScreen.instance.Hide();
    }
}
