using Obi;
using UnityEngine;
using UnityEngine.SceneManagement;

// The scenes of the Obi samples in src, which nothing in the game loads: the rope sample (a rope made
// at run time with its pendulum, a weight that tenses a rope, a body the player moves, a peg that a
// rope wraps) and the sailing sample (a boat with its rudder, a cannonball over the water, a mine,
// the finish line, and lasers cast at a cloth).
public static partial class Scenes
{
    static partial void RegisterSamples()
    {
        SceneManager.RegisterBuilder("RopeSample", RopeSample);
        SceneManager.RegisterBuilder("SailingSample", SailingSample);
    }

    private static void RopeSample()
    {
        RuntimeRopeGeneratorUse rope = Place("RopeAnchor", new Vector3(0f, 3f, 0f)).AddComponent<RuntimeRopeGeneratorUse>();
        rope.pendulum = Place("Pendulum", new Vector3(0f, 1f, 0f)).AddComponent<ObiCollider>();
        GameObject weight = Place("Weight", new Vector3(2f, 1f, 0f));
        weight.AddComponent<Rigidbody>();
        weight.AddComponent<RopeTenser>();
        Place("WrapPlayer", new Vector3(-2f, 1f, 0f)).AddComponent<WrapRopePlayerController>();
        GameObject peg = Place("Peg", new Vector3(-2f, 2f, 0f));
        MeshRenderer pegRenderer = peg.AddComponent<MeshRenderer>();
        pegRenderer.material = new Material(Shader.Find("Standard")) { color = peg.AddComponent<Wrappable>().normalColor };
    }

    private static void SailingSample()
    {
        // The splash that a cannonball or a mine leaves: a template under an inactive holder.
        GameObject templates = Child("Templates", null);
        GameObject explosion = Child("WaterExplosion", templates.transform);
        templates.SetActive(false);

        GameObject water = Place("Water", Vector3.zero);
        water.layer = LayerMask.NameToLayer("Water");
        water.transform.localScale = new Vector3(100f, 0.1f, 100f);
        water.AddComponent<BoxCollider>().isTrigger = true;

        // The wind in the sail is not simulated, so the boat starts under way; nothing steers (the
        // sample's boat controller is missing), so its rudder stays turned.
        GameObject boat = Place("Boat", Vector3.zero);
        boat.AddComponent<BoxCollider>();
        boat.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 2f);
        boat.AddComponent<BoatGameController>();
        GameObject rudder = Child("Rudder", boat.transform);
        rudder.transform.localPosition = new Vector3(0f, 0f, -1f);
        rudder.transform.localRotation = Quaternion.Euler(0f, 20f, 0f);
        rudder.AddComponent<Rudder>();

        GameObject ball = Place("CannonBall", new Vector3(3f, 2f, 4f));
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<CannonBall>().explosionPrefab = explosion;
        GameObject mine = Place("Mine", new Vector3(0f, 0f, 8f));
        mine.AddComponent<SphereCollider>();
        mine.AddComponent<Mine>().explosionPrefab = explosion;
        GameObject finish = Place("FinishLine", new Vector3(0f, 0f, 30f));
        finish.transform.localScale = new Vector3(10f, 2f, 0.5f);
        finish.AddComponent<BoxCollider>().isTrigger = true;
        finish.AddComponent<BoatFinishLine>();

        // A cloth of three by three particles, one unit apart, in triangles; two lasers along +z, the
        // first at its middle particle, the second past it.
        ObiSolver cloth = Place("Cloth", new Vector3(0f, 2f, 10f)).AddComponent<ObiSolver>();
        cloth.gameObject.AddComponent<ClothTornEvent>();
        for (int i = 0; i < 9; i++)
        {
            cloth.positions.Add(cloth.transform.position + new Vector3(i % 3 - 1, i / 3 - 1, 0f));
        }
        foreach (int corner in new[] { 0, 1, 3, 4 })
        {
            cloth.simplices.AddRange(new[] { corner, corner + 1, corner + 3, corner + 1, corner + 4, corner + 3 });
            cloth.simplexCounts.sizes.AddRange(new[] { 3, 3 });
        }
        RaycastLasers lasers = Child("Lasers", null).AddComponent<RaycastLasers>();
        lasers.solver = cloth;
        lasers.lasers = new LineRenderer[2];
        for (int i = 0; i < lasers.lasers.Length; i++)
        {
            GameObject laser = Place("Laser" + (i + 1), new Vector3(5f * i, 2f, 0f));
            laser.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            lasers.lasers[i] = laser.AddComponent<LineRenderer>();
        }
    }
}
