// The start: plays Unity's part for the game in src/. It builds the scenes of the build list in
// code, reads one command a line from standard input and runs the frames at a fixed step:
//   wait SECONDS | press KEY | release KEY | click OBJECT METHOD | look
// The scene list, layer names, clips and values below are this host's, in place of Unity's assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Seconds per frame: "wait 1" runs round(1 / 0.02) = 50 frames.
    /// </summary>
    const float Step = 0.02f;

    public static void Main()
    {
        Start();
        // Runs until end of input, when ReadLine gives null; each line is one command.
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    public static void Start()
    {
        LayerMask.names[8] = "player";
        LayerMask.names[9] = "enemy";
        LayerMask.names[10] = "nothing";
        // Layer 10, named "nothing", is set to collide with no layer 0 to 31, itself included.
        for (int i = 0; i < 32; i++) Physics2D.IgnoreLayerCollision(10, i);
        // Build indices follow this order: 0 splash, 1 menu, 2 fight; "a" is the name
        // MenuControl.clickVideo loads. Engine.Start then builds scene 0 before any command is
        // read.
        Engine.scenes = new List<(string, Action)> { ("spl", Splash), ("menu", Menu), ("a", Fight) };
        Engine.Start();
    }

    public static void Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line splits into no words, so FirstOrDefault gives null and the help line is
        // printed.
        switch (words.FirstOrDefault())
        {
            case "wait":
                // The frame count is seconds / Step, rounded, so "wait 0.5" runs 25 frames and a
                // wait under 0.01 seconds runs none. The invariant culture makes "0.5" parse the
                // same under any locale.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); i > 0; i--) Engine.Frame(Step);
                break;
            // Key names must match a KeyCode member exactly, since Enum.Parse here is
            // case-sensitive.
            case "press": Input.Press(Enum.Parse<KeyCode>(words[1])); break;
            case "release": Input.Release(Enum.Parse<KeyCode>(words[1])); break;
            case "click":
                // As an NGUI button: only a shown one takes the click.
                var button = Find(words[1]);
                if (button != null && button.activeInHierarchy) button.SendMessage(words[2]);
                else Console.WriteLine("no button " + words[1]);
                break;
            case "look": Look(); break;
            default: Console.WriteLine("commands: wait SECONDS, press KEY, release KEY, click OBJECT METHOD, look"); break;
        }
    }

    /// <summary>
    /// Takes the first match among loaded objects, inactive ones included and prefabs excluded, so
    /// with duplicate names the earliest made wins.
    /// </summary>
    public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(o => o.name == name);

    static void Look()
    {
        Console.WriteLine("scene " + Application.loadedLevel + " " + Engine.scenes[Application.loadedLevel].name);
        foreach (var o in Engine.Scene.Where(o => o.activeInHierarchy))
        {
            var bar = o.GetComponent<ChangeBar>();
            // Prints name, world position and the playing clip name, which is empty without an
            // Animator; a ChangeBar adds its x scale as "fill", e.g. " fill 0.67".
            Console.WriteLine(o.name + " " + o.transform.position + " " + o.GetComponent<Animator>()?.clip + (bar == null ? "" : " fill " + bar.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture)));
        }
    }

    static void Splash()
    {
        Make("spl").AddComponent<splControl>();
        Make("music").AddComponent<AudioControl>();
    }

    static void Menu()
    {
        var video = Make("video");
        video.AddComponent<MenuControl>();
        // Starting hidden keeps the video object's MenuControl from waking until it is shown.
        video.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            // Makes three buttons nv0 to nv2, each with its own index and sprite names, all
            // pointing at the same hidden video object.
            var button = Make("nv" + i).AddComponent<slnvBtControl>();
            button._spr = button.gameObject.AddComponent<UISprite>();
            button.nam1 = "nv" + i + "_lock";
            button.nam2 = "nv" + i;
            button.indexnv = i;
            button.videoBt = video;
        }
    }

    static void Fight()
    {
        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        // The player stands at (-3, -2) on the player layer.
        var player = Make("Player", null, -3, -2).AddComponent<PlayerControl>();
        player.gameObject.layer = LayerMask.NameToLayer("player");
        player.speed = 3;
        player.hp = 3;
        // The first clip is the entry state; each (time, name) pair calls that method on the
        // player's scripts when the clip passes that time.
        player._ani = Animate(player.gameObject, Clip("player_idle", 1, true), Clip("player_move", 0.6f, true, (0.3f, "openSoundStep")),
            Strike(1), Strike(2), Strike(3), Clip("player_hit", 0.4f, false, (0.4f, "OutHit")), Clip("player_die", 1, false, (1, "godie")));
        // Box lifts the collider by half its height, so it spans from the player's origin up to
        // 1.2.
        Box(player.gameObject, 0.6f, 1.2f);
        // The three markers are children at local offsets: center (0, 0), _ori (0.2, 0.6), _tar
        // (1.2, 0.6).
        player.center = Make("center", player.transform).transform;
        player._ori = Make("_ori", player.transform, 0.2f, 0.6f).transform;
        player._tar = Make("_tar", player.transform, 1.2f, 0.6f).transform;
        player.hpBar = Make("hpBar").AddComponent<ChangeBar>();
        player.ove = Make("ove");
        player.win = Make("win");
        player.hs = Make("hs");
        // The three overlay objects start hidden and are woken only when shown.
        player.ove.SetActive(false);
        player.win.SetActive(false);
        player.hs.SetActive(false);

        // The second argument names the method fired 0.3 seconds into each enemy's attack clip.
        var melee = Enemy<Enemy1Control>("Enemy1", "CheckDameAttack");
        melee._ori = Make("_ori", melee.transform, 0.2f, 0.5f).transform;
        melee.Effhit = Effect("Effhit", 0.3f);
        var thrower = Enemy<Enemy2Control>("Enemy2", "checkAttack");
        thrower.chaiori = Make("chaiori", thrower.transform, 0.3f, 0.6f).transform;
        // The bottle prefab moves kinematically, and its lua effect lasts 1.5 seconds.
        var bottle = Prefab("chai").AddComponent<chaiControl>();
        bottle._rig = bottle.gameObject.AddComponent<Rigidbody2D>();
        bottle._rig.bodyType = RigidbodyType2D.Kinematic;
        bottle.delaytime = 1;
        bottle.lua = Effect("lua", 1.5f);
        foreach (var hurts in new[] { bottle.gameObject, bottle.lua })
        {
            hurts.tag = "enemy";
            // Both the bottle and its effect are tagged enemy and carry 0.4 by 0.4 trigger boxes.
            Box(hurts, 0.4f, 0.4f).isTrigger = true;
        }
        thrower._chai = bottle.gameObject;

        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.Enemy = new[] { melee.gameObject, thrower.gameObject };
        // The manager holds both enemy prefabs and the "dich" prefab.
        manager._dich = Prefab("dich");

        var sprites = new[] { new Sprite { name = "bg0" }, new Sprite { name = "bg1" } };
        var tile = Tile(sprites);
        tile.bg = Tile(sprites).gameObject;
        // The second tile is turned into a prefab, so it stays out of the scene.
        Engine.Prefab(tile.bg);
        // The prefab's bg points at itself. Instantiate maps references into the original onto the
        // copy, so each clone's bg is the clone itself.
        tile.bg.GetComponent<bgControl>().bg = tile.bg;
    }

    /// <summary>
    /// Each enemy is a prefab tagged and layered "enemy", with speed 1.5 and hp 3. Attack fires its
    /// strike at 0.3 and OutAttack at 0.6, hit fires OutHit at 0.4, and die fires destroygo at 0.8.
    /// </summary>
    static T Enemy<T>(string name, string strike) where T : EnemyControl, new()
    {
        var enemy = Prefab(name).AddComponent<T>();
        enemy.gameObject.tag = "enemy";
        enemy.gameObject.layer = LayerMask.NameToLayer("enemy");
        enemy.speed = 1.5f;
        enemy.hp = 3;
        enemy._ani = Animate(enemy.gameObject, Clip("idle", 1, true), Clip("run", 0.6f, true),
            Clip("attack", 0.6f, false, (0.3f, strike), (0.6f, "OutAttack")), Clip("hit", 0.4f, false, (0.4f, "OutHit")), Clip("die", 0.8f, false, (0.8f, "destroygo")));
        Box(enemy.gameObject, 0.6f, 1.2f);
        return enemy;
    }

    /// <summary>
    /// An effect is a prefab that plays one non-looping clip and calls destroygo at the clip's end.
    /// </summary>
    static GameObject Effect(string name, float length)
    {
        var effect = Prefab(name);
        effect.AddComponent<destroyAnimation>();
        Animate(effect, Clip(name, length, false, (length, "destroygo")));
        return effect;
    }

    static bgControl Tile(Sprite[] sprites)
    {
        var tile = Make("bg").AddComponent<bgControl>();
        tile._render = tile.gameObject.AddComponent<SpriteRenderer>();
        tile._img = sprites;
        return tile;
    }

    /// <summary>
    /// Each attack lasts 0.4 seconds, with CheckAttack at 0.2 and CallAttack at the end.
    /// </summary>
    static AnimationClip Strike(int n) => Clip("player_attack" + n, 0.4f, false, (0.2f, "CheckAttack"), (0.4f, "CallAttack"));

    static AnimationClip Clip(string name, float length, bool loop, params (float, string)[] events) =>
        new AnimationClip { name = name, length = length, loop = loop, events = events.ToList() };

    static Animator Animate(GameObject owner, params AnimationClip[] clips)
    {
        var animator = owner.AddComponent<Animator>();
        animator.clips.AddRange(clips);
        return animator;
    }

    static BoxCollider2D Box(GameObject owner, float width, float height)
    {
        var box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // With the offset at half the height, a 1.2-high box spans y 0 to 1.2 above the object's
        // origin.
        box.offset = new Vector2(0, height / 2);
        return box;
    }

    /// <summary>
    /// The object is made, then marked as a prefab. It is left out of the scene and never woken,
    /// and serves only as an Instantiate original.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var prefab = Make(name);
        Engine.Prefab(prefab);
        return prefab;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var made = new GameObject(name);
        // Parenting comes first, because SetParent keeps the world position; the local position
        // set after it then counts from the parent.
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }
}
