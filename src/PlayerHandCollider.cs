/*
 * Tracks which tagged hand colliders are inside this object's trigger, keeping separate lists for
 * the LeftHand and RightHand tags so other components can poll HasCollidersLeft and
 * HasCollidersRight. A hand is recorded on entry only if it holds no throwable and the current
 * scenario allows assessment. Otherwise a triedAssessmentButFailed event is started and ended at
 * once. Exit removes a hand without checking either condition.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerHandCollider : MonoBehaviour
{
    List<Collider> _collidersLeft = new List<Collider>();
    List<Collider> _collidersRight = new List<Collider>();

    // Start is called before the first frame update
    void Start()
    {

    }

    public bool HasCollidersLeft()
    {
        return _collidersLeft.Count > 0;
    }

    public bool HasCollidersRight()
    {
        return _collidersRight.Count > 0;
    }

    public bool HasColliders()
    {
        if (_collidersLeft.Count > 0 || _collidersRight.Count > 0)
        {
            return true;
        }
        return false;
    }

    public void OnTriggerEnter(Collider collision)
    {
        // Entry is ignored while the player's left hand holds a throwable.
        if(collision.gameObject.tag == "LeftHand" && Singleton<Player>.Instance._throwableLeft == null)
        {
            // Contains stops the same collider from being added twice if it enters again without
            // leaving first.
            if (!_collidersLeft.Contains(collision))
            {
                // ScenarioManager is looked up by object name on every qualifying entry.
                if(GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>().GetCurrentScenario().IsAssessmentPossible())
                {
                    _collidersLeft.Add(collision);
                } else
                {
                    // Start followed at once by End gives observers a one-shot event. It fires
                    // again on every entry while assessment is not possible.
                    Singleton<EventManager>.Instance.StartEvent(GameEvent.triedAssessmentButFailed);
                    Singleton<EventManager>.Instance.EndEvent(GameEvent.triedAssessmentButFailed);
                }
            }
        }
        if (collision.gameObject.tag == "RightHand" && Singleton<Player>.Instance._throwableRight == null)
        {
            if (!_collidersRight.Contains(collision))
            {
                if (GameObject.Find("ScenarioManager").GetComponent<ScenarioManager>().GetCurrentScenario().IsAssessmentPossible())
                {
                    _collidersRight.Add(collision);
                } else
                {
                    Singleton<EventManager>.Instance.StartEvent(GameEvent.triedAssessmentButFailed);
                    Singleton<EventManager>.Instance.EndEvent(GameEvent.triedAssessmentButFailed);
                }
            }
        }
    }

    /// <summary>
    /// Removal does not check the held item or the assessment state, so a hand recorded earlier is
    /// dropped on exit even if those conditions have changed.
    /// </summary>
    public void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.tag == "LeftHand")
        {
            if (_collidersLeft.Contains(collision))
            {
                _collidersLeft.Remove(collision);
            }
        }
        if (collision.gameObject.tag == "RightHand")
        {
            if (_collidersRight.Contains(collision))
            {
                _collidersRight.Remove(collision);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
