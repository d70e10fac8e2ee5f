using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obi;

public class RuntimeRopeGenerator
{
    ObiSolver solver;
    int pinnedParticle = -1;
    // The rope hangs straight down from its anchor, a particle about every tenth of a unit; the
    // stand-in solver does not move them.
    const float particleSpacing = 0.1f;
    Transform anchor;
    Vector3 anchorOffset;
    float length;
    ObiCollider pendulum;
    Vector3 pendulumOffset;

    public IEnumerator MakeRope(Transform anchoredTo, Vector3 attachmentOffset, float ropeLength)
    {
        solver = new GameObject("Rope").AddComponent<ObiSolver>();
        anchor = anchoredTo;
        anchorOffset = attachmentOffset;
        ChangeRopeLength(ropeLength);
        // Yields once, so a caller awaiting this resumes on the next frame.
        yield return 0;
    }

    public void AddPendulum(ObiCollider pendulum, Vector3 attachmentOffset)
    {
        this.pendulum = pendulum;
        pendulumOffset = attachmentOffset;
        UpdateTethers();
    }

    public void RemovePendulum()
    {
        pendulum = null;
        pinnedParticle = -1;
    }

    /// <summary>
    /// Lays the rope's particles out again from the anchor, down to its new length (a particle
    /// spacing at least), and moves the pendulum with its end.
    /// </summary>
    public void ChangeRopeLength(float changeAmount)
    {
        length = Mathf.Max(length + changeAmount, particleSpacing);
        int count = Mathf.CeilToInt(length / particleSpacing) + 1;
        Vector3 top = anchor.position + anchorOffset;
        solver.positions.Clear();
        solver.simplices.Clear();
        solver.simplexCounts.sizes.Clear();
        for (int i = 0; i < count; i++)
        {
            solver.positions.Add(top + Vector3.down * (length * i / (count - 1)));
            if (i > 0)
            {
                solver.simplices.Add(i - 1);
                solver.simplices.Add(i);
                solver.simplexCounts.sizes.Add(2);
            }
        }
        UpdateTethers();
    }

    /// <summary>
    /// Pins the pendulum by its attachment point to the rope's last particle.
    /// </summary>
    void UpdateTethers()
    {
        if (pendulum == null)
        {
            return;
        }
        pinnedParticle = solver.positions.Count - 1;
        pendulum.transform.position = solver.positions[pinnedParticle] - pendulum.transform.rotation * pendulumOffset;
    }
}
