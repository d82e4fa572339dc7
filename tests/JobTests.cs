/*
 * Each test plays the game through Host.Play as the console would, then reads the outcome from the
 * live objects and their components. The constructor restarts at build index 0 and runs one frame,
 * so every test begins in a freshly loaded first scene. Put moves an object by name in world
 * coordinates, and the other helpers read the player's body, its Animator parameters, the
 * GameController and the lives text. A frame is 0.02 s, so 50 frames are one second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job of the game, played through the host of example/ with its scenes.
public class JobTests
{
    public JobTests()
    {
        Host.Start();
        // This frame sends Start to the scene's scripts, and the bullet test relies on a
        // Bullet(Clone) already existing once it has run.
        Play("1");
    }

    static void Play(string line) => Assert.True(Host.Play(line));

    static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);

    static void Put(string name, float x, float y) => Find(name).transform.position = new Vector3(x, y, 0);

    static PlayerMovement Player => Find("Player").GetComponent<PlayerMovement>();
    static Rigidbody2D Body(string name) => Find(name).GetComponent<Rigidbody2D>();
    static object Parameter(string name) => Find("Player").GetComponent<Animator>().parameters[name];
    static GameController Controller => Find("GameController").GetComponent<GameController>();
    static string Lives => Find("Text").GetComponent<Text>().text;
    static int LivesLeft => int.Parse(Lives.Substring(2));

    [Fact]
    public void WalkAcceleratesToMaxVelocityFlipsAndStopsByFriction()
    {
        Play("20 Horizontal=1");
        // 20 frames are 0.4 s of holding right, by which time the speed must be near maxVelocity
        // 6.
        Assert.InRange(Body("Player").velocity.x, 5.2f, 6.8f);
        Assert.Equal(1f, Parameter("Speed"));
        Play("30");
        Assert.Equal(0, Body("Player").velocity.x);
        Assert.Equal(0f, Parameter("Speed"));
        Play("1 Horizontal=-1");
        Assert.Equal(-1, Find("Player").transform.localScale.x);
    }

    [Fact]
    public void InTheAirInputIsScaledByAirControllAndAboveMaxVelocityOnlyBrakes()
    {
        Put("Player", 0, 20);
        Play("1");
        Play("1 Horizontal=1");
        // From rest in the air one frame adds 0.4, which is velocity 40 times airControll 0.5
        // times the 0.02 frame.
        Assert.Equal(0.4f, Body("Player").velocity.x, 3);
        Player.setBodySpeed(10, 0);
        Play("1 Horizontal=1");
        Assert.Equal(10, Body("Player").velocity.x, 3);
        Play("1 Horizontal=-1");
        // Above maxVelocity 6, pushing the same way keeps 10, while pushing the other way takes
        // 0.8 off in one frame.
        Assert.Equal(9.2f, Body("Player").velocity.x, 3);
    }

    [Fact]
    public void JumpGivesJumpForceAndPlaysTheSound()
    {
        Play("1 Jump");
        Assert.Equal(12, Body("Player").velocity.y);
        Assert.Equal(1, Player.Jump.plays);
        Play("2");
        Assert.False((bool)Parameter("Grounded"));
        Assert.True((float)Parameter("VertSpeed") > 0);
    }

    [Fact]
    public void DoubleJumpIsCappedAndOnlyOncePerLanding()
    {
        Play("1 Jump");
        // Ten frames leave the player in the air, because gravity 9.81 × 3 takes the speed of 12
        // down to only about 6 in 0.2 s.
        Play("10");
        Play("1 Jump");
        Assert.Equal(10, Body("Player").velocity.y);
        Assert.Equal(2, Player.Jump.plays);
        Play("1 Jump");
        Assert.Equal(2, Player.Jump.plays);
        // 80 frames are well over the roughly 0.8 s (2 × 12 / 29.43) a jump needs to land, so both
        // jumps are available again.
        Play("80");
        Play("1 Jump");
        Play("10");
        Play("1 Jump");
        Assert.Equal(4, Player.Jump.plays);
    }

    [Fact]
    public void HoldingJumpWhileFallingGlides()
    {
        Put("Player", 0, 20);
        Play("40 Jump");
        Assert.True(Body("Player").velocity.y < 0);
        // While gliding, the scale is 3 divided by gravityDivisor 3, which is 1, and letting go of
        // Jump brings back 3.
        Assert.Equal(1, Body("Player").gravityScale);
        Play("1");
        Assert.Equal(3, Body("Player").gravityScale);
    }

    [Fact]
    public void DashNeedsADirectionAndWaitsForTheCoolDown()
    {
        Play("1 Fire2");
        Assert.Equal(0, Body("Player").velocity.x);
        Play("1 Fire2 Horizontal=1");
        Assert.Equal(15, Body("Player").velocity.x);
        // About 0.2 s after the first dash the cooldown of 1 s has not passed, so that dash must
        // not apply; 1.22 s after the first dash it does.
        Play("10");
        Play("1 Fire2 Horizontal=-1");
        Assert.True(Body("Player").velocity.x > -6);
        Play("50");
        Play("1 Fire2 Horizontal=-1");
        Assert.Equal(-15, Body("Player").velocity.x);
    }

    [Fact]
    public void WallInFrontCapsTheFallAndJumpAwayFromTheWallBehindLaunches()
    {
        // At x -9.5 the player's left side meets the wall's right side at -10, with its body at y
        // 3 to 4, inside the wall's 0 to 5.
        Put("Player", -9.5f, 3.5f);
        Play("20 Horizontal=-1");
        Assert.Equal(-2, Body("Player").velocity.y);
        Assert.True((bool)Parameter("Walling"));

        Put("Player", -9.5f, 3.5f);
        Play("1 Horizontal=1");
        Play("1 Jump Horizontal=1");
        Assert.Equal(8, Body("Player").velocity.y);
        Assert.True(Body("Player").velocity.x >= 8);
    }

    [Fact]
    public void DamageLowersHPNeverBelowZeroAndTheSliderShowsIt()
    {
        Controller.setDamage(30);
        Play("1");
        var slider = Find("Slider").GetComponent<Slider>();
        Assert.Equal(70, slider.value);
        Assert.Equal(100, slider.maxValue);
        Controller.setDamage(500);
        Play("1");
        Assert.Equal(0, Controller.actualHP);
        Assert.Equal(0, slider.value);
    }

    [Fact]
    public void AtZeroHPThePlayerDiesOnceLosesALifeAndTheLevelReloads()
    {
        int lives = LivesLeft;
        Controller.setDamage(100);
        Play("1");
        Assert.Equal("Dying", Find("Player").GetComponent<Animator>().state);
        Assert.True((bool)Parameter("Dead"));
        Assert.Equal("x " + (lives - 1), Lives);
        Controller.setDamage(10);
        // Further damage while dying must not cost another life. The body must still be Dynamic
        // 1.4 s after the death and Static by 1.6 s.
        Play("70");
        Assert.Equal(RigidbodyType2D.Dynamic, Body("Player").bodyType);
        Play("10");
        Assert.Equal(RigidbodyType2D.Static, Body("Player").bodyType);
        Assert.Equal("x " + (lives - 1), Lives);
        Play("80");
        // About 3.2 s after the death the level reloads, or GameOver loads if that was the last
        // life, and HP is back to 100.
        Assert.Equal(lives > 1 ? "SampleScene" : "GameOver", SceneManager.GetActiveScene().name);
        Assert.Equal(100, Controller.actualHP);
    }

    [Fact]
    public void LosingTheLastLifeLeadsToGameOverAndJumpStartsAgainWithThreeLives()
    {
        for (int lives = LivesLeft; lives > 0; lives--)
        {
            // At y -10 the player sits inside the dead line, and 160 frames (3.2 s) cover both the
            // death and the reload.
            Put("Player", 40, -10);
            Play("160");
        }
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
        Play("1 Jump");
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Assert.Equal("x 3", Lives);
    }

    [Fact]
    public void TravelKeepsOneGameControllerAndItsLivesAndBindsTheNewScene()
    {
        string lives = Lives;
        var controller = Controller;
        // At x 86 the player's right side is 1 short of the NextScene trigger's left side at 87.5.
        Put("Player", 86, 0.5f);
        Play("20 Horizontal=1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play("1");
        Assert.Same(controller, Engine.Objects.Select(g => g.GetComponent<GameController>()).Single(c => c != null));
        Assert.Equal(lives, Lives);
        Assert.Equal(100, Find("Slider").GetComponent<Slider>().maxValue);
        // In Level2 the player starts at 0 and the BackScene trigger spans x -5.5 to -4.5, so 1.2
        // s of walking left reaches it.
        Play("60 Horizontal=-1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheDeadLineKillsAndTheCameraStaysWhereThePlayerFell()
    {
        var camera = Find("Camera");
        // At x 31 the player spans 30.5 to 31.5, over the gap between the ground's end at 30 and
        // the falling platform at 32, so it drops to the dead line's top 9.5 below in about 0.8 s.
        Put("Player", 31, 0.5f);
        Play("50");
        Assert.False(Player.alive);
        Assert.Equal(0, Controller.actualHP);
        Assert.Null(camera.transform.parent);
        Vector3 fell = camera.transform.position;
        Play("20");
        Assert.Equal(fell, camera.transform.position);
        Assert.True(Find("Player").transform.position.y < fell.y);
    }

    [Fact]
    public void SpikesHurtOnTouchAndEveryTwoSecondsOnlyWhileAlive()
    {
        Put("Player", 8, 1);
        Play("2");
        // One touch costs 34 HP. Nothing more is lost by 1.94 s, and another 34 is gone by 2.14 s.
        Assert.Equal(66, Controller.actualHP);
        Play("95");
        Assert.Equal(66, Controller.actualHP);
        Play("10");
        Assert.Equal(32, Controller.actualHP);

        Put("Player", 0, 0.5f);
        Play("1");
        Player.alive = false;
        Put("Player", 8, 1);
        Play("2");
        Assert.Equal(32, Controller.actualHP);
    }

    [Fact]
    public void BulletsHitThePlayerAndStopOrVanishAfterTwentyFiveSeconds()
    {
        var first = Find("Bullet(Clone)");
        Assert.Equal(-3, first.GetComponent<Rigidbody2D>().velocity.x);
        Play("50");
        var second = Engine.Objects.Last(g => g.name == "Bullet(Clone)");
        Assert.NotSame(first, second);
        // The player's half width of 0.5 plus the bullet's half width of 0.15 is 0.65, so standing
        // 0.6 to its left overlaps it by 0.05 and sets off its trigger.
        Put("Player", second.transform.position.x - 0.6f, 3);
        Play("1");
        Assert.Equal(90, Controller.actualHP);
        Assert.Equal(0, second.GetComponent<Rigidbody2D>().velocity.x);
        Play("76");
        Assert.True(second == null);

        // The first bullet is still alive when the clock reads 24.96 s and gone by 25.16 s.
        Play("1120");
        Assert.False(first == null);
        Play("10");
        Assert.True(first == null);
    }

    // Drops the jumper onto the ground at x 20 with the player at playerX; returns its body after the landing.
    static Rigidbody2D Drop(float playerX)
    {
        Put("Player", playerX, 0.5f);
        Body("JumperEnemy").velocity = new Vector2(0, 0);
        Put("JumperEnemy", 20, 0.6f);
        Play("8");
        return Body("JumperEnemy");
    }

    [Fact]
    public void JumperHopsInPlaceBouncesTowardsANearPlayerAndCalmsBeyondTwiceTheRadius()
    {
        // The player stands 20, 3, 7, 9, 7 and 3 away from the jumper at x 20. The second 7 gives
        // no move because it comes after the 9, so the order of these drops matters.
        Assert.Equal(0, Drop(0).velocity.x);
        Assert.True(Drop(23).velocity.x > 0);
        Assert.True(Drop(27).velocity.x > 0);
        Assert.Equal(0, Drop(29).velocity.x);
        Assert.Equal(0, Drop(27).velocity.x);
        Assert.True(Drop(17).velocity.x < 0);
    }

    [Fact]
    public void FallingPlatformFallsLosesItsColliderAndComesBack()
    {
        var platform = Body("FallingPlatform");
        var collider = Find("FallingPlatform").GetComponent<Collider2D>();
        Put("Player", 34, 0.5f);
        Play("5");
        Put("Player", 0, 0.5f);
        Play("1");
        Play("50");
        // Timed from when the player first stood on it, the platform is Dynamic with its collider
        // at 1.12 s, has lost the collider at 1.62 s, is below -10 at 6.02 s and is Static at its
        // start again at 6.22 s.
        Assert.Equal(RigidbodyType2D.Dynamic, platform.bodyType);
        Assert.True(collider.enabled);
        Play("25");
        Assert.False(collider.enabled);
        Play("220");
        Assert.True(platform.transform.position.y < -10);
        Play("10");
        Assert.Equal(RigidbodyType2D.Static, platform.bodyType);
        Assert.Equal(new Vector3(34, -0.25f, 0), platform.transform.position);
        Assert.True(collider.enabled);
    }

    [Fact]
    public void MovingPlatformCarriesARiderAndShuttlesBetweenItsBumpers()
    {
        var platform = Find("MovePlatform").transform;
        Put("Player", platform.position.x, 2.25f);
        Play("5");
        float platformX = platform.position.x, playerX = Find("Player").transform.position.x;
        Play("20");
        Assert.InRange(Find("Player").transform.position.x - playerX, platform.position.x - platformX - 0.2f, platform.position.x - platformX);
        Assert.True(Player.maxVelocity > 7);
        Put("Player", 40, 0.5f);
        Play("2");
        Assert.Equal(6, Player.maxVelocity);
        Play("130");
        Assert.True(Body("MovePlatform").velocity.x < 0);

        // A crate resting on the platform leaves the player's values alone.
        var crate = new GameObject("Crate");
        crate.AddComponent<Collider2D>();
        crate.AddComponent<Rigidbody2D>();
        Put("Crate", platform.position.x, 2.25f);
        Play("10");
        Assert.Equal(6, Player.maxVelocity);
    }
}
