/*
 * Shows the active vehicle's fuel. Refresh recalculates fuel through FuelManager, sets the label,
 * fuel bar and highlight, and starts a recharge countdown when the tank isn't full. Update counts
 * that countdown down each frame and fills the recharge bar. When the countdown reaches zero, it
 * refreshes everything and raises onFuelRefresh.
 */
using System;
using UnityEngine;

public class FuelBar : MonoBehaviour {
    public UISlider highlightBar;
    public UISlider fuelBar;
    public UISlider rechargeBar;
    public UILabel value;

    public Color highlightOk;
    public Color highlightInvalid;

    /// <summary>
    /// Null when fuel is full; otherwise the seconds left until the next point recharges.
    /// </summary>
    private float? rechargeCooldown;
    private float? rechargeTime;

    public event Action onFuelRefresh;

    // Use this for initialization
    void Start() {
    }

    void OnApplicationPause(bool isPaused) {
        this.Refresh();
    }

    public void Refresh() {
        if(PlayState.current.activeVehicle == null) {
            return;
        }

        Vehicle vehicle = PlayState.current.activeVehicle;

        //refresh fuel
        FuelManager.RecalculateFuel(vehicle);
        float max = FuelManager.GetMaxFuel(vehicle);
        float current = FuelManager.GetVehicleFuel(vehicle);
        bool valid = FuelManager.hasEnoughFuel(vehicle);
        this.value.text = string.Format("{0}/{1}" , current, max);
        this.fuelBar.value = current / max;

        // With enough fuel the highlight matches the fuel level; otherwise it shows the cost's
        // share in the invalid colour, e.g. cost 2 of max 10 gives 0.2.
        if(valid) {
            this.highlightBar.value = current / max;
            this.highlightBar.foregroundWidget.color = this.highlightOk;
		}
		else {
            this.highlightBar.value = FuelManager.GetFuelCost() / max;
            this.highlightBar.foregroundWidget.color = this.highlightInvalid;
        }


        if(current >= max) {
            this.rechargeTime = null;
            this.rechargeCooldown = null;
            this.UpdateRefreshBar();
        }
        else {
            this.rechargeCooldown = FuelManager.GetPointRechargeRemaining(vehicle);
            this.rechargeTime = FuelManager.GetRechargeTime();

            this.UpdateRefreshBar();
        }
    }

    void Update() {
        if(this.rechargeCooldown != null) {
            this.rechargeCooldown = this.rechargeCooldown - Time.deltaTime;
            // Refresh reloads or clears the countdown, so listeners are told once each time it
            // runs out.
            if(this.rechargeCooldown != null && this.rechargeCooldown <= 0.0f) {
                //refresh whole UI
                this.Refresh();
                if(this.onFuelRefresh != null) {
                    this.onFuelRefresh();
                }
            }
            else {
                //refresh refresh bar
                this.UpdateRefreshBar();
            }
        }
    }

    void UpdateRefreshBar() {
        if(this.rechargeCooldown == null) {
            this.rechargeBar.value = 1.0f;
        }
        else {
            // Shows progress toward the next point, e.g. 30 of 120 seconds left gives 0.75.
            this.rechargeBar.value = 1.0f - (this.rechargeCooldown.Value / this.rechargeTime.Value);
        }
    }
}
