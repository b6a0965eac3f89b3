/*
 * Shows an item's cost by activating either the gold or the jewel background and writing the
 * currency and wood amounts. It also formats a duration in seconds using a single unit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Store
{
    public class StoreItemCostContainerScript : MonoBehaviour
    {
        private const int SECONDS_PER_MIN = 60;
        private const int SECONDS_PER_HOUR = 60 * 60;
        private const int SECONDS_PER_DAY = 60 * 60 * 24;

        public GameObject GoldBackground;
        public GameObject JewelsBackground;
        public Text CurrencyText;
        public Text WoodText;
        public Text TimeText;

        public void InitializeValues(int currency, int wood, long time, bool currencyIsStandard)
        {
            // A non-standard currency shows the jewel background and a standard one shows gold, so
            // exactly one of the two is active.
            if (!currencyIsStandard)
            {
                GoldBackground.SetActive(false);
                JewelsBackground.SetActive(true);
            }
            else
            {
                GoldBackground.SetActive(true);
                JewelsBackground.SetActive(false);
            }

            CurrencyText.text = currency.ToString();
            WoodText.text = wood.ToString();
            TimeText.text = GetTimeString(time);
        }

        private string GetTimeString(long time)
        {
            string t;
            string timeStr;

            // Zero is handled first because it is evenly divisible by a day and would otherwise
            // print "0 day".
            if (time == 0)
            {
                t = "sec";
                timeStr = "0";
            }
            else if (time % SECONDS_PER_DAY == 0)
            {
                // The largest unit that divides the time evenly wins. For example, 172800 gives "2
                // day", 7200 gives "2 hr", and 90 gives "90 sec" because it is not a whole number
                // of minutes.
                t = "day";
                timeStr = (time / SECONDS_PER_DAY).ToString();
            }
            else if (time % SECONDS_PER_HOUR == 0)
            {
                t = "hr";
                timeStr = (time / SECONDS_PER_HOUR).ToString();
            }
            else if (time % SECONDS_PER_MIN == 0)
            {
                t = "min";
                timeStr = (time / SECONDS_PER_MIN).ToString();
            }
            else
            {
                t = "sec";
                timeStr = time.ToString();
            }

            // The output is the number, a space, then the unit, such as "3 day"; units are never
            // pluralised.
            return String.Format("{0} {1}", timeStr, t);
        }
    }
}
