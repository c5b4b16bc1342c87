using System.Collections;
using UnityEngine;

/// <summary>
/// The race HUD: the countdown, the touch controls, and when the race is finished the standings and
/// the hand-over to the end-of-event screen.
/// </summary>
public class HUDController : MonoBehaviour
{
    public UILabel countdownLabel;
    public GameObject tiltControls;
    public GameObject tapControls;
    public GameObject[] hudElements;
    public ControlLabel[] positionLabels;
    public ControlLabel[] timeLabels;
    public UIMenuController eventOverMenu;

    public static HUDController Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        RaceController.OnRaceStateChanged += this.OnRaceStateChanged;
    }

    void OnDestroy()
    {
        RaceController.OnRaceStateChanged -= this.OnRaceStateChanged;
    }

    public IEnumerator Countdown(int count)
    {
        for (int i = count; i > 0; i--)
        {
            this.countdownLabel.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }
        this.countdownLabel.text = string.Empty;
    }

    public void HideControls()
    {
        this.tiltControls.SetActive(false);
        this.tapControls.SetActive(false);
    }

    public void RefreshControls()
    {
        ControlMode mode = OptionsManager.GetControlMode();
        this.tiltControls.SetActive(mode == ControlMode.Tilt);
        this.tapControls.SetActive(mode == ControlMode.Tap);
    }

    public void HideHUDElements()
    {
        foreach (GameObject element in this.hudElements)
        {
            element.SetActive(false);
        }
    }

    /// <summary>
    /// On Finished the race's result becomes the active one, each racer's row keeps its place and
    /// time, the end-of-event screen opens, and after the Finished state has run the race moves on
    /// to PostRace.
    /// </summary>
    void OnRaceStateChanged(RaceController raceController, RaceController.RaceControllerState state)
    {
        if (state != RaceController.RaceControllerState.Finished)
        {
            return;
        }
        PlayState.current.activeEventResult = raceController.currentResult;
        this.StartCoroutine(this.PostRace(raceController));
        for (int i = 0; i < raceController.racers.Count && i < this.positionLabels.Length; i++)
        {
            var entry = new DataClassRacerScoreEntry { racer = raceController.racers[i], name = raceController.racers[i].name };
            this.StartCoroutine(entry.Update(this.gameObject, this.timeLabels[i], this.positionLabels[i]));
        }
        GlobalUI.Instance.OpenMenu(this.eventOverMenu);
    }

    IEnumerator PostRace(RaceController raceController)
    {
        yield return null;
        raceController.state = RaceController.RaceControllerState.PostRace;
    }
}
