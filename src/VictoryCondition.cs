using System;

/// <summary>
/// The tiers an event's result can reach, by EventResultType: the result value each needs and the
/// coins it pays.
/// </summary>
[Serializable]
public class VictoryCondition
{
    public Tier[] tiers = new Tier[4];

    public Tier GetTier(EventResultType type)
    {
        return this.tiers[(int)type];
    }

    [Serializable]
    public class Tier
    {
        public float value;
        public int coins;
    }
}
