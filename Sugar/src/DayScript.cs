/*
 * Fills one day card of the daily rewards list from a Day record and the manager's current cycle
 * day. Initialize picks either the today layout (border, collect button, interactable card, no
 * title) or the plain layout. It shows a check mark on days before the current one, writes the
 * amount and picks the reward sprite by name. The collect button hands this card's Day back to the
 * daily rewards manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sugar.Balancing;

namespace Sugar
{
	namespace UI
	{
		namespace DailyRewards
		{
			public class DayScript : MonoBehaviour
			{
				public Image BorderImage;
				public TextWrapper Title;
				public GameObject Today;

				public Image RewardImage;
				public Image Check;
				public TextWrapper Amount;
				public Button CardButton;
				public Button CollectButton;

				public Sprite Standard1;
				public Sprite Standard2;
				public Sprite Standard3;
				public Sprite Standard4;
				public Sprite Standard5;
				public Sprite Standard6;
				public Sprite Premium1;
				public Sprite Premium2;
				public Sprite Premium3;
				public Sprite Premium4;
				public Sprite Premium5;
				public Sprite Premium6;
				public Sprite Wood1;
				public Sprite Wood2;
				public Sprite Wood3;

				private Day day;

				public bool IsToday {
					get;
					private set;
				}

				public void Initialize(Day day)
				{
					this.day = day;

					int currentDay = day.GetNumber();

					// Day numbers are zero-based, so day 0 is shown as "Day 1".
					this.Title.text = String.Format("Day {0}", currentDay + 1);

					int currentCycleDay = Application.SystemServices.SystemManager.DailyRewardsManager.GetCurrentDay();

					if (currentCycleDay == currentDay)
					{
						this.Title.gameObject.SetActive(false);
						this.BorderImage.gameObject.SetActive(true);
						this.CollectButton.gameObject.SetActive(true);
						this.Today.SetActive(true);
						this.CardButton.interactable = true;
						this.IsToday = true;
					}
					else
					{
						this.Title.gameObject.SetActive(true);
						this.BorderImage.gameObject.SetActive(false);
						this.CollectButton.gameObject.SetActive(false);
						this.Today.SetActive(false);
						this.CardButton.interactable = false;
						this.IsToday = false;
					}

					this.Amount.text = day.Amount.ToString();

					// Only days earlier in the cycle get the check: when the current day is 3,
					// days 0 to 2 show it and day 3 and later do not.
					bool showCheck = currentCycleDay > currentDay;
					this.Check.gameObject.SetActive(showCheck);
					
					this.SetImage();
				}

				/// <summary>
				/// Maps the Day's image name to one of the inspector sprites; both "Premium6" and
				/// "Premium16" use Premium6. A name with no matching case leaves the current sprite
				/// in place, and SetNativeSize still resizes the image to that sprite.
				/// </summary>
				private void SetImage()
				{
					switch (this.day.Image)
					{
						case "Standard1":
							this.RewardImage.sprite = this.Standard1;
							break;
						case "Standard2":
							this.RewardImage.sprite = this.Standard2;
							break;
						case "Standard3":
							this.RewardImage.sprite = this.Standard3;
							break;
						case "Standard4":
							this.RewardImage.sprite = this.Standard4;
							break;
						case "Standard5":
							this.RewardImage.sprite = this.Standard5;
							break;
						case "Standard6":
							this.RewardImage.sprite = this.Standard6;
							break;
						case "Premium1":
							this.RewardImage.sprite = this.Premium1;
							break;
						case "Premium2":
							this.RewardImage.sprite = this.Premium2;
							break;
						case "Premium3":
							this.RewardImage.sprite = this.Premium3;
							break;
						case "Premium4":
							this.RewardImage.sprite = this.Premium4;
							break;
						case "Premium5":
							this.RewardImage.sprite = this.Premium5;
							break;
						case "Premium6":
						case "Premium16":
							this.RewardImage.sprite = this.Premium6;
							break;
						case "Wood1":
							this.RewardImage.sprite = this.Wood1;
							break;
						case "Wood2":
							this.RewardImage.sprite = this.Wood2;
							break;
						case "Wood3":
							this.RewardImage.sprite = this.Wood3;
							break;
					}
					this.RewardImage.SetNativeSize();
				}

				/// <summary>
				/// Wired to the collect button, which Initialize shows only on today's card.
				/// </summary>
				public void CollectButtonHandler()
				{
					Application.SystemServices.SystemManager.DailyRewardsManager.Collect(this.day);
				}
			}
		}
	}
}
