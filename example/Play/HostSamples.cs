using System;
using System.Linq;
using Obi;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's commands for the Obi samples, which nothing in the game loads: open a scene by name as
// the editor does, deliver a collision, and show what a person sees of an object that has no text.
public static partial class Host
{
    // The scene loads at the end of the first frame and starts in the second (Frame); what its Start
    // waits a frame for (the rope sample's rope and pendulum) is done in the third.
    private static void OpenScene(string name)
    {
        SceneManager.LoadScene(name);
        Frame();
        Frame();
    }

    // OTHER's collider hits OBJECT: each gets OnCollisionEnter with the other's collider, as in Unity.
    private static void Collide(GameObject target, GameObject other)
    {
        Collider targetCollider = target.GetComponent<Collider>(), otherCollider = other.GetComponent<Collider>();
        if (targetCollider == null || otherCollider == null)
        {
            throw new ArgumentException((targetCollider == null ? target : other).name + " has no collider");
        }
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            EngineHost.Send(script, "OnCollisionEnter", new Collision { collider = otherCollider });
        }
        foreach (MonoBehaviour script in other.GetComponents<MonoBehaviour>())
        {
            EngineHost.Send(script, "OnCollisionEnter", new Collision { collider = targetCollider });
        }
    }

    // The object's path, position and forward, then what its solver, line renderer or renderer (its
    // materials) holds.
    private static void Show(GameObject go)
    {
        Console.WriteLine(Path(go.transform) + ": position " + go.transform.position + ", forward " + go.transform.forward);
        foreach (Component component in go.GetComponents<Component>())
        {
            string name = "  " + component.GetType().Name + ": ";
            if (component is ObiSolver solver)
            {
                Console.WriteLine(name + solver.positions.Count + " particles" + (solver.positions.Count == 0 ? "" : ", first " + solver.positions[0] + ", last " + solver.positions[^1]));
            }
            else if (component is LineRenderer line)
            {
                string points = string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i)));
                Console.WriteLine(name + "points " + points + ", colour " + Rgba(line.startColor) + (line.endColor.Equals(line.startColor) ? "" : " to " + Rgba(line.endColor)));
            }
            else if (component is Renderer renderer)
            {
                string names = string.Join(" ", renderer.materials.Select(m => m.name).Where(n => !string.IsNullOrEmpty(n)));
                Console.WriteLine(name + (names == "" ? "" : "materials " + names + ", ") + (renderer.material == null ? "no material" : "material colour " + Rgba(renderer.material.color)));
            }
        }
    }

    private static string Rgba(Color c)
    {
        return FormattableString.Invariant($"RGBA({c.r:F2}, {c.g:F2}, {c.b:F2}, {c.a:F2})");
    }
}
