namespace Sugar.AbstractObjects.Timers
{
    /// <summary>
    /// The states a timer goes through; its state string is saved and restored as one of these.
    /// </summary>
    public static class TimerStates
    {
        public const string NotStarted = "NotStarted";
        public const string Start = "Start";
        public const string Stop = "Stop";
        public const string Expired = "Expired";
    }
}
