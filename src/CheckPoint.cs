using UnityEngine;

/// <summary>
/// A gate on the track that racers pass; id 0 is the start line.
/// </summary>
public class CheckPoint : MonoBehaviour
{
    public int id;
}
