using UnityEngine;

/// <summary>
/// Marks the race controller's object as the group that the race's spawned instances belong to.
/// </summary>
public class InstanceGroup : MonoBehaviour
{
}
