/*
 * Runs an NPC's animation and wandering as a small command state machine. Each Command pairs an
 * animation state with a status, and Play shows the current command's state on RenderedObject2D.
 * When an animation ends, HandleStateComplete takes the next queued command or an idle one, may
 * roll for an action or a walk, and plays again. Walks go through TryWalkSomewhere, which picks
 * the home space, a random space or a nearby point, asks the NavManager for a path, and hands the
 * waypoints to NavController one at a time. The WalkComplete handler advances those waypoints.
 * SetValues, overridable, sets the waits and chances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.Navigation;
using Sugar.WorldObjects.Spaces;
using UnityEngine;

namespace Sugar.WorldObjects.Items.Behavior
{
	public class NpcBehavior : MonoBehaviour
	{
		public enum NpcStatus
		{
			Idling,
			Acting,
			Walking,
			WaitingToWalk,
			AttemptingWalk
		}

		public enum CommandType
		{
			Single,
			Idle,
			Loop
		}

		public class Command
		{
			public Command(CommandType type, string state, NpcStatus status)
			{
				Type = type;
				State = state;
				Status = status;
			}

			public string State { get; set; }

			public NpcStatus Status { get; set; }

			public CommandType Type { get; set; }
		}

		/// <summary>
		/// Commands added with QueueCommand come ahead of the default idle command in
		/// SetNextCommand. StopWalking empties it.
		/// </summary>
		private readonly Queue<Command> CommandQueue = new Queue<Command>();

		/// <summary>
		/// Variable for any Door Delay - modify in SetValues() for specialized NPCs
		/// </summary>
		public float DoorSeconds;

		/// <summary>
		/// Holds every name passed to RegisterState, in order, including unrecognized ones. States
		/// returns this same list.
		/// </summary>
		private readonly List<string> states = new List<string>();

		/// <summary>
		/// ActChance determines how often the unit will act (0-:50-100). A higher number means more often.
		/// </summary>
		public int ActChance;

		/// <summary>
		/// WalkChance determines how often the unit will walk (0-:50-100). A higher number means more often.
		/// </summary>
		public int WalkChance;

		/// <summary>
		/// Stores the last chance calculated for an action to occur
		/// </summary>
		public float LastChance;

		/// <summary>
		/// MinimumWait is used as the minimum amount of time (in seconds) to wait before an action or walk can occur
		/// </summary>
		public int MinimumWait;

		/// <summary>
		/// MaximumWait is used as the maximum amount of time (in seconds) to wait before a guaranteed action or walk will occur
		/// </summary>
		public int MaximumWait;

		/// <summary>
		/// TotalWait contains in milliseconds that have passed since last action or walk
		/// </summary>
		public int TotalWait;

		/// <summary>
		/// Time of the last wait update. SetNextIdleState adds the time since then to TotalWait.
		/// </summary>
		public DateTime LastCheck;

		/// <summary>
		/// Set in SetValues. maxWalkAttempts caps TryWalkSomewhere calls per WalkSomewhere, and the
		/// chances are percentages tested against a roll of 1 to 99.
		/// </summary>
		protected int maxWalkAttempts;
		protected int walkAttempts;
		protected int walkSpaceChance;
		protected int walkHomeChance;
		protected bool outdoorsOnly;

		/// <summary>
		/// Filled by RegisterState for the idle, action and walk roles. Until a matching state is
		/// registered, a null name is passed to SelectState.
		/// </summary>
		private string idleState;

		private string actionState;

		private string walkState;

		/// <summary>
		/// Waypoints still to visit on the current walk. WalkPath refills it and GoToNextWaypoint
		/// consumes it.
		/// </summary>
		private Queue<Waypoint> currentPath;

		public List<string> States
		{
			get { return states; }
		}

		public Command CurrentCommand { get; private set; }

		public INavController NavController { get; set; }

		public IRenderedObject2D RenderedObject2D { get; set; }

		public bool CurrentTargetSet { get; set; }

		/// <summary>
		/// Static, so setting it stops action and walk rolls for every NpcBehavior at once.
		/// </summary>
		public static bool DisableActions { get; set; }

		public Vector3 CurrentTarget { get; set; }

		public SpaceController HomeSpace { get; set; }

		/// <summary>
		/// Is the NPC an NPC instead of just an object with the Behavior script.
		/// </summary>
		public bool IsNpc { get; set; }

		/// <summary>
		/// Handlers are attached only if NavController is already assigned when Unity calls Start.
		/// When a leg finishes, WalkComplete either continues to the next waypoint or, at the end
		/// of the path, clears the target and plays the next command. Rotated just replays the
		/// current state.
		/// </summary>
		private void Start()
		{
			LastCheck = DateTime.Now;
			if (NavController != null)
			{
				NavController.WalkComplete += (sender, args) =>
				{
					if (currentPath != null && currentPath.Count > 0)
					{
						GoToNextWaypoint();
					}
					else
					{
						CurrentTargetSet = false;
						SetNextCommand();
						Play();
					}
				};

				NavController.Rotated += (sender, args) =>
				{
					Play();
				};
			}
		}

		/// <summary>
		/// Gets the appropriate NPC behavior for the given item.
		/// </summary>
		/// <returns>The behavior.</returns>
		/// <param name="npc">Npc.</param>
		/// <param name="toolData">Tool data.</param>
		public static NpcBehavior AddBehavior(GameObject npc, ArtAssetObject toolData)
		{
			NpcBehavior behavior;
			switch (toolData.Name)
			{
				case "npc0001":
					behavior = npc.AddComponent<AdvisorBehavior>();
					break;
				case "npc0008":
					var knightBehavior = npc.AddComponent<AdventurerBehavior>();
					knightBehavior.IsKnight = true;
					behavior = knightBehavior;
					break;
				case "npc0009":
					var merchantBehavior = npc.AddComponent<AdventurerBehavior>();
					merchantBehavior.IsKnight = false;
					behavior = merchantBehavior;
					break;
				case "npc0010":
					var cookBehavior = npc.AddComponent<CookBehavior>();
					behavior = cookBehavior;
					break;
				default:
					behavior = npc.AddComponent<NpcBehavior>();
					break;
			}

			return behavior;
		}

		/// <summary>
		/// SetValues runs first so the chances and waits are set before any roll. RenderedObject2D
		/// must already be assigned, because Play reads it.
		/// </summary>
		public void Initialize(string startingState)
		{
			SetValues();
			CurrentCommand = new Command(CommandType.Single, startingState, NpcStatus.Idling);
			Play();
		}

		protected virtual void SetValues()
		{
			DoorSeconds = 2.0f;
			ActChance = 30;
			WalkChance = 50;
			MinimumWait = 5000;
			MaximumWait = 100000;
			maxWalkAttempts = 5;
			walkSpaceChance = 20;
			walkHomeChance = 50;
		}

		/// <summary>
		/// Matches roles case-insensitively but keeps the original spelling, so a state registered
		/// as "Idle" is played as "Idle". A later registration for the same role replaces the
		/// earlier one. Unknown names log a warning and are still added to States.
		/// </summary>
		public void RegisterState(string stateName)
		{
			switch (stateName.ToLower())
			{
				case "default":
				case "idle":
					idleState = stateName;
					break;
				case "idle-action":
					actionState = stateName;
					break;
				case "walk":
					walkState = stateName;
					break;
				default:
					Application.LogWarning("Unknown state detected: " + stateName);
					break;
			}

			states.Add(stateName);
		}

		/// <summary>
		/// Only Single and Idle commands advance here. A Loop command keeps replaying its state
		/// until a walk callback, the WalkComplete handler or StopWalking replaces it.
		/// </summary>
		public void HandleStateComplete()
		{
			switch (CurrentCommand.Type)
			{
				case CommandType.Single:
				case CommandType.Idle:
					SetNextCommand();

					if (CurrentCommand.Status == NpcStatus.Idling)
					{
						// When the roll asks for a walk, the idle animation becomes a Loop command
						// while the path is found, so later completions do not roll again.
						SetNextIdleState();
						if (CurrentCommand.Status == NpcStatus.WaitingToWalk)
						{
							CurrentCommand = new Command(CommandType.Loop, idleState, NpcStatus.WaitingToWalk);
							WalkSomewhere();
						}
					}

					break;
			}

			switch (CurrentCommand.Type)
			{
				case CommandType.Single:
				case CommandType.Idle:
				case CommandType.Loop:
					Play();
					break;
			}
		}

		public void QueueCommand(string state, NpcStatus status)
		{
			QueueCommand(new Command(CommandType.Single, state, status));
		}

		public void UpdatePath()
		{
			// Routes again to the target already recorded. If that fails, the target is dropped
			// and a fresh wander starts.
			if (CurrentTargetSet)
			{
				Vector3 target = CurrentTarget;
				FindPath(target, args =>
				{
					if (args.Success)
					{
						WalkPath(args.Path);
					}
					else
					{
						CurrentTargetSet = false;
						WalkSomewhere();
					}
				});
			}
		}

		/// <summary>
		/// Picks a point up to 10 units away on x and z, at the same height. For example, from (3,
		/// 0, 4) offsets of -2.5 and 7 target (0.5, 0, 11). A pathing failure retries through
		/// TryWalkSomewhere, which spends another attempt.
		/// </summary>
		public void TryWalkToWorld(Action<bool> done)
		{
			Vector3 currentPos = RenderedObject2D.UnityGameObject.transform.position;
			
			float xOffset = UnityEngine.Random.Range(-10f, 10f);
			float zOffset = UnityEngine.Random.Range(-10f, 10f);

			Vector3 offset = new Vector3(xOffset, 0f, zOffset);
			Vector3 target = currentPos + offset;

			FindPath(target, args =>
			{
				if (args.Success)
				{
					CurrentTargetSet = true;
					CurrentTarget = target;
					WalkPath(args.Path);
					if (done != null)
					{
						done(true);
					}
				}
				else
				{
					TryWalkSomewhere(done);
				}
			});
		}

		/// <summary>
		/// Resets the attempt counter. With maxWalkAttempts 5, attempts 1 to 4 try a walk and the
		/// fifth call reports failure. On failure the next command is chosen but not played here.
		/// </summary>
		public void WalkSomewhere()
		{
			walkAttempts = 0;
			TryWalkSomewhere(success =>
			{
				if (!success)
				{
					SetNextCommand();
				}
			});
		}

		/// <summary>
		/// The callback receives the path result whether or not it succeeded. Walking starts only
		/// on success.
		/// </summary>
		public void WalkToSpace(SpaceController spaceController, Action<bool> pathCalculated)
		{
			FindPath(spaceController, args =>
		  {
			  if (args.Success)
			  {
				  WalkPath(args.Path);
			  }

			  if (pathCalculated != null)
			  {
				  pathCalculated(args.Success);
			  }
		  });
		}

		private void QueueCommand(Command command)
		{
			CommandQueue.Enqueue(command);
		}

		private void Play()
		{
			Play(CurrentCommand.State);
		}

		/// <summary>
		/// Keeps the current frame when the state is unchanged, so replaying a looping animation
		/// does not restart it. A different state starts at frame 0.
		/// </summary>
		private void Play(string state)
		{
			int frame = 0;
			if (RenderedObject2D.CurrentDirection.CurrentStateName == state)
			{
				frame = RenderedObject2D.CurrentDirection.CurrentFrame;
			}

			RenderedObject2D.CurrentDirection.SelectState(state, RenderedObject2D.CurrentDirection.Alpha, frame);
		}

		/// <summary>
		/// Queued commands win; otherwise a fresh Idle command on the idle state is made.
		/// </summary>
		private void SetNextCommand()
		{
			if (CommandQueue.Count > 0)
			{
				CurrentCommand = CommandQueue.Dequeue();
			}
			else
			{
				CurrentCommand = new Command(CommandType.Idle, idleState, NpcStatus.Idling);
			}
		}

		/// <summary>
		/// Adds the elapsed milliseconds to TotalWait. Below MinimumWait nothing happens. From
		/// MinimumWait up, a roll of 1 to 100 acts when it is at least 100 - ActChance, so
		/// ActChance 30 acts on 70 to 100, a 31 in 100 chance. At MaximumWait acting is forced.
		/// Since these are compared in milliseconds, the defaults 5000 and 100000 mean 5 and 100
		/// seconds.
		/// </summary>
		private void SetNextIdleState()
		{
			CurrentCommand.State = idleState;
			CurrentCommand.Status = NpcStatus.Idling;

			if (!DisableActions)
			{
				// Before the tutorial flag is set, the NPC stays idle and TotalWait does not grow.
				if (Application.SystemServices.GlobalData.IsTutorialACompleted)
				{
					bool act = false;

					TotalWait += Convert.ToInt32((DateTime.Now - LastCheck).TotalMilliseconds);
					LastCheck = DateTime.Now;

					if (TotalWait >= MaximumWait)
					{
						act = true;
					}
					else if (TotalWait >= MinimumWait)
					{
						LastChance = UnityEngine.Random.Range(1, 101);

						if (LastChance >= (100 - ActChance))
						{
							act = true;
						}
					}

					if (act)
					{
						// Acted zeroes TotalWait, so the next action again needs at least
						// MinimumWait.
						LastCheck = DateTime.Now;
						Acted();
						CurrentCommand.State = actionState;
						CurrentCommand.Status = NpcStatus.Acting;

						if (IsNpc)
						{
							// Only real NPCs may turn the action into a walk, using the same rule:
							// WalkChance 50 walks on 50 to 100, a 51 in 100 chance.
							int walk = UnityEngine.Random.Range(1, 101);
							if (walk >= (100 - WalkChance))
							{
								CurrentCommand.State = idleState;
								CurrentCommand.Status = NpcStatus.WaitingToWalk;
							}
						}
					}
				}
			}
		}

		private void Acted()
		{
			TotalWait = 0;
		}

		/// <summary>
		/// Move waypoints are walked by NavController, and the WalkComplete handler calls back
		/// here. Other waypoints turn the NPC toward the target and teleport over DoorSeconds, and
		/// the teleport callback calls this method directly.
		/// </summary>
		protected void GoToNextWaypoint()
		{
			if (currentPath.Count > 0)
			{
				// Get the next waypoint
				Waypoint nextWaypoint = currentPath.Dequeue();

				// Go to next waypoint
				// If it's a walk command, we want the NavController to navigate there.
				if (nextWaypoint.Type == WaypointType.Move)
				{
					WalkToPoint(nextWaypoint.Target);
				}
					// Else it's a teleport - so we need to walk a little closer to the space and teleport instead
				else
				{
					CurrentCommand = new Command(CommandType.Loop, idleState, NpcStatus.AttemptingWalk);
					Play();

					Face(nextWaypoint.Target);

					// Then do a teleport to the position
					Teleport(nextWaypoint.Target, DoorSeconds, GoToNextWaypoint);
				}
			}
			else
			{
				Application.LogWarning("No waypoint found.");
			}
		}

		private void Face(Vector3 target)
		{
			NavController.Face(target);
		}

		/// <summary>
		/// Shows the idle state while the walk is set up, then switches to the walk state in
		/// NavController's callback. The callback's error and success arguments are not read.
		/// </summary>
		protected void WalkToPoint(Vector3 worldPosition)
		{
			CurrentCommand = new Command(CommandType.Loop, idleState, NpcStatus.AttemptingWalk);
			Play();

			NavController.WalkToPoint(worldPosition, (erorr, success) =>
			{
				CurrentCommand = new Command(CommandType.Loop, walkState, NpcStatus.Walking);
				Play();
			});
		}

		/// <summary>
		/// walkType runs from 1 to 99, because the integer Range excludes its upper bound. With the
		/// defaults, home wins on 51 to 99 when valid. Any roll above 80 is also above 50, so a
		/// space is chosen only when home is invalid and the roll is 81 to 99. Every other case
		/// walks to a nearby point.
		/// </summary>
		protected virtual void TryWalkSomewhere(Action<bool> done)
		{
			walkAttempts++;
			if (walkAttempts < maxWalkAttempts)
			{
				int walkType = UnityEngine.Random.Range(1, 100);
				if (walkType > (100 - walkHomeChance) && WalkHomeValid())
				{
					TryWalkToHome(done);
				}
				else if (walkType > (100 - walkSpaceChance) && WalkSpaceValid())
				{
					TryWalkToSpace(done);
				}
				else
				{
					TryWalkToWorld(done);
				}
			}
			else
			{
				if (done != null)
				{
					done(false);
				}
			}
		}

		protected void FindPath(Vector3 target, Action<FindPathCompleteArgs> done)
		{
			Application.SystemServices.NavManager.FindPath(target, NavController, args =>
			{
				FindPathComplete(args, done);
			});
		}

		protected void FindPath(SpaceController spaceController, Action<FindPathCompleteArgs> done)
		{
			Application.SystemServices.NavManager.FindPath(spaceController, NavController, args =>
			{
				FindPathComplete(args, done);
			});
		}

		/// <summary>
		/// Records the last waypoint as CurrentTarget so UpdatePath can route there again later.
		/// </summary>
		protected void FindPathComplete(FindPathCompleteArgs args, Action<FindPathCompleteArgs> done)
		{
			if (args.Success)
			{
				CurrentTargetSet = true;
				CurrentTarget = args.Path.Last().Target;
			}

			if (done != null)
			{
				done(args);
			}
		}

		protected void TryWalkToSpace(Action<bool> done)
		{
			List<SpaceController> spaceControllers = Application.SystemServices.SystemManager.SpacesManager.Controllers;
			// The integer Range excludes Count, so the index stays in bounds. On the
			// TryWalkSomewhere path, WalkSpaceValid keeps Count above zero.
			int spaceIndex = UnityEngine.Random.Range(0, spaceControllers.Count);

			TryWalkToSpace(spaceControllers[spaceIndex], done);
		}

		protected void TryWalkToSpace(SpaceController spaceController, Action<bool> done)
		{
			WalkToSpace(spaceController, success =>
			{
				if (success) 
				{
					if (done != null)
					{
						done(true);
					}
				}
				else
				{
					// Choose a new space to walk to
					TryWalkSomewhere(done);
				}
			});
		}

		/// <summary>
		/// A failed path to the home space falls back to another TryWalkSomewhere attempt.
		/// </summary>
		protected virtual void TryWalkToHome(Action<bool> done)
		{
			WalkToSpace(HomeSpace, success =>
			{
				if (success)
				{
					if (done != null)
					{
						done(true);
					}
				}
				else
				{
					TryWalkSomewhere(done);
				}
			});
		}

		/// <summary>
		/// Fills HomeSpace from the NpcController's RoomOwner the first time it is missing. A home
		/// also needs at least one registered space.
		/// </summary>
		protected virtual bool WalkHomeValid()
		{
			// Check if this NPC has a home - if not, we need to find it.
			if (HomeSpace == null)
			{
                NpcController npcController = RenderedObject2D.Controller as NpcController;
                if (npcController != null && npcController.RoomOwner != null)
                {
                    HomeSpace = npcController.RoomOwner;
                }
			}

			return HomeSpace != null && WalkSpaceValid();
		}

		protected virtual bool WalkSpaceValid()
		{
			return Application.SystemServices.SystemManager.SpacesManager.Controllers.Count > 0;
		}

		/// <summary>
		/// Resets TotalWait, so time spent walking does not count toward the next action. The path
		/// goes into a fresh queue, which drops any waypoints left from an earlier walk.
		/// </summary>
		protected void WalkPath(List<Waypoint> path)
		{
			Acted();
			// Throw Waypoints on our queue
			currentPath = new Queue<Waypoint>();
			path.ForEach(currentPath.Enqueue);

			// Kick off walk to the first point
			GoToNextWaypoint();
		}

		protected void Teleport(Vector3 destination)
		{
			NavController.Teleport(destination);
		}

		protected void Teleport(Vector3 destination, float duration, Action done)
		{
			NavController.Teleport(destination, duration, done);
		}

		/// <summary>
		/// Clears queued commands too, so SetNextCommand here always yields an idle command.
		/// </summary>
		public void StopWalking()
		{
			CommandQueue.Clear();
			CurrentTargetSet = false;
			NavController.StopPath();

			SetNextCommand();
			Play();
		}
	}
}
