using UnityEngine;

/// <summary>
/// Marks an enum field as a mask of flags.
/// </summary>
public class EnumFlagsAttribute : PropertyAttribute
{
}
