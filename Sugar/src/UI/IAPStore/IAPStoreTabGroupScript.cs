/*
 * Connects the store's gold, jewel and wood tabs to the store window. TabClicked maps the clicked
 * toggle's game object to its currency and asks the window to switch to that currency. SetTab
 * redraws the toggles so that only the given currency's tab is on.
 */
using Sugar.UI.Store;
using Sugar.Service.IAPStore;
using UnityEngine;

namespace Sugar.UI.IAPStore
{
    public class IAPStoreTabGroupScript : TabGroupScript
    {
        public IAPStoreWindowScript IAPStoreWindow;

        public UIToggleButton GoldToggle;
        public UIToggleButton JewelsToggle;
        public UIToggleButton WoodToggle;

        public override void TabClicked (GameObject clickedObject)
        {
            // Compared by game object identity; a click on any object other than the three toggles
            // changes nothing.
            if (clickedObject == this.GoldToggle.gameObject) {
                this.IAPStoreWindow.SetActiveCurrency(IAPCurrency.Gold);
            } else if (clickedObject == this.JewelsToggle.gameObject) {
                this.IAPStoreWindow.SetActiveCurrency(IAPCurrency.Jewels);
            } else if (clickedObject == this.WoodToggle.gameObject) {
                this.IAPStoreWindow.SetActiveCurrency(IAPCurrency.Wood);
            }
        }

        public void SetTab (IAPCurrency currency)
        {
            // Switching every tab off before turning one on ensures at most one tab stays on,
            // whatever was on before.
            this.DisableAllTabs ();
            this.EnableTab (currency);
        }

        private void DisableAllTabs ()
        {
            this.GoldToggle.SetState (false, false);
            this.JewelsToggle.SetState (false, false);
            this.WoodToggle.SetState (false, false);
        }

        private void EnableTab (IAPCurrency currency)
        {
            // A currency outside these three leaves all tabs off, since DisableAllTabs already
            // ran.
            switch (currency) {
            case IAPCurrency.Gold:
                this.GoldToggle.SetState (true, false);
                break;
            case IAPCurrency.Jewels:
                this.JewelsToggle.SetState (true, false);
                break;
            case IAPCurrency.Wood:
                this.WoodToggle.SetState (true, false);
                break;
            }
        }
    }
}
