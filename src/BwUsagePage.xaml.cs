using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Dragon
{
    /// <summary>
    /// The current download and upload, read from the driver each second, over a chart of the
    /// first network interface's counters.
    /// </summary>
    public partial class BwUsagePage : UserControl
    {
        private DispatcherTimer timerTrafficUsage = new DispatcherTimer();
        private PerformanceData receivedData;
        private PerformanceData sentData;

        public BwUsagePage()
        {
            InitializeComponent();

            string strInstance = new PerformanceCounterCategory("Network Interface").GetInstanceNames()[0];
            receivedData = new PerformanceData(new PerformanceCounter("Network Interface", "Bytes Received/sec", strInstance));
            sentData = new PerformanceData(new PerformanceCounter("Network Interface", "Bytes Sent/sec", strInstance));
            // Run applies UpdateInterval, so it is set to the 500 ms the sampling starts at.
            receivedData.UpdateInterval = TimeSpan.FromMilliseconds(500);
            sentData.UpdateInterval = TimeSpan.FromMilliseconds(500);
            ShowChartLine(plDownload, receivedData);
            ShowChartLine(plUpload, sentData);

            timerTrafficUsage.Interval = TimeSpan.FromSeconds(1);
            timerTrafficUsage.Tick += TimerTrafficUsageTick;

            // InfoPage keeps the page, so its timers stop while it is unloaded and start again,
            // at the rates they start with, each time it is loaded.
            Loaded += delegate(object sender, RoutedEventArgs e)
            {
                timerTrafficUsage.Start();
                receivedData.Run();
                sentData.Run();
            };
            Unloaded += delegate(object sender, RoutedEventArgs e)
            {
                timerTrafficUsage.Stop();
                receivedData.Pause();
                sentData.Pause();
            };
        }

        /// <summary>
        /// A byte count in kilobits, e.g. 1024 gives "8.00 Kbps".
        /// </summary>
        public static string ToKbps(double _nBytes)
        {
            return (_nBytes * InfoPage.BYTE2BIT / InfoPage.KILOBYTE).ToString("0.00") + " Kbps";
        }

        private void TimerTrafficUsageTick(object sender, EventArgs e)
        {
            int nUP = 0, nDN = 0;
            InfoPage.API_GetTrafficUsage(ref nUP, ref nDN);
            txtDN.Text = ToKbps(nDN);
            txtUP.Text = ToKbps(nUP);
        }

        /// <summary>
        /// Redraws the line on each new sample: the last 10 seconds, smoothed, across the canvas,
        /// scaled to their highest value.
        /// </summary>
        private void ShowChartLine(Polyline _line, PerformanceData _data)
        {
            FilteringDataSource<PerformanceInfo> source = new FilteringDataSource<PerformanceInfo>(_data, new FilterChain(new MaxSizeFilter(), new AverageFilter()));
            source.CollectionChanged += delegate
            {
                List<PerformanceInfo> points = source.ToList();
                double dMaxValue = Math.Max(1, points.Max(x => x.Value));
                _line.Points.Clear();
                foreach (PerformanceInfo point in points)
                {
                    _line.Points.Add(new Point((point.Time - points[0].Time).TotalSeconds * cvChart.ActualWidth / 10,
                                               cvChart.ActualHeight * (1 - point.Value / dMaxValue)));
                }
            };
        }
    }
}
