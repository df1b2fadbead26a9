/*
 * Shows the download and upload bandwidth held by SystemInfo in two text boxes and, on apply,
 * parses both as whole numbers and stores them with SystemInfo.SetBandwidth. It then restarts
 * SysInfoPage's speed test and empties the PageTransition it was given, which closes the page.
 * Cancel only empties the PageTransition and leaves the setting as it was.
 */
using System.Windows;
using System.Windows.Controls;
using RtUICtrlLib;

namespace Dragon
{
    /// <summary>
    /// Sets the download and upload bandwidth, opened over SysInfoPage in its PageTransition.
    /// </summary>
    public partial class BwCtrlPage : UserControl
    {
        private PageTransition pageTransitionCtrl;
        private SystemInfo systemInfo;
        private SysInfoPage sysInfoPage;

        public BwCtrlPage(PageTransition _pageTransitionCtrl, SystemInfo _systemInfo, SysInfoPage _sysInfoPage)
        {
            InitializeComponent();

            pageTransitionCtrl = _pageTransitionCtrl;
            systemInfo = _systemInfo;
            sysInfoPage = _sysInfoPage;

            txtDN.Text = systemInfo.GetDNBandwidth().ToString();
            txtUP.Text = systemInfo.GetUPBandwidth().ToString();
        }

        private void bnApply_Click(object sender, RoutedEventArgs e)
        {
            int nMaxDN, nMaxUP;
            // Both values must parse before anything is written. So text such as "1.5" or an empty
            // box changes neither value and keeps the page open.
            if (!int.TryParse(txtDN.Text, out nMaxDN) || !int.TryParse(txtUP.Text, out nMaxUP))
            {
                MessageBox.Show("The bandwidth must be a whole number.", Properties.Resources.strMsgBoxWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            systemInfo.SetBandwidth(nMaxDN, nMaxUP);
            // SysInfoPage shows the bandwidth again once its timer has run.
            sysInfoPage.StartSpeedTest();
            pageTransitionCtrl.UnloadPage();
        }

        private void bnCancel_Click(object sender, RoutedEventArgs e)
        {
            pageTransitionCtrl.UnloadPage();
        }
    }
}
