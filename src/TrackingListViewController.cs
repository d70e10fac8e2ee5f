using UnityEngine;

/// <summary>
/// The end scene's list of what the nurse did: one TrackingListItem per tracked action, in order.
/// </summary>
public class TrackingListViewController : MonoBehaviour
{
    [SerializeField]
    private Transform _trackingListItemsParentTransform;

    void Start()
    {
        foreach (TrackingAction action in Singleton<TrackingManager>.Instance.GetTrackingActions())
        {
            GameObject genItem = Instantiate(Resources.Load<GameObject>("TrackingListItem"));
            genItem.GetComponent<TrackingListItem>().SetTrackingAction(action);
            genItem.transform.SetParent(_trackingListItemsParentTransform, false);
        }
    }
}
