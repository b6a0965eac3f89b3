using System;
using Sugar.AbstractObjects.Timers;

namespace Sugar.Commands 
{
	/// <summary>
	/// There are times when we want to queue up a bunch of actions to run in Unity update.
	/// A TimerCommand allows us an easy and safe way to do this.
	/// 
	/// You associate the timer with your command.  The next time the global timer ticks
	/// your command will be fired which will execute all your actions.
	/// </summary>
	public class TimerCommand : Command, ITimerCommand
	{
		/// <summary>
		/// A TimerCommand removes its own timer from TimerManager after it executes, so it fires
		/// once per registration.
		/// </summary>
		public ITimer Timer { get; set; }

		public ITimerManager TimerManager { get; set; }

		public TimerCommand()
		{
		}

		public TimerCommand(object owner, Action<object> executeAction):base(owner, executeAction)
		{
		}

		public TimerCommand(object owner):base(owner)
		{
		}

		/// <summary>
		/// This results in the command being fired after the timer loops. This is typically the mechanism we use
		/// to beak from wahtever we are currently doing in order to execute something at a defined rate.
		/// </summary>
		/// <param name="owner">The opject that is the recepient of the executeAction.</param>
		/// <param name="executeAction">What should we do once the execute command is inevitably called?</param>
		/// <param name="timer">How to hold our commands.  Never use Application.SystemServices.TimerService in other code to avoid singleton coupling.</param>
		public TimerCommand(object owner, Action<object> executeAction, ITimer timer)
			:this(owner, executeAction)
		{
			this.Timer = timer;
		}

		public TimerCommand(object owner, Action<object> executeAction, ITimer timer, ITimerManager timerManager)
			:this(owner, executeAction, timer)
		{
			this.TimerManager = timerManager;
		}

		public override void Execute()
		{
			base.Execute();

			// With no manager set, Timer stays registered wherever it was added.
			if (TimerManager != null)
			{
				// Runs after every handler, so a handler can still use Timer while it executes.
				TimerManager.Remove(Timer);
			}
		}
	}
}
