/*
 * Player-wide state with no logic of its own. It holds tutorial progress (trigger flags, current
 * step names, completion flags and the running tutorial), first-time resource collection flags,
 * dialog and message queues kept as single strings, prestige and plot counts, and the daily-reward
 * day and next timestamp. Every member is an auto-property, so a fresh instance has 0, false or
 * null until something assigns it.
 */
using Newtonsoft.Json;

namespace Sugar
{
	/// <summary>
	/// Derives from Entity, so it is handled wherever the base Entity type is accepted, and it
	/// carries no validation.
	/// </summary>
	public class GlobalData : Entity
	{
		public int NeedMoreGoldFirstTime
        {
            get;
            set;
        }

		public string GameState
		{
			get;
			set;
		}

		public string WallState
		{
			get;
			set;
		}

		public int Prestige
		{
			get;
			set;
		}

		public int UnlockedPlotCount
		{
			get;
			set;
		}

		/// <summary>
		/// Stored as a long, like NextDailyRewardTimestamp; nothing here sets its unit.
		/// </summary>
		public long StopTime
		{
			get;
			set;
		}

		public bool TriggerTutorialB
		{ 
			get;
			set;
		}

		public bool TriggerTutorialA2
		{ 
			get;
			set;
		}

		public bool TriggerTutorialC
		{ 
			get;
			set;
		}

		public string TutorialAStep
		{
			get;
			set;
		}

		public string TutorialA2Step
        {
            get;
            set;
        }

		public string TutorialBStep
		{ 
			get;
			set;
		}

		public string TutorialCStep
        {
            get;
            set;
        }

		public string RunningTutorial
		{
			get;
			set;
		}

		public bool IsTutorialACompleted
		{
			get;
			set;
		}

		public bool IsTutorialA2Completed
        {
            get;
            set;
        }

		public bool IsTutorialBCompleted
		{ 
			get;
			set;
		}

		public bool IsTutorialCCompleted
        {
            get;
            set;
        }

		public bool InitialGoldCollected
		{
			get;
			set;
		}

		public bool InitialGemsCollected
		{
			get;
			set;
		}

		public bool InitialWoodCollected
        {
            get;
            set;
        }

		public string AttentionDialog
        {
            get;
            set;
        }

		/// <summary>
		/// These string members hold whole collections as one value; the format is decided by
		/// whatever writes them, not here.
		/// </summary>
		public string CollapsedContextualMessages
		{
			get;
			set;
		}

		public string PendingDialogs
        {
            get;
            set;
        }

		public int PushNotificationPromptStatus
        {
            get;
            set;
        }

		public string CompletedTasks
		{
			get;
			set;
		}
            
		public int CurrentDailyDay
		{
			get;
			set;
		}

		public long NextDailyRewardTimestamp
		{
			get;
			set;
		}
	}
}
