using System.Collections;
using System;
using UnityEngine;

/// <summary>
/// Live score row for one racer, refreshed by the Update coroutine.
/// </summary>
[Serializable()]
public class DataClassRacerScoreEntry
{
	public string name;
	public Racer racer;
	public int rank;
	public float score;

    public DataClassRacerScoreEntry() { }

	/// <summary>
	/// Position with an ordinal suffix in NGUI superscript markup, by the last digit: 21 gives
	/// "21st", while 11 to 13 give "th".
	/// </summary>
	public string GetPositionString()
	{
		var ord = "th";
		switch(racer.PositionInRace % 100 / 10 == 1 ? 0 : racer.PositionInRace % 10)
		{
			case 1: ord = "st"; break;
            case 2: ord = "nd"; break;
            case 3: ord = "rd"; break;
		}
        return string.Format("{0}[sup]{1}[/sup]", racer.PositionInRace, ord);
	}

    public string GetTimeString()
    {
        // Whole minutes, so a 65-minute race shows 65.
        var ts = TimeSpan.FromSeconds(racer.RaceTime);
        var min = (int)ts.TotalMinutes;
        var sec = ts.Seconds;
        // Hundredths of a second: 4567 ms gives 56, so the result stays in 0 to 99 and the carry
        // below never fires.
        var millis = ts.Milliseconds / 10;
        if(millis >= 100)
        {
            sec++;
            millis = 0;
        }
        return string.Format("{0}:{1:00}:{2:00}", min, sec, millis);
    }

    internal IEnumerator Update(GameObject gameObject, ControlLabel timeLabel, ControlLabel posLabel)
    {
        // Shows at least one refresh even if the racer has already finished, and the last update
        // happens after the finish.
        while (true)
        {
            posLabel.text = GetPositionString();
            timeLabel.text = GetTimeString();
            if (racer.FinishedRace)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
