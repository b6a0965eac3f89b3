/*
 * Base class for task objectives. It tracks a remaining count and a completion flag, saves them as
 * "c:0;" or "n:<count>;", and offers comparison helpers in which a disabled check always passes.
 */
using System;

namespace Sugar.Tasks
{
    public abstract class Objective
    {
        protected const string COMPLETE_TOKEN = "c";
        protected const string NOT_COMPLETE_TOKEN = "n";
        protected const int DEFAULT_COUNT = 1;

        public int RemainingCount { get; set; }
        public bool IsComplete { get; set; }

        /// <summary>
        /// An incomplete objective with 2 left gives "n:2;". Controllers split on the trailing ';'.
        /// </summary>
        public virtual string GetState()
        {
            var state = IsComplete ?
                string.Format("{0}:0;", COMPLETE_TOKEN) :
                string.Format("{0}:{1};", NOT_COMPLETE_TOKEN, RemainingCount);

            return state;
        }

        /// <summary>
        /// Expects one segment without its ';'. "c:0" means complete with count 0, and "n:3"
        /// restores a count of 3. Null or malformed input resets to incomplete with a count of 1.
        /// int.Parse throws if the count is not numeric.
        /// </summary>
        public virtual void SetState(string state)
        {
            var stateArray = state == null ? null : state.Split(':');

            if (stateArray != null && stateArray.Length == 2)
            {
                if (stateArray[0] == COMPLETE_TOKEN)
                {
                    IsComplete = true;
                    RemainingCount = 0;
                }
                else
                {
                    IsComplete = false;
                    RemainingCount = int.Parse(stateArray[1]);
                }
            }
            else
            {
                IsComplete = false;
                RemainingCount = DEFAULT_COUNT;
            }
        }

        /// <summary>
        /// Uses |= so a completed objective stays complete. A count of 1 goes to 0, and the
        /// objective is marked complete.
        /// </summary>
        protected void DecrementCount()
        {
            RemainingCount -= 1;
            IsComplete |= (RemainingCount <= 0);
        }

        /// <summary>
        /// A disabled check passes. Null and empty count as equal to each other; otherwise the
        /// strings must match exactly.
        /// </summary>
        protected bool IsEquals(string lvalue, string rvalue, bool enabled)
        {
            if (!enabled)
            {
                return true;
            }
            
            bool result = string.IsNullOrEmpty(lvalue) && string.IsNullOrEmpty(rvalue);
            
            if (!result) {
				result = lvalue == rvalue;
			}
			
			return result;
        }

        /// <summary>
        /// An lvalue of 0 means there is no requirement. Otherwise rvalue must reach lvalue: a
        /// required 3 with an actual 5 passes.
        /// </summary>
        protected bool IsEquals(int lvalue, int rvalue, bool enabled)
        {
            if (!enabled)
            {
                return true;
            }
            
			bool result = lvalue == 0;
			
			if(!result) {
				result = rvalue >= lvalue;
			}
			
			return result;
        }
    }
}
