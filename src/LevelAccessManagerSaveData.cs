using System;

/// <summary>
/// The level access part of the save game, written by BinaryFormatter.
/// </summary>
[Serializable]
public class LevelAccessManagerSaveData
{
}
