/*
 * Fills three sliders with the active plane's upgraded stats, each divided by a fixed maximum so
 * the bar shows a fraction.
 */
using UnityEngine;

/// <summary>
/// The active plane's stats as bars, its upgrades included.
/// </summary>
public class PlaneStatPanel : MonoBehaviour
{
    public UISlider speed;
    public UISlider acceleration;
    public UISlider handling;

    public float maxSpeed = 100f;
    public float maxAcceleration = 50f;
    public float maxHandling = 5f;

    public void Refresh()
    {
        RacerConfig config = RacerConfig.LoadPlayerConfig(PlayState.current.activeVehicle);
        // Example: a speed of 50 over a maxSpeed of 100 sets the bar to 0.5.
        this.speed.value = config.speed / this.maxSpeed;
        this.acceleration.value = config.acceleration / this.maxAcceleration;
        this.handling.value = config.handling / this.maxHandling;
    }

    public void Reset()
    {
        this.speed.value = 0f;
        this.acceleration.value = 0f;
        this.handling.value = 0f;
    }
}
