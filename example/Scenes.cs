// The game's two scenes and its car asset, built in code as the engine's scene and prefab files
// would hold them (their art is left out). Scene 0 is the menu, scene 1 the race.
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    /// <summary>
    /// Track puts this many waypoints evenly round a circle of radius Radius.
    /// </summary>
    const int Waypoints = 16;
    const float Radius = 40;

    /// <summary>
    /// at is a world position, set after parenting; with the default it is the origin. An object
    /// made with active false starts hidden, and so does everything under it.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, Vector3 at = default(Vector3), bool active = true)
    {
        GameObject o = new GameObject(name);
        // The Object bool conversion treats a null parent as false, so such an object stays at the
        // root.
        if (parent)
        {
            o.transform.SetParent(parent.transform);
        }
        o.transform.position = at;
        o.SetActive(active);
        return o;
    }

    static Text Label(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Every listener given is attached, so one button can run several, as Close and Ok do.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params Action[] listeners)
    {
        GameObject o = Obj(name, parent);
        o.AddComponent<Button>().onClick.AddRange(listeners);
        return o;
    }

    /// <summary>
    /// A root object with a sphere collider flagged as a trigger; the tag lets scripts tell the
    /// trigger kinds apart, while the Untagged ones below are told apart by the component added to
    /// them.
    /// </summary>
    static GameObject Trigger(string name, string tag, Vector3 at, float radius)
    {
        GameObject o = Obj(name, null, at);
        o.tag = tag;
        Collider c = o.AddComponent<Collider>();
        c.isTrigger = true;
        c.radius = radius;
        return o;
    }

    // Waypoint k of the loop: the start line at the origin, the track heading +z and turning right.
    public static Vector3 Track(int k)
    {
        // The circle's centre is (Radius, 0, 0). With 16 waypoints, k = 0 gives the origin, k = 4
        // gives a = π/2 and (40, 0, 40), k = 8 gives (80, 0, 0) and k = 12 gives (40, 0, -40); z
        // grows first and x follows, so the loop bends right. k = 16 comes back to the origin.
        double a = 2 * Math.PI * k / Waypoints;
        return new Vector3(Radius - Radius * (float)Math.Cos(a), 0, Radius * (float)Math.Sin(a));
    }

    public static void Menu()
    {
        MainMenuManager m = Obj("MainMenuManager").AddComponent<MainMenuManager>();
        GameObject stand = Obj("CarStand");
        // Three display cars under CarStand, one for each player car built in Assets, each with
        // its own material named Paint 1 to Paint 3.
        m.MenuCars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            m.MenuCars[i] = Obj("MenuCar " + (i + 1), stand);
            Obj("Body", m.MenuCars[i]).AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Paint " + (i + 1) };
        }
        // Prices by car index: car 1 costs 0, car 2 3000 and car 3 8000.
        m.carPrice = new[] { 0, 3000, 8000 };
        Obj("MenuCamera", null, new Vector3(0, 1, -3)).AddComponent<CamRotate>().target = stand.transform;

        GameObject canvas = Obj("Canvas");
        m.MoneyText = Label("MoneyText", canvas);
        m.MainMenu = Obj("MainMenu", canvas);
        // The numbers passed to MainMenuButton, and to CarsMenu, SettingMenuButton and the race
        // scene's handlers below, select the action inside those methods.
        Button("Levels", m.MainMenu, () => m.MainMenuButton(1));
        Button("Garage", m.MainMenu, () => m.MainMenuButton(2));
        Button("Cars", m.MainMenu, () => m.MainMenuButton(3));
        Button("Settings", m.MainMenu, () => m.MainMenuButton(4));

        m.LevelMenu = Obj("LevelMenu", canvas);
        m.LevelLock = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            // A fresh copy for each pass; the lambda would otherwise capture the loop variable
            // itself and see 12 for every button once the loop ends.
            int level = i;
            // LevelLock[i] is a child named Lock i under the button for level i, so its index
            // matches the level passed to LevelButton.
            m.LevelLock[i] = Obj("Lock " + i, Button("Level " + i, m.LevelMenu, () => m.LevelButton(level)));
        }
        Button("Back", m.LevelMenu, m.LevelBackButton);

        m.CarMenu = Obj("CarMenu", canvas);
        Button("Next", m.CarMenu, () => m.CarsMenu(1));
        Button("Previous", m.CarMenu, () => m.CarsMenu(2));
        Button("Done", m.CarMenu, () => m.CarsMenu(3));
        m.PurchaseButton = Button("Buy", m.CarMenu, () => m.CarsMenu(4));
        // The Buy button starts hidden inside CarMenu.
        m.PurchaseButton.SetActive(false);
        Button("Race", m.CarMenu, () => m.CarsMenu(5));
        m.CarPrice = Label("CarPrice", m.CarMenu);
        m.CarLockImage = Obj("CarLockImage", m.CarMenu);

        // Of the canvas panels built here, only GarageMenu is created hidden.
        m.GarageMenu = Obj("GarageMenu", canvas, default(Vector3), false);
        string[] swatches = { "Red", "Blue" };
        Color[] colors = { new Color(1, 0, 0, 1), new Color(0, 0, 1, 1) };
        for (int i = 0; i < 2; i++)
        {
            // The button gets its Image after it is made, and the listener is added last because
            // it needs that Image; swatch is declared inside the loop, so each lambda keeps its
            // own.
            Image swatch = Button(swatches[i], m.GarageMenu).AddComponent<Image>();
            swatch.color = colors[i];
            swatch.GetComponent<Button>().onClick.Add(() => m.SetColor(swatch));
        }
        // Two listeners in one button: OkBtn with GarageMenu, then MainMenu shown again.
        Button("Close", m.GarageMenu, () => m.OkBtn(m.GarageMenu), () => m.MainMenu.SetActive(true));

        m.SettingMenu = Obj("SettingMenu", canvas);
        m.Music = Obj("Music", m.SettingMenu).AddComponent<Toggle>();
        // The toggle's new value is ignored; only a fixed number reaches SettingMenuButton, 2 for
        // Music and 3 for SFX.
        m.Music.onValueChanged.Add(on => m.SettingMenuButton(2));
        m.SFX = Obj("SFX", m.SettingMenu).AddComponent<Toggle>();
        m.SFX.onValueChanged.Add(on => m.SettingMenuButton(3));
        Button("Save", m.SettingMenu, () => m.SettingMenuButton(1));
        // Both audio sources sit at the root, outside the canvas.
        m.MusicAS = Obj("MusicAS").AddComponent<AudioSource>();
        m.SFXAS = Obj("SFXAS").AddComponent<AudioSource>();

        m.LoadingMenu = Obj("LoadingMenu", canvas);
        m.ErrorDialog = Obj("ErrorDialog", canvas);
        m.ErrorMessage = Label("ErrorMessage", m.ErrorDialog);
        // Ok calls m.Ok first and then OkBtn with the dialog.
        Button("Ok", m.ErrorDialog, m.Ok, () => m.OkBtn(m.ErrorDialog));
    }

    public static void Race()
    {
        GameObject canvas = Obj("Canvas");
        GameManager g = Obj("GameManager").AddComponent<GameManager>();
        g.MaxAICar = 3;
        g.PauseMenu = Obj("PauseMenu", canvas);
        g.LoadingScreen = Obj("LoadingScreen", canvas);
        g.GameOverMenu = Obj("GameOverMenu", canvas);
        // Pause sits on the canvas itself, while Resume, Restart and Home sit inside PauseMenu.
        g.pauseButton = Button("Pause", canvas, () => g.PauseMenuControlling(1));
        Button("Resume", g.PauseMenu, () => g.PauseMenuControlling(2));
        Button("Restart", g.PauseMenu, () => g.PauseMenuControlling(3));
        Button("Home", g.PauseMenu, () => g.PauseMenuControlling(4));
        Button("Retry", g.GameOverMenu, () => g.GameOverButton(1));
        Button("Menu", g.GameOverMenu, () => g.GameOverButton(2));
        Button("Next Level", g.GameOverMenu, g.NewLevel);
        g.controlButton = Obj("Controls", canvas);
        Image wrongWay = Obj("WrongWay", canvas).AddComponent<Image>();
        // Only the Image is switched off; the WrongWay object itself stays active.
        wrongWay.enabled = false;
        g.WrongWayIndicator = wrongWay.gameObject;
        g.countDownImage = new Image[3];
        g.countDownSymbol = new Sprite[3];
        for (int i = 0; i < 3; i++)
        {
            g.countDownImage[i] = Obj("CountDown " + i, canvas).AddComponent<Image>();
            // Sprites are named 3, 2 and 1 for indices 0, 1 and 2, by 3 - i.
            g.countDownSymbol[i] = new Sprite { name = (3 - i).ToString() };
        }
        g.RankHeader = Obj("RankHeader", canvas);
        g.RankText = Label("RankText", g.RankHeader);
        g.NameText = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // Four labels, Name 1 to Name 4, under GameOverMenu.
            g.NameText[i] = Label("Name " + (i + 1), g.GameOverMenu);
        }
        g.SpeedDisplay = Label("SpeedDisplay", canvas);
        g.BG = Obj("BG").AddComponent<AudioSource>();
        g.SFX = Obj("SFX").AddComponent<AudioSource>();
        GameObject[] pedals = new GameObject[4];
        string[] pedalNames = { "GasB", "BreakB", "LeftB", "RightB" };
        for (int i = 0; i < 4; i++)
        {
            pedals[i] = Obj(pedalNames[i], canvas);
            Obj("Icon", pedals[i]);
            // Each pedal, in the order gas, brake, left, right, gets an Icon child and a Hint
            // child that starts hidden.
            Obj("Hint", pedals[i], default(Vector3), false);
        }
        g.GasB = pedals[0];
        g.BreakB = pedals[1];
        g.LeftB = pedals[2];
        g.RightB = pedals[3];
        // SD and SI start hidden; SD is also handed to the Boost trigger below.
        g.SD = Obj("SD", canvas, default(Vector3), false);
        g.SI = Obj("SI", canvas, default(Vector3), false);
        Obj("RankManager").AddComponent<RankManager>();

        LevelManager lm = Obj("LevelManager").AddComponent<LevelManager>();
        // Six sky materials and four light colours make up the LevelManager's choices.
        lm.Sky = new Material[6];
        for (int i = 0; i < 6; i++)
        {
            lm.Sky[i] = new Material { name = "Sky " + i };
        }
        lm.Directional_Light = Obj("Directional_Light");
        lm.Directional_Light.AddComponent<Light>();
        lm.C = new[] { new Color(1, 0.96f, 0.84f, 1), new Color(1, 0.8f, 0.6f, 1), new Color(0.9f, 0.9f, 1, 1), new Color(0.6f, 0.6f, 0.8f, 1) };

        // The track, shared by the twelve levels; LevelPath runs from waypoint 1 round to waypoint 0.
        GameObject wrongWayPath = Obj("WrongWayPath");
        GameObject levelPath = Obj("LevelPath");
        // WrongWayPath holds Waypoint 0 to 15 at Track(0) to Track(15). LevelPath holds the same
        // points shifted by one: child 0 is Waypoint 1 at Track(1), and the last child, built with
        // k = 15, is named Waypoint 0 and placed at Track(16), back at the origin.
        for (int k = 0; k < Waypoints; k++)
        {
            Obj("Waypoint " + k, wrongWayPath, Track(k));
            Obj("Waypoint " + (k + 1) % Waypoints, levelPath, Track(k + 1));
        }
        GameObject grid = Obj("StartPoints");
        // Two slots at z = 5, x = ±3, and two at z = 1, with Player Start in the middle of the
        // back row; all four lie ahead of the origin along +z.
        GameObject[] starts = { Obj("Start 1", grid, new Vector3(-3, 0, 5)), Obj("Start 2", grid, new Vector3(3, 0, 5)),
            Obj("Start 3", grid, new Vector3(-3, 0, 1)), Obj("Player Start", grid, new Vector3(0, 0, 1)) };
        lm.LevelDetail = new LevelProperty[12];
        for (int i = 0; i < 12; i++)
        {
            // All twelve levels share one starts array and the same two path objects; only the
            // Level object, created hidden, differs per level.
            lm.LevelDetail[i] = new LevelProperty { Level = Obj("Level" + i, null, default(Vector3), false), CarInstaPoint = starts, LevelPath = levelPath, WrongWayPath = wrongWayPath };
        }
        // Halfway between Track(15), about (3.05, 0, -15.31), and the origin, which gives about
        // (1.52, 0, -7.65). That is about 7.8 from the origin, so a radius of 5 leaves the start
        // line and the grid outside the finish.
        Trigger("Finish", "Finish", (Track(Waypoints - 1) + Track(0)) / 2, 5);
        Trigger("SpeedHint", "Untagged", new Vector3(0, 0, 8), 1.5f).AddComponent<Boost>().SD = g.SD;
        Trigger("PowerUp", "PowerUp", new Vector3(0, 0, 14), 1.5f);
        Trigger("PowerDecrease", "PowerDecrease", new Vector3(0, 0, 22), 1.5f);
        // (0, 0, 32) is about 51 from the loop's centre (40, 0, 0), some 11 outside the radius-40
        // track, where a car that runs straight on from the start line ends up.
        Trigger("OffTrack", "Untagged", new Vector3(0, 0, 32), 3).AddComponent<RespawnScript>();

        // One walker for each mode, each with its own three-point path on a square off the track
        // near x = 100; the walker starts on the path object's position.
        foreach (PathFollowToScriptEditor.Mode mode in new[] { PathFollowToScriptEditor.Mode.Line, PathFollowToScriptEditor.Mode.Random })
        {
            GameObject path = Obj("Path " + mode, null, new Vector3(100, 0, 0));
            path.AddComponent<EditorPathScript>();
            Obj("Point 1", path, new Vector3(100, 0, 20));
            Obj("Point 2", path, new Vector3(120, 0, 20));
            Obj("Point 3", path, new Vector3(120, 0, 0));
            PathFollowToScriptEditor walker = Obj("Walker " + mode, null, new Vector3(100, 0, 0)).AddComponent<PathFollowToScriptEditor>();
            walker.mode = mode;
            walker.pathtofollow = path.GetComponent<EditorPathScript>();
        }
        GameObject water = Obj("Water", null, new Vector3(0, -1, 60));
        // Two shared materials on one renderer, Bank at index 0 and Water at index 1.
        water.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "Bank" }, new Material { name = "Water" } };
        water.AddComponent<RoatateTexture>();
    }

    // The CarManager asset under "SpawnAsset/CM", with its car prefabs outside every scene.
    public static void Assets()
    {
        // Created outside every scene and registered under the key SpawnAsset/CM, so scripts can
        // load it through Resources.
        CarManager cm = ScriptableObject.CreateInstance<CarManager>();
        cm.name = "CM";
        cm.CarPropertys = new CarProperty[3];
        for (int i = 0; i < 3; i++)
        {
            // Cars numbered 1 to 3, matching the three menu cars and their prices by index.
            cm.CarPropertys[i] = new CarProperty { Car = PlayerCar("Car " + (i + 1)), CarName = "Car " + (i + 1), CarNumber = i + 1 };
        }
        string[] names = { "Blaze", "Comet", "Drift", "Ember" };
        cm.AICarProperty = new CarProperty[4];
        for (int i = 0; i < 4; i++)
        {
            float[] speed = new float[12];
            for (int level = 0; level < 12; level++)
            {
                // Speed = 8 + i + 0.09 × level: Blaze at level 0 runs at 8, and Ember at level 11
                // at 8 + 3 + 0.99 = 11.99.
                speed[level] = 8 + i + level * 0.09f;
            }
            // Four AI cars are described, although the race scene sets MaxAICar to 3.
            cm.AICarProperty[i] = new CarProperty { Car = AICar(names[i]), CarName = names[i], CarNumber = i + 1, Speed = speed };
        }
        Resources.Register("SpawnAsset/CM", cm);
    }

    static GameObject Body(string name)
    {
        // Each car gets a Rigidbody of mass 20 with drag 1, a solid collider of radius 1 and a
        // CarsProperty.
        GameObject car = Obj(name);
        Rigidbody body = car.AddComponent<Rigidbody>();
        body.mass = 20;
        body.drag = 1;
        car.AddComponent<Collider>().radius = 1;
        car.AddComponent<CarsProperty>();
        return car;
    }

    static GameObject PlayerCar(string name)
    {
        GameObject car = Body(name);
        car.tag = "Player";
        // The car is built at the origin with no rotation, so each world position given to a child
        // here is also its offset from the car.
        GameObject rig = Obj("CameraRig", car);
        rig.AddComponent<Animator>();
        GameObject camera = Obj("Camera", rig, new Vector3(0, 3, -8));
        // The chase camera and the motion blur both start switched off.
        camera.AddComponent<cam>().enabled = false;
        camera.AddComponent<MotionBlur>().enabled = false;
        for (int i = 1; i <= 5; i++)
        {
            // Five hidden children, Place 1 to Place 5, under the camera rig.
            Obj("Place " + i, rig, default(Vector3), false);
        }
        CarsProperty p = car.GetComponent<CarsProperty>();
        p.Lap = Label("Lap", car);
        p.MaxLap = Label("MaxLap", car);
        p.Name = Label("Name", car);
        p.RankDisp = Label("RankDisp", car);
        // The RankDisp label carries an Animator that starts disabled.
        p.RankDisp.gameObject.AddComponent<Animator>().enabled = false;
        p.GameOverCollider = Obj("GameOverCollider", car);
        p.Finish = new AudioClip { name = "Finish" };
        p.PowerDown = new AudioClip { name = "PowerDown" };
        FunCarController f = car.AddComponent<FunCarController>();
        f.horsepower = 200;
        f.boostParticals = new[] { Obj("Exhaust", car, new Vector3(0, 0, -1)) };
        f.boostParticals[0].AddComponent<ParticleSystem>().startSize = 0.3f;
        car.AddComponent<SlideController>().Speed = 5;
        car.AddComponent<CarSound>();
        for (int i = 0; i < 3; i++)
        {
            // Three audio sources on the car body itself.
            car.AddComponent<AudioSource>();
        }
        Obj("Front Wheel", car, new Vector3(0, 0, 1)).AddComponent<WheelRotate>();
        Obj("Rear Wheel", car, new Vector3(0, 0, -1)).AddComponent<WheelRotate>();
        GameObject driver = Obj("Driver", car, new Vector3(0, 1, 0));
        driver.AddComponent<Animator>();
        // The driver's IK script is given the car's transform as bike, plus the look-at point and
        // the arm and body targets built below, all children of the driver.
        PlayerControllerScript d = driver.AddComponent<PlayerControllerScript>();
        d.bike = car.transform;
        d.LookAtpoint = Obj("LookAt", driver, new Vector3(0, 1.5f, 5)).transform;
        d.SpinePoint = Obj("Spine", driver, new Vector3(0, 1, 0)).transform;
        d.ChestPoint = Obj("Chest", driver, new Vector3(0, 1.3f, 0)).transform;
        d.LeftElbowPoint = Obj("LeftElbow", driver, new Vector3(-0.4f, 1.1f, 0.2f)).transform;
        d.RightElbowPoint = Obj("RightElbow", driver, new Vector3(0.4f, 1.1f, 0.2f)).transform;
        d.LeftHandPos = Obj("LeftHand", driver, new Vector3(-0.3f, 1.2f, 0.6f)).transform;
        d.RightHandPos = Obj("RightHand", driver, new Vector3(0.3f, 1.2f, 0.6f)).transform;
        return car;
    }

    static GameObject AICar(string name)
    {
        GameObject car = Body(name);
        // AI cars get no tag, so they keep Untagged, and no camera; a NavMeshAgent and MoveTo
        // drive them instead.
        car.AddComponent<NavMeshAgent>();
        car.AddComponent<MoveTo>();
        return car;
    }
}
