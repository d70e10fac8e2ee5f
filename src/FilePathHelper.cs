/*
 * Returns fixed path strings for language, translation, license, dialogue and scene data, and a
 * save directory under Unity's persistent data path; the two sound and voice getters return an
 * empty string.
 */
using UnityEngine;

public static class FilePathHelper {
    // FILE PATHS
    public static string GetLanguageDataPath () {
        return "Data/Languages";
    }

    public static string GetTranslationFilePath () {
        return "Data/Translations/main";
    }

    public static string GetLicenseDataPath () {
        return "Data/General Data/Licenses";
    }

    public static string GetGeneralSoundDirectory () {
        return "";
    }

    public static string GetVoiceFileDirectory () {
        return "";
    }

    public static string GetSaveDirectoryPath () {
        // The result has no trailing slash, and SaveManager appends "/" and the slot number to it.
        return Application.persistentDataPath + "/saves";
    }

    public static string GetDialogueFilePath () {
        return "Dialogues/";
    }

    public static string GetMainMenuSceneLanguageFile () {
        return "Data/Scene Data/MainMenuSceneData";
    }
}
