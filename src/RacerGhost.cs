/*
 * Plays stored position and rotation arrays back onto the object, one frame per fixed step, and
 * holds the last frame once the data runs out.
 */
using System;
using UnityEngine;

/// <summary>
/// Replays a recorded flight, one recorded frame each fixed step.
/// </summary>
public class RacerGhost : MonoBehaviour
{
    public Transform cachedTransform;
    public RacerConfig config;
    public HistoryStatic replayHistory;

    private int frame;

    [Serializable]
    public class HistoryStatic
    {
        public Vector3[] position;
        public Quaternion[] rotation;
    }

    void Awake()
    {
        this.cachedTransform = this.transform;
    }

    void FixedUpdate()
    {
        // Only the position array's length bounds playback, so the rotation array must be at least
        // as long.
        if (this.replayHistory != null && this.frame < this.replayHistory.position.Length)
        {
            this.cachedTransform.position = this.replayHistory.position[this.frame];
            this.cachedTransform.rotation = this.replayHistory.rotation[this.frame];
            this.frame++;
        }
    }
}
