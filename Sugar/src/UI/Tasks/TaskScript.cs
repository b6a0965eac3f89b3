/*
 * Base class for task rows. It holds the shared widget references and fills the title, description
 * and alert badge from a TaskController, which subclasses supply through the abstract property.
 * SetRewards shows each reward widget only for a positive amount. MarkOld and IsViewedOrInvisible
 * update and report whether a task counts as seen.
 */
using UnityEngine;
using Sugar.Tasks;
using UnityEngine.UI;

namespace Sugar.UI.Tasks
{
	public abstract class TaskScript : MonoBehaviour 
	{
		public Text Title;
		public Text Description;
		public GameObject RewardContainer;
		public GameObject StandardReward;
		public GameObject PremiumReward;
		public GameObject XPReward;
		public GameObject AlertImage;
		public GameObject Objectives;

		/// <summary>
		/// Read by MarkOld and IsViewedOrInvisible; in GeneralTaskScript it becomes null after
		/// Dispose.
		/// </summary>
		protected abstract TaskController TaskController { get; }

		protected void BaseInitialize ( TaskController controller )
		{
			StandardReward.SetActive ( false );
			PremiumReward.SetActive ( false );
			PremiumReward.SetActive ( false );
			XPReward.SetActive ( false );

			Title.text = controller.ToolData.Title;
			if ( string.IsNullOrEmpty ( controller.ToolData.Description ) )
			{
				Description.gameObject.SetActive(false);
			}
			else
			{
				Description.gameObject.SetActive(true);
				Description.text = controller.ToolData.Description;
			}

			if ( controller.Viewed )
			{
				AlertImage.SetActive(false);
			}
			else
			{
				AlertImage.SetActive(true);
			}
		}

		protected void SetRewards ( Reward rewards )
		{
			SetReward ( StandardReward, rewards.Standard );
			SetReward ( PremiumReward, rewards.Premium );
			SetReward ( XPReward, rewards.XP );
		}

		/// <summary>
		/// A zero or negative value hides the widget; a positive value is written into the first
		/// Text found in the widget or its children.
		/// </summary>
		protected static void SetReward ( GameObject rewardObject, int value )
		{
			if ( value > 0 )
			{
				rewardObject.SetActive ( true );
				
				var valueText = rewardObject.GetComponentInChildren <Text> ();
				valueText.text = value.ToString ();
			}
			else
			{
				rewardObject.SetActive ( false );
			}
		}

		/// <summary>
		/// Viewed takes the task's visibility, so an invisible task stays unviewed and its alert
		/// shows if it later becomes visible.
		/// </summary>
		public void MarkOld()
		{
			TaskController.Viewed = TaskController.IsVisible();		
		}

		public bool IsViewedOrInvisible()
		{
			return TaskController.Viewed || !TaskController.IsVisible();
		}
	}
}
