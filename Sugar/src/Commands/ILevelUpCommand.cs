using Sugar.AbstractObjects.Timers;

namespace Sugar.Commands
{
    /// <summary>
    /// A player level command carries the player's actual level
    /// </summary>
    public interface ILevelUpCommand : ICommand
    {
        /// <summary>
        /// This member carries the level value, unlike the base command.
        /// </summary>
        int ActualLevel { get; set; }
    }
}
