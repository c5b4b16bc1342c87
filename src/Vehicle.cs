using System;
using UnityEngine;

/// <summary>
/// A plane: its name, prices, store product, menu model and the stats that RacerConfig reads.
/// </summary>
public class Vehicle : ScriptableObject
{
    public string vehicleName;
    public PricingTier price = new PricingTier();
    public PricingTier refuelPrice = new PricingTier();
    public IapInfo myIap = new IapInfo();
    public VehicleModelController model;

    public float speed = 40f;
    public float acceleration = 10f;
    public float handling = 1f;

    [Serializable]
    public class IapInfo
    {
        public string productId;
    }
}
