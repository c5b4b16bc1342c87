using UnityEngine;

/// <summary>
/// Holds a collection of race objects to spawn along the track, such as time gates.
/// </summary>
public class CollectionSpawner : MonoBehaviour
{
}
