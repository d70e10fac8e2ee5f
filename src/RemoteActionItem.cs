/*
 * A UI row for one RemoteAction. SetRemoteAction must be called before OnClick or Refresh, because
 * it stores the action and copies its text into the label. A click requests the action and then
 * refreshes the row, so _objectDone appears at once after the action is marked finished.
 */
using UnityEngine;

public class RemoteActionItem : MonoBehaviour
{
    MainTabletInterface _controller;

    RemoteAction _remoteAction;

    public GameObject _objectDone;

    public TMPro.TMP_Text _textAction;

    public void SetController(MainTabletInterface controller)
    {
        _controller = controller;
    }

    public void SetRemoteAction(RemoteAction action)
    {
        _remoteAction = action;
        _textAction.text = _remoteAction.GetText();
    }

    public void OnClick()
    {
        _remoteAction.Request();
        Refresh();
    }

    public void Refresh()
    {
        Debug.Log("Remote Action finished: " + _remoteAction.IsFinished().ToString());
        if (_remoteAction.IsFinished())
        {
            _objectDone.SetActive(true);
        }
        else
        {
            _objectDone.SetActive(false);
        }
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
