/*
 * Hosts a tabbed information panel in which five tab buttons each swap a sub-page into
 * pageTransitionCtrl. UserSelectTAB keeps one button marked selected, so clicking the active tab
 * again does nothing. The system-info, traffic and about pages are rebuilt on every switch. The
 * wifi-station and alarm pages are created once and reused, so their state survives tab changes.
 * Construction opens on the About tab, and the back button unloads the panel through the stored
 * previous transition control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Deployment.Application;
using RtUICtrlLib;

namespace Dragon
{
    /// <summary>
    /// InfoPage.xaml 的互動邏輯
    /// </summary>
    public partial class InfoPage : UserControl
    {
        /// <summary>
        /// Size multipliers: MEGABYTE is 1024 × 1024, and BYTE2BIT converts bytes to bits, e.g. 2
        /// KB is 2 × 1024 × 8 = 16384 bits.
        /// </summary>
        public const int KILOBYTE = 1024;
        public const int MEGABYTE = 1048576;
        public const int BYTE2BIT = 8;
        private PageTransition _PrevPageTransitionCtrl;
        /// <summary>
        /// Tab identifiers passed to UserSelectTAB; any value not listed there, such as ERR_TYPE,
        /// falls to its default branch and selects the system-info tab.
        /// </summary>
        private enum UITAB
        {
            SYSTEMINFO = 0x1,
            MONITORING = 0x2,
            ABOUT = 0x3,
            WIFISTATION = 0x4,
            ADVALARM = 0x5,
            ERR_TYPE = 0xff
        }

        /// <summary>
        /// Native cdecl entry point that fills two ints through its ref parameters.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_GetTrafficUsage(ref int ppnUP, ref int ppnDN);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(uint dwFlags, int dx, int dy, uint dwData, int dwExtraInfo);

        /// <summary>
        /// Sets IsSelected on all five tab buttons so exactly one is true; the click handlers rely
        /// on this flag to skip reloading the page already shown.
        /// </summary>
        private void UserSelectTAB(UITAB _uiTab)
        {
            switch (_uiTab)
            {
                case UITAB.SYSTEMINFO:
                    bnSysInfo.IsSelected = true;
                    bnTraffic.IsSelected = false;
                    bnAbout.IsSelected = false;
                    bnWifiStation.IsSelected = false;
                    bnAdvAlarm.IsSelected = false;
                    break;
                case UITAB.MONITORING:
                    bnSysInfo.IsSelected = false;
                    bnTraffic.IsSelected = true;
                    bnAbout.IsSelected = false;
                    bnWifiStation.IsSelected = false;
                    bnAdvAlarm.IsSelected = false;
                    break;
                case UITAB.ABOUT:
                    bnSysInfo.IsSelected = false;
                    bnTraffic.IsSelected = false;
                    bnAbout.IsSelected = true;
                    bnWifiStation.IsSelected = false;
                    bnAdvAlarm.IsSelected = false;
                    break;
                case UITAB.WIFISTATION:
                    bnSysInfo.IsSelected = false;
                    bnTraffic.IsSelected = false;
                    bnAbout.IsSelected = false;
                    bnWifiStation.IsSelected = true;
                    bnAdvAlarm.IsSelected = false;
                    break;
                case UITAB.ADVALARM:
                    bnSysInfo.IsSelected = false;
                    bnTraffic.IsSelected = false;
                    bnAbout.IsSelected = false;
                    bnWifiStation.IsSelected = false;
                    bnAdvAlarm.IsSelected = true;
                    break;
                default:
                    bnSysInfo.IsSelected = true;
                    bnTraffic.IsSelected = false;
                    bnAbout.IsSelected = false;
                    bnWifiStation.IsSelected = false;
                    bnAdvAlarm.IsSelected = false;
                    break;
            }
        }

        private SystemInfo systemInfo;
        /// <summary>
        /// Kept as fields so these two pages are created at most once per InfoPage and shown again
        /// as the same instances.
        /// </summary>
        private WifiStationPage wifiStationPage;
        private AdvAlarmPage advAlarmPage;

        public InfoPage(SystemInfo _systemInfo)
        {
            InitializeComponent();

            systemInfo = _systemInfo;
            // Enum.Parse with ignoreCase true resolves the name to a PageTransitionType member; a
            // name not defined in that enum throws ArgumentException here.
            pageTransitionCtrl.TransitionType = (PageTransitionType)Enum.Parse(typeof(PageTransitionType), "SlideAndFade", true);
            // Selection and page are set together so the About button's selected state matches the
            // page shown; otherwise its first click would reload About.
            UserSelectTAB(UITAB.ABOUT);
            AboutPage subPage = new AboutPage();
            pageTransitionCtrl.ShowPage(subPage);
            // Creates the wifi-station page up front so the first switch to that tab shows an
            // existing instance.
            if (wifiStationPage == null)
            {
                wifiStationPage = new WifiStationPage(systemInfo);
            }
        }

        private void bnBack_Click(object sender, RoutedEventArgs e)
        {
            // Closes this panel through the transition control held in _PrevPageTransitionCtrl,
            // which must be set before the back button is used.
            _PrevPageTransitionCtrl.UnloadPage();
        }

        private void bnSysInfo_Click(object sender, RoutedEventArgs e)
        {
            // The guard skips the work when this tab is already active, so the page is not rebuilt
            // and the transition not replayed.
            if (!bnSysInfo.IsSelected)
            {
                UserSelectTAB(UITAB.SYSTEMINFO);
                SysInfoPage subPage = new SysInfoPage(systemInfo);
                pageTransitionCtrl.ShowPage(subPage);
            }
        }

        private void bnTraffic_Click(object sender, RoutedEventArgs e)
        {
            if (!bnTraffic.IsSelected)
            {
                UserSelectTAB(UITAB.MONITORING);
                TrafficUsagePage subPage = new TrafficUsagePage();
                pageTransitionCtrl.ShowPage(subPage);
            }
        }

        private void bnAbout_Click(object sender, RoutedEventArgs e)
        {
            if (!bnAbout.IsSelected)
            {
                UserSelectTAB(UITAB.ABOUT);
                AboutPage subPage = new AboutPage();
                pageTransitionCtrl.ShowPage(subPage);
            }
        }

        /// <summary>
        /// Converts degrees to radians: 180 gives π and 90 gives π/2 (about 1.5708).
        /// </summary>
        private double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }

        private void bnWifiStation_Click(object sender, RoutedEventArgs e)
        {
            if (!bnWifiStation.IsSelected)
            {
                UserSelectTAB(UITAB.WIFISTATION);
                if (wifiStationPage == null)
                {
                    wifiStationPage = new WifiStationPage(systemInfo);
                }
                pageTransitionCtrl.ShowPage(wifiStationPage);
            }
        }

        private void bnAdvAlarm_Click(object sender, RoutedEventArgs e)
        {
            if (!bnAdvAlarm.IsSelected)
            {
                UserSelectTAB(UITAB.ADVALARM);
                // The alarm page is built lazily on first selection and kept for later visits.
                if (advAlarmPage == null)
                {
                    advAlarmPage = new AdvAlarmPage(systemInfo);
                }
                pageTransitionCtrl.ShowPage(advAlarmPage);
            }
        }
    }
}
