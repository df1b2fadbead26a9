using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Dragon
{
    /// <summary>
    /// One row of the main page's list: a program's rule with its group, traffic, priority and
    /// block. A priority or block set here is written to the driver, and the 500 ms refresh of
    /// ListNetworkProcess shows what the driver holds.
    /// </summary>
    public partial class ProcessItem : UserControl
    {
        /// <summary>
        /// Adapter index that RefreshGroupUI receives when no adapter is bound.
        /// </summary>
        private const int UNDEFINED = 0xFF;

        public ModeType modeType;
        /// <summary>
        /// The type the program has without its user-defined entry.
        /// </summary>
        private ModeType usrModeType;
        private ulong psrRule;
        private string processName;
        /// <summary>
        /// -1 until a priority is set or read back, so the first SetCurPriority always writes.
        /// </summary>
        private int nCurPriority = -1;
        private bool isUserSetPriority;
        private bool isBWLock;
        /// <summary>
        /// Set while RefreshUIPriority selects the driver's value, so the selection handler only
        /// acts on a choice made by hand.
        /// </summary>
        private bool isUIRefresh;

        /// <summary>
        /// Set by a change made by hand in the row; ListNetworkProcess clears it.
        /// </summary>
        public bool IsUserChanged { get; set; }

        public ProcessItem(ulong _psrRule, string _processName, string _processPath, uint _nBWMaxDN, uint _nBWMaxUP, ModeType _modeType, ModeType _usrModeType)
        {
            InitializeComponent();

            psrRule = _psrRule;
            processName = _processName;
            modeType = _modeType;
            usrModeType = _usrModeType;
            txtProcessName.Text = processName;
            CheckMaxBW(_nBWMaxDN, _nBWMaxUP);

            // An empty or missing path leaves the row without an icon.
            try
            {
                using (Icon icon = Icon.ExtractAssociatedIcon(_processPath))
                {
                    imgProcess.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
            }
            catch (Exception)
            {
            }
        }

        public ModeType GetProcessItemMode()
        {
            return modeType;
        }

        public string GetProcessName()
        {
            return processName;
        }

        public ulong GetPsrRule()
        {
            return psrRule;
        }

        /// <summary>
        /// true makes the row user-defined; false gives a user-defined row back the type it has
        /// without that entry, and leaves any other row as it is.
        /// </summary>
        public void SetUsrDefModeType(bool _isUsrDef)
        {
            if (_isUsrDef)
            {
                modeType = ModeType.USERDEF_TYPE;
            }
            else if (modeType == ModeType.USERDEF_TYPE)
            {
                modeType = usrModeType;
            }
        }

        public int GetPriority()
        {
            return nCurPriority;
        }

        /// <summary>
        /// 1 is the highest priority and 0 the lowest, so 0 sorts after 5.
        /// </summary>
        public int GetSortPriority()
        {
            if (nCurPriority == (int)Priority.LOWEST)
            {
                return (int)Priority.FIFTH + 1;
            }
            return nCurPriority;
        }

        /// <summary>
        /// Writes the priority only when it differs from the current one.
        /// </summary>
        public void SetCurPriority(int _nPriority)
        {
            if (_nPriority != nCurPriority)
            {
                SetCurPriorityForce(_nPriority, true);
            }
        }

        /// <summary>
        /// Writes the priority to the driver even when it is unchanged. With _isRefreshUI the row
        /// shows it at once; otherwise the next refresh shows it.
        /// </summary>
        public void SetCurPriorityForce(int _nPriority, bool _isRefreshUI)
        {
            nCurPriority = _nPriority;
            ListNetworkProcess.API_SetRulePriority(psrRule, (ulong)_nPriority);
            if (_isRefreshUI)
            {
                RefreshUIPriority((ulong)_nPriority);
            }
        }

        public bool GetUserSetPriority()
        {
            return isUserSetPriority;
        }

        public void SetUserSetPriority(bool _isUserSet)
        {
            isUserSetPriority = _isUserSet;
        }

        public void EnablePriorityButton(bool _isEnable)
        {
            cbPriority.IsEnabled = _isEnable;
        }

        /// <summary>
        /// Shows the driver's priority and keeps it as the row's own.
        /// </summary>
        public void RefreshUIPriority(ulong _nPriority)
        {
            nCurPriority = (int)_nPriority;
            isUIRefresh = true;
            cbPriority.SelectedIndex = (int)_nPriority;
            isUIRefresh = false;
        }

        public bool IsBWLock
        {
            get
            {
                return isBWLock;
            }
            set
            {
                ListNetworkProcess.API_SetRuleBlock(psrRule, Convert.ToUInt64(value));
                RefreshUIBWLock(Convert.ToUInt64(value));
            }
        }

        /// <summary>
        /// Shows the driver's block and keeps it as the row's own.
        /// </summary>
        public void RefreshUIBWLock(ulong _nBlock)
        {
            isBWLock = (_nBlock != 0);
            cbBlock.IsChecked = (_nBlock != 0);
        }

        public void RefreshUIBW(ulong _nDownload, ulong _nUpload)
        {
            pbDownload.Value = _nDownload;
            pbUpload.Value = _nUpload;
            txtBandwidth.Text = BwUsagePage.ToKbps(_nDownload) + " / " + BwUsagePage.ToKbps(_nUpload);
        }

        public void RefreshUIBWLimit(ulong _nSendLimit, ulong _nRecvLimit)
        {
            txtBWLimit.Text = BwUsagePage.ToKbps(_nRecvLimit) + " / " + BwUsagePage.ToKbps(_nSendLimit);
        }

        /// <summary>
        /// The available bandwidth is the full scale of the traffic bars.
        /// </summary>
        public void CheckMaxBW(uint _nBWMaxDN, uint _nBWMaxUP)
        {
            pbDownload.Maximum = _nBWMaxDN;
            pbUpload.Maximum = _nBWMaxUP;
        }

        /// <summary>
        /// _isGroup shows the group of modeType; otherwise the adapter bound to the row's priority
        /// is shown, counted from 1, with Wi-Fi marked.
        /// </summary>
        public void RefreshGroupUI(bool _isGroup, int _nAdapter, bool _isWifi)
        {
            if (!_isGroup)
            {
                if (_nAdapter == UNDEFINED)
                {
                    txtGroup.Text = "";
                }
                else
                {
                    txtGroup.Text = (_isWifi ? "Wi-Fi " : "NIC ") + (_nAdapter + 1).ToString();
                }
                return;
            }

            switch (modeType)
            {
                case ModeType.GAME_TYPE:
                case ModeType.USRGAME_TYPE:
                    txtGroup.Text = Properties.Resources.btn_Game_Mode;
                    break;
                case ModeType.STREAM_TYPE:
                case ModeType.USRSTREAM_TYPE:
                    txtGroup.Text = Properties.Resources.btn_Stream_Mode;
                    break;
                case ModeType.BROWSER_TYPE:
                case ModeType.USRBROWSER_TYPE:
                    txtGroup.Text = Properties.Resources.btn_Browser_Mode;
                    break;
                case ModeType.COMMERCIAL_TYPE:
                case ModeType.USRCOMMERCIAL_TYPE:
                    txtGroup.Text = Properties.Resources.btn_Commercial_Mode;
                    break;
                case ModeType.BT_TYPE:
                case ModeType.USRBT_TYPE:
                    txtGroup.Text = Properties.Resources.btn_BT_Mode;
                    break;
                case ModeType.USERDEF_TYPE:
                    txtGroup.Text = Properties.Resources.btn_UsrDefine_Mode;
                    break;
                default:
                    txtGroup.Text = "";
                    break;
            }
        }

        /// <summary>
        /// Clears the user-set and user-changed marks and the block.
        /// </summary>
        public void Reset2Default()
        {
            isUserSetPriority = false;
            IsUserChanged = false;
            IsBWLock = false;
        }

        private void cbPriority_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isUIRefresh || cbPriority.SelectedIndex < 0)
            {
                return;
            }
            SetCurPriorityForce(cbPriority.SelectedIndex, false);
            isUserSetPriority = true;
            IsUserChanged = true;
        }

        private void cbBlock_Click(object sender, RoutedEventArgs e)
        {
            IsBWLock = (cbBlock.IsChecked == true);
            IsUserChanged = true;
        }
    }
}
