/*
 * A player's mutable progress on one quest, stored as an Entity and linked to the fixed Quest
 * definition only through QuestId. It holds timing, state, a completion count and the reward
 * values chosen for it.
 */
using Newtonsoft.Json;

namespace Sugar.Quests
{
	public class QuestRuntime : Entity
	{
		/// <summary>
		/// State starts as "NotSet", not null, before any other value is assigned.
		/// </summary>
		public QuestRuntime()
		{
			State = "NotSet";
		}

		/// <summary>
		/// Chains to the parameterless constructor so State is set first, then copies only the id.
		/// A null quest throws.
		/// </summary>
		public QuestRuntime(Quest quest) : this()
		{
			QuestId = quest.QuestId;
		}

		public long QuestTime
		{
			get;
			set;
		}
        
		public string State
		{
			get;
			set;
		}

		public int Completed
		{
			get;
			set;
		}

        /// <summary>
        /// Flags whether the four Reward fields below have been filled in; they are plain values
        /// with defaults of 0 or null otherwise.
        /// </summary>
        public bool RewardSet
		{
			get;
			set;
		}

        public int RewardStandard
		{
			get;
			set;
		}

        public int RewardPremium
		{
			get;
			set;
		}

        public int RewardExperience
		{
			get;
			set;
		}

        public string RewardItem
		{
			get;
			set;
		}

		public string QuestId
		{
			get;
			set;
		}

		public bool Viewed
		{
			get;
			set;
		}
			
		public override string ToString()
		{
			return string.Format("[QuestRuntime: QuestTime={0}, State={1}, Completed={2}, RewardSet={3}, RewardStandard={4}, RewardPremium={5}, RewardExperience={6}, RewardItem={7}, QuestId={8}, Viewed={9}]", QuestTime, State, Completed, RewardSet, RewardStandard, RewardPremium, RewardExperience, RewardItem, QuestId, Viewed);
		}
	}
}
