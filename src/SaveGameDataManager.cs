/*
 * Reads and writes a SaveGameObject as a binary file with BinaryFormatter. LoadSavedData fills
 * _saveObj, which GetData then returns, so GetData gives null until a load has succeeded.
 * SaveDataToFile works only on its argument and leaves _saveObj untouched. The failures checked
 * here are logged and reported as false.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public class SaveGameDataManager {
    protected SaveGameObject _saveObj;

    public SaveGameDataManager () {}

    /// <summary>
    /// Returns false on an empty path, a missing file or a deserialization failure, and true only
    /// once _saveObj holds the deserialized object.
    /// </summary>
    public bool LoadSavedData (string saveFilePath) {
        if (string.IsNullOrEmpty(saveFilePath)) {
            Debug.Log("SaveGameDataManager::LoadSavedData called with null or empty save file path. You must specify a path.");
            return false;
        }

        if (File.Exists(saveFilePath)) {
            FileStream file = File.Open(saveFilePath, FileMode.Open);
            try {
                BinaryFormatter formatter = new BinaryFormatter();
                _saveObj = (SaveGameObject)formatter.Deserialize(file);
            }
            catch (SerializationException exception) {
                Debug.Log("SaveGameDataManager::LoadSavedData calle, tried to deserialize but failed with excpetion: " + exception);
                return false;
            } finally {
                // Closed in finally so the stream is released on both the success and the failure
                // path.
                file.Close();
            }
        }
        else {
            Debug.Log("SaveGameDataManager::LoadSavedData called but could not find file at path " + saveFilePath);
            return false;
        }

        return true;
    }


    public SaveGameObject GetData () {
        if (_saveObj == null) {
            Debug.Log("SaveGameDataManager::LoadSavedData called with null save object.");
            return null;
        }
        return _saveObj;
    }

    public bool SaveDataToFile (SaveGameObject saveObj, string saveFilePath) {
        if (string.IsNullOrEmpty(saveFilePath)) {
            Debug.Log("SaveGameDataManager::SaveDataToFile called with null or empty save file name. You must specify a filename.");
            return false;
        }

        FileStream file;

        try {
            // File.Create truncates an existing file, so a save replaces the slot's previous
            // contents.
            file = File.Create(saveFilePath);
        }
        catch (System.SystemException exception) {
            Debug.Log("SaveGameDataManager::SaveDataToFile called and could not create file at location: " + saveFilePath + " with exception: " + exception);
            return false;
        }

        try {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(file, saveObj);
        }
        catch (System.SystemException exception) {
            Debug.Log("SaveGameDataManager::SaveDataToFile called and could not serialize file to location: " + saveFilePath + " with exception: " + exception);
            return false;
        }
        finally {
            // Closed whether or not serialization succeeded.
            file.Close();
        }

        return true;
    }
}
