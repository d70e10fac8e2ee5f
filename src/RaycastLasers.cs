/*
 * Each frame, casts one ray per laser into an Obi solver and draws each laser from its origin to
 * the hit distance. If a result names a simplex, the laser turns red, and a hit triangle is
 * outlined in the scene view. Otherwise the laser turns blue.
 */
using System.Collections.Generic;
using UnityEngine;
using Obi;

public class RaycastLasers : MonoBehaviour
{
    public ObiSolver solver;
    public LineRenderer[] lasers;               // lasers to use for raycasting.

    /// <summary>
    /// Reused each frame and cleared first, so index i in rays matches lasers[i] and results[i].
    /// </summary>
    List<Ray> rays = new List<Ray>();
    
    void Update()
    {
        rays.Clear();

        for (int i = 0; i < lasers.Length; ++i)
        {
            // Update laser visual:
            lasers[i].useWorldSpace = true;
            lasers[i].positionCount = 2;
            lasers[i].SetPosition(0, lasers[i].transform.position);
		
            // Update raycasting rays:
            rays.Add(new Ray(lasers[i].transform.position, lasers[i].transform.up));
        }

        // Builds a filter that accepts every collision category and places this query in category
        // 0.
        int mask = ObiUtils.MakeFilter(ObiUtils.CollideWithEverything, 0);
        QueryResult[] results = solver.Raycast(rays, mask);
        
        if (results != null)
        {
            for (int i = 0; i < results.Length; ++i)
            {
                // update laser EndPosition, so that it hits the nearest collider.
                lasers[i].SetPosition(1, rays[i].GetPoint(results[i].distance));

                // A negative simplex index means the ray hit no simplex in the solver.
                if (results[i].simplexIndex >= 0)
                {
                    // draw triangle that was hit:
                    int start = solver.simplexCounts.GetSimplexStartAndSize(results[i].simplexIndex, out int simplexSize);
                    // Only simplices with three points are outlined. Other sizes still turn the
                    // laser red.
                    if (simplexSize == 3)
                    {
                        var p1 = solver.positions[solver.simplices[start]];
                        var p2 = solver.positions[solver.simplices[start + 1]];
                        var p3 = solver.positions[solver.simplices[start + 2]];

                        Debug.DrawLine(p1, p2, Color.yellow);
                        Debug.DrawLine(p2, p3, Color.yellow);
                        Debug.DrawLine(p3, p1, Color.yellow);
                    }

                    lasers[i].startColor = Color.red;
                    lasers[i].endColor = Color.red;
                }
                else
                {
                    lasers[i].startColor = Color.blue;
                    lasers[i].endColor = Color.blue;
                }

            }
        }
    }
}
