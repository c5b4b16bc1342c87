using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point on the track: the control point its segment starts at, and how far round the loop it is.
/// </summary>
public struct TrackPointInfo
{
    public int index;
    public float distance;
}

/// <summary>
/// A spawn point's place and facing.
/// </summary>
[Serializable]
public class VectorTransform
{
    public Vector3 position;
    public Vector3 forward;
    public Vector3 up;
}

/// <summary>
/// The race track: a closed loop through its control points, the spawn points behind the start
/// line, its checkpoints, and the race objects it toggles.
/// </summary>
public class Track : MonoBehaviour
{
    public Transform[] controlPoints;
    public List<VectorTransform> spawnPoints = new List<VectorTransform>();
    public float spawnHeight = 1f;
    public List<RaceEventToggle> toggles = new List<RaceEventToggle>();
    public List<CheckPoint> checkPoints = new List<CheckPoint>();

    private float[] startDistances;

    public static Track Instance { get; private set; }

    public float trackLength { get; private set; }

    void Awake()
    {
        Instance = this;
        this.startDistances = new float[this.controlPoints.Length];
        this.trackLength = 0f;
        for (int i = 0; i < this.controlPoints.Length; i++)
        {
            this.startDistances[i] = this.trackLength;
            this.trackLength += Vector3.Distance(this.controlPoints[i].position, this.Next(i).position);
        }
    }

    Transform Next(int index)
    {
        return this.controlPoints[(index + 1) % this.controlPoints.Length];
    }

    /// <summary>
    /// The nearest point of the loop to a position.
    /// </summary>
    public TrackPointInfo GetTrackPointInfo(Vector3 position)
    {
        var best = new TrackPointInfo();
        float bestDistance = float.MaxValue;
        for (int i = 0; i < this.controlPoints.Length; i++)
        {
            Vector3 a = this.controlPoints[i].position;
            Vector3 ab = this.Next(i).position - a;
            float t = Mathf.Clamp01(Vector3.Dot(position - a, ab) / ab.sqrMagnitude);
            float distance = (position - (a + ab * t)).sqrMagnitude;
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best.index = i;
                best.distance = this.startDistances[i] + t * ab.magnitude;
            }
        }
        return best;
    }

    /// <summary>
    /// The point of the loop a distance round it, laps wrapped.
    /// </summary>
    public TrackPointInfo GetTrackPointInfo(float distance)
    {
        return new TrackPointInfo { index = this.GetSegment(distance), distance = Mathf.Repeat(distance, this.trackLength) };
    }

    public Vector3 GetPosition(float distance)
    {
        int i = this.GetSegment(distance);
        Vector3 a = this.controlPoints[i].position;
        Vector3 ab = this.Next(i).position - a;
        return a + ab * ((Mathf.Repeat(distance, this.trackLength) - this.startDistances[i]) / ab.magnitude);
    }

    public Vector3 GetDirection(float distance)
    {
        int i = this.GetSegment(distance);
        return (this.Next(i).position - this.controlPoints[i].position).normalized;
    }

    int GetSegment(float distance)
    {
        distance = Mathf.Repeat(distance, this.trackLength);
        int i = this.controlPoints.Length - 1;
        while (i > 0 && this.startDistances[i] > distance)
        {
            i--;
        }
        return i;
    }
}
