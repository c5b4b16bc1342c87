/// <summary>
/// The running race's score and start time; the newest one made is current.
/// </summary>
public class RaceState
{
    public static RaceState current;

    public int score;
    public float raceStartTime;

    public RaceState()
    {
        current = this;
    }
}
