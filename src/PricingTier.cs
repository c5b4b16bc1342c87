using System;

/// <summary>
/// A price in coins: what it costs now, and what it costs when nothing is on offer.
/// </summary>
[Serializable]
public class PricingTier
{
    public int value;
    public int defaultValue;
}
