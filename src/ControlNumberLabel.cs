/// <summary>
/// A whole number shown through its label.
/// </summary>
public class ControlNumberLabel : ControlLabel
{
    private int number;

    public int value
    {
        get { return this.number; }
        set
        {
            this.number = value;
            this.text = value.ToString("n0");
        }
    }
}
