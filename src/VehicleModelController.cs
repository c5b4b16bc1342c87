using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plane's model in the menus; previews of skins or upgrades show on it until they are cleared.
/// </summary>
public class VehicleModelController : MonoBehaviour
{
    public List<GameObject> previews = new List<GameObject>();

    public void ClearPreviews()
    {
        foreach (GameObject preview in this.previews)
        {
            preview.SetActive(false);
        }
    }
}
