/*
 * Each LateUpdate, places the camera at a fixed offset in the target racer's local frame and
 * points it at the racer.
 */
using UnityEngine;

/// <summary>
/// Follows a racer from behind: the player, and after the race each racer in turn.
/// </summary>
public class RacerCamera : MonoBehaviour
{
    public Vector3 offset = new Vector3(0f, 3f, -10f);

    public static RacerCamera Instance { get; private set; }

    public Racer target { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void ShowNextPostRaceTarget()
    {
        var racers = RaceController.Instance.racers;
        // IndexOf gives -1 for a missing target, so cycling starts at the first racer. The modulo
        // wraps from the last racer back to the first.
        this.target = racers[(racers.IndexOf(this.target) + 1) % racers.Count];
    }

    void LateUpdate()
    {
        if (this.target == null)
        {
            this.target = RaceController.Instance.Player;
        }
        if (this.target != null)
        {
            Transform t = this.target.cachedTransform;
            this.transform.position = t.position + t.rotation * this.offset;
            this.transform.LookAt(t);
        }
    }
}
