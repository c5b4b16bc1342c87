/*
 * Toggles its own GameObject on race state changes, but only for event types set in the mask.
 */
using UnityEngine;
using static RaceController;

public class RaceEventToggle : MonoBehaviour
{
	public RaceControllerState showState;

	public RaceControllerState hideState;

	[EnumFlags]
	public RaceEventType eventMask = RaceEventType.ClassicRace;

	/// <summary>
	/// Subscribing here, not in OnEnable, keeps the handler attached while the object is inactive,
	/// so it can reactivate the object.
	/// </summary>
	public void Awake()
	{
		RaceController.OnRaceStateChanged += OnRaceStateChanged;
	}

	public void Start()
	{
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		RaceController.OnRaceStateChanged -= OnRaceStateChanged;
	}

	private void OnRaceStateChanged(RaceController raceController, RaceControllerState currentState)
	{
		if (AMExtensions.HasFlag(eventMask, raceController.currentEvent.EventType))
		{
			if (currentState == showState)
			{
				gameObject.SetActive(true);
			}
			// This check runs after the showState check, so if both states are equal, hiding wins.
			if (currentState == hideState)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
