using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obi;

public class RuntimeRopeGenerator
{
    ObiSolver solver;
    int pinnedParticle = -1;

    public IEnumerator MakeRope(Transform anchoredTo, Vector3 attachmentOffset, float ropeLength)
    {
        // Yields once, so a caller awaiting this resumes on the next frame.
        yield return 0;
    }

    public void AddPendulum(ObiCollider pendulum, Vector3 attachmentOffset)
    {
        
        
    }

    public void RemovePendulum()
    {
        
    }

    public void ChangeRopeLength(float changeAmount)
    {
        
    }

    void UpdateTethers()
    {
        
    }
}
