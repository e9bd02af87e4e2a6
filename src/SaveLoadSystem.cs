using System;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveLoadSystem
{
    // Only the save data types may be read back from a save file
    private sealed class SaveFileBinder : SerializationBinder
    {
        /// <summary>
        /// Only these types may appear in a save; any new field of another type (for example a new
        /// array rank) must be added here, or loading throws.
        /// </summary>
        private static readonly Type[] AllowedTypes =
        {
            typeof(PlayerStatus), typeof(VehicleStatus), typeof(string),
            typeof(float[]), typeof(float[][]), typeof(float[][][]),
            typeof(int[]), typeof(int[][]),
            typeof(bool[]), typeof(bool[][]),
            typeof(byte[])
        };

        /// <summary>
        /// The assembly name is ignored; only the full type name is matched.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type AllowedType in AllowedTypes)
            {
                if (AllowedType.FullName == typeName)
                {
                    return AllowedType;
                }
            }

            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }


    public static void SavePlayerStatus(PlayerStatus MyPlayerStatus)
    {

        // We need to select a path to store it
        string filename = "/MyPlayerStatus.dat";

        // The file is overwritten completely each save. The stream is not closed if Serialize
        // throws.
        string path = Application.persistentDataPath + filename;

        // Create a Binary Formatter so that is is readable format and not accessible to common user
        BinaryFormatter MyBFormatter = new BinaryFormatter();

        // Create a file stream, so that it can be streamed in safely
        FileStream MyFileStream = new FileStream(path, FileMode.Create);

        MyBFormatter.Serialize(MyFileStream, MyPlayerStatus);

        MyFileStream.Close();
    }


    public static PlayerStatus LoadPlayerStatus()
    {
        // Check the file if it is available
        string filename = "/MyPlayerStatus.dat";

        string path = Application.persistentDataPath + filename;

        // A missing file returns null so the caller can start fresh. A file that cannot be
        // deserialized throws instead, and a root object of another allowed type comes back as
        // null.
        if (File.Exists(path) == true)
        {
            BinaryFormatter MyBFormatter = new BinaryFormatter();
            MyBFormatter.Binder = new SaveFileBinder();

            // Closed at the end of this block, also when deserializing throws.
            using FileStream MyFileStream = new FileStream(path, FileMode.Open);

            PlayerStatus MyPlayerStatus = MyBFormatter.Deserialize(MyFileStream) as PlayerStatus;

            MyFileStream.Close();

            return MyPlayerStatus;
        }
        else
        {
            return null;
        }
    }




    public static void SaveVehicleStatus(Transform NewVehicle)
    {
        // We need to select a path to store it
        string VehicleName = NewVehicle.GetComponent<VehicleProfiles>().SaveLoadName;
        // The file name is taken from the vehicle's SaveLoadName, so two vehicles sharing a name
        // overwrite each other's file.
        string filename = "/" + VehicleName + ".dat";

        string path = Application.persistentDataPath + filename;

        // Create a Binary Formatter so that is is readable format and not accessible to common user
        BinaryFormatter MyBFormatter = new BinaryFormatter();

        // Create a file stream, so that it can be streamed in safely
        FileStream MyFileStream = new FileStream(path, FileMode.Create);

        VehicleStatus MyVehicleStatus = new VehicleStatus(NewVehicle);

        MyBFormatter.Serialize(MyFileStream, MyVehicleStatus);

        MyFileStream.Close();
    }


    /// <summary>
    /// The file is named after OriginalName, which gives the same path that LoadVehicleStatus uses
    /// for that name.
    /// </summary>
    public static void SaveVehicleStatus(VehicleStatus MyVehicleStatus)
    {
        // We need to select a path to store it
        string filename = "/" + MyVehicleStatus.OriginalName + ".dat";

        string path = Application.persistentDataPath + filename;

        // Create a Binary Formatter so that is is readable format and not accessible to common user
        BinaryFormatter MyBFormatter = new BinaryFormatter();

        // Create a file stream, so that it can be streamed in safely
        FileStream MyFileStream = new FileStream(path, FileMode.Create);
       
        MyBFormatter.Serialize(MyFileStream, MyVehicleStatus);

        MyFileStream.Close();
    }



    public static VehicleStatus LoadVehicleStatus(string MyVehicleName)
    {
        // Check the file if it is available
        string filename = "/" + MyVehicleName + ".dat";
        string path = Application.persistentDataPath + filename;
        if (File.Exists(path) == true)
        {
            BinaryFormatter MyBFormatter = new BinaryFormatter();
            MyBFormatter.Binder = new SaveFileBinder();

            // Closed at the end of this block, also when deserializing throws.
            using FileStream MyFileStream = new FileStream(path, FileMode.Open);

            VehicleStatus MyVehicleStatus = MyBFormatter.Deserialize(MyFileStream) as VehicleStatus;

            MyFileStream.Close();

            return MyVehicleStatus;
        }
        else
        {
            return null;
        }
    }
}
