using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps through the planes on show: the current one becomes the active plane, its model sits on the
/// slot, and the panel shows it.
/// </summary>
public class PlaneCarrossel : MonoBehaviour
{
    public List<Vehicle> vehicles = new List<Vehicle>();
    public PlaneCarrosselSlot slot;
    public PlanePanelSelect panel;

    private int index;

    public VehicleModelController model { get; private set; }

    public Vehicle currentVehicle
    {
        get { return this.vehicles[this.index]; }
    }

    void Start()
    {
        this.index = Mathf.Max(0, this.vehicles.IndexOf(PlayState.current.activeVehicle));
        this.Show();
    }

    public void Next()
    {
        this.index = (this.index + 1) % this.vehicles.Count;
        this.Show();
    }

    public void Prev()
    {
        this.index = (this.index + this.vehicles.Count - 1) % this.vehicles.Count;
        this.Show();
    }

    void Show()
    {
        PlayState.current.SetActiveVehicle(this.currentVehicle);
        if (this.model != null)
        {
            Destroy(this.model.gameObject);
        }
        this.model = Instantiate(this.currentVehicle.model);
        this.slot.Attach(this.model);
        this.panel.Refresh();
    }
}
