using System;
using System.Collections.Generic;
using ProtoBuf;


namespace Sugar.Tasks.GeneralTasks
{
/// <summary>
/// General task triggers are gating conditions that determine if a General Task is exposed as eligible for 
/// the player to start.  
/// 
/// EVALUATION ALGORITHM: After each General Task trigger ends (collect/claim/complete), routines will attempt to
/// reactivate General Task templates when ALL triggers are deterministically satisfied.  Tasks will not be activated 
/// if they are already active until the trigger is effectively toggled.
/// </summary>
[ProtoContract(ImplicitFields = ImplicitFields.None)]
public class GeneralTaskTriggers
{
	/// <summary>
	/// Not a ProtoMember, so it is never serialized; it only keeps the per-slot outcome of the last
	/// Evaluate call.
	/// </summary>
	public List<bool> TriggersResult { get; private set; }

	
	/// <summary>
	/// Once true, Evaluate returns true at once without checking any trigger again.
	/// </summary>
	[ProtoMember(2)]
	public bool IsActive { get; set; }
	
	[ProtoMember(3)]
	public bool NpcArrivalEnabled { get; set; }
	[ProtoMember(4)]
	public string NpcArrival { get; set; }
	
	[ProtoMember(5)]
	public bool RoomTypeEnabled { get; set; }
	[ProtoMember(6)]
	public string RoomType { get; set; }
	
	[ProtoMember(7)]
	public bool RoomLevelEnabled { get; set; }
	[ProtoMember(8)]
	public int RoomLevel { get; set; }
	
	[ProtoMember(9)]
	public bool GeneralTaskCompletedEnabled { get; set; }
	[ProtoMember(10)]
	public string GeneralTaskCompleted { get; set; }

	[ProtoMember(11)]
	public bool PlayerLevelEnabled { get; set; }		
	[ProtoMember(12)]
	public int PlayerLevel { get; set; }
	
	[ProtoMember(13)]
	public bool PlayerPrestigeEnabled { get; set; }	
	[ProtoMember(14)]
	public int PlayerPrestige { get; set; }
	
	[ProtoMember(15)]
	public bool PlotUnlockedEnabled { get; set; }
	[ProtoMember(16)]
	public int PlotUnlocked { get; set; }
	
	[ProtoMember(17)]
	public bool QuestCompletedEnabled { get; set; }
	[ProtoMember(18)]
	public string QuestCompleted { get; set; }
	
	[ProtoMember(19)]
	public bool RoomTaskCompletedEnabled { get; set; }
	[ProtoMember(20)]
	public string RoomTaskCompleted { get; set; }


	/// <summary>
	/// Default constructor.
	/// The values that a trigger control are as follows:
	/// [0] - NpcArrival
	/// [1] - RoomType
	/// [2] - RoomLevel
	/// [3] - GeneralTaskCompleted
	/// [4] - PlayerLevel
	/// [5] - PlayerPrestige
	/// [6] - PlotUnlocked
	/// [7] - QuestCompleted
	/// [8] - RoomTaskCompleted
	/// </summary>
	public GeneralTaskTriggers ()
	{
		// Nine slots, one for each trigger, indexed by EvalTrigger; a slot that is never written
		// stays false and keeps the result false.
		this.TriggersResult = new List<bool> { false, false, false, false, false, false, false, false, false };
	}


