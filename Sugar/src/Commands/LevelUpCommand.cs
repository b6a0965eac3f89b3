/*
 * A command that adds an integer level to the owner and execute action handled by its base
 * Command. The three-argument constructor reuses the two-argument one, then stores the level.
 */
using System;

namespace Sugar.Commands
{
    public class LevelUpCommand : Command, ILevelUpCommand
    {
        public int ActualLevel { get; set; }

        public LevelUpCommand(object owner, Action<object> executeAction) : base(owner, executeAction)
        {
        }

        public LevelUpCommand(object owner) : base(owner)
        {
        }

        public LevelUpCommand(object owner, Action<object> executeAction, int actualLevel) : this(owner, executeAction)
        {
            ActualLevel = actualLevel;
        }

        public LevelUpCommand()
        {
        }
    }
}
