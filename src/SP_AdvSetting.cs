/*
 * Shows three on/off switches for settings held in static BasicSetting flags, plus a reset button,
 * inside a WPF user control. The constructor draws each switch from its current flag. Each click
 * handler first redraws its switch in the opposite state and then flips the flag, so the picture
 * and the flag stay in step as long as nothing else changes the flags. The system and
 * network-process objects passed in are kept only for the reset button, which asks for
 * confirmation before resetting both.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.IO;

namespace Dragon
{
    /// <summary>
    /// SP_AdvSetting.xaml 的互動邏輯
    /// </summary>
    public partial class SP_AdvSetting : UserControl
    {
        /// <summary>
        /// Shared by every label that shows the enabled text. One Binding object can be applied to
        /// several targets, because WPF creates a separate binding expression for each SetBinding
        /// call.
        /// </summary>
        private Binding bindingEnableString = new Binding();
        /// <summary>
        /// Shared by every label that shows the disabled text, in the same way as
        /// bindingEnableString.
        /// </summary>
        private Binding bindingDisableString = new Binding();

        /// <summary>
        /// Kept from the constructor only so that bnReset_Click can reset it.
        /// </summary>
        private SystemInfo systemInfo;
        private ListNetworkProcess listNetworkProcess;

        public SP_AdvSetting(SystemInfo _systemInfo, ListNetworkProcess _listNetworkProcess)
        {
            // Must run first, because the named text blocks and images set below are created here
            // and would be null before it.
            InitializeComponent();

            systemInfo = _systemInfo;
            listNetworkProcess = _listNetworkProcess;

            // The labels are bound to the strEnable property of the application resource named
            // Resources rather than given a copied string, so their text is read from that object
            // and can follow it.
            bindingEnableString.Path = new PropertyPath("strEnable");
            bindingEnableString.Source = Application.Current.FindResource("Resources");

            bindingDisableString.Path = new PropertyPath("strDisable");
            bindingDisableString.Source = Application.Current.FindResource("Resources");

            // Each of the three switches is drawn from its flag at load time. The flags themselves
            // are not changed here.
            if (BasicSetting.IsIconDisplay)
            {
                BindingOperations.SetBinding(txtStatusDisplayIcon, TextBlock.TextProperty, bindingEnableString);
                imgIsIconDisplaySwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }

            else
            {
                BindingOperations.SetBinding(txtStatusDisplayIcon, TextBlock.TextProperty, bindingDisableString);
                imgIsIconDisplaySwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
            }

            if (BasicSetting.IsWebsiteRecognized)
            {
                BindingOperations.SetBinding(txtStatusWebRecognized, TextBlock.TextProperty, bindingEnableString);
                imgWebRecognizedSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }

            else
            {
                BindingOperations.SetBinding(txtStatusWebRecognized, TextBlock.TextProperty, bindingDisableString);
                imgWebRecognizedSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
            }

            if (BasicSetting.IsRxHighPriority)
            {
                BindingOperations.SetBinding(txtStatusRxHighPriority, TextBlock.TextProperty, bindingEnableString);
                imgRxHighPrioritySwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }
            else
            {
                BindingOperations.SetBinding(txtStatusRxHighPriority, TextBlock.TextProperty, bindingDisableString);
                imgRxHighPrioritySwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// Nothing is reset unless the user answers Yes, and the dialog has an empty caption. The
        /// network-process list is reset before the system info. This handler does not redraw the
        /// switches on this page itself.
        /// </summary>
        private void bnReset_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Dragon.Properties.Resources.strResetConfirm, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                listNetworkProcess.Reset2Default();
                systemInfo.Reset2Default();
            }
        }

        /// <summary>
        /// The branch tests the flag before the flip at the end, so it draws the new state. If the
        /// flag is true, the switch is drawn off and the flag then becomes false. Moving the flip
        /// above the if would draw the old state instead.
        /// </summary>
        private void bnRxHighPriority_Click(object sender, RoutedEventArgs e)
        {
            if (BasicSetting.IsRxHighPriority)
            {
                BindingOperations.SetBinding(txtStatusRxHighPriority, TextBlock.TextProperty, bindingDisableString);
                imgRxHighPrioritySwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
            }
            else
            {
                BindingOperations.SetBinding(txtStatusRxHighPriority, TextBlock.TextProperty, bindingEnableString);
                imgRxHighPrioritySwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }

            BasicSetting.IsRxHighPriority = !BasicSetting.IsRxHighPriority;
        }

        /// <summary>
        /// Follows the same order as bnRxHighPriority_Click: it draws the opposite of the current
        /// flag and then flips the flag.
        /// </summary>
        private void bnWebRecognized_Click(object sender, RoutedEventArgs e)
        {
            if (BasicSetting.IsWebsiteRecognized)
            {
                BindingOperations.SetBinding(txtStatusWebRecognized, TextBlock.TextProperty, bindingDisableString);
                imgWebRecognizedSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
            }
            else
            {
                BindingOperations.SetBinding(txtStatusWebRecognized, TextBlock.TextProperty, bindingEnableString);
                imgWebRecognizedSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }

            BasicSetting.IsWebsiteRecognized = !BasicSetting.IsWebsiteRecognized;
        }


        /// <summary>
        /// Follows the same draw-then-flip order as the other switch handlers, so the image and the
        /// label always show the value the flag is about to take.
        /// </summary>
        private void bnDisplayIcon_Click(object sender, RoutedEventArgs e)
        {
            if (BasicSetting.IsIconDisplay)
            {
                BindingOperations.SetBinding(txtStatusDisplayIcon, TextBlock.TextProperty, bindingDisableString);
                imgIsIconDisplaySwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
            }
            else
            {
                BindingOperations.SetBinding(txtStatusDisplayIcon, TextBlock.TextProperty, bindingEnableString);
                imgIsIconDisplaySwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }

            BasicSetting.IsIconDisplay = !BasicSetting.IsIconDisplay;
        }
    }
}
