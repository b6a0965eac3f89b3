/*
 * Runs the daily reward cycle. CheckForRewards schedules the first reward time and opens the
 * rewards window once that time has passed; Collect pays the chosen day into the matching bank,
 * advances the day index, schedules the next reward and closes the window. The day index lives
 * only in this object and wraps around the configured Days list, and SetCurrentDay restores it.
 * Times are millisecond timestamps from the engine service, stored in GlobalData.
 */
using System;
using Sugar.AbstractObjects;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.Services.Engine;
using Sugar.UI.DailyRewards;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections.Generic;

namespace Sugar.DailyRewards
{
    public class DailyRewardsManager
    {
        private int currentDayNumber;

        public void Collect(Day day)
        {
            Messages.Post(MessageType.Bank, BankMessage.LockDisplay);
            
            var bank = GetBank(day);
            bank.Balance += day.Amount;

            Messages.Post(MessageType.Bank, BankMessage.UnlockDisplay);
            
            IncrementDay();
            SetNextRewardTime();
            CloseCanvas();
        }
        
        private Bank GetBank(Day day)
        {
            Bank bank = null;

            // Currency names map to Bank1, Bank2 and Bank3, and any other value returns null, so
            // Collect requires one of these three strings.
            switch (day.Currency)
            {
                case "Standard":
                    bank = Application.SystemServices.GlobalData.Bank1;
                    break;

                case "Premium":
                    bank = Application.SystemServices.GlobalData.Bank2;
                    break;

                case "Wood":
                    bank = Application.SystemServices.GlobalData.Bank3;
                    break;
            }
            
            return bank;
        }

        public int GetCurrentDay()
        {
            return currentDayNumber;
        }
        
        public void SetCurrentDay(int dayNumber)
        {
            currentDayNumber = dayNumber;
        }

        private void IncrementDay()
        {
            // Wraps to 0 after the last day, e.g. with 7 days, index 6 becomes 7 and then 0.
            currentDayNumber++;

            if (currentDayNumber == Application.SystemServices.Repositories.Balancing.DailyConfig.Days.Count)
                currentDayNumber = 0;
        }

        public void OpenCanvas()
        {
            var canvas = Application.SystemServices.SceneResources.UIManager.DailyRewardsCanvas as DailyRewardsCanvasScript;

            // Every day entry is rebuilt each time the window opens, so the old entries are
            // removed first.
            DestroyDays(canvas);

            DayScript currentDay = null;
            foreach (var day in Application.SystemServices.Repositories.Balancing.DailyConfig.Days)
            {
                var dayScript = CreateDay(day);
                dayScript.transform.SetParent(canvas.DayContainer.transform, false);

                if (dayScript.IsToday)
                    currentDay = dayScript;
            }

            canvas.GetWindow().Open(true);
            // currentDay stays null if no entry reports IsToday; if several do, the last one wins.
            canvas.ScrollTo(currentDay);
        }

        public void CloseCanvas()
        {
            var canvas = Application.SystemServices.SceneResources.UIManager.DailyRewardsCanvas;

            canvas.GetWindow().Close(true);
        }

        private void DestroyDays(DailyRewardsCanvasScript canvas)
        {
            // Children are collected before destroying so the transform's child list is not
            // changed while it is being enumerated.
            var daysToDestroy = new List<GameObject>();
            foreach (Transform dayIndicator in canvas.DayContainer.transform)
                daysToDestroy.Add(dayIndicator.gameObject);
            
            daysToDestroy.ForEach(Object.DestroyImmediate);
        }

        private DayScript CreateDay(Day day)
        {
            var dayObject = Object.Instantiate(Resources.Load("UI/DailyRewards/Prefabs/Day")) as GameObject;
            var dayScript = dayObject.GetComponent<DayScript>();
            dayScript.Initialize(day);

            return dayScript;
        }

        public void CheckForRewards()
        {
            var globalData = Application.SystemServices.GlobalData;
            var engineService = Application.SystemServices.EngineService;

            var dailyConfig = Application.SystemServices.Repositories.Balancing.DailyConfig;
            // Without a loaded config nothing is scheduled or opened.
            if (dailyConfig != null)
            {
                var currentTime = Convert.ToInt64(engineService.CurrentTimeInMilliseconds);

                // Zero means no reward is scheduled yet; the first check sets it to now plus
                // InitialDelay minutes, e.g. 60 minutes adds 3,600,000 ms. With a delay of 0 the
                // window opens in the same call.
                if (globalData.NextDailyRewardTimestamp == 0)
                {
                    var delayInMilli = Convert.ToInt64(TimeSpan.FromMinutes(dailyConfig.InitialDelay).TotalMilliseconds);
                    globalData.NextDailyRewardTimestamp = currentTime + delayInMilli;
                }
            
                if (globalData.NextDailyRewardTimestamp <= currentTime)
                    OpenCanvas();
            }
        }

        private void SetNextRewardTime()
        {
            var engineService = Application.SystemServices.EngineService;
            var config = Application.SystemServices.Repositories.Balancing.DailyConfig;

            var currentTime = Convert.ToInt64(engineService.CurrentTimeInMilliseconds);
            // The cooldown counts from the moment of collection, not from the previous scheduled
            // time; e.g. 1440 minutes gives 86,400,000 ms.
            var cooldownInMilli = Convert.ToInt64(TimeSpan.FromMinutes(config.Cooldown).TotalMilliseconds);
        
            Application.SystemServices.GlobalData.NextDailyRewardTimestamp = currentTime + cooldownInMilli;
        }
    }
}
