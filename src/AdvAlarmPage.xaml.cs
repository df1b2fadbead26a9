using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Dragon
{
    /// <summary>
    /// The ping alarm: EKGusrCtrl pings the server each second and logs to systemInfo.ErrMsgFolder
    /// while the switch is on.
    /// </summary>
    public partial class AdvAlarmPage : UserControl
    {
        private Binding bindingEnableString = new Binding();
        private Binding bindingDisableString = new Binding();

        private SystemInfo systemInfo;

        public AdvAlarmPage(SystemInfo _systemInfo)
        {
            InitializeComponent();

            systemInfo = _systemInfo;

            bindingEnableString.Path = new PropertyPath("strEnable");
            bindingEnableString.Source = Application.Current.FindResource("Resources");
            bindingDisableString.Path = new PropertyPath("strDisable");
            bindingDisableString.Source = Application.Current.FindResource("Resources");

            txtPingServer.Text = Constants.PingServer;
            txtThreshold.Text = Constants.unPingThreshold.ToString();

            BindingOperations.SetBinding(txtStatusAdvAlarm, TextBlock.TextProperty, bindingDisableString);
            imgAdvAlarmSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
        }

        /// <summary>
        /// As in SP_AdvSetting, the display follows the old value and the setting flips last. The
        /// server and a threshold that is a number are taken when the alarm starts.
        /// </summary>
        private void bnAdvAlarm_Click(object sender, RoutedEventArgs e)
        {
            if (systemInfo.IsEnableAdvAlarm)
            {
                ekgCtrl.StopEKGRefresh();
                BindingOperations.SetBinding(txtStatusAdvAlarm, TextBlock.TextProperty, bindingDisableString);
                imgAdvAlarmSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
            }
            else
            {
                double dThreshold;
                if (double.TryParse(txtThreshold.Text, out dThreshold))
                {
                    ekgCtrl.maxValue = dThreshold;
                }
                ekgCtrl.ErrMsgFolder = systemInfo.ErrMsgFolder;
                ekgCtrl.PingServer = txtPingServer.Text;
                ekgCtrl.StartEKGRefresh();
                BindingOperations.SetBinding(txtStatusAdvAlarm, TextBlock.TextProperty, bindingEnableString);
                imgAdvAlarmSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }

            systemInfo.IsEnableAdvAlarm = !systemInfo.IsEnableAdvAlarm;
        }
    }
}
