namespace Sugar.Tutorial
{
    /// <summary>
    /// The letter names are kept as they are.
    /// </summary>
    public enum TutorialModeEnum
    {
        A, //show the next step that is designated in json
        A2, //show the next step that is designated in json(overridden by the user)
        B, // no need to do anything the tutorial is showing like normal
        C // blackOut Tutorial no grey out
    }
}
