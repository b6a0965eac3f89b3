/*
 * Declares the game's analytics calls: read-only starter pack gold and jewel amounts, one Record
 * method per tracked event (purchases, quest and task completions, tutorials, rewards,
 * notifications, social actions), and two calls that show engagements.
 */
namespace Sugar.Services.Analytics
{
    /// <summary>
    /// Gold and jewel amounts for the starter pack are read-only.
    /// </summary>
    public interface IAnalyticsService
    {
        int StarterPackGold { get; }
        int StarterPackJewels { get; }

        /// <summary>
        /// starterPack defaults to 0.
        /// </summary>
        void RecordIAPTransaction(string transactionId, string transactionName, string receipt, string signature, IAPStore store, string iapId, decimal realCurrencyAmount, string realCurrencyType, int virtualCurrencyAmount, string virtualCurrencyName, int starterPack = 0);
        /// <summary>
        /// Takes only the IAP id and transaction name, unlike RecordIAPTransaction, which also
        /// carries the receipt, signature, store and currency amounts.
        /// </summary>
        void RecordIAPPurchaseAttempt(string iapId, string transactionName);
        void RecordAppsFlyerAttribution(AppsFlyerData appsFlyerData);
        void RecordClientDevice();
        void RecordGameStarted();
        void RecordIAPStoreVisit();
        void RecordInterstitialAdShown(string network);
        /// <summary>
        /// Unlike RecordMerchantQuestComplete, this also carries the amount and name of the item
        /// involved, along with the same mission and reward fields.
        /// </summary>
        void RecordKnightQuestComplete(int itemAmount, string itemName, string missionId, string missionName, int goldRewarded, int jewelsRewarded, int xpRewarded);
        void RecordLevelUp();
        void RecordMerchantQuestComplete(string missionId, string missionName, int goldRewarded, int jewelsRewarded, int xpRewarded);
        void RecordNewPlayer();
        void RecordNotificationOpened(int notificationId, string notificationName);
        /// <summary>
        /// Both the Android registration id and the push notification token go in one call.
        /// </summary>
        void RecordNotificationServices(string androidRegistrationId, string pushNotificationToken);
        void RecordOfferwallAwarded(int rewardAmount);
        void RecordPopUpDisplayed(string campaign);
        void RecordRateUs(int goldReward, int premiumReward);
        void RecordShare();
        /// <summary>
        /// Both reward amounts default to 0, so a press can be recorded with only its channel.
        /// </summary>
        void RecordSocialButtonPress(string channel, int standardReward = 0, int premiumReward = 0);
        void RecordSocialConnect();
        void RecordTaskComplete(string taskId, string taskName, int xpReward, int goldReward, int premiumReward);
        /// <summary>
        /// Records a rush with its cost, percent complete and seconds remaining.
        /// </summary>
        void RecordTimerRushed(int rushCost, int percentComplete, int secondsRemaining, string timerType);
        void RecordTutorialComplete(string tutorialName);
        void RecordStepTutorialComplete(string tutorialName, string tutorialStep);
        /// <summary>
        /// Standard, premium and wood rewards are passed as separate amounts.
        /// </summary>
        void RecordVideoRewardAwarded(int standardReward, int premiumReward, int woodReward);
        /// <summary>
        /// ShowEngagement takes an engagement position.
        /// </summary>
        void ShowEngagement(EngagementPosition position);
        /// <summary>
        /// Takes the completed mission, user level, gold and jewel directly rather than an
        /// EngagementPosition.
        /// </summary>
        void ShowTaskCompleteEngagement(string missionCompleted, int userLevel, int gold, int jewel);
    }
}
