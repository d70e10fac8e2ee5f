/*
 * Builds a SaveGameObject from the player's level access manager and writes it to a per-slot file,
 * then reads it back into that manager on load. Slots are numbered from 1 up to
 * SaveGameManagerConstants.saveSlots, and each maps to its own directory under the save directory.
 * Loading checks the stored version number and restores the data only when it matches or
 * MakeSaveCompatible accepts it.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public class SaveManager {
    public SaveManager () {}


    public bool SaveGame (string saveName, int slot) {
        if (string.IsNullOrEmpty(saveName)) {
            Debug.Log("SaveManager::SaveGame called with null or empty save name. You must specify a name.");
            return false;
        }
        // Slots start at 1, so with saveSlots set to 1 only slot 1 passes these checks.
        if (slot == 0) {
            Debug.Log ("SaveManager::SaveGame called with slot parameter being 0.");
            return false;
        }
        if (slot > SaveGameManagerConstants.saveSlots) {
            Debug.Log("SaveManager::SaveGame called with a save slot given as parameter that is > the amount of save slots specified in the constant.");
            return false;
        }

        SaveGameObject saveObj = new SaveGameObject();

        saveObj._versionNumber = SaveGameManagerConstants.saveVersionNumber;
        // Stores the local time of the save, not UTC.
        saveObj._saveTime = System.DateTime.Now;
        saveObj._saveName = saveName;
        saveObj._levelAccessManagerSaveData = Singleton<Player>.Instance.GetLevelAccessManager().GetSaveData();

        SaveGameDataManager saveGameDataManager = new SaveGameDataManager();
        // The file write's result is passed straight back, so false means the file could not be
        // created or serialized.
        return saveGameDataManager.SaveDataToFile(saveObj, GetSaveFilePathForSlot(slot));
    }

    public bool LoadGame (int slot) {
        if (slot == 0) {
            Debug.Log("SaveManager::LoadGame called with slot parameter being 0.");
            return false;
        }
        if (slot > SaveGameManagerConstants.saveSlots) {
            Debug.Log("SaveManager::LoadGame called with a save slot given as parameter that is > the amount of save slots specified in the constant.");
            return false;
        }

        SaveGameDataManager gameDataManager = new SaveGameDataManager();
        if (!gameDataManager.LoadSavedData(GetSaveFilePathForSlot(slot))) {
            Debug.Log("SaveManager::LoadGame called with slot " + slot.ToString() + " but the data manager returned false upon loading. Returning.");
            return false;
        }

        SaveGameObject saveObj = gameDataManager.GetData();
        // The check is skipped when the numbers match. A different number goes through
        // MakeSaveCompatible, which may replace saveObj through its ref parameter.
        if (saveObj._versionNumber != SaveGameManagerConstants.saveVersionNumber) {
            if (!MakeSaveCompatible(ref saveObj)) {
                Debug.Log("SaveManager::LoadGame called with slot " + slot.ToString() + " but the save version number " + saveObj._versionNumber.ToString() + " could not be made compatible with the current save manager version " + SaveGameManagerConstants.saveVersionNumber.ToString());
                return false;
            }
        }

        Singleton<Player>.Instance.GetLevelAccessManager().LoadSaveData(saveObj._levelAccessManagerSaveData);

        return true;
    }

    /// <summary>
    /// Builds persistentDataPath/saves/&lt;slot&gt;/save.rcc, so slot 1 gives .../saves/1/save.rcc.
    /// Both directories are created if absent, so even LoadGame leaves them on disk.
    /// </summary>
    private string GetSaveFilePathForSlot (int slot) {
        string path = FilePathHelper.GetSaveDirectoryPath();
        // Save game dir does not exist, create it
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }

        path = path + "/" + slot.ToString();
        // Save game file for slot does not exist, create it
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        path += "/save.rcc";

        return path;
    }

    private bool MakeSaveCompatible (ref SaveGameObject saveObj) {
        Debug.Log("SaveManager::MakeSaveCompatible: No compatibility implemented yet.");
        // Returns true for every input, so LoadGame restores the object as loaded.
        return true;
    }
}
