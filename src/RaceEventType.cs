using System;

/// <summary>
/// The kinds of race event, as flags so that a mask can hold several.
/// </summary>
[Flags]
public enum RaceEventType
{
    ClassicRace = 1,
    TimeExtension = 2,
    TimeTrial = 4
}
