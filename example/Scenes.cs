// The build list of the game. Each scene is a function that creates its objects with the values the
// inspector would give them, as the scene file does inside Unity.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // Layers: 6 Ground, 7 Wall, 8 Player, 9 Platform (the player's follow layer), 10 Bumper.
    const int Ground = 6, Wall = 7, Platform = 9, Bumper = 10;

    /// <summary>
    /// List order sets the build indices: SampleScene is 0, Level2 is 1 and GameOver is 2. Clearing
    /// first keeps a second Start from doubling the list.
    /// </summary>
    public static void Register()
    {
        Engine.Build.Clear();
        Engine.Build.Add(("SampleScene", SampleScene));
        Engine.Build.Add(("Level2", Level2));
        Engine.Build.Add(("GameOver", () => new GameObject("GameOver").AddComponent<GameOver>()));
    }

    // Ground from x -11 to 30 and from 38 to 90 at y 0, the player spawning at x 0.
    static void SampleScene()
    {
        // Make takes a centre and a full size, so this wall spans x -11 to -10 and y 0 to 5.
        Make("Wall", -10.5f, 2.5f, 1, 5, Wall);
        Make("Ground", 9.5f, -0.5f, 41, 1, Ground);
        Make("Ground2", 64, -0.5f, 52, 1, Ground);
        var player = Player();
        Controller();
        // The spikes are solid and have no body, so the player rests on them rather than passing
        // through. They span x 7.5 to 8.5 and y 0 to 0.5.
        Make("Spikes", 8, 0.25f, 1, 0.5f, Ground).AddComponent<MortalTouch>();

        // The platform spans x 32 to 36 with its top at y 0, level with the ground, and fills part
        // of the gap between 30 and 38.
        var falling = Make("FallingPlatform", 34, -0.25f, 4, 0.5f, Ground);
        // A Static body gets no gravity, so the scale of 1 only counts once the body turns
        // Dynamic.
        Body(falling, RigidbodyType2D.Static, 1);
        falling.AddComponent<FallingPlatform>();

        var jumper = Make("JumperEnemy", 20, 0.5f, 1, 1);
        Body(jumper, RigidbodyType2D.Dynamic, 2);
        var enemy = jumper.AddComponent<JumperEnemy>();
        enemy.impulse = 6;
        enemy.Player = player.transform;
        // The Circle child is made at x 24, four to the right of the jumper, and moves along with
        // it.
        enemy.circle = Make("Circle", 24, 0.5f, parent: jumper.transform);

        var platform = Make("MovePlatform", 45, 1.5f, 3, 0.5f, Platform);
        Body(platform, RigidbodyType2D.Kinematic, 0);
        var mover = platform.AddComponent<MovePlatform>();
        // The checkers sit on the platform's edges at 43.5 and 46.5, and the left one starts
        // inside the left bumper at x 43.0 to 43.6. The mask 1 << 10, or 1024, holds only the
        // bumper layer.
        mover.leftChecker = Make("LeftChecker", 43.5f, 1.5f, parent: platform.transform).transform;
        mover.rightChecker = Make("RightChecker", 46.5f, 1.5f, parent: platform.transform).transform;
        mover.ground = 1 << Bumper;
        mover.player = player.gameObject;
        Trigger("LeftBumper", 43.3f, 1.5f, 0.6f, 0.6f).layer = Bumper;
        Trigger("RightBumper", 77.2f, 1.5f, 0.6f, 0.6f).layer = Bumper;

        // Engine.Prefab takes the bullet out of the live objects, so only its Instantiate copies
        // get frames, physics and messages.
        var bullet = Engine.Prefab(Trigger("Bullet", 0, 0, 0.3f, 0.3f));
        Body(bullet, RigidbodyType2D.Kinematic, 0);
        bullet.AddComponent<EnemyGun>().damage = 10;
        var shooter = Make("EnemyShooter", 85, 3).AddComponent<EnemyShooter>();
        shooter.bullet = bullet;
        shooter.Velocity = -3;
        shooter.shotsPerSecond = 1;

        // The dead line is 200 wide around x, so at 40 it spans x -60 to 140.
        DeadLine(player, 40);
        Trigger("NextScene", 88, 1.5f, 1, 3).AddComponent<NextScene>();
    }

    // Ground from x -20 to 40, the player spawning at x 0.
    static void Level2()
    {
        Make("Ground", 10, -0.5f, 60, 1, Ground);
        var player = Player();
        Controller();
        DeadLine(player, 10);
        Trigger("BackScene", -5, 1.5f, 1, 3).AddComponent<BackScene>();
    }

    static GameObject Make(string name, float x, float y, float width = 0, float height = 0, int layer = 0, Transform parent = null)
    {
        var g = new GameObject(name) { layer = layer };
        // The parent is set while the object still sits at the origin, and the position is set
        // after it, so coordinates are world ones: GroundCheck at y -0.1 under a player at 0.5
        // gets local y -0.6.
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, 0);
        if (width > 0)
            g.AddComponent<Collider2D>().size = new Vector2(width, height);
        return g;
    }

    static GameObject Trigger(string name, float x, float y, float width, float height)
    {
        var g = Make(name, x, y, width, height);
        g.GetComponent<Collider2D>().isTrigger = true;
        return g;
    }

    static void Body(GameObject g, RigidbodyType2D type, float gravityScale)
    {
        var body = g.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        body.gravityScale = gravityScale;
    }

    static PlayerMovement Player()
    {
        var g = Make("Player", 0, 0.5f, 1, 1, 8);
        g.tag = "Player";
        Body(g, RigidbodyType2D.Dynamic, 3);
        g.AddComponent<Animator>();
        var p = g.AddComponent<PlayerMovement>();
        p.friction = 30;
        p.velocity = 40;
        p.jumpForce = 12;
        p.dashForce = 15;
        p.maxVelocity = 6;
        p.airControll = 0.5f;
        p.gravityDivisor = 3;
        p.maxJumpSpeed = 10;
        p.wallImpulse = 8;
        p.wallFallingVelocity = 2;
        p.coolDown = 1;
        p.canDoubleJump = p.canFly = p.canDash = p.canWallJump = true;
        // Each check point lies 0.1 outside the player's box, below its bottom or beside its sides
        // at x ±0.5.
        p.groundCheck = Make("GroundCheck", 0, -0.1f, parent: g.transform).transform;
        p.leftCheck = Make("LeftCheck", -0.6f, 0.5f, parent: g.transform).transform;
        p.rightCheck = Make("RightCheck", 0.6f, 0.5f, parent: g.transform).transform;
        // 1 << 6 | 1 << 9 is 64 + 512 = 576. The wall mask is 128 and the follow mask is 512.
        p.layerMask = 1 << Ground | 1 << Platform;
        p.wall = 1 << Wall;
        p.follow = 1 << Platform;
        p.Jump = g.AddComponent<AudioSource>();
        return p;
    }

    static void Controller()
    {
        var text = new GameObject("Text").AddComponent<Text>();
        var slider = new GameObject("Slider").AddComponent<Slider>();
        slider.value = slider.maxValue = 100;
        var controller = new GameObject("GameController").AddComponent<GameController>();
        controller.baseHP = 100;
        controller.PlayerChances = text;
    }

    // The dead line lies 10 below the ground; the player's camera is given to it.
    static void DeadLine(PlayerMovement player, float x)
    {
        var line = Trigger("DeadLine", x, -10, 200, 1).AddComponent<DeadLine>();
        line.vision = Make("Camera", 0, 0.5f, parent: player.transform);
    }
}
