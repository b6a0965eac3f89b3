namespace Sugar.Tasks
{
/// <summary>
/// Not a proto contract. The states are kept as strings, and only TaskId and Type are copied from
/// the template.
/// </summary>
public class TaskRuntime : Entity
{
	public string TaskId { get; set; }
	//the string representation of the type of this task. Deserializes into the proto-buf of same name.
	public string Type { get; set; }
	public bool IsComplete { get; set; }
	public bool IsActive { get; set; }
	public string ObjectivesState { get; set; }
	public string TriggersState { get; set; }
	public string AssociatedItemIds { get; set; }
	public long ActivationTime { get; set; }
	public bool Viewed { get; set; }
	
	public TaskRuntime() { }

	public TaskRuntime(TaskData toolData)
	{
		TaskId = toolData.TaskId;
		Type = toolData.Type;
		//another parser/controller method should deserialize the state when the task is loaded by the game.
	}

	public override string ToString()
	{
		string str = string.Format(
			"[TaskRuntime: IsComplete={0}, TaskId={1}, IsActive={2}, ObjectivesState={3}]",
			IsComplete, TaskId, IsActive, ObjectivesState);
		return str;
	}
}
}
