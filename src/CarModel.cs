/*
 * Serializable save record for one car: its key, raw main texture bytes, both wheel keys and a
 * list of upgrades.
 */
using System.Collections.Generic;

[System.Serializable]
public class CarModel{
    public string key;
    public byte[] mainTextureRawData;
    public string frontWheelKey;
    public string rearWheelKey;

    public List<UpgradeModel> upgrades;


    public CarModel(){
        upgrades = new List<UpgradeModel>();
    }

}
