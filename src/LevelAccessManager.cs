/// <summary>
/// Keeps which levels the player may enter; its state goes into the save game and comes back from it.
/// </summary>
public class LevelAccessManager
{
    private LevelAccessManagerSaveData _saveData = new LevelAccessManagerSaveData();

    public LevelAccessManagerSaveData GetSaveData ()
    {
        return _saveData;
    }

    public void LoadSaveData (LevelAccessManagerSaveData data)
    {
        _saveData = data;
    }
}
