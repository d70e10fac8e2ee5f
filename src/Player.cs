using UnityEngine;

/// <summary>
/// The player, reached through Singleton&lt;Player&gt;.Instance. Holds the level access that the
/// save game stores.
/// </summary>
public class Player : Singleton<Player>
{
    protected Player () {}

    private LevelAccessManager _levelAccessManager = new LevelAccessManager();

    public LevelAccessManager GetLevelAccessManager ()
    {
        return _levelAccessManager;
    }
}
