/*
 * Shows one network adapter's color, name, IP address, MAC address, speed and connection status.
 * Each setter keeps the value in a backing field and copies it straight into its named element, so
 * a getter returns the last value set through the property rather than reading the element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dragon
{
    public partial class UIAdapInfo : UserControl
    {
        private Brush _recAdpColor;
        private string _adapterName;
        private string _ipAddr;
        private string _macAddr;
        private string _speed;
        private string _connectStatus;

        /// <summary>
        /// Constructor
        /// </summary>
        public UIAdapInfo()
        {
            InitializeComponent();
        }
        public Brush RecAdpColor
        {
            get
            {
                return _recAdpColor;
            }
            set
            {
                _recAdpColor = value;
                // The brush object itself becomes the rectangle's Fill, so later changes to a
                // mutable brush also change the display.
                recAdpColor.Fill = _recAdpColor;
            }
        }
        public string AdapterName
        {
            get
            {
                return _adapterName;
            }

            set
            {
                _adapterName = value;
                txtAdpName.Text = _adapterName;
                // Names over 40 characters drop to font size 10. A shorter name set later gets the
                // inherited size back.
                if (_adapterName.Length > 40)
                {
                    txtAdpName.FontSize = 10;
                }
                else
                {
                    txtAdpName.ClearValue(TextBlock.FontSizeProperty);
                }
            }
        }
        public string IPAddr
        {
            get
            {
                return _ipAddr;
            }

            set
            {
                _ipAddr = value;
                // Values are shown exactly as given, with no formatting or validation, so callers
                // supply ready-made text such as a speed together with its unit.
                txtIPAddr.Text = _ipAddr;
            }
        }
        public string MacAddr
        {
            get
            {
                return _macAddr;
            }

            set
            {
                _macAddr = value;
                txtMACAddr.Text = _macAddr;
            }
        }
        public string Speed
        {
            get
            {
                return _speed;
            }

            set
            {
                _speed = value;
                txtSpeed.Text = _speed;
            }
        }
        public string ConnectStatus
        {
            get
            {
                return _connectStatus;
            }

            set
            {
                _connectStatus = value;
                txtStatus.Text = _connectStatus;
            }
        }
    }
}
