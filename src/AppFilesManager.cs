/*
 * Keeps a singleton that makes sure the Cars folder exists under the persistent data path in
 * Awake, then loads, saves and deletes car files there through Binary. Saved cars last for one run
 * only, because quitting the application deletes every file in that folder.
 */
using System.IO;
using UnityEngine;

public class AppFilesManager : MonoBehaviour {
    public static AppFilesManager instance;
    private string _dataPath;
    private string[] _folders = {"Cars"};

    /// <summary>
    /// With the default empty folder this returns the data root itself. It is only valid after
    /// Awake has set _dataPath.
    /// </summary>
    public string GetFolderPath(string folder = ""){
        return Path.Combine(_dataPath,folder);
    }

	// Use this for initialization
	void Awake ()
	{
        instance = this;
        DontDestroyOnLoad(this);
        _dataPath = Application.persistentDataPath;
        foreach (var folder in _folders)
        {
            var fullFolder = GetFolderPath(folder);
            if (!Directory.Exists(fullFolder)){
                Directory.CreateDirectory(fullFolder);
            }
        }
    }

    public CarModel GetCar(string carKey){
        string fileName = Path.Combine(GetFolderPath("Cars"),carKey + ".amayacar");
        // A key with no saved file returns null, so callers can tell an unsaved car apart.
        if(!File.Exists(fileName)) return null;
        return Binary.DeSerializeCar(carKey,GetFolderPath("Cars"));
    }

    public void SaveCar(CarModel carModel){
        Binary.SerializeCar(carModel, GetFolderPath("Cars"));
    }

    public void DeleteSavedCars(){
        string folder = GetFolderPath("Cars");
        DirectoryInfo dir = new DirectoryInfo(folder);
        FileInfo[] files = dir.GetFiles();
        foreach (var file in files)
        {
            file.Delete();
        }
    }

    private void OnApplicationQuit()
    {
        DeleteSavedCars();
    }
}
