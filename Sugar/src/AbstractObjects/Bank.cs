/*
 * Tracks a named integer balance, keeps display strings for it and fires a low-balance command at
 * most once. Setting Balance refreshes the displayed text right away unless a bank LockDisplay
 * message has arrived. After UnlockDisplay, a BankBalanceAnimator gets getter and setter delegates
 * to move the displayed value toward the actual one, and it clears itself through
 * AnimationCompleteHandler. The constructors register the message listeners, so ClearHandlers
 * should run before a bank is dropped.
 */
using System;
using Sugar.Commands;
using Sugar.Common;
using System.Text;


namespace Sugar.AbstractObjects
{
    public class Bank : IEntity
    {
        bool triggered = false;
        bool okToTrigger = false;
        string name = string.Empty;
        int balance = 0;
        /// <summary>
        /// Null until Balance is first assigned, because the zero initializer on balance bypasses
        /// the setter; a bank made with the parameterless constructor returns null from
        /// GetBalanceAsString.
        /// </summary>
        string balanceText;
        string balanceTextMonospace;
        int displayedBalance;
        bool displayLocked = false;
        BankBalanceAnimator balanceAnimator = null;
        StringBuilder stringBuilder = new StringBuilder(81);
        [PrimaryKey]
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string ParentType { get; set; }
        [Ignore]
        public int LowBalanceThreshold { get; set; }
        [Ignore]
        public ICommand LowBalanceCommand { get; set; }
        public string StorageClass
        {
            get { return GetType().Name; }
        }

        // Trying to get around structs in Database
        public int BankBalance
        {
            // Goes through Balance, so a value loaded here also refreshes the display and runs the
            // low-balance check.
            get { return Balance; }
            set { Balance = value; }
        }
        public string BankName
        {
            get { return Name; }
            set { Name = value; }
        }

        [Ignore]
        public int Balance
        {
            get
            {
                return balance;
            }

            set
            {
                balance = value;

                if (!displayLocked)
                {
                    SetDisplayedBalance(balance);
                }


                BalanceChanged();
            }
        }

        [Ignore]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (value != null)
                {
                    name = value;
                }
            }
        }

        public Bank()
        {
            // With this default, the command fires once the balance drops to 5 or less after
            // having been above 5.
            LowBalanceThreshold = 5;
            LowBalanceCommand = new Command();
            CreateListeners();
        }

        public Bank(string name, int balance)
            : this()
        {
            Name = name;
            // Runs BalanceChanged; a starting balance at or below the threshold leaves the trigger
            // unarmed until the balance first rises above it.
            Balance = balance;
        }

        void CreateListeners()
        {
            Messages.Listen(MessageType.Bank, BankMessage.LockDisplay, LockDisplay);
            Messages.Listen(MessageType.Bank, BankMessage.UnlockDisplay, UnlockDisplay);
        }

        void RemoveListeners()
        {
            Messages.Remove(MessageType.Bank, BankMessage.LockDisplay, LockDisplay);
            Messages.Remove(MessageType.Bank, BankMessage.UnlockDisplay, UnlockDisplay);
        }

        void LockDisplay()
        {
            displayLocked = true;
        }

        void UnlockDisplay()
        {
            displayLocked = false;

            // Starts an animation only when none is running and the shown value is stale; an
            // unlock during a running animation starts nothing.
            if (balanceAnimator == null && displayedBalance != Balance)
            {
                AnimateBalance();
            }
        }

        // This is really only for unit testing and shouldn't be used
        // any other places.
        public void Update(Bank value)
        {
            Balance = value.Balance;
            Name = value.Name;

            // An Id that is already set is kept; only a zero Id takes the other bank's.
            if (Id == 0)
            {
                Id = value.Id;
            }
        }

        public void ClearHandlers()
        {
            if (balanceAnimator != null)
            {
                balanceAnimator.Kill();
                balanceAnimator = null;
            }

            // With the default Command this also sets CanExecute to false, so the low-balance
            // command cannot run again for this bank.
            LowBalanceCommand.ClearHandlers();
            RemoveListeners();
        }

        public string GetBalanceAsString()
        {
            return balanceText;
        }

        public string GetBalanceAsMonoSpaceString()
        {
            return balanceTextMonospace;
        }

        void AnimateBalance()
        {
            balanceAnimator = new BankBalanceAnimator(GetDisplayedBalance, SetDisplayedBalance, GetActualBalance, AnimationCompleteHandler);
            balanceAnimator.Run();
        }

        int GetDisplayedBalance()
        {
            return displayedBalance;
        }

        void SetDisplayedBalance(int value)
        {
            // Example: 1234567 formats as "1,234,567" under a culture that groups with commas, and
            // the loop then builds
            // <mspace=2.4em>1</mspace>,<mspace=2.4em>234</mspace>,<mspace=2.4em>567</mspace>; with
            // another group separator the whole number stays one group.
            balanceText = string.Format("{0:n0}", value);

            string[] subStrings = balanceText.Split(new char[] { ',' });

            stringBuilder.Length = 0;

            for (int i = 0; i < subStrings.Length; i++)
            {
                if (i > 0)
                {
                    stringBuilder.Append(",");
                }

                stringBuilder.Append("<mspace=2.4em>");
                stringBuilder.Append(subStrings[i]);
                stringBuilder.Append("</mspace>");
            }

            balanceTextMonospace = stringBuilder.ToString();
            displayedBalance = value;
        }

        void AnimationCompleteHandler()
        {
            // Clearing the reference lets the next UnlockDisplay start a new animation.
            balanceAnimator = null;
        }

        int GetActualBalance()
        {
            return Balance;
        }

        void BalanceChanged()
        {
            // triggered is never reset, so this fires at most once per bank. Example with
            // threshold 5: a balance of 10 arms it, 3 fires it, and a later 20 followed by 2 does
            // nothing.
            if (!triggered)
            {
                if (balance > LowBalanceThreshold)
                {
                    okToTrigger = true;
                }
                else if (balance <= LowBalanceThreshold && okToTrigger)
                {
                    LowBalanceCommand.Execute();
                    triggered = true;
                }
            }
        }
    }
}
