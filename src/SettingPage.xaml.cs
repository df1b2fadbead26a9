using System.Windows;
using System.Windows.Controls;
using RtUICtrlLib;

namespace Dragon
{
    /// <summary>
    /// The settings: advanced settings, adapter priorities and user-defined programs, one tab each.
    /// </summary>
    public partial class SettingPage : UserControl
    {
        private enum UITAB
        {
            ADVSETTING = 0x1,
            CFPRISETTING = 0x2,
            USRDEFINE = 0x3
        }

        private SystemInfo systemInfo;
        private ListNetworkProcess listNetworkProcess;
        private SP_AdvSetting advSettingPage;

        /// <summary>
        /// Exactly one tab button is selected; clicking the selected tab does nothing.
        /// </summary>
        private void UserSelectTAB(UITAB _uiTab)
        {
            bnAdvSetting.IsSelected = (_uiTab == UITAB.ADVSETTING);
            bnCFPriSetting.IsSelected = (_uiTab == UITAB.CFPRISETTING);
            bnUsrDefine.IsSelected = (_uiTab == UITAB.USRDEFINE);
        }

        /// <summary>
        /// Opens on the advanced settings, whose page is kept; the other two are made on each visit.
        /// </summary>
        public SettingPage(SystemInfo _systemInfo, ListNetworkProcess _listNetworkProcess)
        {
            InitializeComponent();

            systemInfo = _systemInfo;
            listNetworkProcess = _listNetworkProcess;
            pageTransitionCtrl.TransitionType = PageTransitionType.SlideAndFade;
            advSettingPage = new SP_AdvSetting(systemInfo, listNetworkProcess);
            UserSelectTAB(UITAB.ADVSETTING);
            pageTransitionCtrl.ShowPage(advSettingPage);
        }

        private void bnAdvSetting_Click(object sender, RoutedEventArgs e)
        {
            if (!bnAdvSetting.IsSelected)
            {
                UserSelectTAB(UITAB.ADVSETTING);
                pageTransitionCtrl.ShowPage(advSettingPage);
            }
        }

        private void bnCFPriSetting_Click(object sender, RoutedEventArgs e)
        {
            if (!bnCFPriSetting.IsSelected)
            {
                UserSelectTAB(UITAB.CFPRISETTING);
                // Made here, not in the constructor, because it reads the adapters and can show a
                // message.
                pageTransitionCtrl.ShowPage(new CFPriSetting(systemInfo));
            }
        }

        private void bnUsrDefine_Click(object sender, RoutedEventArgs e)
        {
            if (!bnUsrDefine.IsSelected)
            {
                UserSelectTAB(UITAB.USRDEFINE);
                pageTransitionCtrl.ShowPage(new SP_UsrDefine(systemInfo, listNetworkProcess));
            }
        }
    }
}
