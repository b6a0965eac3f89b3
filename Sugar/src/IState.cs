using Sugar.Commands;

namespace Sugar
{
    /// <summary>
    /// IState interface.
    ///     Provides control of an object's current state, as well as the ability to
    ///     rollback to the previous state if necessary.
    ///     Setting it to a new state causes events fired and logic inside the State implementation
    ///     to be executed, and we can push notify updates to the state change.
    /// </summary>
    public interface IState
    {
        /// <summary>
        /// Current is assignable directly, while Previous is read-only.
        /// </summary>
        string Current { get; set; }
        string Previous { get; }

        /// <summary>
        /// State changed event, displays the current state and the previous state
        /// </summary>
        ICommand StateChangeCommand { get; set; }

        /// <summary>
        /// State changed event, fires when the state becomes a new state
        /// </summary>
        ICommand NewStateEnteredCommand { get; set; }

        /// <summary>
        /// Set changes the state; Initialize sets the starting state.
        /// </summary>
        void Set(string state);
        /// <summary>
        /// Initialize takes the starting state as a string.
        /// </summary>
        void Initialize(string state);
    }
}
