/*
 * Counts calls to Increment and reports through Finished, and an optional done callback, once the
 * count reaches the target.
 */
using System;

namespace Sugar.Common
{
    public class Counter
    {
        public bool Finished { get; private set; }
        public bool Capped { get; set; }

        private int target;
        private System.Action done;

        private int current;

        public Counter(int target, System.Action done = null)
        {
            this.target = target;
            this.done = done;
        }

        public void Increment()
        {
            // When uncapped, every increment at or past the target runs done again; when capped,
            // increments stop once finished.
            if (!Capped || !Finished) {
                ++current;
                if (current >= target) {
                    Finished = true;
                    if (done != null)
                        done();
                }
            }
        }
    }
}
