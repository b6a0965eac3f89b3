using System.Collections.Generic;
using Sugar.Tasks.GeneralTasks;
using Sugar.Tasks.RoomTasks;
using ProtoBuf;


namespace Sugar.Tasks
{
[ProtoContract(ImplicitFields = ImplicitFields.None)]
public class TaskData
{
	//the unique task identifier that represents this task. Other tasks may reference this task by its TaskId.
	[ProtoMember(1)]
	public string TaskId { get; set; }
	
	//string representation of the type of task (i.e. AutomationTask, DeliveryTransport). Will be serialized as a string
	[ProtoMember(2)]
	public string Type { get; set; }
	
	//type string representation of which room this task should exist on. Will be serialized as a string
	[ProtoMember(3)]
	public string Room { get; set; }
	
	/// <summary>
	/// Order is not explained here; the code only stores it.
	/// </summary>
	[ProtoMember(4)]
	public int Order { get; set; }
	
	//details of an objective that the player must satisfy to complete this task
	[ProtoMember(5)]
	public List<RoomObjectiveData> Objectives { get; set; }
	
	[ProtoMember(6)]
	public string Title { get; set; }
	
	[ProtoMember(7)]
	public string Description { get; set; }
	
	//data for all tasks that should be activated next time
	[ProtoMember(8)]
	public List<NextTask> Next { get; set; }
	
	//the details of the experience earned or items gifted on completion of a task
	[ProtoMember(9)]
	public Reward Reward { get; set; }
	
	[ProtoMember(10)]
	public List<GeneralObjectiveData> GeneralObjectives { get; set; }
	
	/// <summary>
	/// Decides when this task may unlock; see GeneralTaskTriggers.Evaluate.
	/// </summary>
	[ProtoMember(11)]
	public GeneralTaskTriggers Triggers { get; set; }
	
	[ProtoMember(12)]
	public string BeginningDialog { get; set; }
	[ProtoMember(13)]
	public string MiddleDialog { get; set; }
	[ProtoMember(14)]
	public string EndDialog { get; set; }
	
	[ProtoMember(15)]
	public int LevelRequirement { get; set; }

	public override string ToString()
	{
		// Objectives and Reward print only their type name or ToString, and each next task is
		// appended after it.
		string str = string.Format("[Task: TaskId={0}, Type={1}, Room={2}, Order={3}, Objectives={4}, Title={5}, " +
									"Description={6}, Reward={7}]",
			TaskId, Type, Room, Order, Objectives, Title, Description, Reward);

		if (Next != null)
		{
			foreach (var item in Next)
			{
				str += string.Format("[NextTask: TaskId={0}]", item.TaskId);
			}
		}

		return str;
	}
}
}
