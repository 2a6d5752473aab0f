/*
 * Builds the three scenes of the game, clicks its buttons and prints what is on screen. Start puts
 * the builders into Engine.scenes and loads the first scene. Engine runs each builder while it is
 * building, so no object wakes until the builder returns. Click looks for a public method of the
 * given name on the active scripts, calls it and then runs one frame, so Start calls, destroys and
 * scene changes take effect before Screen reads the scene. Screen splits active objects into UI
 * (anything whose root is "Canvas") and world objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: it builds the game's three scenes with the objects and inspector values that
/// the scripts use (missing art is a blank object), clicks buttons and tells what is on screen.
/// UI objects stand under "Canvas"; the world is every other active object with a script, a
/// camera, an animation or a renderer.
/// </summary>
public static class Host
{
    public static void Start()
    {
        // The array index is the scene's build index, so Loading is 0, Menu is 1 and Level is 2;
        // reordering the array changes which scene a script's LoadLevel(n) builds.
        Engine.scenes = new Action[] { Loading, Menu, Level };
        Engine.Load(0);
    }

    /// <summary>
    /// A click on a UI button: calls the public method of that name on the active script that has
    /// it, with its string or int argument, then runs the frame.
    /// </summary>
    public static void Click(string name, string arg)
    {
        // Only enabled scripts on active objects are searched, in parent-before-child order, and
        // the first one that declares the name is the only one called.
        foreach (var script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            // With DeclaredOnly, inherited members such as Invoke or StartCoroutine can't be
            // reached by a click; a name declared twice in one class throws here, outside the try.
            var method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method != null)
            {
                var parameters = method.GetParameters();
                try
                {
                    // Only the first parameter is filled: "SelectLevel 2" on a method taking an
                    // int passes 2. A null or non-numeric arg for an int throws inside the try,
                    // and so does a method with two parameters; each error is printed.
                    method.Invoke(script, parameters.Length == 0 ? null : new[] { parameters[0].ParameterType == typeof(int) ? int.Parse(arg) : (object)arg });
                }
                catch (Exception e)
                {
                    // Unwraps the TargetInvocationException so the script's own message is
                    // printed.
                    Console.WriteLine(name + ": " + (e.InnerException ?? e).Message);
                }
                // The frame runs even when the call failed.
                Engine.Frame();
                return;
            }
        }
        // No frame runs when no script has the method.
        Console.WriteLine("No button calls " + name);
    }

    public static string Screen()
    {
        var ui = new List<string>();
        var world = new List<string>();
        // activeInHierarchy skips children of hidden panels even when they are active themselves.
        // The Canvas object is left out, but its children are kept.
        foreach (var g in Engine.All().Where(g => g.activeInHierarchy && g.name != "Canvas"))
        {
            var root = g.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            var text = g.GetComponent<Text>();
            var image = g.GetComponent<Image>();
            var button = g.GetComponent<Button>();
            var camera = g.GetComponent<Camera>();
            var bird = g.GetComponent<Animation>();
            var music = g.GetComponent<AudioSource>();
            if (root.name == "Canvas")
            {
                // The fill is printed as a rounded percentage, with halves going to even: a
                // fillAmount of 0.456 prints "Fill 46%".
                ui.Add(g.name + (text != null ? " \"" + text.text + "\"" : "") + (image != null ? " " + Math.Round(image.fillAmount * 100) + "%" : "")
                    + (button != null && !button.interactable ? " (not interactable)" : ""));
            }
            else if (g.GetComponent<MonoBehaviour>() != null || camera != null || bird != null || g.GetComponent<Renderer>() != null)
            {
                // Only birds (objects with an Animation) and the intro camera (the object with
                // camra) print a position; waypoints, water and ground print only their names.
                world.Add(g.name + (camera != null ? " fov " + camera.fieldOfView : "") + (bird != null || g.GetComponent<camra>() != null ? " at " + g.transform.position : "")
                    + (bird != null && bird.IsPlaying("groundedDeath") ? " groundedDeath" : "") + (music != null ? " music " + (music.mute ? "off" : "on") : ""));
            }
        }
        // The world line is left out when no world object is active.
        return "screen: " + string.Join(", ", ui) + (world.Count > 0 ? "\nworld: " + string.Join(", ", world) : "");
    }

    /// <summary>
    /// SetActive comes last. During a scene build it wakes nothing, so an object made inactive
    /// stays unwoken until a script later activates it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    static GameObject[] Make(GameObject parent, bool active, params string[] names)
    {
        return names.Select(n => Make(n, parent, active)).ToArray();
    }

    static GameObject[] Cars()
    {
        // The three cars are root objects with renderers, so they show in the world list;
        // MenuManager and GameManager index them 0 to 2.
        var cars = Make(null, true, "Car0", "Car1", "Car2");
        foreach (var car in cars)
        {
            car.AddComponent<Renderer>();
        }
        return cars;
    }

    /// <summary>
    /// The size is the full width on each axis, centred on the object.
    /// </summary>
    static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Scene 0: the loading screen, and AdsManager with plain test ids.
    /// </summary>
    static void Loading()
    {
        var ads = Make("AdsManager").AddComponent<AdsManager>();
        ads.bannerId = "banner-test";
        ads.interstitialId = "interstitial-test";
        ads.unityGameId = "unity-test";
        ads.nativeSmall = "native-small-test";
        ads.nativeMedium = "native-medium-test";
        ads.nativeLarge = "native-large-test";
        var canvas = Make("Canvas");
        // The bar starts hidden, so Frame and Fill, though active themselves, aren't listed until
        // LoadingBar is activated.
        var bar = Make("LoadingBar", canvas, false);
        Make("Frame", bar);
        Make("Fill", bar).AddComponent<Image>().fillAmount = 0;
        var loading = Make("Loading").AddComponent<loadingbar>();
        loading.loadindpanel = Make("LoadingPanel", canvas);
        loading.loadingbarsam = bar;
    }

    /// <summary>
    /// Scene 1: the menu, its six panels, the car shop and one button a level.
    /// </summary>
    static void Menu()
    {
        var canvas = Make("Canvas");
        var manager = Make("MenuManager");
        manager.AddComponent<AudioSource>();
        var menu = manager.AddComponent<MenuManager>();
        // The scripts use these indexes: 1 is the car shop, 2 the level list, 5 the sound panel.
        // Every panel starts hidden.
        menu.MainmenuPanels = Make(canvas, false, "MainPanel", "CarPanel", "LevelPanel", "QuitPanel", "LoadingPanel", "SoundPanel");
        var shop = menu.MainmenuPanels[1];
        menu.carselect = Cars();
        menu.priceimage = Make(shop, true, "Price1000", "Price2000");
        menu.buyusebtn0 = Make(shop, true, "UseCar0");
        menu.buyusebtn1 = Make(shop, true, "UseCar1", "BuyCar1");
        menu.buyuse2 = Make(shop, true, "UseCar2", "BuyCar2");
        menu.levelunlock = menu.MainmenuPanels[2];
        foreach (var level in Make(menu.levelunlock, true, "Level1", "Level2", "Level3"))
        {
            // The level buttons start locked and show "(not interactable)".
            level.AddComponent<Button>().interactable = false;
        }
        menu.soundonoff = Make(menu.MainmenuPanels[5], true, "SoundOffIcon", "SoundOnIcon");
        menu.musiconoff = Make(menu.MainmenuPanels[5], true, "MusicOffIcon", "MusicOnIcon");
        // The off icons are hidden and the on icons shown, so the scene starts with sound and
        // music on.
        menu.soundonoff[0].SetActive(false);
        menu.musiconoff[0].SetActive(false);
        menu.winscore = Make("Points", canvas).AddComponent<Text>();
    }

    /// <summary>
    /// Scene 2: the level. Birds fly along the player's line of sight, over the water in levels 1
    /// and 3 and over the ground in level 2.
    /// </summary>
    static void Level()
    {
        var canvas = Make("Canvas");
        var manager = Make("GameManager");
        manager.AddComponent<AudioSource>();
        var game = manager.AddComponent<GameManager>();
        game.GameManagerpanels = Make(canvas, false, "WinPanel", "FailPanel", "PausePanel");
        game.popup = Make(canvas, false, "TimeUpPopup", "OutOfBulletsPopup", "LevelClearPopup");
        var hud = Make("Hud", canvas);
        game.timertext = Make("Timer", hud).AddComponent<Text>();
        game.birdcounter = Make("Birds", hud).AddComponent<Text>();
        game.bulletcounter = Make("Bullets", hud).AddComponent<Text>();
        game.playercars = Cars();
        // One entry per level: level 1 has 60 s and 3 bullets, level 2 has 20 s and 3, level 3 has
        // 30 s and 2.
        game.LevelTime = new float[] { 60, 20, 30 };
        game.bulletclips = new[] { 3, 3, 2 };
        game.actioncammm = Make("ActionCamera", null, false);
        game.actioncammm.AddComponent<Camera>();
        // LookAt from (0, 10.75, 0) to (1, 10.75, 0) gives the facing (1, 0, 0), so a shot runs
        // along x at height 10.75. That passes through a bird's box, which spans y 9 to 11 and z
        // -0.5 to 0.5. It skips the trigger waypoints and water, and it passes above the ground.
        game.player1 = Make("Player", null, true, 0, 10.75f);
        game.player1.transform.LookAt(new Vector3(1, 10.75f, 0));
        game.player1.AddComponent<Camera>();
        game.player1.AddComponent<Gun>();
        game.player1.AddComponent<GunHanddle>();
        game.levels = Make("Levels");
        // Levels are named by order: Level1 starts at x 0 with 2 birds, Level2 at x 120 with 2
        // birds, Level3 at x 0 with 3 birds.
        Flock(game.levels, 0, 2);
        Flock(game.levels, 120, 2);
        Flock(game.levels, 0, 3);

        var intro = Make("IntroCamera", null, true, 0, 20, -40);
        intro.AddComponent<Camera>();
        var camera = intro.AddComponent<camra>();
        // Five camera points at z -30: (0,20), (30,15), (60,15), (90,15) and (60,25).
        camera.direction = new[] { (0, 20), (30, 15), (60, 15), (90, 15), (60, 25) }.Select((p, i) => Make("CameraPoint" + i, null, true, p.Item1, p.Item2, -30)).ToArray();
        camera.target = Make("CameraTarget", null, true, 60, 10);
        camera.levels = game.levels;
        // Crosshair, ShootButton and ZoomButton start hidden and OkButton starts shown.
        camera.obj1 = Make("Crosshair", canvas, false);
        camera.obj2 = intro;
        camera.obj3 = Make("OkButton", canvas);
        camera.obj4 = Make("ShootButton", canvas, false);
        camera.obj5 = Make("ZoomButton", canvas, false);

        var water = Make("Water", null, true, 60);
        // The water is a trigger spanning x -5 to 125 and z -10 to 10, below the waypoints of
        // levels 1 and 3, so a falling bird passes into it instead of resting on it.
        Box(water, 130, 1, 20, true);
        // The splash template sits under the hidden Prefabs object, so it isn't listed or woken.
        // An Instantiate copy becomes an active root.
        water.AddComponent<duckdetect>().watersplash = Make("WaterSplash", Make("Prefabs", null, false));
        water.GetComponent<duckdetect>().watersplash.AddComponent<Renderer>();
        water.AddComponent<Renderer>().sharedMaterial = new Material();
        water.AddComponent<WaterScroller>();
        var ground = Make("Ground", null, true, 195);
        // The ground is solid and spans x 125 to 265, under level 2's waypoints at x 150 to 210. A
        // falling bird that meets it gets an OnCollisionEnter and then rests there.
        Box(ground, 140, 1, 20, false);
        ground.AddComponent<ducktectterr>();
    }

    /// <summary>
    /// One level: its birds and the four "cube" waypoints they fly around, starting at x.
    /// </summary>
    static void Flock(GameObject levels, float x, int birds)
    {
        // A level starts hidden, so its birds don't move or show until a script activates it.
        var level = Make("Level" + (levels.transform.childCount + 1), levels, false);
        // For x = 120 the waypoints sit at x 150, 170, 190 and 210, at heights 10, 11.5, 11.5 and
        // 10.
        var cubes = new[] { (30, 10), (50, 11.5f), (70, 11.5f), (90, 10) }.Select((p, i) => Make("Waypoint" + i, level, true, x + p.Item1, p.Item2)).ToArray();
        foreach (var cube in cubes)
        {
            cube.tag = "cube";
            Box(cube, 4, 0.5f, 1, true);
        }
        for (int i = 0; i < birds; i++)
        {
            // Birds start 8 apart going back from x + 20: for x = 0 with three birds they start at
            // 20, 12 and 4.
            var bird = Make("Duck" + (i + 1), level, true, x + 20 - 8 * i, 10);
            bird.tag = "Duck";
            Box(bird, 1, 2, 1, false);
            // Gravity stays off until Shoot turns it on for a bird that is hit.
            bird.AddComponent<Rigidbody>().useGravity = false;
            bird.AddComponent<Animation>();
            // All birds of a level share one waypoint array.
            bird.AddComponent<movment>().Waypointcube = cubes;
        }
    }
}
