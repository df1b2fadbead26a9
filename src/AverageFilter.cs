using System;
using System.Collections.Generic;

namespace Dragon
{
    /// <summary>
    ///   Average filter.
    /// </summary>
    public class AverageFilter : IFilter<PerformanceInfo>
    {
        private int number = 2;

        /// <summary>
        ///   Gets or sets the quantity of items as 1.
        /// </summary>
        /// <remarks>
        ///   It sets the number that we have to calculate the average value between a number of the dot.
        ///   And then we could calculate the dot value.
        /// </remarks>
        public int Number
        {
            get { return this.number; }
            set { this.number = value; }
        }

        /// <summary>
        /// Moving average over Number neighbours; n inputs give n - Number + 1 outputs, e.g. 5
        /// items with Number 2 give 4.
        /// </summary>
        public IList<PerformanceInfo> Filter(IList<PerformanceInfo> c)
        {
            int removeNumber = this.number - 1;
            if (c.Count - removeNumber <= 0)
            {
                // Too few items for one window returns the input list itself, not a copy.
                return c;
            }

            var last = new List<PerformanceInfo>(c.Count - removeNumber);
            for (int i = 0; i < c.Count - removeNumber; i++)
            {
                double value = 0;
                long time = 0;

                for (int j = i; j < i + this.number; j++)
                {
                    value += c[j].Value;
                    // Each tick count is divided before it is added, so the sum stays within long;
                    // each term is truncated.
                    time += c[j].Time.Ticks / this.number;
                }
                value /= this.number;
                last.Add(new PerformanceInfo { Time = new DateTime(time), Value = value });
            }

            return last;
        }
    }
}
