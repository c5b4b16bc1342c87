using UnityEngine;

/// <summary>
/// Flies the racer it sits on: every Racer.aiUpdateFrequency fixed ticks, offset by the racer's own
/// FixedTick, it sets the racer's throttle to the target that AIRaceScript gives it.
/// </summary>
public class AIControls : MonoBehaviour
{
    public float targetThrottle = 1f;

    private Racer racer;

    void Awake()
    {
        this.racer = this.GetComponent<Racer>();
    }

    /// <summary>
    /// Takes over at once instead of at the next decision; from standstill, the racer first stops.
    /// </summary>
    public void ForceStart(bool fromStandstill)
    {
        if (fromStandstill)
        {
            this.racer.speed = 0f;
        }
        this.racer.throttle = this.targetThrottle;
    }

    void FixedUpdate()
    {
        if (this.racer.FixedTick % Racer.aiUpdateFrequency == 0)
        {
            this.racer.throttle = this.targetThrottle;
        }
    }
}
