/*
 * Builds the race and HUD scenes from code. Data fills PlayState and the settings. Build puts
 * services, track, camera and race controller under an inactive root, registers Hud as the builder
 * of the "HUD" scene, then activates the root. Every component is added and wired while its object
 * is inactive, so its Awake, where the services set their Instance, runs only after all its fields
 * are assigned. The other methods are small factories that these builders share.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code what the race scene and the "HUD" scene would hold in the engine: the services,
/// the track, the race controller with its event and planes, the camera, and the HUD with the global
/// menus. Each scene is built under an inactive root and then woken, as a loaded scene is.
/// </summary>
public static class RaceScene
{
    /// <summary>
    /// The new object takes the parent's active state, so under an inactive root the component's
    /// Awake waits until the root is activated.
    /// </summary>
    public static T Add<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Callers add children first and activate last; activating earlier would run Awake with empty
    /// fields.
    /// </summary>
    public static GameObject Root(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    /// <summary>
    /// ScriptableObjects come from CreateInstance rather than their constructor, and the given name
    /// becomes the asset's name.
    /// </summary>
    public static T Asset<T>(string name) where T : ScriptableObject, new()
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// Builds a plane asset whose buy price fills both value and default, with a fixed refuel price
    /// of 20 coins. The store id lowercases the name, so "Kestrel" becomes "plane_kestrel", and the
    /// model is a prefab carrying a VehicleModelController.
    /// </summary>
    public static Vehicle Plane(string name, float speed, int price)
    {
        Vehicle vehicle = Asset<Vehicle>(name);
        vehicle.vehicleName = name;
        vehicle.speed = speed;
        vehicle.price = new PricingTier { value = price, defaultValue = price };
        vehicle.refuelPrice = new PricingTier { value = 20, defaultValue = 20 };
        vehicle.myIap.productId = "plane_" + name.ToLower();
        vehicle.model = EngineHost.CreatePrefab(name + " Model").AddComponent<VehicleModelController>();
        return vehicle;
    }

    public static GameSettings Settings(params League[] leagues)
    {
        GameSettings settings = Asset<GameSettings>("Settings");
        settings.scorePerMeter = 2f;
        settings.watchAdAbilitiesRace.Add(Asset<AbilityConfig>("Boost"));
        settings.watchAdAbilitiesRace[0].id = "Boost";
        settings.leagues.AddRange(leagues);
        return settings;
    }

    /// <summary>
    /// A three-lap race against five AI planes of the league, the player starting from spawn point 5.
    /// </summary>
    public static ClassicRaceEvent Event(League league)
    {
        ClassicRaceEvent race = Asset<ClassicRaceEvent>("Cloud Circuit");
        race.id = "cloud_circuit";
        race.laps = 3;
        race.aiCount = 5;
        race.aiLeauge = league;
        race.aiUpgradesMin = 0;
        race.aiUpgradesMax = 2;
        race.track = Asset<TrackSettings>("Race");
        race.track.sceneName = "Race";
        race.victory = new VictoryCondition();
        // Four tiers, indexed 0 to 3, pair a threshold with coins: 0 gives 10, 0.4 gives 50, 0.7
        // gives 100 and 1 gives 200.
        float[] values = { 0f, 0.4f, 0.7f, 1f };
        int[] coins = { 10, 50, 100, 200 };
        for (int i = 0; i < 4; i++)
        {
            race.victory.tiers[i] = new VictoryCondition.Tier { value = values[i], coins = coins[i] };
        }
        return race;
    }

    /// <summary>
    /// The league, its planes and event, made active in PlayState; the player flies the free plane.
    /// </summary>
    public static GameSettings Data()
    {
        // PlayState.current is shared state. The league is set active before its first plane (the
        // free Sparrow) and the event are made active, and the same league goes into the settings.
        League league = Asset<League>("Rookie League");
        league.isDefault = true;
        league.vehicleClass = Asset<VehicleClass>("Props");
        league.vehicleClass.vehicles.Add(Plane("Sparrow", 44f, 0));
        league.vehicleClass.vehicles.Add(Plane("Kestrel", 39f, 500));
        league.vehicleClass.vehicles.Add(Plane("Falcon", 41f, 900));
        PlayState.current.activeLeague = league;
        PlayState.current.SetActiveVehicle(league.vehicleClass.vehicles[0]);
        PlayState.current.SetActiveEvent(Event(league));
        return Settings(league);
    }

    /// <summary>
    /// The services every scene of the game reaches through their Instance: settings, controls,
    /// audio, the back button, video ads and the dialog box.
    /// </summary>
    public static void Services(Transform parent, GameSettings settings)
    {
        // Settings is assigned while the parent is still inactive, so it is in place when
        // ServiceManager wakes.
        Add<ServiceManager>("Service Manager", parent).settings = settings;
        Add<ControlManager>("Control Manager", parent);
        Add<AndroidBackButtonController>("Back Button", parent);
        Add<MyFyberManager>("Video Ads", parent);

        AudioManager audio = Add<AudioManager>("Audio", parent);
        audio.music = Add<AudioSource>("Music", audio.transform);
        // Bus order must match AudioManager.AudioBus, which indexes this array: UI at 0, Race FX
        // at 1.
        audio.buses = new[] { Add<AudioSource>("UI", audio.transform), Add<AudioSource>("Race FX", audio.transform) };
        audio.raceMusic = new[] { new AudioClip { name = "Race Theme 1" }, new AudioClip { name = "Race Theme 2" } };
        // There is one clip per SoundGroup value, so fx_coin_collect plays index 0.
        audio.soundGroups = new[] { new AudioClip { name = "Coin" } };

        DialogManager dialogs = Add<DialogManager>("Dialogs", parent);
        dialogs.window = new GameObject("Window");
        dialogs.window.transform.parent = dialogs.transform;
        // The window starts hidden; DialogManager's Show activates it and Dismiss hides it again.
        dialogs.window.SetActive(false);
        dialogs.title = Add<UILabel>("Title", dialogs.window.transform);
        dialogs.message = Add<UILabel>("Message", dialogs.window.transform);
        // Each button sends its message to the dialog's object, where DialogManager's
        // OnClick_Button1 and OnClick_Button2 run the stored actions.
        dialogs.button1 = Button("Button 1", dialogs.window.transform, dialogs.gameObject, "OnClick_Button1").gameObject;
        dialogs.button1Label = Add<UILabel>("Label", dialogs.button1.transform);
        dialogs.button2 = Button("Button 2", dialogs.window.transform, dialogs.gameObject, "OnClick_Button2").gameObject;
        dialogs.button2Label = Add<UILabel>("Label", dialogs.button2.transform);
    }

    /// <summary>
    /// ControlButton's OnClick passes message to target through SendMessage, so message must name a
    /// method on one of the target's components.
    /// </summary>
    public static ControlButton Button(string name, Transform parent, GameObject target, string message)
    {
        ControlButton button = Add<ControlButton>(name, parent);
        button.target = target;
        button.message = message;
        return button;
    }

    /// <summary>
    /// A closed loop of eight control points round a circle, the start line at the first, and the
    /// spawn points in pairs behind it.
    /// </summary>
    public static Track Track(Transform parent)
    {
        Track track = Add<Track>("Track", parent);
        var points = new List<Transform>();
        for (int i = 0; i < 8; i++)
        {
            // Points lie 45 degrees apart on a circle of radius 100 at height 20: point 0 is at
            // (0, 20, 100) and point 2 at (100, 20, 0).
            float angle = i * 45f * Mathf.Deg2Rad;
            Transform point = new GameObject("Control Point " + i).transform;
            point.parent = track.transform;
            point.position = new Vector3(Mathf.Sin(angle) * 100f, 20f, Mathf.Cos(angle) * 100f);
            points.Add(point);
        }
        track.controlPoints = points.ToArray();
        // Check points sit on the even control points 0, 2, 4 and 6, so check point 0 lies on the
        // start.
        for (int id = 0; id < 4; id++)
        {
            CheckPoint checkPoint = Add<CheckPoint>("Check Point " + id, track.transform);
            checkPoint.id = id;
            checkPoint.transform.position = points[id * 2].position;
            track.checkPoints.Add(checkPoint);
        }

        Vector3 start = points[0].position;
        // back points from the start toward point 7, the one before it on the loop, giving about
        // (-0.92, 0, -0.38). side is Cross(up, back), about (-0.38, 0, 0.92).
        Vector3 back = (points[7].position - start).normalized;
        Vector3 side = Vector3.Cross(Vector3.up, back).normalized;
        for (int i = 0; i < 6; i++)
        {
            // i / 2 gives rows 0, 0, 1, 1, 2, 2, so the six spawns sit 5, 5, 9, 9, 13 and 13 units
            // behind the start. Even i is offset 2 along side and odd i -2, and all face -back.
            track.spawnPoints.Add(new VectorTransform
            {
                position = start + back * (5f + 4f * (i / 2)) + side * (i % 2 == 0 ? 2f : -2f),
                forward = -back,
                up = Vector3.up
            });
        }

        RaceEventToggle banner = Add<RaceEventToggle>("Start Banner", track.transform);
        banner.showState = RaceController.RaceControllerState.Countdown;
        banner.hideState = RaceController.RaceControllerState.Racing;
        banner.gameObject.SetActive(false);
        track.toggles.Add(banner);
        return track;
    }

    /// <summary>
    /// The race scene, woken: services, track, camera and the race controller with its racer prefab.
    /// </summary>
    public static RaceController Build()
    {
        // Data runs first: it fills PlayState and returns the settings that Services hands to
        // ServiceManager.
        GameSettings settings = Data();
        GameObject root = Root("Race");
        Services(root.transform, settings);
        Track(root.transform);

        Camera camera = Add<Camera>("Main Camera", root.transform);
        camera.gameObject.AddComponent<CameraController>();
        camera.gameObject.AddComponent<RacerCamera>();

        RaceController race = Add<RaceController>("Race Controller", root.transform);
        race.timeGates = race.gameObject.AddComponent<CollectionSpawner>();
        race.racerPrefab = EngineHost.CreatePrefab("Racer").AddComponent<Racer>();
        race.boostPrice = new PricingTier { value = 100, defaultValue = 100 };

        // Registered before waking, so Hud is in place should anything ask EngineHost for "HUD" as
        // the race scene wakes.
        EngineHost.RegisterScene("HUD", Hud);
        // Activation runs every Awake under the root, where AudioManager, ControlManager,
        // DialogManager, the back button and CameraController set their Instance.
        root.SetActive(true);
        return race;
    }

    /// <summary>
    /// The HUD with its standings rows, and under the global UI the fade, the pause menu, the
    /// leaderboard and the end-of-event screen.
    /// </summary>
    public static void Hud()
    {
        GameObject root = Root("HUD");
        HUDController hud = Add<HUDController>("HUD Controller", root.transform);
        hud.countdownLabel = Add<UILabel>("Countdown", hud.transform);
        hud.tiltControls = new GameObject("Tilt Controls");
        hud.tiltControls.transform.parent = hud.transform;
        hud.tapControls = new GameObject("Tap Controls");
        hud.tapControls.transform.parent = hud.transform;
        hud.hudElements = new[] { hud.countdownLabel.gameObject, Add<UILabel>("Score", hud.transform).gameObject };
        // Six place and time rows cover the player and the event's five AI planes.
        hud.positionLabels = new ControlLabel[6];
        hud.timeLabels = new ControlLabel[6];
        for (int i = 0; i < 6; i++)
        {
            hud.positionLabels[i] = Label("Place " + i, hud.transform);
            hud.timeLabels[i] = Label("Time " + i, hud.transform);
        }

        GlobalUI global = Add<GlobalUI>("Global UI", root.transform);
        global.fade = Add<UIWidget>("Fade", global.transform);
        global.fade.color = new Color(0f, 0f, 0f, 1f);
        global.pauseMenu = Menu("Pause Menu", global.transform);
        PauseUIController pause = global.pauseMenu.gameObject.AddComponent<PauseUIController>();
        // Menu gave the pause menu a MenuTweenBinding whose tween is its Panel child; the buttons
        // go on that panel.
        Transform pausePanel = pause.GetComponent<MenuTweenBinding>().tween.transform;
        Button("Resume", pausePanel, pause.gameObject, "OnClick_Resume");
        Button("Quit", pausePanel, pause.gameObject, "OnClick_Quit");
        UILeaderboardController leaderboard = Add<UILeaderboardController>("Leaderboard", global.transform);
        leaderboard.entries = leaderboard.transform;

        hud.eventOverMenu = Menu("Event Over Menu", global.transform);
        EventOverUIController eventOver = hud.eventOverMenu.gameObject.AddComponent<EventOverUIController>();
        Transform panel = eventOver.GetComponent<MenuTweenBinding>().tween.transform;
        eventOver.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            eventOver.stars[i] = new GameObject("Star " + i);
            eventOver.stars[i].transform.parent = panel;
            Add<Animation>("Shine", eventOver.stars[i].transform);
        }
        eventOver.toggle = Add<TweenToggle>("Reward Panel", panel);
        eventOver.eventLabel = Add<UILabel>("Event Label", eventOver.toggle.transform);
        eventOver.coinLabel = Add<UILabel>("Coin Label", eventOver.toggle.transform);
        // Program prints this label's text, and ControlNumberLabel writes its value there with
        // group separators.
        eventOver.currencyLabel = Add<ControlNumberLabel>("Coins", panel);
        eventOver.currencyLabel.label = eventOver.currencyLabel.gameObject.AddComponent<UILabel>();
        // Program waits until this toggle reports isShown and not isTweening before it reads the
        // results.
        eventOver.continueButtonToggle = ButtonToggle("Continue", panel, eventOver, "OnClick_Continue");
        eventOver.restartButtonToggle = ButtonToggle("Restart", panel, eventOver, "OnClick_Restart");
        eventOver.cameraButtonToggle = ButtonToggle("Change Camera", panel, eventOver, "OnChangeCamera");
        eventOver.facebookButtonToggle = ButtonToggle("Facebook", panel, eventOver, "PostFacebook");
        eventOver.twitterButtonToggle = ButtonToggle("Twitter", panel, eventOver, "PostTwitter");
        eventOver.coinParticles = Add<ParticleSystem>("Coin Particles", panel);
        // Activating the root last lets the HUD, the global UI and the end screen wake with every
        // reference set.
        root.SetActive(true);
    }

    /// <summary>
    /// ControlLabel.text reads and writes through label, so the UILabel must be attached before any
    /// text is set.
    /// </summary>
    static ControlLabel Label(string name, Transform parent)
    {
        ControlLabel label = Add<ControlLabel>(name, parent);
        label.label = label.gameObject.AddComponent<UILabel>();
        return label;
    }

    /// <summary>
    /// The TweenToggle named Panel is a child of the menu and is bound through MenuTweenBinding;
    /// callers fetch it back with GetComponent to place their widgets.
    /// </summary>
    public static UIMenuController Menu(string name, Transform parent)
    {
        UIMenuController menu = Add<UIMenuController>(name, parent);
        menu.gameObject.AddComponent<MenuTweenBinding>().tween = Add<TweenToggle>("Panel", menu.transform);
        return menu;
    }

    /// <summary>
    /// Returns the TweenToggle on the button's own object, not the ControlButton.
    /// </summary>
    static TweenToggle ButtonToggle(string name, Transform panel, EventOverUIController eventOver, string message)
    {
        return Button(name, panel, eventOver.gameObject, message).gameObject.AddComponent<TweenToggle>();
    }
}
