using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A league of events, flown in one class of planes.
/// </summary>
public class League : ScriptableObject
{
    public bool isDefault;
    public VehicleClass vehicleClass;
}

/// <summary>
/// The planes of one class.
/// </summary>
public class VehicleClass : ScriptableObject
{
    public List<Vehicle> vehicles = new List<Vehicle>();
}
