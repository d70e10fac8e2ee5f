using UnityEngine;

/// <summary>
/// The player, reached through Singleton&lt;Player&gt;.Instance. Holds the level access that the
/// save game stores, and the throwable held in each hand.
/// </summary>
public class Player : Singleton<Player>
{
    protected Player () {}

    private LevelAccessManager _levelAccessManager = new LevelAccessManager();

    /// <summary>
    /// The throwable in each hand, or null; kept by VireThrowable when a hand takes or lets go of it.
    /// </summary>
    [System.NonSerialized]
    public VireThrowable _throwableLeft;
    [System.NonSerialized]
    public VireThrowable _throwableRight;

    public LevelAccessManager GetLevelAccessManager ()
    {
        return _levelAccessManager;
    }

    /// <summary>
    /// True if either hand holds an item of this type; a throwable without a PatientItem has none.
    /// </summary>
    public bool IsHoldingItem (PatientItemType type)
    {
        return HoldsItemOfType(_throwableLeft, type) || HoldsItemOfType(_throwableRight, type);
    }

    private bool HoldsItemOfType (VireThrowable throwable, PatientItemType type)
    {
        return throwable != null && throwable._patientItem != null && throwable._patientItem.GetPatientItemType() == type;
    }
}
