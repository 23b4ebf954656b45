/*
 * Saves and loads a CarModel with BinaryFormatter, using a file named after the car key plus a
 * fixed extension inside the given folder. The key passed to DeSerializeCar must equal the
 * carModel.key used when saving, or the saved file is not found.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static class Binary
{
    public static void SerializeCar(CarModel carModel, string path)
    {
        path = Path.Combine(path, carModel.key + ".amayacar");
        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create replaces any file already saved for the same key.
        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            formatter.Serialize(fs, carModel);
        }
    }

    public static CarModel DeSerializeCar(string carKey, string path)
    {
        path = Path.Combine(path, carKey + ".amayacar");
        BinaryFormatter formatter = new BinaryFormatter();
        using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate))
        {
            var carModel = (CarModel)formatter.Deserialize(fs);
            return carModel;
        }
    }
}
