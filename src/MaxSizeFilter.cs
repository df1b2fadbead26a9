/*
 * Keeps the samples within ten seconds of the last one. It scans from the front for the first
 * sample at most ten seconds older and copies from there on into a new list: with the last at
 * 0:20, a sample at 0:09 drops and one at 0:10 stays.
 */
using System;
using System.Collections.Generic;
using Dragon;

namespace Dragon
{
    /// <summary>
    ///   Max size filter.
    /// </summary>
    public class MaxSizeFilter : IFilter<PerformanceInfo>
    {
        private TimeSpan length = TimeSpan.FromSeconds(10);

        public IList<PerformanceInfo> Filter(IList<PerformanceInfo> c)
        {
            if (c.Count == 0)
            {
                return new List<PerformanceInfo>();
            }

            DateTime lastTime = c[c.Count - 1].Time;

            int first = 0;
            for (int i = 0; i < c.Count; i++)
            {
                if (lastTime - c[i].Time <= this.length)
                {
                    first = i;
                    break;
                }
            }
            var list = new List<PerformanceInfo>(c.Count - first);
            for (int i = first; i < c.Count; i++)
            {
                list.Add(c[i]);
            }
            return list;
        }
    }
}
