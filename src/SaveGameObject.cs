/*
 * Save record written whole by BinaryFormatter, so every field's type must be serializable.
 * Besides the header fields, it stores only level access data.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveGameObject {
    public int                                  _versionNumber;
    public DateTime                             _saveTime;
    public string                               _saveName;
    public LevelAccessManagerSaveData           _levelAccessManagerSaveData;

    public SaveGameObject () {}
}
