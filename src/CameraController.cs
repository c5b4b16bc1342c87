using System.Collections;
using UnityEngine;

/// <summary>
/// The race camera's intro: it plays while the race waits to start, and ending it, after its time or
/// at once, starts the race.
/// </summary>
public class CameraController : MonoBehaviour
{
    public float introTime = 3f;

    private bool playingIntro;

    public static CameraController Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        RaceController.OnRaceStateChanged += this.OnRaceStateChanged;
    }

    void OnDestroy()
    {
        RaceController.OnRaceStateChanged -= this.OnRaceStateChanged;
    }

    void OnRaceStateChanged(RaceController raceController, RaceController.RaceControllerState state)
    {
        if (state == RaceController.RaceControllerState.PreStart)
        {
            this.StartCoroutine(this.PlayIntro());
        }
    }

    IEnumerator PlayIntro()
    {
        this.playingIntro = true;
        yield return new WaitForSeconds(this.introTime);
        this.EndIntro();
    }

    public void EndIntro()
    {
        if (this.playingIntro)
        {
            this.playingIntro = false;
            RaceController.Instance.StartRace();
        }
    }
}
