/*
 * Runs one land plot: it saves to and restores from PlotRuntime, keeps its children in its own
 * list, and decides from balancing data and the player's level whether the plot can be unlocked.
 * UpdateAvailability combines the level, "first" and location checks into one of three states. The
 * static helpers read the PlotLevels table: the current level is the highest entry at or below the
 * player's level, the next level is the lowest entry above it, and the next plot's cost is indexed
 * by the unlocked plot count. Selection changes spread to the children and their shaders.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.Camps;

namespace Sugar.WorldObjects.Plots
{
	public class PlotController : BaseController, IGameData<PlotRuntime>
	{
		public ShapeRuntime Shape { get; set; }
		public RenderedPlotScript RenderedPlot 
		{ 
			get { return RenderedObject as RenderedPlotScript; } 
			set { RenderedObject = value; } 
		}

		/// <summary>
		/// CheckFirstConstrained blocks this plot when any other plot has this flag set.
		/// </summary>
		public bool First { get; set; }
		
		private List<BaseController> children = new List<BaseController>();

		public List<BaseController> Children { get { return children; } }

		public PlotController()
		{
			Shape = new ShapeRuntime();
		}

		public PlotController(PlotRuntime data) : this()
		{
			SetData(data);
		}
		
		public PlotRuntime GetData()
		{
			var data = new PlotRuntime();
			data.Id = Id;

			if (Parent != null) 
			{
				data.ParentId = Parent.Id;
				data.ParentType = Parent.StorageClass;
			}
			data.First = First;
			
			data.LocalPosition = RenderedPlot.LocalPosition;
			data.Shape = Shape;
			data.State = State.Current;
			
			return data;
		}
		
		public void SetData(PlotRuntime data)
		{
			if (data != null) {
				// Builds a new State wired to the change commands instead of reinitializing the
				// current one.
				State = new State(data.State, StateChangeCommand, NewStateEnteredCommand);
				ParentId = data.ParentId;
				ParentType = data.ParentType;
				Id = data.Id;
				Shape = data.Shape;
				InteractiveState.Initialize("NotSelected");
				First = data.First;
			}
		}

		/// <summary>
		/// Null and duplicate children are ignored.
		/// </summary>
		public override void AddChild(BaseController child)
		{
			if (child != null && !Children.Contains(child))
			{
				Children.Add(child);
			}
		}
		
		public override void RemoveChild(BaseController child)
		{
			if (child != null)
			{
				Children.Remove(child);
			}
		}

		/// <summary>
		/// Children are reparented to this plot's parent with no change of position.
		/// </summary>
		public override void RemoveAll()
		{
			var formerChildren = Children.ToArray();
			Children.Clear();
			
			foreach (var child in formerChildren)
			{
				if (child != null)
				{
					child.Parent = Parent;
				}
			}
		}
		
		/// <summary>
		/// For levels 1, 5 and 10 with the player at level 5, the result is 10. First throws
		/// InvalidOperationException when no level lies above the player's.
		/// </summary>
		public static Balancing.PlotLevel GetNextLevel()
		{
			var currentPlayerLevel = Application.SystemServices.GlobalData.Level.CurrentLevel;

			return Application.SystemServices.Repositories.Balancing.PlotLevels
				.OrderBy(p=>p.Level)
					.First(p => p.Level > currentPlayerLevel);
		}

		/// <summary>
		/// For levels 1, 5 and 10 with the player at 7, the result is 5. Below every entry, a
		/// default PlotLevel is returned.
		/// </summary>
		public static Balancing.PlotLevel GetCurrentLevel()
		{
			var levels = Application.SystemServices.Repositories.Balancing.PlotLevels;
			
			var currentPlayerLevel = Application.SystemServices.GlobalData.Level.CurrentLevel;
			var found = levels.FindAll((Balancing.PlotLevel x) => x.Level <= currentPlayerLevel);
			
			if(found.Count > 0)
			{
				found.Sort(new PlotLevelComparer());
				return found.Last( );
			}
			return new Balancing.PlotLevel();
		}


		/// <summary>
		/// GetNextPlotCostAsText returns null until GetNextPlotCost has run and found a cost
		/// different from the cached one, which starts at 0.
		/// </summary>
		private static string nextPlotCostText = null;
		private static int nextPlotCost = 0;
		
		public static int GetNextPlotCost()
		{
			var plotLevels = Application.SystemServices.Repositories.Balancing.PlotLevels;
			int count = Application.SystemServices.GlobalData.UnlockedPlotCount;
			
			// The unlocked count is used as the index: with 2 plots unlocked, the third entry's
			// cost applies. A count at or beyond the table's size throws.
			var nextPlotLevel = plotLevels[count];

			if (nextPlotCost != nextPlotLevel.Cost) {
				nextPlotCost = nextPlotLevel.Cost;
				nextPlotCostText = nextPlotCost.ToString();
			}
			return nextPlotLevel.Cost;
		}

		public static string GetNextPlotCostAsText()
		{
			return nextPlotCostText;
		}

		/// <summary>
		/// For example, a current level Number of 4 with 3 plots unlocked leaves 1. Zero or less
		/// means level-constrained.
		/// </summary>
		private static int NumberOfPlotsCanUnlock()
		{
			var currentLevel = GetCurrentLevel();
			
			int count =  Application.SystemServices.GlobalData.UnlockedPlotCount;

				int unlocksLeft = currentLevel.Number - count;
			
			return unlocksLeft; 
		}

		public bool CheckFirstConstrained()
		{
			var otherPlotIsFirst = false;
			// True when any other plot known to PlotsManager is flagged First.
			var others = Application.SystemServices.SystemManager.PlotsManager.Controllers.Where(c=>c!=this);
			foreach(var plot in others)
			{ 
				if(plot.First)
				{
					otherPlotIsFirst = true;
				}
			}
			return otherPlotIsFirst;
			 
		}

		public bool CheckLevelConstrained()
		{
			return (NumberOfPlotsCanUnlock() <= 0); 
		} 
		
		public bool CheckLocationConstrained()
		{
			return !RenderedPlot.CheckLocationConstrained();
		} 

		public int Price()
		{
			var p = GetNextPlotCost();
			return p; 
		} 

		public void UpdateAvailability()
		{
			// Level and "first" limits are checked before location, so a plot blocked both ways
			// reports "LevelConstrained".
			if (CheckLevelConstrained() || CheckFirstConstrained() )
			{
				State.Set ("LevelConstrained");
				return;
			}
			if (CheckLocationConstrained())
			{
				State.Set ("LocationConstrained");
				return;
			}
			State.Set ("Unlockable");
			
		}
		
		public override bool CanClick()
		{
			var baseIsHit = base.CanClick();
			// No clicks in the "Build" state or while visiting.
			bool right_state = Application.SystemServices.GlobalData.GameState.Current != "Build";
			bool notVisiting = !Application.SystemServices.VisitService.Visiting;
			
			return baseIsHit && notVisiting && right_state;
		}

		public override bool CanDrag()
		{
			if (!base.CanDrag())
			{
				return false;
			}
			
			return Application.SystemServices.GlobalData.GameState.Current == "Tool";
		}

	
		protected override void InteractiveStateChangeHandler(object sender)
		{
			// Design mode forces deselection: it clears the global selection, deselects the
			// children, removes the highlight and skips the base handler.
			if (Application.SystemServices.GlobalData.GameState.Current == "Design"){
				Application.SystemServices.GlobalData.SetSelectedItem(null);
				SetChildrenSelectedState("NotSelected"); 
				RenderedPlot.Selected(false);
				return;
			}
			
			base.InteractiveStateChangeHandler(sender);
			SetChildrenSelectedState(InteractiveState.Current); 
			
			if(!Destroyed){
				switch(InteractiveState.Current){
					
				case "Selected":
					RenderedPlot.Selected(true);
					break;
					
				default:
					RenderedPlot.Selected(false); 
					break;
					
				}
			} 
		}
		
		/// <summary>
		/// The parameter is the state string to apply, not this plot's property. Items and camps
		/// also get their shaders refreshed.
		/// </summary>
		private void SetChildrenSelectedState(string InteractiveState){
			
			foreach (var controller in children)
			{
				controller.InteractiveState.Current = InteractiveState;
				
				var item = controller as Object2DController;
				if (item != null) {
					item.RenderedItem.UpdateShaderState ();
				}
				var camp = controller as CampController;
				if (camp != null) {
					camp.RenderedCamp.UpdateShaderState ();
				}
			}
			
		}
		 
		
	}
	
	/// <summary>
	/// Sorts ascending by Level, so GetCurrentLevel's Last() gives the highest level reached.
	/// </summary>
	internal class PlotLevelComparer : IComparer<Balancing.PlotLevel>
	{
		public int Compare(Balancing.PlotLevel x, Balancing.PlotLevel y)
		{
			if (x.Level > y.Level){
				return 1;
			}
			else if (x.Level < y.Level){
				return -1;
			}
			else{
				return 0;
			}
		}		}
	
}
