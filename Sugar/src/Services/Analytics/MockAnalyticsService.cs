
/*
 * Stands in for the analytics service. The starter-pack amounts come back as fixed constants, and
 * every recording or engagement method returns at once without touching its arguments, so calling
 * any of them has no side effect.
 */
namespace Sugar.Services.Analytics
{
    /// <summary>
    /// Analytics stub: every Record and Show call does nothing.
    /// </summary>
    public class MockAnalyticsService : IAnalyticsService
    {
        /// <summary>
        /// Fixed value of 15000 that the stub hands to callers asking for the starter-pack gold
        /// amount.
        /// </summary>
        public int StarterPackGold {
            // The constant is returned on each read, so changing it here changes the gold amount
            // every caller gets from this stub.
            get {
                return 15000;
            }
        }
        
        /// <summary>
        /// Fixed starter-pack jewel amount of 150.
        /// </summary>
        public int StarterPackJewels {
            get {
                return 150;
            }
        }
        /// <summary>
        /// The argument is never dereferenced, so null attribution data is accepted without error.
        /// </summary>
        public void RecordAppsFlyerAttribution( AppsFlyerData appsFlyerData )
        {
            
        }
        
        public void RecordClientDevice()
        {
            
        }
        
        public void RecordGameEnded()
        {
            
        }
        
        public void RecordGameStarted()
        {
            
        }
        
        /// <summary>
        /// Purchase attempts are not stored, so nothing links this call to a later
        /// RecordIAPTransaction.
        /// </summary>
        public void RecordIAPPurchaseAttempt( string iapId, string transactionName )
        {
            
        }
        
        public void RecordIAPStoreVisit()
        {
            
        }
        
        /// <summary>
        /// Accepts the full purchase details and discards them; starterPack defaults to 0.
        /// </summary>
        public void RecordIAPTransaction( 
            string transactionId
            , string transactionName
            , string receipt
            , string signature
            , IAPStore store
            , string iapId
            , decimal realCurrencyAmount
            , string realCurrencyType
            , int virtualCurrencyAmount
            , string virtualCurrencyName
            , int starterPack = 0 )
        {
            
        }
        
        public void RecordInterstitialAdShown( string network )
        {
            
        }
        
        /// <summary>
        /// Quest reward figures are dropped, and negative or zero amounts are not checked.
        /// </summary>
        public void RecordKnightQuestComplete( int itemAmount, string itemName, string missionId, string missionName, int goldRewarded, int jewelsRewarded, int xpRewarded )
        {
            
        }
        
        public void RecordLevelUp()
        {
            
        }
        
        public void RecordMerchantQuestComplete( string missionId, string missionName, int goldRewarded, int jewelsRewarded, int xpRewarded )
        {
            
        }
        
        /// <summary>
        /// Nothing is recorded for a new player, so repeated calls have no cumulative effect.
        /// </summary>
        public void RecordNewPlayer()
        {
            
        }
        
        /// <summary>
        /// The notification id and name are ignored, and any value, including null, is accepted.
        /// </summary>
        public void RecordNotificationOpened( int notificationId, string notificationName)
        {
            
        }
        
        public void RecordNotificationServices( string androidRegistrationId, string pushNotificationToken )
        {
            
        }
        
        public void RecordPopUpDisplayed( string campaign )
        {
            
        }
        
        public void RecordRateUs( int goldReward, int premiumReward )
        {
            
        }
        
        public void RecordShare()
        {
            
        }
        
        public void RecordSocialButtonPress( string channel, int standardReward, int premiumReward )
        {
            
        }
        
        public void RecordSocialConnect()
        {
            
        }
        
        public void RecordTaskComplete( string taskId, string taskName, int xpReward, int goldReward, int premiumReward )
        {
            
        }
        
        /// <summary>
        /// Rush cost, progress and remaining time are discarded, so a percentComplete outside 0 to
        /// 100 goes unchecked.
        /// </summary>
        public void RecordTimerRushed( int rushCost, int percentComplete, int secondsRemaining, string timerType )
        {
            
        }
        
        public void RecordTutorialComplete( string tutorialName )
        {
            
        }
        
        public void RecordStepTutorialComplete( string tutorialName, string tutorialStep )
        {
            
        }
        
        /// <summary>
        /// Reward amounts, wood included, are ignored.
        /// </summary>
        public void RecordVideoRewardAwarded( int standardReward, int premiumReward, int woodReward )
        {
            
        }
        
        /// <summary>
        /// Nothing is shown for any position value.
        /// </summary>
        public void ShowEngagement( EngagementPosition position )
        {
            
        }
        
        /// <summary>
        /// The offerwall reward amount is discarded, so no currency changes through this call.
        /// </summary>
        public void RecordOfferwallAwarded(int rewardAmount)
        {
            
        }
        
        /// <summary>
        /// Nothing is shown after a completed task, whatever level and currency values are passed.
        /// </summary>
        public void ShowTaskCompleteEngagement(string missionCompleted, int userLevel, int gold, int jewel)
        {
            
        }
    }
}
