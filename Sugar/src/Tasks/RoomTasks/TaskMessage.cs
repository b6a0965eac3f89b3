/*
 * A room task message; RoomObjectiveMet is the only member, at 0.
 */
namespace Sugar.Tasks.RoomTasks
{
	public enum TaskMessage
	{
		RoomObjectiveMet
	}
}
