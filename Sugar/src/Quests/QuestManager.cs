using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sugar.Commands;
using Sugar.Quests;
using UnityEngine;

namespace Sugar.Quests
{
	public class QuestManager
	{
		private readonly Dictionary<string, Quest> questRepository;

		private readonly Dictionary<int, QuestController> quests = new Dictionary<int, QuestController>();
		private List<int> deletedRecords = new List<int>();

		public QuestManager(Dictionary<string, Quest> questRepo)
		{
			questRepository = questRepo;
		}

		public List<QuestController> Quests
		{
			get { return quests.Values.ToList(); }
		}

		public List<QuestController> QuestsVisible
		{
			get { return quests.Values.Where(x => x.State.Current == "Visible").ToList(); }
		}

		public List<QuestController> QuestsAvailable
		{
			get { return quests.Values.Where(x => x.State.Current == "Available").ToList(); }
		}

		public List<QuestController> QuestsInProgress
		{
			get { return quests.Values.Where(x => x.State.Current == "InProgress").ToList(); }
		}

		public List<QuestController> QuestsCompleted
		{
			get { return quests.Values.Where(x => x.State.Current == "Completed").ToList(); }
		}

		/// <summary>
		/// Falls back to the saved record when no controller exists. Returns null if there is none.
		/// </summary>
		public QuestController Find(int questId)
		{
			QuestController controller;

			if (quests.ContainsKey(questId))
			{
				controller = quests[questId];
			}
			else
			{
				controller = Create(questId);
			}

			return controller;
		}

		public IEnumerator Load()
		{
			int count = 0;  //number of loaded elements since last yield
			const int maxCount = 50;    //once we get up to this number yield

			//Get Saved Data
			var dataManager = Sugar.Application.SystemServices.SystemManager.GameDataManager;
			var loadedQuests = dataManager.FindAll<QuestRuntime>().ToList();

			//Create Controller for Each Saved Quest that doesn't already have one 
			if (loadedQuests.Count > 0)
			{
				// Lazy sequence over the controller map. Create calls inside the loop add to that
				// map, so each Contains check sees controllers made earlier in this same pass.
				var alreadyCreatedControllers = Quests.Select(x => x.Id);

				foreach (var quest in loadedQuests)
				{
					//does this controller already exist. Only loaded if it doesn't
					if (!alreadyCreatedControllers.Contains(quest.Id))
					{
						//Only load if the tooldata for this quest is still in the quest repository
						if (questRepository.ContainsKey(quest.QuestId))
						{
							Create(quest);
						}
						else
						{
							//The tool data doesn't exist anymore - delete the save record
							deletedRecords.Add(quest.Id);
						}
					}

					count++;
					// Yields to the frame loop every 50 saved records, whether or not a controller
					// was made, so a large save spreads over several frames.
					if (count >= maxCount)
					{
						count = 0;
						yield return null;
					}
				}
			}

			count = 0;

			//Create Controller for Each quest in the repository that doesn't have one
			var questIDs = quests.Values.Select(x => x.ToolData.QuestId).ToList();

			foreach (var quest in questRepository.Values)
			{
				//does this controller already exist? Only do this if it doesn't already exist
				if (!questIDs.Contains(quest.QuestId))
				{
					QuestRuntime questData = new QuestRuntime(quest);
					// A new quest gets its own generated record Id. Controllers are keyed by this
					// Id, while the repository is matched on QuestId.
					questData.Id = Sugar.Application.SystemServices.PlayerService.GenerateId();
					Create(questData);
				}

				count++;
				if (count >= maxCount)
				{
					count = 0;
					yield return null;
				}
			}

			Sugar.Application.SystemServices.TimerService.Register(UpdateQuestsState);
		}

		public void Save()
		{
			var quests = new List<QuestRuntime>();
			foreach (var controller in this.quests.Values)
			{
				quests.Add(controller.GetData());
			}

			var dataManager = Sugar.Application.SystemServices.SystemManager.GameDataManager;

			//Delete records
			foreach (var id in deletedRecords)
			{
				dataManager.Delete<QuestRuntime>(id);
			}

			//Save records
			dataManager.Save(quests);

			//Clear the deleted records
			deletedRecords.Clear();
		}

		public void Save(QuestController controller)
		{
			var dataManager = Sugar.Application.SystemServices.SystemManager.GameDataManager;

			var quest = controller.GetData();
			if (quest != null)
			{
				dataManager.Save(quest);
			}
		}

		public QuestController Create(QuestRuntime quest)
		{
			var controller = new QuestController(quest, new Sugar.Commands.Command());
			quest = controller.GetData();

			//Set Id before Add
		    controller.Id = quest.Id;

			// A duplicate Id keeps the controller already stored, yet the new controller is still
			// returned to the caller.
			if (!quests.ContainsKey(controller.Id))
			{
				quests.Add(controller.Id, controller);
			}

			//Indicators should only show if the quest has actually been completed or is being loaded for the first time
			//and has a status of complete
			if (controller.State.Current == "Completed")
			{
				controller.ShowCompletedIndicators();
			}

			return controller;
		}

		public QuestController Create(int id)
		{
			var dataManager = Sugar.Application.SystemServices.SystemManager.GameDataManager;
			var quest = dataManager.Get<QuestRuntime>(id);
			if (quest == null) return null;

			return Create(quest);
		}

		public void UpdateQuestsState()
		{
			foreach (var quest in quests.Values)
			{
				quest.UpdateQuestsState();
			}
		}

		private void UpdateQuestsState(ulong time)
		{
			UpdateQuestsState();
		}

		public void Close()
		{
			Sugar.Application.SystemServices.TimerService.UnRegister(UpdateQuestsState);
			foreach (var quest in quests.Values)
			{
				quest.AdventurerControllers.Clear();
			    quest.StateChangeCommand.ClearHandlers();
			    quest.TimerExpiredCommand.ClearHandlers();
           }

			quests.Clear();
			deletedRecords.Clear();
			// Nulling the list means a later Load or Save on this instance throws, so Close has to
			// be the last call.
			deletedRecords = null;
		}
	}
}
