using System;
using System.Diagnostics;
using System.Windows.Threading;

using Microsoft.Research.DynamicDataDisplay.Common;

namespace Dragon
{
    /// <summary>
    /// structure for manipulating system performance counter values
    /// </summary>
    public class PerformanceInfo
    {
        public DateTime Time { get; set; }

        public double Value { get; set; }
    }

    /// <summary>
    /// source of system performance data
    /// </summary>
    public class PerformanceData:
        RingArray<PerformanceInfo>
    {
        /// <summary>
        /// The ring holds 2000 samples, about 1000 seconds of data at the initial 500 ms interval.
        /// </summary>
        private readonly PerformanceCounter counter;

        /// <summary>
        /// Init performance data source via name of standard performance category and its specified counter
        /// </summary>
        /// <param name="categoryName">name of standard system performance category</param>
        /// <param name="counterName">specific for category counter name</param>
        public PerformanceData(string categoryName, string counterName)
            : this(new PerformanceCounter(categoryName, counterName))
        { }

        /// <summary>
        /// Init performance data source via corresponding system performance counter
        /// </summary>
        /// <param name="counter">system counter, from which data is taken</param>
        public PerformanceData(PerformanceCounter counter)
            : base(2000)
        {
            if (counter == null)
                throw new ArgumentNullException("counter");
            this.counter = counter;
            timer.Tick += OnTimerTick;
            // Sampling starts at 500 ms, not at updateInterval. Run applies updateInterval, so
            // calling it moves sampling to 5 s unless UpdateInterval was set first.
            timer.Interval = TimeSpan.FromMilliseconds(500);
            timer.Start();
        }

        /// <summary>
        /// This runs on the dispatcher thread. A failed counter read skips that sample and keeps
        /// the timer running. The first NextValue of a rate counter returns 0.
        /// </summary>
        void OnTimerTick(object sender, EventArgs e)
        {
            try
            {
                var info = new PerformanceInfo
                {
                    Time = DateTime.Now,
                    Value = counter.NextValue()
                };
                Add(info);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This default takes effect only through Run or the setter, never in the constructor.
        /// </summary>
        TimeSpan updateInterval = TimeSpan.FromMilliseconds(5000);

        /// <summary>
        /// gets or sets update interval of performance data source
        /// </summary>
        public TimeSpan UpdateInterval
        {
            get { return updateInterval; }
            set
            {
                updateInterval = value;
                timer.Interval = updateInterval;
            }
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so the timer already exists when the
        /// constructor subscribes to it.
        /// </summary>
        readonly DispatcherTimer timer = new DispatcherTimer();

        public void Run()
        {
            timer.Interval = updateInterval;
            timer.IsEnabled = true;
        }

        public void Pause()
        {
            timer.IsEnabled = false;
        }
    }
}