	/// <summary>
	/// Evaluate the specified evalArgs.
	/// Result vector of Trigger evaluation
	/// 
	/// The 9 slots for wired triggers are arranged as a top-down/left-to-right configuration
	/// 
	/// [0]--[1]--[2]
	///  |    |    |
	/// [3]--[4]--[5]
	///  |    |    |
	/// [6]--[7]--[8]
	///
	/// Arguments:
	/// [ NpcArrival, RoomType, RoomLevel,
	/// GeneralTaskCompleted, PlayerLevel, PlayerPrestige,
	/// PlotUnlocked, QuestCompleted, RoomTaskCompleted]
	/// 
	/// </summary>
	/// <param name="evalArgs">Evaluation arguments Vector.</param>
	public bool Evaluate(
		GeneralTasksTriggersEvalArgs evalArgs)
	{
		// Assignment order below does not matter, since every slot is written before the all-true
		// check.
		Boolean result = false;
		
		// If trigger is already active, this is done.
		if (this.IsActive) {
			return true;
		}
		
		this.TriggersResult[(int)EvalTrigger.GeneralTaskCompleted] = 
			IsEquals (this.GeneralTaskCompleted, evalArgs.GeneralTaskCompleted, this.GeneralTaskCompletedEnabled);
		this.TriggersResult[(int)EvalTrigger.NpcArrival] = 
			IsEquals (this.NpcArrival, evalArgs.NpcArrival, this.NpcArrivalEnabled);
		this.TriggersResult[(int)EvalTrigger.PlayerLevel] = 
			IsEquals (this.PlayerLevel, evalArgs.PlayerLevel, this.PlayerLevelEnabled);
		this.TriggersResult[(int)EvalTrigger.PlayerPrestige] = 
			IsEquals (this.PlayerPrestige, evalArgs.PlayerPrestige, this.PlayerPrestigeEnabled);
		this.TriggersResult[(int)EvalTrigger.PlotUnlocked] = 
			IsEquals (this.PlotUnlocked, evalArgs.PlotUnlocked, this.PlotUnlockedEnabled);
		this.TriggersResult[(int)EvalTrigger.QuestCompleted] = 
			IsEquals (this.QuestCompleted, evalArgs.QuestCompleted, this.QuestCompletedEnabled);
		this.TriggersResult[(int)EvalTrigger.RoomLevel] = 
			IsEquals (this.RoomLevel, evalArgs.RoomLevel, this.RoomLevelEnabled);
		this.TriggersResult[(int)EvalTrigger.RoomTaskCompleted] = 
			IsEquals (this.RoomTaskCompleted, evalArgs.RoomTaskCompleted, this.RoomTaskCompletedEnabled);
		this.TriggersResult[(int)EvalTrigger.RoomType] = 
			IsEquals (this.RoomType, evalArgs.RoomType, this.RoomTypeEnabled);
		

		// Evaluate
		result = this.TriggersResult.TrueForAll (x => x == true);
		
		// Wire trigger state for wired triggers.
		this.IsActive = result;
		
		// IsActive now holds the result, so a later call returns true even if the arguments no
		// longer match.
		return result;
	}
	
	
	/// <summary>
	/// Determines whether the specified arguments come disabled/unwired.
	/// </summary>
	/// <returns><c>true</c> if is equals the specified lvalue rvalue enabled; otherwise, <c>false</c>.</returns>
	/// <param name="lvalue">Lvalue.</param>
	/// <param name="rvalue">Rvalue.</param>
	/// <param name="enabled">If set to <c>true</c> determining if lvalue is enabled (automatically returns true if not)</param>
	static Boolean IsEquals(String lvalue, String rvalue, Boolean enabled)
	{
		// Not eligible for evaluation
		if (!enabled) {
			// A disabled trigger never blocks activation.
			return true;
		}
		
		// Null and empty count as equal, so an unset trigger value matches an unset argument.
		Boolean result = String.IsNullOrEmpty (lvalue) && String.IsNullOrEmpty (rvalue);
				
		if (!result)
			result = String.Compare (lvalue, rvalue, StringComparison.OrdinalIgnoreCase) == 0;

		return result;
	}
	
	
	/// <summary>
	/// Determines whether the specified lvalue rvalue enabled.
	/// </summary>
	/// <returns><c>true</c> if is equals the specified lvalue rvalue enabled; otherwise, <c>false</c>.</returns>
	/// <param name="lvalue">Lvalue.</param>
	/// <param name="rvalue">Rvalue.</param>
	/// <param name="enabled">If set to <c>true</c> determining if lvalue is enabled (automatically returns true if not)</param>
	static Boolean IsEquals(int lvalue, int rvalue, Boolean enabled)
	{	
		// Not eligible for evaluation, automatically eval true
		if (!enabled) {
			// A disabled trigger never blocks activation.
			return true;
		}
		
		// A threshold of zero always passes.
		Boolean result = lvalue == 0;
				
		if (!result)
			result = rvalue >= lvalue;
		
		return result;
	}
}
}
