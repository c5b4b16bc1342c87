using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Helpers: enum flags, finding components under a transform, shuffling a list.
/// </summary>
public static class AMExtensions
{
    public enum SearchMode
    {
        Shallow,
        Deep
    }

    public static bool HasFlag(Enum value, Enum flag)
    {
        long bits = Convert.ToInt64(flag);
        return (Convert.ToInt64(value) & bits) == bits;
    }

    /// <summary>
    /// The transform's own components and its children's; Deep goes on through all descendants.
    /// </summary>
    public static List<T> FindComponents<T>(this Transform transform, SearchMode mode) where T : Component
    {
        List<T> found = transform.gameObject.GetComponents<T>();
        foreach (Transform child in transform)
        {
            found.AddRange(mode == SearchMode.Deep ? child.FindComponents<T>(mode) : child.gameObject.GetComponents<T>());
        }
        return found;
    }

    /// <summary>
    /// Draws from the engine's Random, so a seeded race shuffles the same way each time.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T swap = list[i];
            list[i] = list[j];
            list[j] = swap;
        }
    }
}
