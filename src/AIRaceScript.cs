using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the AI racers near the player: an AI ahead of the player in the race eases off, one behind
/// pushes, the more the further apart they are.
/// </summary>
public class AIRaceScript
{
    public float catchUp = 2f;
    public float minThrottle = 0.9f;
    public float maxThrottle = 1.1f;

    private readonly List<AIControls> controls = new List<AIControls>();

    public void Init(Racer player, List<Racer> racers)
    {
        this.controls.Clear();
        foreach (Racer racer in racers)
        {
            if (racer != player)
            {
                this.controls.Add(racer.GetComponent<AIControls>());
            }
        }
    }

    public void Update(Racer player, AbstractEvent raceEvent)
    {
        float playerProgress = raceEvent.GetRaceProgress(player);
        foreach (AIControls ai in this.controls)
        {
            float lead = raceEvent.GetRaceProgress(ai.GetComponent<Racer>()) - playerProgress;
            ai.targetThrottle = Mathf.Clamp(1f - lead * this.catchUp, this.minThrottle, this.maxThrottle);
        }
    }
}
