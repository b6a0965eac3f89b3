namespace Sugar
{
    /// <summary>
    /// The player's game state and sub state, as the startup steps read them.
    /// </summary>
    public interface IGlobalData
    {
        IState GameState { get; }
        IState GameSubState { get; }
    }
}
