using Sugar.Common;
using System;

namespace Sugar.Commands
{
    /// <summary>
    /// A class that allows callers to register a delegate and get back a command.
    /// </summary> 
    public interface ICommand
	{       
        /// <summary>
        /// Determines if the command can execute
        /// </summary>
        Func<bool> CanExecute { get; set; }

		/// <summary>
		/// Adds the handler to the command wherein it is executed first when the command is executed
		/// </summary>
		void AddHandler(Action<object> handler);

		/// <summary>
		/// Adds the handler to the command wherein it is executed last when the command is executed
		/// </summary>
		void AddHandlerToEnd(Action<object> handler);

        /// <summary>
        /// Removes the handler from the command.
        /// </summary>
        void RemoveHandler(Action<object> handler);

        /// <summary>
        /// Gets or sets the owner of the command.
        /// </summary>
        object Owner { get; set; }

        /// <summary>
        /// Executes the command with a given parameter.
        /// </summary>
        void Execute();

        /// <summary>
        /// Clears the handlers.
        /// </summary>
        void ClearHandlers();
	}
}
