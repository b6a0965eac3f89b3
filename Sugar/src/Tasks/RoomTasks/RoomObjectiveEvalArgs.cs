namespace Sugar.Tasks.RoomTasks
{
/// <summary>
/// Room objective eval arguments.
/// Implemented as a simple struct to be packed and compared against trigger evaluations
/// </summary>
public class RoomObjectiveEvalArgs
{
	//item category
	public string Category{ get; set; }
	//item sub category
	public string Subcategory{ get; set; }
	//item quality
	public int Quality{ get; set; }
	//currency for sale
	public string Currency{ get; set; }
	//price of item
	public int Price{ get; set; }

	public RoomObjectiveEvalArgs() { }

	public override string ToString()
	{
		return string.Format("[ObjectiveEvalArgs: Category={0}, Subcategory={1}, Quality={2}, Currency={3}, Price={4}]",
			Category, Subcategory, Quality, Currency, Price);
	}
}
}
