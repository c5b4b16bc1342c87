/*
 * Holds a vehicle model in a carousel slot: Attach reparents the model under slot, resets its
 * local position, rotation and scale, and records it as controller.
 */
using UnityEngine;

public class PlaneCarrosselSlot : MonoBehaviour {

    public Transform slot;
    public VehicleModelController controller;
    public TweenToggle showTween;

    public void Attach(VehicleModelController vehicle) {
        vehicle.transform.parent = this.slot.transform;
        vehicle.transform.localRotation = Quaternion.identity;
        vehicle.transform.localScale = Vector3.one;
        vehicle.transform.localPosition = Vector3.zero;
        this.controller = vehicle;
    }

    void Start() {
    }

}
