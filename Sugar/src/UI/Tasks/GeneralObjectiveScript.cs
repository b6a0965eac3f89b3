using Sugar.Tasks.GeneralTasks;

namespace Sugar.UI.Tasks
{
	/// <summary>
	/// Pooled row for a general objective: its description, checked once complete.
	/// </summary>
	public class GeneralObjectiveScript : ObjectiveScript
	{
		private static UIPool<GeneralObjectiveScript> pool = new UIPool<GeneralObjectiveScript>("UI/Tasks/Prefabs/GeneralObjective");

		public static GeneralObjectiveScript Get(GeneralObjective objective)
		{
			var objectiveScript = pool.Get();
			objectiveScript.Text.text = objective.ToolData.Description;
			objectiveScript.CheckObject.SetActive(objective.IsComplete);
			return objectiveScript;
		}

		public void Dispose()
		{
			pool.Return(this);
		}
	}
}
