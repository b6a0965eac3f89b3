/*
 * Builds a pooled row for a general task. Get takes an instance from the UI pool, and Initialize
 * fills in the title, description and alert badge, then adds one objective row per objective. Any
 * objective with a social or rate flag turns the row into a social task: the social button and a
 * premium amount are shown instead of the normal reward block, and the last such objective picks
 * the service. The button, blueprint and quest handlers mark the task list as old and switch the
 * game state before opening the next screen. Dispose returns the child rows and then this row to
 * their pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.Quests;
using Sugar.Tasks;
using Sugar.Tasks.GeneralTasks;
using Sugar.UI.SelectRoom;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Tasks
{
	public class GeneralTaskScript : TaskScript
	{
		/// <summary>
		/// The service the social button targets, set by CreateGeneralObjective and read by
		/// SocialButtonHandler.
		/// </summary>
		private enum SocialTask { Facebook, Twitter, Instagram, RateUs }

		/// <summary>
		/// One pool shared by all rows, loaded from this prefab path; Get takes instances from it
		/// and Dispose puts them back.
		/// </summary>
		private static UIPool <GeneralTaskScript> pool = new UIPool <GeneralTaskScript>("UI/Tasks/Prefabs/GeneralTask");

		public GameObject ViewQuestsButton;
		public GameObject ViewBlueprintsButton;

		public GameObject SocialButton;
		public GameObject SocialRewards;
		public Text SocialRewardAmount;

		/// <summary>
		/// Dispose sets this to null, so the click handlers must not run on a row that has gone
		/// back to the pool.
		/// </summary>
		private GeneralTaskController taskController;
		private SocialTask socialTaskType;
		/// <summary>
		/// Non-social objective rows made by CreateGeneralObjective, kept so Dispose can return
		/// each one to its pool.
		/// </summary>
		private List<GeneralObjectiveScript> generalObjectiveList = new List<GeneralObjectiveScript>();

		protected override TaskController TaskController
		{
			get
			{
				return taskController;
			}
		}
		
		/// <summary>
		/// Pair each Get with a later Dispose, or the instance and its objective rows never go back
		/// to their pools.
		/// </summary>
		public static GeneralTaskScript Get(GeneralTaskController controller)
		{
			var taskScript = pool.Get ();
			taskScript.Initialize ( controller );
			return taskScript;
		}

		/// <summary>
		/// The social and reward widgets are hidden first because a pooled instance keeps the state
		/// of its last use; the social button's active flag is read back near the end to choose the
		/// reward display.
		/// </summary>
		protected void Initialize ( GeneralTaskController controller )
		{
			BaseInitialize(controller);
			taskController = controller;

			SocialButton.SetActive(false);
			SocialRewards.SetActive(false);
			StandardReward.SetActive(false);
			PremiumReward.SetActive(false);
			PremiumReward.SetActive(false);
			XPReward.SetActive(false);

			Title.text = taskController.ToolData.Title;
			if (string.IsNullOrEmpty(taskController.ToolData.Description))
			{
				Description.gameObject.SetActive(false);
			}
			else
			{
				Description.gameObject.SetActive(true);
				// One fixed task id gets a store description that depends on the platform, but
				// only when its data description is not empty.
				if (taskController.ToolData.TaskId.Equals("55df69090548c16c01000016", StringComparison.OrdinalIgnoreCase))
				{
					if(UnityEngine.Application.platform == RuntimePlatform.Android)
					{
						Description.text = "Rate Design This Castle on the Google Play Store!";
					}
					else
					{
						Description.text = "Rate Design This Castle on the App Store!";
					}
				}
				else
				{
					Description.text = taskController.ToolData.Description;
				}
			}

			if ( taskController.Viewed )
			{
				AlertImage.SetActive(false);
			}
			else
			{
				AlertImage.SetActive(true);
			}

			// Hidden here, but CreateGeneralObjective sets it again for each objective, so the
			// last objective decides.
			ViewQuestsButton.SetActive(false);

			foreach (var objective in taskController.Objectives)
			{
				CreateGeneralObjective(objective, Objectives);
			}

			// The social button was hidden at the start, so it is active now only if some
			// objective had a social or rate flag.
			if (!SocialButton.activeSelf)
			{
				RewardContainer.SetActive (true);
				SetRewards(controller.ToolData.Reward);
			}
			else
			{
				RewardContainer.SetActive(false);
				// Social tasks show only the premium amount; for example, a premium of 5 shows
				// "5", and the standard and XP amounts are not shown.
				SocialRewardAmount.text = controller.ToolData.Reward.Premium.ToString();
			}

			// The row is built fully even when the controller reports it as not visible; it is
			// only deactivated.
			gameObject.SetActive(taskController.IsVisible());
		}

		/// <summary>
		/// A social objective makes no objective row; it only turns on the social widgets. The
		/// flags are checked in the order Facebook, Twitter, Instagram, RateUs, so the first true
		/// flag wins for that objective.
		/// </summary>
		protected void CreateGeneralObjective(GeneralObjective objective, GameObject parentContainer)
		{
			if (objective.ToolData.FacebookEnabled)
			{
				SocialButton.SetActive(true);
				SocialRewards.SetActive(true);
				socialTaskType = SocialTask.Facebook;
			}
			else if (objective.ToolData.TwitterEnabled)
			{
				SocialButton.SetActive(true);
				SocialRewards.SetActive(true);
				socialTaskType = SocialTask.Twitter;
			}
			else if (objective.ToolData.InstagramEnabled)
			{
				SocialButton.SetActive(true);
				SocialRewards.SetActive(true);
				socialTaskType = SocialTask.Instagram;
			}
			else if (objective.ToolData.RateUsEnabled)
			{
				SocialButton.SetActive(true);
				SocialRewards.SetActive(true);
				socialTaskType = SocialTask.RateUs;
			}
			else
			{
				// Passing false keeps the prefab's local layout values instead of its world
				// position.
				GeneralObjectiveScript objectiveScript = GeneralObjectiveScript.Get(objective);
				objectiveScript.gameObject.transform.SetParent(parentContainer.transform, false);
				generalObjectiveList.Add(objectiveScript);
			}

			// Each objective sets this button again, so with several objectives only the last
			// one's RoomType flag counts.
			var roomTypeEnabled = objective.ToolData.RoomTypeEnabled;
			ViewBlueprintsButton.SetActive(roomTypeEnabled);

			if (objective.ToolData.QuestCompletedEnabled)
			{
				ViewQuestsButton.SetActive(true);
			}
			else
			{
				ViewQuestsButton.SetActive(false);
			}
		}

		/// <summary>
		/// Records analytics for the chosen service and marks the task complete in local data. It
		/// then calls the Android service for Facebook and RateUs on Android, and opens the
		/// service's web address in every other case.
		/// </summary>
		public void SocialButtonHandler()
		{
			string url = string.Empty;
			// Stays false for every service and platform except Facebook or RateUs on Android.
			bool runNativeCode = false;
			switch (socialTaskType)
			{
				case SocialTask.Facebook:
					Application.SystemServices.AnalyticsService.RecordSocialButtonPress("Facebook", 0, taskController.ToolData.Reward.Premium);
					if (UnityEngine.Application.platform == RuntimePlatform.Android)
					{
						runNativeCode = true;
					}
					else
					{
						url = "http://www.towerbuilder.example/tvb/";
					}
					break;
				case SocialTask.Twitter:
					Application.SystemServices.AnalyticsService.RecordSocialButtonPress("Twitter", 0, taskController.ToolData.Reward.Premium);
					url = "http://www.towerbuilder.example/tvt/";
					break;
				case SocialTask.Instagram:
					Application.SystemServices.AnalyticsService.RecordSocialButtonPress("Instagram", 0, taskController.ToolData.Reward.Premium);
					url = "http://www.towerbuilder.example/tvi/";
					break;
				case SocialTask.RateUs:
					Application.SystemServices.AnalyticsService.RecordRateUs(taskController.ToolData.Reward.Standard, taskController.ToolData.Reward.Premium);
					if (UnityEngine.Application.platform == RuntimePlatform.Android)
					{
						runNativeCode = true;
					}
					else
					{
						url = "http://www.towerbuilder.example/rua/";
					}
					break;
			}

			// Adding this to this list makes this task (on client only) complete for this user.
			Application.SystemServices.GlobalData.CompletedTasks.Add(taskController.ToolData.TaskId);

			if (runNativeCode)
			{
				if (socialTaskType == SocialTask.Facebook)
				{
					Application.SystemServices.AndroidService.OpenFacebookPage("https://www.facebook.com/TowerBuilderGame", "FACEBOOK_PAGE_ID");
				}
				else if (socialTaskType == SocialTask.RateUs)
				{
					Application.SystemServices.AndroidService.OpenReviewPage();
				}
			}
			else
			{
				UnityEngine.Application.OpenURL(url);
			}
		}

		/// <summary>
		/// Only the first objective's room type is used, and nothing happens if there are no
		/// objectives. The task window is closed and the state set to Build/RoomSelection before
		/// the room canvas selects the room.
		/// </summary>
		public void OnViewBlueprintClicked()
		{
			GeneralObjective objective = taskController.Objectives.FirstOrDefault();
			if (null != objective)
			{
				var taskCanvas = Application.SystemServices.SceneResources.UIManager.TaskCanvas as TaskCanvasScript;
				var modified = taskCanvas.RoomsOpened;
				taskCanvas.MarkTasksAsOld(modified);
				taskCanvas.GetWindow().Close(true);
				
				Application.SystemServices.GlobalData.GameState.Set("Build");
				Application.SystemServices.GlobalData.GameSubState.Set("RoomSelection");

				var selectRoomCanvas = Application.SystemServices.SceneResources.UIManager.RoomsCanvas as SelectRoomCanvasScript;
				selectRoomCanvas.SelectRoom(objective.ToolData.RoomType,true);
			}
		}
		
		public void OnViewQuestsClicked()
		{
			GeneralObjective objective = taskController.Objectives.FirstOrDefault();
			// First throws if no quest's id matches the objective's QuestCompleted value.
			var quest = Application.SystemServices.SystemManager.QuestManager.Quests.First(q => q.ToolData.QuestId == objective.ToolData.QuestCompleted);

			var taskCanvas = Application.SystemServices.SceneResources.UIManager.TaskCanvas as TaskCanvasScript;
			var modified = taskCanvas.RoomsOpened;
			taskCanvas.MarkTasksAsOld(modified);
			
			// Puts the game back in Normal with no sub-state before the quest giver's window
			// opens.
			Application.SystemServices.GlobalData.GameState.Set( "Normal" );
			Application.SystemServices.GlobalData.GameSubState.Set( "NotSet" );

			// A quest type of exactly "Merchant" opens the merchant window; any other type opens
			// the knight window.
			if (quest.ToolData.Type == "Merchant")
			{
				Application.SystemServices.SceneResources.UIManager.MerchantCanvas.GetWindow().Open(true);
			}
			else
			{
				Application.SystemServices.SceneResources.UIManager.KnightCanvas.GetWindow().Open(true);
			}
		}

		/// <summary>
		/// Child rows go back first, then the fields are reset (Facebook is the enum's first
		/// value), so the next Get starts from defaults.
		/// </summary>
		public void Dispose()
		{
			for (int i = 0; i < generalObjectiveList.Count; i++)
			{
				generalObjectiveList[i].Dispose();
			}

			generalObjectiveList.Clear();

			taskController = null;
			socialTaskType = SocialTask.Facebook;
			pool.Return ( this );
		}
	}
}
