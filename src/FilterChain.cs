/*
 * Runs a fixed sequence of filters over performance samples, feeding each filter's output into the
 * next and returning the last result; with no filters the input comes back unchanged.
 */
using System.Collections.Generic;

namespace Dragon
{
    /// <summary>
    ///   Filter chain.
    /// </summary>
    public class FilterChain : IFilter<PerformanceInfo>
    {
        private readonly IFilter<PerformanceInfo>[] filters;

        public FilterChain(params IFilter<PerformanceInfo>[] filters)
        {
            this.filters = filters;
        }

        public IList<PerformanceInfo> Filter(IList<PerformanceInfo> c)
        {
            foreach (IFilter<PerformanceInfo> filter in this.filters)
            {
                c = filter.Filter(c);
            }
            return c;
        }
    }
}
