/*
 * Unit tests for the traffic chart's sample filters, using samples one second apart so that times
 * and values can be checked exactly. They cover AverageFilter and MaxSizeFilter alone, and the two
 * chained inside FilteringDataSource. They also cover the Reset event it raises when its source
 * changes, and its null-argument checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Dragon;
using Xunit;

namespace Dragon.Tests
{
    /// <summary>
    /// The data path of the traffic chart: samples seen through FilteringDataSource with
    /// FilterChain(MaxSizeFilter, AverageFilter), as BwUsagePage joins them.
    /// </summary>
    public class TrafficChartTests
    {
        /// <summary>
        /// A fixed start lets the expected times be written as offsets from it.
        /// </summary>
        private static readonly DateTime start = new DateTime(2020, 1, 1);

        private static PerformanceInfo Sample(int second, double value)
        {
            return new PerformanceInfo { Time = start.AddSeconds(second), Value = value };
        }

        [Fact]
        public void AverageFilterAveragesNeighbours()
        {
            // Each neighbouring pair becomes one sample at their midpoint time with their mean
            // value: (0s,1) and (2s,3) give (1s,2), so three samples give two.
            IList<PerformanceInfo> averaged = new AverageFilter().Filter(new[] { Sample(0, 1), Sample(2, 3), Sample(4, 5) });

            Assert.Equal(new[] { 2.0, 4.0 }, averaged.Select(x => x.Value));
            Assert.Equal(new[] { start.AddSeconds(1), start.AddSeconds(3) }, averaged.Select(x => x.Time));

            IList<PerformanceInfo> single = new List<PerformanceInfo> { Sample(0, 1) };
            // A list of one sample comes back as the same instance, not as an empty result.
            Assert.Same(single, new AverageFilter().Filter(single));
        }

        [Fact]
        public void MaxSizeFilterKeepsTheLastTenSeconds()
        {
            // The samples run from second 0 to 15, and the newest is at 15, so seconds 5 to 15
            // inclusive are kept: eleven samples.
            IList<PerformanceInfo> kept = new MaxSizeFilter().Filter(Enumerable.Range(0, 16).Select(x => Sample(x, x)).ToList());

            Assert.Equal(Enumerable.Range(5, 11).Select(x => (double)x), kept.Select(x => x.Value));
            Assert.Empty(new MaxSizeFilter().Filter(new List<PerformanceInfo>()));
        }

        [Fact]
        public void FilteringDataSourceFiltersThroughTheChainAndResetsOnChange()
        {
            ObservableCollection<PerformanceInfo> samples = new ObservableCollection<PerformanceInfo>(Enumerable.Range(0, 12).Select(x => Sample(x, x)));
            FilteringDataSource<PerformanceInfo> source = new FilteringDataSource<PerformanceInfo>(samples, new FilterChain(new MaxSizeFilter(), new AverageFilter()));
            List<NotifyCollectionChangedAction> raised = new List<NotifyCollectionChangedAction>();
            source.CollectionChanged += (sender, e) => raised.Add(e.Action);

            // Of the twelve samples, MaxSizeFilter keeps seconds 1 to 11, and averaging their ten
            // neighbouring pairs gives 1.5 through 10.5.
            Assert.Equal(new[] { 1.5, 2.5, 3.5, 4.5, 5.5, 6.5, 7.5, 8.5, 9.5, 10.5 }, source.Select(x => x.Value));

            samples.Add(Sample(12, 12));

            // Adding one sample raises a single Reset rather than an Add, and the new last pair,
            // 11 and 12, averages to 11.5.
            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(raised));
            Assert.Equal(11.5, source.Last().Value);
            // A chain with no filters hands back its input as the same instance.
            Assert.Same(samples, new FilterChain().Filter(samples));
        }

        [Fact]
        public void FilteringDataSourceRefusesNull()
        {
            // ParamName is checked for each argument, so each null check is shown on its own.
            Assert.Equal("collection", Assert.Throws<ArgumentNullException>(() => new FilteringDataSource<PerformanceInfo>(null, new AverageFilter())).ParamName);
            Assert.Equal("filter", Assert.Throws<ArgumentNullException>(() => new FilteringDataSource<PerformanceInfo>(new List<PerformanceInfo>(), null)).ParamName);
        }
    }
}
