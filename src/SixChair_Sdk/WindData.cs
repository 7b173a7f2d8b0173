namespace SixChair_Sdk
{
    /// <summary>
    /// One wind cue: the time in milliseconds from the track start, and whether the fan goes on.
    /// </summary>
    public class WindData
    {
        public int Time;
        public bool OnOff;
    }
}
