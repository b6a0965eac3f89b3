/*
 * Plain NPC behavior with the base settings. AddBehavior attaches it for the asset named npc0001.
 */
namespace Sugar.WorldObjects.Items.Behavior
{
	public class AdvisorBehavior : NpcBehavior
	{
	}
}
