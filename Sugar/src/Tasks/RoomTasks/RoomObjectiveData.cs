/*
 * Describes one room-task objective: a description, a target count, and optional filters for item
 * category, subcategory, quality, standard and premium, each paired with an Enabled flag that says
 * whether the filter applies. Only tagged members serialize; tag 3 is unassigned, so the tags run
 * 1, 2, then 4 to 13.
 */
using ProtoBuf;

namespace Sugar.Tasks.RoomTasks
{
[ProtoContract(ImplicitFields = ImplicitFields.None)]
public class RoomObjectiveData
{
	[ProtoMember(1)]
	public string Description { get; set; }

	[ProtoMember(2)]
	public int Count { get; set; }

	//item category
	[ProtoMember(4)]
	public bool CategoryEnabled { get; set; }
	[ProtoMember(5)]
	public string Category { get; set; }

	//item sub category
	[ProtoMember(6)]
	public bool SubcategoryEnabled { get; set; }
	[ProtoMember(7)]
	public string Subcategory { get; set; }

	//item quality
	[ProtoMember(8)]
	public bool QualityEnabled { get; set; }
	[ProtoMember(9)]
	public int Quality { get; set; }

	/// <summary>
	/// Standard and Premium use the same pairing of an Enabled flag and a value as the item filters
	/// above.
	/// </summary>
	[ProtoMember(10)]
	public bool StandardEnabled { get; set; }
	[ProtoMember(11)]
	public int Standard { get; set; }

	[ProtoMember(12)]
	public bool PremiumEnabled { get; set; }
	[ProtoMember(13)]
	public int Premium { get; set; }

	public RoomObjectiveData() { }

	/// <summary>
	/// Prints every serialized member in tag order, with each flag beside its value.
	/// </summary>
	public override string ToString()
	{
		return string.Format("[Objective: Description={0}, Count={1}, CategoryEnabled={2}, Category={3}, SubcategoryEnabled={4}, " +
			"Subcategory={5}, QualityEnabled={6}, Quality={7}, StandardEnabled={8}, Standard={9}, PremiumEnabled={10}, Premium={11}]",
			Description, Count, CategoryEnabled, Category, SubcategoryEnabled, Subcategory, QualityEnabled, Quality, StandardEnabled,
			Standard, PremiumEnabled, Premium);
	}
}
}
