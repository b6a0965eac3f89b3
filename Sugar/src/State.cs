/*
 * Holds a string state, remembers the previous value and runs commands when the value changes. Set
 * fires StateChangeCommand and then NewStateEnteredCommand, while Initialize fires only the first.
 * Both do nothing when the new value equals the current one.
 */
using Sugar.Commands;
using Sugar.Common;

namespace Sugar
{
    public class State:
    IState
    {
        protected string current;
        public string Current { get { return current; } set { Set(value); } }
        public string Previous { get; protected set; }

        public State(string state) {
            current = state;
            Previous = "NotSet";
        }

        public State(string state, ICommand stateChangeCommand, ICommand newStateEntered)
            : this(state) {
            StateChangeCommand = stateChangeCommand;
            NewStateEnteredCommand = newStateEntered;
            // Fires the change command during construction for any starting state other than
            // "NotSet".
            if (current != "NotSet") {
                StateChangeCommand.Execute();
            }
        }

        public State(string state, ICommand stateChangeCommand)
            : this(state) {
            StateChangeCommand = stateChangeCommand;
        }

        public ICommand StateChangeCommand { get; set;}
        public ICommand NewStateEnteredCommand { get; set; }

        /// <summary>
        /// StateChangeCommand must be assigned first: the one-argument constructor leaves it null.
        /// </summary>
        public virtual void Set(string state) {
            if (current != state) {
                Previous = current;
                current = state;
                StateChangeCommand.Execute();
                if (NewStateEnteredCommand != null) {
                    NewStateEnteredCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Unlike Set, this skips NewStateEnteredCommand.
        /// </summary>
        public virtual void Initialize(string state) {
            if (current != state) {
                Previous = current;
                current = state;
                StateChangeCommand.Execute();
            }
        }

    }
}
