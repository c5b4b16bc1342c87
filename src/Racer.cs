/*
 * Moves a plane along the track loop on each fixed step while the race is between Racing and
 * PostRace. It eases toward its config's top speed times throttle. The offset from the line that
 * it had at spawn is kept in the line's own frame. Lap changes, finishing and checkpoint crossings
 * go out through static events that every racer shares.
 */
using UnityEngine;

/// <summary>
/// A plane in the race. Once the race runs it flies along the racing line at its config's speed times
/// its throttle, keeping the offset from the line that it spawned with, and raises the race's static
/// events.
/// </summary>
public class Racer : MonoBehaviour
{
    public delegate void CheckPointHandler(Racer racer, CheckPoint checkPoint);

    public delegate void RacerHandler(Racer racer);

    public delegate void LapHandler(Racer racer, int nextLap);

    public static int aiUpdateFrequency = 1;

    public static event CheckPointHandler OnCheckPoint;
    public static event RacerHandler OnFinishedRace;
    public static event LapHandler OnLapComplete;

    public Transform cachedTransform;
    public RacerConfig config;
    public bool isPlayer;
    public int FixedTick;
    public int PositionInRace;
    public float throttle = 1f;
    public float speed;
    public TrackPointInfo trackPointInfo;

    private int currentLap;
    private bool finishedRace;
    private float finishTime;
    private Vector3 lineOffset;

    /// <summary>
    /// Going up from a lap already begun completes that lap.
    /// </summary>
    public int CurrentLap
    {
        get { return this.currentLap; }
        set
        {
            int previous = this.currentLap;
            this.currentLap = value;
            // Only rises from lap 1 or later fire. Going from 0 to 1 starts the first lap without
            // completing one, while going from 1 to 2 raises OnLapComplete with 2.
            if (previous >= 1 && value > previous && OnLapComplete != null)
            {
                OnLapComplete(this, value);
            }
        }
    }

    /// <summary>
    /// Setting it true stops the race time and raises OnFinishedRace, once.
    /// </summary>
    public bool FinishedRace
    {
        get { return this.finishedRace; }
        set
        {
            if (value && !this.finishedRace)
            {
                // The time is frozen before the flag is set, because RaceTime reads the live clock
                // until finishedRace is true.
                this.finishTime = this.RaceTime;
                this.finishedRace = true;
                if (OnFinishedRace != null)
                {
                    OnFinishedRace(this);
                }
            }
        }
    }

    public float RaceTime
    {
        get { return this.finishedRace ? this.finishTime : Time.time - RaceState.current.raceStartTime; }
    }

    void Awake()
    {
        this.cachedTransform = this.transform;
    }

    void Start()
    {
        this.trackPointInfo = Track.Instance.GetTrackPointInfo(this.cachedTransform.position);
        Vector3 offset = this.cachedTransform.position - Track.Instance.GetPosition(this.trackPointInfo.distance);
        // The world offset is turned into the line's frame so FixedUpdate can turn it back with
        // each segment's direction. A plane spawned 2 units right of the line stays 2 units right
        // through turns.
        this.lineOffset = Quaternion.Inverse(this.LineRotation(this.trackPointInfo.distance)) * offset;
    }

    Quaternion LineRotation(float distance)
    {
        return Quaternion.LookRotation(Track.Instance.GetDirection(distance));
    }

    void FixedUpdate()
    {
        this.FixedTick++;
        var state = RaceController.Instance.state;
        // This relies on the enum's order: only states from Racing to PostRace, inclusive, move
        // the plane.
        if (state < RaceController.RaceControllerState.Racing || state > RaceController.RaceControllerState.PostRace)
        {
            return;
        }

        Track track = Track.Instance;
        float step = Time.fixedDeltaTime;
        // MoveTowards caps the change in speed at acceleration times the step.
        this.speed = Mathf.MoveTowards(this.speed, this.config.speed * this.throttle, this.config.acceleration * step);
        float from = this.trackPointInfo.distance;
        float moved = this.speed * step;
        this.trackPointInfo = track.GetTrackPointInfo(from + moved);
        this.cachedTransform.rotation = this.LineRotation(this.trackPointInfo.distance);
        this.cachedTransform.position = track.GetPosition(this.trackPointInfo.distance) + this.cachedTransform.rotation * this.lineOffset;

        foreach (CheckPoint checkPoint in track.checkPoints)
        {
            // Repeat wraps the checkpoint's distance ahead of the old position around the loop.
            // Example: on a track of 1000, starting from 995, a checkpoint at 3 is 8 ahead and
            // fires once moved reaches 8.
            float ahead = Mathf.Repeat(track.GetTrackPointInfo(checkPoint.transform.position).distance - from, track.trackLength);
            if (ahead > 0f && ahead <= moved && OnCheckPoint != null)
            {
                OnCheckPoint(this, checkPoint);
            }
        }
    }
}
