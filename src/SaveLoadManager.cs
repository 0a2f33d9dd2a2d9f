/*
 * Reads and writes GameData with BinaryFormatter to a file named GameData. The file goes in the
 * persistent data folder on iOS and Android, and in a Data folder under the application data path
 * elsewhere. SaveDefualtData creates the folder and writes only when no file exists, while
 * SaveDate always overwrites it. LoadData reads through a binder that refuses any type outside the
 * save classes, their arrays, primitives and string. Each method sets dataPath again, so the
 * static field holds the path of the latest call.
 */
using System;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class SaveLoadManager
{
    public const string fileName = "GameData";
    public static string dataPath;

    // Only lets the save data types through when reading the save file.
    private sealed class GameDataBinder : SerializationBinder
    {
        private static readonly Type[] allowedTypes =
        {
            typeof(GameData), typeof(Chapters), typeof(PlayerBike), typeof(PlayerGun), typeof(Character), typeof(DateAndTime)
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Array names end in [], so "Chapters[]" is matched as Chapters and then returned as
            // Chapters[] through MakeArrayType.
            string elementName = typeName.EndsWith("[]") ? typeName.Substring(0, typeName.Length - 2) : typeName;
            foreach (Type allowed in allowedTypes)
            {
                if (allowed.FullName == elementName)
                {
                    return elementName == typeName ? allowed : allowed.MakeArrayType();
                }
            }
            // Other names resolve by type and assembly and pass only if primitive or string; an
            // unknown name gives null and also ends in the exception.
            Type resolved = Type.GetType(typeName + ", " + assemblyName);
            if (resolved != null && (resolved.IsPrimitive || resolved == typeof(string)))
            {
                return resolved;
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

    public static void SaveDate(GameData data)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            dataPath = Application.persistentDataPath;
        }
        else
        {
            dataPath = Application.dataPath + "/Data";
        }
        Debug.Log(Application.dataPath);
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create empties any existing file. This method does not create the folder, so on
        // desktop it depends on SaveDefualtData having made Data first.
        FileStream file = new FileStream(dataPath + "/" + fileName, FileMode.Create);
        bf.Serialize(file, data);
        file.Close();
    }
    public static void SaveDefualtData(GameData data)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            dataPath = Application.persistentDataPath;
        }
        else
        {
            dataPath = Application.dataPath + "/Data";
        }
        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
        if (!File.Exists(dataPath + "/" + fileName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = new FileStream(dataPath + "/" + fileName, FileMode.Create);
            bf.Serialize(file, data);
            Debug.Log("Data Saved");
            file.Close();
        }
        else
        {
            return;
        }

        
    }
    public static GameData LoadData()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            dataPath = Application.persistentDataPath;
        }
        else
        {
            dataPath = Application.dataPath + "/Data";
        }
        if (File.Exists(dataPath + "/" + fileName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new GameDataBinder();
            using FileStream file = new FileStream(dataPath + "/" + fileName, FileMode.Open);
            // The as cast gives null if the root object is another allowed type, and a missing
            // file also returns null, which AssetsLoadingScript stores as Data.
            return bf.Deserialize(file) as GameData;
        }
        Debug.LogError("No Data File Saved");
        return null;
    }
}
