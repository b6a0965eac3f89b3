using Sugar.AbstractObjects.Timers;

namespace Sugar.Commands
{
    /// <summary>
    /// A timer command provides a callback for when a timer reaches its expiration time
    /// </summary> 
    public interface ITimerCommand : ICommand
    {

        /// <summary>
        /// The timer associated with the timer command is also accessible and will be passed in on execute
        /// </summary>
        ITimer Timer { get; set; }
        /// <summary>
        /// The manager is exposed alongside the timer.
        /// </summary>
        ITimerManager TimerManager { get; set; }

    }

}
