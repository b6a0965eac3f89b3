using System;
using System.Collections.Generic;

namespace Sugar.Commands
{
	/// <summary>
	/// A command can be assigned to any event to allow for anonymous commands that can be
	/// passed around. Any number of action handlers can be added when the command is executed.
	/// The commands eliminate the need for lambdas which are syntax sugar for registering
	/// event handlers.  Since in this case, we're not executing them but passing them around
	/// as commands, we need a named command object to pass.
	/// </summary>
	public class Command : ICommand
	{
		/// <summary>
		/// Runs in list order; AddHandler puts new handlers first, AddHandlerToEnd puts them last.
		/// </summary>
		protected readonly List<Action<Object>> handlers = new List<Action<Object>>();

		/// <summary>
		/// Store handlers to be removed until we are done iterating on them.  This way
		/// we never alter the handlers collection while we are executing.
		/// </summary>
		private readonly List<Action<Object>> handlersToRemove = new List<Action<Object>>();
		/// <summary>
		/// True only during the handler loop in Execute; while it is set, removals wait and Cleanup
		/// does nothing.
		/// </summary>
		private bool executing;

		/// <summary>
		/// An optional command state that allows for a command to potentially be
		/// disabled or enabled.
		/// </summary>
		public Func<bool> CanExecute { get; set; }

		public Command()
		{
			// Allows execution by default; ClearHandlers swaps in a check that always refuses, for
			// good.
			CanExecute = () => { return true; };
		}

		public Command(Object owner, Action<Object> executeAction)  : this()
		{
			Owner = owner;
			AddHandler(executeAction);
		}

		public Command(Object owner) : this()
		{
			Owner = owner;
		}

		/// <summary>
		/// Task command are inserted at the front.   Since the command 
		/// is executed first everywhere else in the code the AddHanlder gets
		/// called first (top of file) and the other AddHanlders get called
		/// after AddHandler.  This allows a controller to preserve ordering
		/// on when actions are executed.
		/// </summary>
		/// <param name="handler">Method to call when this cmommand is called.</param>
		public void AddHandler(Action<Object> handler)
		{
			// The most recently added handler runs first, e.g. adding A and then B runs B before
			// A.
			handlers.Insert(0, handler);
		}

		public void AddHandlerToEnd(Action<Object> handler)
		{
			handlers.Add(handler);
		}

		/// <summary>
		/// Remove an Action from our command.  The removal is deferred while the command is executing.
		/// </summary>
		/// <param name="handler">The Action to remove.</param>
		public void RemoveHandler(Action<Object> handler)
		{
			// Handlers not in the list are ignored. Called during Execute, the removal waits until
			// the loop is finished.
			if (handlers.Contains(handler))
			{
				handlersToRemove.Add(handler);
				Cleanup();
			}
		}

		/// <summary>
		/// This removes all handlers attached to the command...
		/// 
		/// Note that you will need to rely on things like TimerCommands to let you know when a command and its associated actions are going away and that you need to clean up
		/// your object so it can go away. It also has the effect of telling all future comands attached via subsequent calls to 'AddHanlder()' to do nothing
		/// when executed. So this should be reserved for when you know you won't be needing to ever execute your command again.
		/// </summary>
		public void ClearHandlers()
		{
			// This and Execute() are dependent on only one thread making these method calls at a time.
			// When not in editor, we call these from the main thread in update (Global). Same is true in Design Mode. If you try to call it
			// from another thread, i.e. consumeTask you'll have to add safe guards that prevent the list from being
			// manipulated by more than one method at a time.

			CanExecute = () => { return false; };

			// While handlers are running they all go on the removal list, and the Cleanup after
			// the loop empties the list.
			if (!executing)
			{
				handlers.Clear();
				handlersToRemove.Clear();
			}
			else
			{
				// Then we are executing it and this is happening from one of those handlers. So we need to mark them dirty and have Execute clear them when it's done.
				// this just prevents us from executing them but they will get pruned the next time execute is called. that should be ok.
				handlersToRemove.AddRange(handlers);
			}
		}

		public Object Owner { get; set; }

		/// <summary>
		/// Clean up any handlers that were marked for removal.   This is needed in case
		/// any of our handlers removed other handlers in the middle of our loop.
		/// </summary>
		void Cleanup()
		{
			// Does nothing mid-loop; the list is pruned only after the loop, so it never changes
			// while in use.
			if (!executing)
			{
				// remove the handlers we marked as dirty in ClearHandlers()
				foreach (Action<Object> action in handlersToRemove)
				{
					handlers.Remove(action);
				}
				handlersToRemove.Clear();
			}
		}

		public virtual void Execute()
		{
			// prevents the same command from executing multiple times.
			// Effectively queues up commands that are attempted while execution.
			// So would have to call execute later on to run it a second time.

			if (CanExecute())
			{
				executing = true;
				try
				{
					// Create copy of our collection to iterate over so that other tasks
					// can safely make calls to RemoveEvent 
					var handlersCopy = new List<Action<object>>(handlers);
					foreach (Action<object> handler in handlersCopy)
					{
						handler(this);
					}
				}
				finally
				{
					// make sure if an exception is throw that we restore our
					// state to being able to execute commands again.
					executing = false;
				}
			}

			// Runs even when CanExecute refuses, so removals that were waiting are still applied.
			Cleanup();
		}
	}
}
