/*
 * Drives a race scene as a coroutine state machine over RaceControllerState, whose values map by
 * name to private coroutines such as LoadingState and RacingState. Awake registers the singleton,
 * falls back to the default event and vehicle, loads the HUD scene additively and subscribes to
 * racer, pause and options events. The state coroutines then run in turn: wait for the HUD and
 * spawn racers, start the event and wait for StartRace and any start-powerup flow, count down,
 * call the event's UpdateEvent each frame while racing, and re-rank racers once finished. Static
 * events let other code follow load, start, end, spawns and every state change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Random = UnityEngine.Random;


[RequireComponent(typeof(InstanceGroup))]
public class RaceController : MonoBehaviour
{
    /// <summary>
    /// Each value needs a private instance coroutine named after it plus "State"; GetStateMethod
    /// finds it by reflection, and if no such method exists Invoke is called on null and throws.
    /// </summary>
    public enum RaceControllerState
    {
        Idle,
        Loading,
        PreStart,
        Countdown,
        Racing,
        Finished,
        PostRace,
        Debug
    }

    public delegate void RaceControllerEventHandler(RaceController raceController);

    public delegate void RaceStateChangedEventHandler(RaceController raceController, RaceControllerState currentState);

    public delegate void RacerEventHandler(Racer racer);

    private static RaceController _instance;
    public EventResult currentResult;
    /// <summary>
    /// Holds PreStartState in its final wait; GetStartPowerup sets it, and whichever dialog ends
    /// the purchase or video flow clears it.
    /// </summary>
    private bool waitingForStartPowerup;

    public Vehicle defaultVehicle;

    public AbstractEvent defaultEvent;
    /// <summary>
    /// The active event from PlayState, or defaultEvent when there is no PlayState or no active
    /// event; currentVehicle uses the same fallback.
    /// </summary>
    public AbstractEvent currentEvent
    {
        get { return (PlayState.current == null || PlayState.current.activeEvent == null) ? defaultEvent : PlayState.current.activeEvent; }
    }

    public Vehicle currentVehicle
    {
        get { return (PlayState.current == null || PlayState.current.activeVehicle == null) ? defaultVehicle : PlayState.current.activeVehicle; }
    }

    public RacerCamera RacerCamera { get; private set; }
    public Racer Player { get; private set; }
    public RacerGhost RacerGhost { get; private set; }
    public Racer racerPrefab;
    public RacerGhost ghostPrefab;

    public RaceState raceState;
    public List<Racer> racers;

    public CollectionSpawner timeGates;

    public AIRaceScript aiRaceScript;

    /// <summary>
    /// Each state coroutine loops while this holds its own value; changing it ends the running
    /// state, and the state machine then runs the coroutine for the new value.
    /// </summary>
    public RaceControllerState state = RaceControllerState.Loading;

    public PricingTier boostPrice;

    public string hudSceneName = "HUD";

    /// <summary>
    /// Counts AI racers as they spawn; it numbers their names and gates the AI script update while
    /// racing.
    /// </summary>
    private int aiCounter;

    public bool enableTestConfig;

    public static RaceController Instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    public bool IsPaused { get; private set; }

    public InstanceGroup instanceGroup { get; private set; }

    public static event RaceControllerEventHandler OnRaceLoadStart;
    public static event RaceControllerEventHandler OnRaceLoadComplete;
    public static event RaceControllerEventHandler OnRaceStart;
    public static event RaceControllerEventHandler OnRaceEnd;
    public static event RacerEventHandler OnPlayerSpawned;
    public static event RacerEventHandler OnPlayerDestroyed;
    public static event RacerEventHandler OnAISpawned;
    public static event RacerEventHandler OnAIDestroyed;
    public static event RaceStateChangedEventHandler OnRaceStateChanged;

    /// <summary>
    /// When set, the next OnApplicationPause call only clears it and does not pause.
    /// </summary>
    private bool dontPauseThisTime;

    private void OnApplicationPause(bool isPaused)
    {
        if (dontPauseThisTime)
        {
            dontPauseThisTime = false;
            return;
        }

        // Only going to the background pauses; coming back leaves the race paused until the pause
        // UI resumes it.
        if (isPaused)
        {
            PauseRace();
        }
    }

    private void Awake()
    {
        _instance = this;

        // Fills PlayState with the defaults when nothing is active, so later reads of
        // PlayState.current see the same event and vehicle. currentEvent already falls back to
        // defaultEvent, so this runs only when defaultEvent is set.
        if (PlayState.current.activeEvent == null && currentEvent != null)
        {
            PlayState.current.SetActiveEvent(defaultEvent);
        }

        if (PlayState.current.activeVehicle == null && currentVehicle != null)
        {
            PlayState.current.SetActiveVehicle(defaultVehicle);
        }

        instanceGroup = GetComponent<InstanceGroup>();

        raceState = new RaceState();
        currentResult = null;

        // Loaded additively and not awaited; LoadingState polls HUDController.Instance until it
        // exists.
        Application.LoadLevelAdditive(hudSceneName);

        if (OnRaceLoadStart != null)
        {
            OnRaceLoadStart(this);
        }

        // Subscribed here, before the event's StartEvent adds its own handler, so on a racer's
        // finish this handler runs first. Both run in the same call, so the event has built
        // currentResult before FinishedState reads it on a later frame.
        Racer.OnFinishedRace += OnRacerFinishedRace;

        PauseUIController.OnQuit += OnPauseControllerQuit;
        PauseUIController.OnRestart += OnPauseControllerRestart;
        PauseUIController.OnResume += OnPauseControllerResume;
        OptionsManager.OnControlModeChange += OnControlModeChange;

        aiRaceScript = new AIRaceScript();
    }

    private void OnControlModeChange(ControlMode mode)
    {
        ControlManager.Instance.SetDeviceControlMode(OptionsManager.GetControlMode());
    }

    private void OnDestroy()
    {
        if (ControlManager.Instance != null)
        {
            ControlManager.Instance.SetDeviceControlMode(ControlMode.None);
        }

        Racer.OnFinishedRace -= OnRacerFinishedRace;

        PauseUIController.OnQuit -= OnPauseControllerQuit;
        PauseUIController.OnRestart -= OnPauseControllerRestart;
        PauseUIController.OnResume -= OnPauseControllerResume;
        OptionsManager.OnControlModeChange -= OnControlModeChange;
        if (currentEvent != null)
        {
            // ExitEvent removes the racer and race handlers the event added in StartEvent.
            currentEvent.ExitEvent();
        }

        PlayState.DetachEvents();
    }

    private void Start()
    {
        foreach (var toggle in Track.Instance.toggles)
        {
            toggle.gameObject.SetActive(true);
        }

        if (PlayState.current != null && PlayState.current.activeLeague != null && currentEvent != null)
        {
            LeaderboardController.Instance.Sync(PlayState.current.activeLeague, currentEvent);
        }

        StartCoroutine(StartStateMachine());
    }

    private IEnumerator StartStateMachine()
    {
        // Never returns: each pass announces the state about to run, runs its coroutine to
        // completion, then loops to whatever state that coroutine left behind. A coroutine that
        // ends without changing state simply runs again.
        while (true)
        {
            // Event call OnRaceStateChanged
            if (OnRaceStateChanged != null)
            {
                OnRaceStateChanged(this, state);
            }

            yield return StartCoroutine((IEnumerator) GetStateMethod(state).Invoke(this, null));
        }
    }

    private MethodInfo GetStateMethod(RaceControllerState state)
    {
        // For example, Racing looks up RacingState.
        string methodName = state + "State";
        return GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
    }

    // Default states
    private IEnumerator LoadingState()
    {
        MyFyberManager.instance.RequestVideoAd(null);

        while (state == RaceControllerState.Loading)
        {
            // Wait for HUD to load (This is just incase HUD gets overriden by subclasses)
            if (HUDController.Instance != null)
            {
                // Racers spawn only once the HUD exists; setting PreStart ends the loop after this
                // frame's yield.
                SpawnStartingRacers();

                state = RaceControllerState.PreStart;
            }

            yield return null;
        }

        if (OnRaceLoadComplete != null)
        {
            OnRaceLoadComplete(this);
        }

        GlobalUI.FadeIn(0.8f, 0.2f, null);
    }

    private IEnumerator PreStartState()
    {
        AnalyticsController.Instance.StartEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);

        AudioManager.Instance.MuteBus(AudioManager.AudioBus.RaceFX, false);
        AudioManager.Instance.LoadRaceMusic();

        HUDController.Instance.HideControls();
        PlayState.current.ClearBoosts();

        // Fuel is taken unless the vehicle was unlocked with cash.
        if (!ProfileManager.wasUnlockedWithCash(PlayState.current.activeVehicle.vehicleName))
        {
            FuelManager.ConsumeFuel(PlayState.current.activeVehicle);
        }

        // StartEvent must run here, before RacingState raises OnRaceStart, so the event's start
        // handler is already subscribed to record the start time.
        currentEvent.StartEvent();

        // Leaves only when state changes, which StartRace does by setting Countdown;
        // CountdownState still cannot run until this coroutine ends, so the waits below hold the
        // countdown back.
        while (state == RaceControllerState.PreStart)
        {
            yield return null;
        }

        // First race on a tilt-capable device: either choice sets the control mode, marks the race
        // as played and releases the wait.
        if (!ProfileManager.hasPlayedRace && ControlManager.SupportsTouchTilt)
        {
            bool pauseState = true;
            Dialogs.SelectInput(() => {OptionsManager.SetControlMode(ControlMode.Tilt); ProfileManager.hasPlayedRace = true; pauseState = false;}, () => {OptionsManager.SetControlMode(ControlMode.Tap); ProfileManager.hasPlayedRace = true; pauseState = false; });
            while (pauseState)
            {
                yield return null;
            }
        }

        // Holds the race start while a start-powerup purchase or video flow is in progress; each
        // branch's dialog callback clears the flag.
        while (waitingForStartPowerup)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Offers a start powerup by video (withVid) or coins. Sets waitingForStartPowerup first so
    /// PreStartState does not finish leaving PreStart before the outcome dialog is closed.
    /// </summary>
    public void GetStartPowerup(bool withVid)
    {
        // Set before any purchase or video call, so callbacks that arrive on later frames are
        // still waited for.
        waitingForStartPowerup = true;

        bool giveBoost = false;
        System.Action BuyWithCoins = delegate
        {
            print("TRIN' TA BUY!!!");
            ShopService.PurchaseBoost(boostPrice, delegate(bool b)
            {
                print("BUYIN' I GUESSS??? ----- " + b);
                giveBoost = b;
                if (b)
                {
                    GA.API.Design.NewEvent("Start Boost:Coins:Payed");
                    // The powerup dialog's callback clears the flag once it is closed.
                    GetBoostCallback(b);
                }
                else
                {
                    // Not enough coins: if the dialog reports success the purchase is retried, and
                    // the flag takes the retry's result, so a successful retry waits for the
                    // powerup dialog. A failed retry or a declined dialog ends the intro and
                    // clears the flag.
                    Dialogs.NotEnoughCoins(delegate(bool success)
                    {
                        if (success)
                        {
                            ShopService.PurchaseBoost(boostPrice, delegate(bool b2)
                                {
                                    waitingForStartPowerup = b2;
                                    GetBoostCallback(b2);
                                });
                        }
                        else
                        {
                            GetBoostCallback(false);
                            waitingForStartPowerup = false;
                        }
                    });
                    GA.API.Design.NewEvent("Start Boost:Coins:Not enough cash");
                }
            });
        };

        if (withVid)
        {
            System.Action PlayAnAd = delegate
            {
                MyFyberManager.instance.PlayVideo(delegate(bool b)
                {
                    giveBoost = b;
                    
                    if (b)
                    {
                        GetBoostCallback(giveBoost);
                        GA.API.Design.NewEvent("Start Boost:Video:Watched");
                    }
                    else
                    {
                        GA.API.Design.NewEvent("Start Boost:Video:Player closed vid");
                        // The player chooses between going without a powerup, which clears the
                        // flag, and paying with coins instead.
                        Dialogs.CouldNotFindVideo(delegate
                        {
                            waitingForStartPowerup = false;
                            GetBoostCallback(giveBoost);
                        },
                            delegate { BuyWithCoins(); });
                    }
                });
            };

            // When no video is ready, a wait dialog is shown and two one-shot callbacks are
            // registered; each clears both callbacks before acting, so neither fires again.
            if (MyFyberManager.instance.videoReady)
            {
                PlayAnAd();
            }
            else
            {
                Dialogs.PleaseWait();
                Action<bool> onVideoReady = delegate(bool b)
                {
                    // Only a ready signal goes on to play; a change to not ready keeps waiting.
                    if (b)
                    {
                        MyFyberManager.instance.onVideoReadyStateChanged = null;
                        MyFyberManager.instance.onFailedToFindAd = null;
                        DialogManager.Dismiss();
                        PlayAnAd();
                    }
                };
                Action onNoVideo = delegate
                {
                    DialogManager.Dismiss();
                    MyFyberManager.instance.onVideoReadyStateChanged = null;
                    MyFyberManager.instance.onFailedToFindAd = null;
                    GA.API.Design.NewEvent("Start Boost:Video:Player closed vid");
                    // giveBoost is still false on this path, so the first choice only ends the
                    // intro.
                    Dialogs.CouldNotFindVideo(delegate
                        {
                            waitingForStartPowerup = false;
                            GetBoostCallback(giveBoost);
                        },
                        delegate { BuyWithCoins(); });
                };

                MyFyberManager.instance.onVideoReadyStateChanged = onVideoReady;
                MyFyberManager.instance.onFailedToFindAd = onNoVideo;
                
            }
        }
        else
        {
            BuyWithCoins();
        }
    }

    private void GetBoostCallback(bool giveBoost)
    {
        if (giveBoost)
        {
            List<AbilityConfig> list = new List<AbilityConfig>();
            // The ability pool depends on the event type. Random.Range with ints excludes its
            // upper bound, so the index stays below list.Count.
            switch (currentEvent.EventType)
            {
                case RaceEventType.ClassicRace:
                    list = ServiceManager.Settings.watchAdAbilitiesRace;
                    break;
                case RaceEventType.TimeExtension:
                    list = ServiceManager.Settings.watchAdAbilitiesTimeExtension;
                    break;
                case RaceEventType.TimeTrial:
                    list = ServiceManager.Settings.watchAdAbilitiesTimeTrial;
                    break;
            }

            AbilityConfig ability = list[UnityEngine.Random.Range(0, list.Count)];
            Player.config.SetPowerupAbility(ability);

            // On this path the powerup dialog is what clears waitingForStartPowerup, letting
            // PreStartState finish.
            Dialogs.YouGotAPowerUp(delegate
            {
                CameraController.Instance.EndIntro();
                waitingForStartPowerup = false;
            }, ability.id.ToString());
        }
        else
        {
            // No powerup: the intro ends here, and the caller clears the flag.
            CameraController.Instance.EndIntro();
        }
    }

    private IEnumerator CountdownState()
    {
        AudioManager.Instance.NextTrack();

        aiRaceScript.Init(Player, racers);
        // Runs once: the HUD countdown from 3 plays to the end, then racing starts.
        int count = 3;
        while (state == RaceControllerState.Countdown)
        {
            
            yield return StartCoroutine(HUDController.Instance.Countdown(count));
            state = RaceControllerState.Racing;
        }
    }

    private IEnumerator RacingState()
    {
        ControlManager.Instance.SetDeviceControlMode(OptionsManager.GetControlMode());
        HUDController.Instance.RefreshControls();

        if (OnRaceStart != null)
        {
            OnRaceStart(this);
        }

        // The event updates ranking and score every frame, and the AI script is skipped when no AI
        // spawned. The loop ends when the player's finish sets Finished.
        while (state == RaceControllerState.Racing)
        {
            currentEvent.UpdateEvent();

            if (aiCounter > 0)
            {
                aiRaceScript.Update(Player, currentEvent);
            }

            yield return null;
        }

        if (OnRaceEnd != null)
        {
            OnRaceEnd(this);
        }
    }

    private IEnumerator FinishedState()
    {
        // Reads currentResult, which the event's finish handler built in the same call that set
        // Finished.
        if (currentResult.result == EventResultType.None)
        {
            AnalyticsController.Instance.FailEvent(PlayState.current.activeLeague, PlayState.current.activeEvent, currentResult.leaderboardValue);
        }
        else
        {
            AnalyticsController.Instance.WinEvent(PlayState.current.activeLeague, PlayState.current.activeEvent, currentResult.result, currentResult.leaderboardValue);
        }
        AudioManager.Instance.NextTrack();

        ControlManager.Instance.SetDeviceControlMode(ControlMode.None);
        // Ranks the racers still on track behind those finished; PostRaceState repeats this every
        // frame.
        currentEvent.NotifyFinishedEvent();
        while (state == RaceControllerState.Finished)
        {
            yield return null;
        }
    }

    private IEnumerator PostRaceState()
    {
        while (state == RaceControllerState.PostRace)
        {
            currentEvent.NotifyFinishedEvent();
            yield return null;
        }
    }

    public void StartRace()
    {
        state = RaceControllerState.Countdown;
    }

    public void PauseRace()
    {
        if (GlobalUI.isOpen)
        {
            return;
        }
        // Skipped while GlobalUI is already open. timeScale 0 also stops Time.time, so race timing
        // based on it leaves paused time out.
        IsPaused = true;
        Time.timeScale = 0;

        GlobalUI.Pause();
        AudioManager.Instance.MuteMusic(true);
        AudioManager.Instance.MuteBus(AudioManager.AudioBus.RaceFX, true);
    }

    public void ResumePausedRace()
    {
        // Only restores time; OnPauseControllerResume unmutes the audio that PauseRace muted
        // before it calls this.
        IsPaused = false;
        Time.timeScale = 1;
    }

    private void OnPauseControllerQuit()
    {
        AnalyticsController.Instance.AbandonEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
        // Time is restored before leaving, since the pause set it to 0.
        Time.timeScale = 1;
        TitleUI.ReturnViaEvent(new EventResult()
        {
            leagueEvent = PlayState.current.activeEvent,
            league = PlayState.current.activeLeague,
            wasQuit = true
        });
    }

    private void OnPauseControllerRestart()
    {
    }

    private void OnPauseControllerResume()
    {
        AudioManager.Instance.MuteMusic(false);
        AudioManager.Instance.MuteBus(AudioManager.AudioBus.RaceFX, false);
        ResumePausedRace();
    }

    public void SpawnStartingRacers()
    {

        // Seeded first, so the random draws made while building the AI lineup repeat for the same
        // event.
        Random.seed = currentEvent.seed;

        racers = new List<Racer>();
            
        Track track = Track.Instance;

        var playerConfig = RacerConfig.LoadPlayerConfig(currentVehicle);

        List<Vehicle> shuffledVehicles = new List<Vehicle>();

        Debug.Log(currentEvent.aiLeauge.vehicleClass);
        var vehicles = currentEvent.aiLeauge.vehicleClass.vehicles;
        // One AI decision every aiCount / 3 fixed ticks, rounded up: 7 AI gives 3.
        Racer.aiUpdateFrequency = Mathf.CeilToInt(currentEvent.aiCount / 3f);

        // Enough copies for every AI, rounded up: 7 AI with 3 vehicles gives 3 copies (9 vehicles);
        // the queue is refilled from the same list when it runs out.
        for (int i = 0; i < Mathf.Ceil((float)currentEvent.aiCount / vehicles.Count); i++)
        {
            shuffledVehicles.AddRange(currentEvent.aiLeauge.vehicleClass.vehicles);
        }

        shuffledVehicles.Shuffle();

        Queue<Vehicle> v = new Queue<Vehicle>(shuffledVehicles);

        // Spawn points below aiCount get AI, plus the player's point wherever it is. With aiCount
        // 5 and playerSpawnIndex 5, points 0 to 4 get AI and point 5 the player; if
        // playerSpawnIndex is below aiCount that slot holds the player and one fewer AI spawns,
        // and if it is past the last spawn point no player spawns.
        for (int i = 0; i < track.spawnPoints.Count; i++)
        {
            var isPlayer = i == currentEvent.playerSpawnIndex;
            if (i >= currentEvent.aiCount && !isPlayer)
            {
                continue;
            }
            if (v.Count == 0)
            {
                v = new Queue<Vehicle>(shuffledVehicles);
            }

            SpawnRacer(Track.Instance.spawnPoints[i], isPlayer, isPlayer ? playerConfig : RacerConfig.GenerateAIConfig(i, currentEvent, v));
        }
    }

    public void SpawnGhost(RacerGhost.HistoryStatic history, RacerConfig config)
    {
        // Only one ghost exists at a time; the old one is destroyed before the new one starts at
        // the first recorded pose.
        if (RacerGhost != null && RacerGhost.gameObject != null)
        {
            Destroy(RacerGhost.gameObject);
        }

        var newRacer = Instantiate(ghostPrefab) as RacerGhost;
        newRacer.cachedTransform.position = history.position[0];
        newRacer.cachedTransform.rotation = history.rotation[0];
        newRacer.config = config;
        
        newRacer.replayHistory = history;
        RacerGhost = newRacer;
    }
    
    public void SpawnRacer(VectorTransform spawnPoint, bool asPlayer, RacerConfig config)
    {
        var newRacer = Instantiate(racerPrefab) as Racer;
        newRacer.cachedTransform.position = spawnPoint.position + spawnPoint.up * Track.Instance.spawnHeight;
        newRacer.cachedTransform.rotation = Quaternion.LookRotation(spawnPoint.forward, spawnPoint.up);
        newRacer.config = config;

        // Added to racers before the spawn events fire, so listeners already find it in the list.
        racers.Add(newRacer);

        if (asPlayer)
        {
            newRacer.isPlayer = true;
            newRacer.gameObject.name = "Racer Player";
            // A second player logs an error but still replaces Player.
            if (Player != null)
            {
                Debug.LogError("Player Already exists!");
            }
            Player = newRacer;

            if (OnPlayerSpawned != null)
            {
                OnPlayerSpawned(newRacer);
            }
        }
        else
        {
            newRacer.gameObject.name = "Racer AI " + aiCounter++;
            newRacer.FixedTick += 1;

            newRacer.gameObject.AddComponent<AIControls>(); // HACK

            if (OnAISpawned != null)
            {
                OnAISpawned(newRacer);
            }
        }
    }

    private void OnRacerFinishedRace(Racer racer)
    {
        Debug.Log(racer.gameObject.name + " Finished Race! " + racer.PositionInRace);

        // Only the player's finish ends the race. The state machine picks up Finished on a later
        // frame, after the event's finish handler has run in this same call.
        if (racer.isPlayer)
        {
            Player.gameObject.AddComponent<AIControls>().ForceStart(false); // HACK
            state = RaceControllerState.Finished;
        }
    }
}
