using UnityEngine;

public class Scenario5RopeManager : MonoBehaviour
{
    private RopeBetweenTwoPoints _ropeBedRemote;
    private RopeBetweenTwoPoints _ropeBedsideAlarm;

    [SerializeField] private GameObject _objectAnchorBedsideAlarmStation;
    [SerializeField] private GameObject _objectAnchorBedsideAlarmRemote;
    [SerializeField] private Material _materialBedsideAlarm;

    public void GenerateBedBedsideAlarm()
    {
        // Only one bedside alarm cable exists at a time; a repeat call destroys the old rope
        // object before building a new one.
        if (_ropeBedsideAlarm != null)
        {
            Destroy(_ropeBedsideAlarm.gameObject);
        }

        // The prefab must sit in a Resources folder under this exact name, or Load returns null
        // and Instantiate fails.
        GameObject ropeObject = Instantiate(Resources.Load<GameObject>("RopeBetweenTwoPoints"));
        _ropeBedsideAlarm = ropeObject.GetComponent<RopeBetweenTwoPoints>();
        // The remote is passed as the first anchor and the station as the second.
        _ropeBedsideAlarm.Initialize(_objectAnchorBedsideAlarmRemote.transform, _objectAnchorBedsideAlarmStation.transform, 0.05f, _materialBedsideAlarm, 1.3f, 0.01f);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
