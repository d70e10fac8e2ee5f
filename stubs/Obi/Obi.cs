// Stand-in for the Obi rope and cloth asset (namespace Obi), not its code: written from the calls of
// src's sample scripts. Obi is a physics engine and is not rebuilt: a solver only keeps the particles
// and simplices that the code making a rope or a cloth gives it, and answers raycasts against them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Obi
{
    public class ObiSolver : MonoBehaviour
    {
        // Every particle is a sphere of this radius.
        public float particleRadius = 0.05f;

        // The particles' world positions.
        public List<Vector3> positions = new List<Vector3>();

        // The particles of each simplex in turn (a point has one, an edge two, a triangle three).
        public List<int> simplices = new List<int>();
        public SimplexCounts simplexCounts = new SimplexCounts();

        // One result a ray: the nearest particle it meets and the simplex of that particle, or
        // simplexIndex -1 and maxDistance. The filter is not used: the particles have no categories.
        public QueryResult[] Raycast(List<Ray> rays, int filter, float maxDistance = 100f)
        {
            QueryResult[] results = new QueryResult[rays.Count];
            for (int i = 0; i < rays.Count; i++)
            {
                results[i] = new QueryResult { distance = maxDistance, simplexIndex = -1 };
                for (int simplex = 0, start = 0; simplex < simplexCounts.sizes.Count; start += simplexCounts.sizes[simplex++])
                {
                    for (int p = start; p < start + simplexCounts.sizes[simplex]; p++)
                    {
                        float distance = Enter(rays[i], positions[simplices[p]]);
                        if (distance >= 0f && distance < results[i].distance)
                        {
                            results[i] = new QueryResult { distance = distance, simplexIndex = simplex };
                        }
                    }
                }
            }
            return results;
        }

        // How far along the ray it enters the particle's sphere, or -1 when it passes by.
        private float Enter(Ray ray, Vector3 particle)
        {
            Vector3 toParticle = particle - ray.origin;
            float along = Vector3.Dot(toParticle, ray.direction);
            float apart = (toParticle - ray.direction * along).sqrMagnitude;
            if (along < 0f || apart > particleRadius * particleRadius)
            {
                return -1f;
            }
            return Mathf.Max(along - Mathf.Sqrt(particleRadius * particleRadius - apart), 0f);
        }
    }

    // The number of particles of each simplex, in the order of the solver's simplices.
    public class SimplexCounts
    {
        public List<int> sizes = new List<int>();

        // Where the simplex's particles start in the solver's simplices.
        public int GetSimplexStartAndSize(int index, out int size)
        {
            size = sizes[index];
            return sizes.Take(index).Sum();
        }
    }

    public struct QueryResult
    {
        public float distance;
        public int simplexIndex;
    }

    // A collider the solver's particles would meet; it keeps nothing.
    public class ObiCollider : MonoBehaviour
    {
    }

    public static class ObiUtils
    {
        public const int CollideWithEverything = 0x0000ffff;

        // The categories a query collides with in the high half, its own category's bit in the low half.
        public static int MakeFilter(int mask, int category)
        {
            return (mask << 16) | (1 << category);
        }
    }
}
