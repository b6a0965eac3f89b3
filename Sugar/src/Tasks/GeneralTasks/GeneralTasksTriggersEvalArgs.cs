using System;

namespace Sugar.Tasks.GeneralTasks
{
/// <summary>
/// General task trigger evaluation state.
/// Implemented as a simple struct to be packed and compared against trigger evaluations
/// </summary>
public class GeneralTasksTriggersEvalArgs
{
	public String NpcArrival { get; set; }
	public String RoomType { get; set; }
	public Int32 RoomLevel { get; set; }
	public String GeneralTaskCompleted { get; set; }
	public Int32 PlayerLevel { get; set; }
	public Int32 PlayerPrestige { get; set; }
	public Int32 PlotUnlocked { get; set; }
	public String QuestCompleted { get; set; }
	public String RoomTaskCompleted { get; set; }
	
	
	public GeneralTasksTriggersEvalArgs ()
	{
		// Strings start empty rather than null, so an unset argument matches an unset trigger
		// value.
		this.NpcArrival = String.Empty;
		this.RoomType = String.Empty;
		this.GeneralTaskCompleted = String.Empty;
		this.QuestCompleted = String.Empty;
		this.RoomTaskCompleted = String.Empty;
	}
}
}
