using UnityEngine;

/// <summary>
/// Holds the label that displays the fuel cost of a race.
/// </summary>
public class FuelCostLabel : MonoBehaviour {

    public UILabel value;

    // Use this for initialization
    void Start() {
    }
}
