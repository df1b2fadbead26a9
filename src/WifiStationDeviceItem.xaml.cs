/*
 * A user control that shows one connected device's name, IP address and MAC address. Each string
 * property stores its value and writes it straight to the matching text element, and TextColor
 * applies one brush to all three. The display changes only through these setters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dragon
{
    /// <summary>
    /// WifiStationDeviceItem.xaml 的互動邏輯
    /// </summary>
    public partial class WifiStationDeviceItem : UserControl
    {
        public WifiStationDeviceItem()
        {
            InitializeComponent();
        }

        string strDeviceName;
        /// <summary>
        /// Default brush parsed from a hex color. It is only stored here and reaches the text
        /// elements when TextColor is set.
        /// </summary>
        Brush textColor = new BrushConverter().ConvertFromString("#BEC4C1") as SolidColorBrush;
        string strIPAddr;
        string strMacAddr;
        public string StrDeviceName
        {
            get { return strDeviceName; }
            set
            {
                strDeviceName = value;
                this.txtDeviceName.Text = strDeviceName;
            }
        }
        public string StrIPAddr
        {
            get { return strIPAddr; }
            set
            {
                strIPAddr = value;
                this.txtIPAddr.Text = strIPAddr;
            }
        }
        public string StrMacAddr
        {
            get { return strMacAddr; }
            set
            {
                strMacAddr = value;
                this.txtMACaddr.Text = strMacAddr;
            }
        }
        public Brush TextColor
        {
            get { return textColor; }
            set {
                textColor = value;
                this.txtDeviceName.Foreground = textColor;
                this.txtIPAddr.Foreground = textColor;
                this.txtMACaddr.Foreground = textColor;
            }
        }
    }
}
