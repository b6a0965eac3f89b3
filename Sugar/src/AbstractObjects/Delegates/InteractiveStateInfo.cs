namespace Sugar.AbstractObjects.Delegates
{
    /// <summary>
    /// The values a controller's InteractiveState takes: whether the player has it selected.
    /// </summary>
    public static class InteractiveStateInfo
    {
        public static class StateList
        {
            public static class States
            {
                public const string NotSelected = "NotSelected";
                public const string Selected = "Selected";
            }
        }
    }
}
