/*
 * Static loaders for prefabs in Unity's Resources folders, sorted by category: cars, stickers and
 * upgrades by type, wheels, track pieces, and per-track backgrounds and finish lines. Keyed loads
 * write the key, and the type where there is one, onto the prefab's CarView, DragableSticker or
 * DragableUpgrade component. Later code can then tell which asset an object came from. Prefab
 * lookups go through two private helpers that log an error and return null when nothing is found.
 * Track pieces can also be loaded over several frames by coroutines that report through a
 * callback.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class ResourcesManager {

    public static GameObject GetCarPrefab(string key){
        string path = "Cars";
        GameObject carPrefab = LoadPrefabFromResources(path,key);
        // The key is written onto the loaded prefab asset rather than an instance, so objects
        // instantiated from it afterwards carry it.
        carPrefab.GetComponent<CarView>().carKey = key;
        return carPrefab;
    }

    public static GameObject[] GetCarPrefabs()
    {
        string path = "Cars";
        GameObject[] carPrefabs = LoadPrefabsFromResources(path);

        for (int i = 0; i < carPrefabs.Length; i++)
        {
            // Each car's key is its prefab name, so a prefab named Car1 gets carKey Car1.
            carPrefabs[i].GetComponent<CarView>().carKey = carPrefabs[i].name;
        }
        return carPrefabs;
    }

    public static GameObject GetStickerPrefab(string type,string key){
        string path = Path.Combine("Stickers",type);
        GameObject stickerPrefab = LoadPrefabFromResources(path, key);
        var stickerInfo = stickerPrefab.GetComponent<DragableSticker>();
        stickerInfo.key = key;
        stickerInfo.type = type;
        return stickerPrefab;
    }

    public static GameObject GetUpgradePrefab(string type, string key){
        string path = Path.Combine("Upgrades", type);
        GameObject upgradePrefab = LoadPrefabFromResources(path, key);
        var upgradeInfo = upgradePrefab.GetComponent<DragableUpgrade>();
        upgradeInfo.key = key;
        upgradeInfo.type = type;
        return upgradePrefab;
    }

    public static GameObject[] GetTrackPieces(){
        string path = Path.Combine("Tracks","TrackPieces");
        GameObject[] trackPieces = LoadPrefabsFromResources(path);
        return trackPieces;
    }

    /// <summary>
    /// Must run as a coroutine. It loads Resources/Tracks/TrackPieces/Track&lt;index&gt;; for
    /// example, index 3 loads Track3. It passes the asset, or null if it is not a GameObject, to
    /// onComplete.
    /// </summary>
    public static IEnumerator GetTrackPieceAsync(int index,System.Action<GameObject> onComplete){
        string path = "Tracks/TrackPieces/";
        string key = string.Format("Track{0}", index);
        var operation = Resources.LoadAsync<GameObject>(path+key);
        while (!operation.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if(onComplete != null) onComplete(operation.asset as GameObject);
    }

    public static IEnumerator GetTrackPiecesAsync(System.Action<GameObject[]> onComplete){
        string path = "Tracks/TrackPieces/";
        // Loads Track1 to Track10 one after another into slots 0 to 9, waiting for each load to
        // finish before starting the next.
        GameObject[] trackPieces = new GameObject[10];
        for (int i = 1; i <= 10; i++)
        {
            string key = string.Format("Track{0}",i);
            var operation = Resources.LoadAsync<GameObject>(path + key);
            while(!operation.isDone){
                yield return new WaitForEndOfFrame();
            }
            trackPieces[i - 1] = operation.asset as GameObject;
        }

        if (onComplete != null) onComplete(trackPieces);
    }

    public static GameObject GetTrackBackground(string trackName){
        string path = Path.Combine("Tracks", trackName);
        path = Path.Combine(path,"Background");
        GameObject[] backgroundPrefabs = LoadPrefabsFromResources(path);
        // Returns the first prefab found in the track's Background folder.
        return backgroundPrefabs[0];
    }

    public static GameObject GetTrackFinish(string trackName)
    {
        string path = Path.Combine("Tracks", trackName);
        path = Path.Combine(path, "TrackFinish");
        GameObject[] trackFinishPrefabs = LoadPrefabsFromResources(path);
        return trackFinishPrefabs[0];
    }

    public static GameObject GetWheelPrefab(string key){
        string path = "Wheels";
        return LoadPrefabFromResources(path, key);
    }

    // general API below:
    private static GameObject LoadPrefabFromResources (string path, string key){
        // Resources paths use forward slashes, so the key is joined with "/" here.
        var prefab = Resources.Load<GameObject>(path + "/" + key);
        if (prefab == null){
            var error = string.Format("Can't find prefab with key={0} in Resources/{1} folder",key,path);
            Debug.LogError(error);
            return null;
        }
        return prefab;
    }

    private static GameObject[] LoadPrefabsFromResources(string path)
    {
        var prefabs = Resources.LoadAll<GameObject>(path);
        if (prefabs.Length == 0 )
        {
            var error = string.Format("Can't find any prefabs in Resources/{0} folder", path);
            Debug.LogError(error);
            return null;
        }
        return prefabs;
    }

    /// <summary>
    /// Sprite counterpart of LoadPrefabFromResources, with the same log-and-return-null behaviour.
    /// </summary>
    private static Sprite LoadSpriteFromResources(string path, string key)
    {
        var sprite = Resources.Load<Sprite>(path + "/" + key);
        if (sprite == null)
        {
            var error = string.Format("Can't find sprite with key={0} in Resources/{1} folder", key, path);
            Debug.LogError(error);
            return null;
        }
        return sprite;
    }
}
