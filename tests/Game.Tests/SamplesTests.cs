/*
 * Loads the Obi rope and sailing sample scenes and checks their physics-driven behaviour through
 * positions, velocities, colours and log lines after scripted key presses, touches, collisions and
 * waits. Each of these tests loads its own scene with a "scene" command. The last test loads no
 * scene and checks how the post-processing MaterialFactory caches and releases materials.
 */
using Obi;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

// The Obi samples, in the scenes "RopeSample" and "SailingSample", and the post-processing stack's
// material factory.
public class SamplesTests : GameTest
{
    [Fact]
    public void TheRopeMadeAtRunTimeHoldsThePendulumAtItsEndAndWAndSWindIt()
    {
        Run("scene RopeSample");
        Transform pendulum = GameObject.Find("Pendulum").transform;
        // The solver's last particle sits at y = 2 and the pendulum hangs at 1.5.
        Assert.Equal(2f, Find<ObiSolver>("Rope").positions[^1].y, 0.001f);
        Assert.Equal(1.5f, pendulum.position.y, 0.001f);
        Run("key W", "key W", "key W", "key W", "key W");
        // Five W presses raise the pendulum from 1.5 to 1.6, which is 0.02 per press. Ten S
        // presses then take it from 1.6 to 1.4, also 0.02 per press.
        Assert.Equal(1.6f, pendulum.position.y, 0.001f);
        Run("key S", "key S", "key S", "key S", "key S", "key S", "key S", "key S", "key S", "key S");
        Assert.Equal(1.4f, pendulum.position.y, 0.001f);
    }

    [Fact]
    public void TheRopeTenserPullsItsBodyDown()
    {
        Run("scene RopeSample");
        Rigidbody weight = Find<Rigidbody>("Weight");
        float speed = weight.velocity.y, height = weight.transform.position.y;
        Run("wait 0.5");
        // Over 0.5 s the vertical speed falls by 5, an average change of 10 units/s per second
        // downward, and the body drops more than 1 unit.
        Assert.Equal(speed - 5f, weight.velocity.y, 0.001f);
        Assert.True(weight.transform.position.y < height - 1f);
    }

    [Fact]
    public void ThePlayerMovesTheRopeEndWithWASD()
    {
        Run("scene RopeSample");
        Rigidbody player = Find<Rigidbody>("WrapPlayer");
        Vector3 start = player.transform.position;
        Run("key D", "key W", "wait 0.1");
        // After D and W the velocity is exactly (1, 1, 0). Two A and two S presses then take it to
        // (-1, -1, 0).
        Assert.Equal(new Vector3(1f, 1f, 0f), player.velocity);
        Assert.True(player.transform.position.x > start.x && player.transform.position.y > start.y);
        Run("key A", "key A", "key S", "key S", "wait 0.02");
        Assert.Equal(new Vector3(-1f, -1f, 0f), player.velocity);
    }

    [Fact]
    public void APegShowsWhetherItIsWrapped()
    {
        Run("scene RopeSample");
        Wrappable peg = Find<Wrappable>("Peg");
        Material material = Find<MeshRenderer>("Peg").material;
        // "show Peg" writes the peg's position, forward vector and material colour to the log, and
        // the assertion after it matches that text.
        Run("click Peg SetWrapped", "show Peg");
        Assert.Equal(peg.wrappedColor, material.color);
        Assert.Contains("Peg: position (-2.00, 2.00, 0.00), forward (0.00, 0.00, 1.00)\n  MeshRenderer: material colour RGBA(0.90, 0.90, 0.20, 1.00)", Log);
        Run("click Peg Reset");
        Assert.Equal(peg.normalColor, material.color);
    }

    [Fact]
    public void EachLaserRunsToTheParticleItHitsRedOrOnBlue()
    {
        Run("scene SailingSample");
        LineRenderer hit = Find<LineRenderer>("Laser1"), miss = Find<LineRenderer>("Laser2");
        // Laser1 ends at the particle it hits and turns red. Laser2 hits nothing, runs out to z =
        // 100 and stays blue.
        Assert.Equal(new Vector3(0f, 2f, 9.95f), hit.GetPosition(1));
        Assert.Equal(Color.red, hit.endColor);
        Assert.Equal(new Vector3(5f, 2f, 100f), miss.GetPosition(1));
        Assert.Equal(Color.blue, miss.endColor);
    }

    [Fact]
    public void TheTurnedRudderTurnsTheBoat()
    {
        Run("scene SailingSample");
        Run("wait 1");
        // After one second the boat's forward vector has swung below x = -0.1.
        Assert.True(GameObject.Find("Boat").transform.forward.x < -0.1f);
    }

    [Fact]
    public void ACannonballInTheWaterSplashesAndIsGoneASecondLater()
    {
        Run("scene SailingSample");
        Run("touch Boat CannonBall");
        // A cannonball that touches the boat gives no splash.
        Assert.Null(GameObject.Find("WaterExplosion(Clone)"));
        Run("touch Water CannonBall");
        // A cannonball that touches the water spawns the splash at (3, 0, 4). The ball still
        // exists after 0.9 s and is gone by 1.1 s.
        Assert.Equal(new Vector3(3f, 0f, 4f), GameObject.Find("WaterExplosion(Clone)").transform.position);
        Run("wait 0.9");
        Assert.NotNull(GameObject.Find("CannonBall"));
        Run("wait 0.2");
        Assert.Null(GameObject.Find("CannonBall"));
    }

    [Fact]
    public void AMineBobsAndBlowsUpWithTheBoatThatHitsIt()
    {
        Run("scene SailingSample");
        Transform mine = GameObject.Find("Mine").transform;
        float height = mine.position.y;
        Run("wait 0.3");
        // The mine bobs: its height changes within 0.3 s but stays within ±0.2.
        Assert.NotEqual(height, mine.position.y);
        Assert.InRange(mine.position.y, -0.2f, 0.2f);
        Run("collide Mine Boat");
        Assert.Contains("BoatGameController::Die Boat", Log);
        Assert.Null(GameObject.Find("Mine"));
        Assert.NotNull(GameObject.Find("WaterExplosion(Clone)"));
    }

    [Fact]
    public void TheFinishLineFinishesOnlyTheBoat()
    {
        Run("scene SailingSample", "touch FinishLine CannonBall");
        // A cannonball at the finish line does not finish, but the boat does.
        Assert.DoesNotContain("BoatGameController::Finish", Log);
        Run("touch FinishLine Boat");
        Assert.Contains("BoatGameController::Finish Boat", Log);
    }

    [Fact]
    public void TheMaterialFactoryKeepsOneMaterialPerShaderUntilDisposed()
    {
        MaterialFactory factory = new MaterialFactory();
        Material uber = factory.Get("Hidden/Post FX/Uber Shader");
        // Get caches by shader name, so a repeated name returns the same Material, named "PostFX -
        // " plus the last segment of the shader path.
        Assert.Same(uber, factory.Get("Hidden/Post FX/Uber Shader"));
        Assert.Equal("PostFX - Uber Shader", uber.name);
        Material fog = factory.Get("Hidden/Post FX/Fog");
        Assert.NotSame(uber, fog);
        // Dispose destroys the cached materials. After the frame wait they compare equal to null
        // under Unity's rules, and a later Get builds a new material.
        factory.Dispose();
        Run("wait 0.02");
        Assert.True(uber == null && fog == null);
        Assert.NotSame(uber, factory.Get("Hidden/Post FX/Uber Shader"));
    }
}
