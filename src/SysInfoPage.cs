/*
 * Fills a WPF page with system details (OS, CPU, RAM, and one or two graphics adapters), up to
 * four network-adapter panels read through a native DLL, and the current download and upload
 * bandwidth. The constructor picks the one- or two-VGA layout from the VGA count and then fills
 * everything once, in this order: system info, adapters, bandwidth. The speed-test button opens
 * BwCtrlPage and hands it this page. After StartSpeedTest, the timer counts ticks on a background
 * thread, then stops itself and redraws the bandwidth on the UI thread. Apart from the adapter
 * data, every value comes from systemInfo.
 */
using System;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace Dragon
{
    public partial class SysInfoPage : UserControl
    {
        private SystemInfo systemInfo;

        /// <summary>
        /// Adapter type values written by API_GetSpeciAdapInfo. Only WIFI changes how a panel
        /// looks. INITIAL has the same value as UNDEFINED.
        /// </summary>
        enum ADAPTERTYPE
        {
            NIC = 0,
            WIFI = 1,
            INITIAL = 0xff
        };

        /// <summary>
        /// Size of AdapterBindingTable and the upper bound on how many adapters are looked up. Only
        /// four of those adapters have panels.
        /// </summary>
        private const int MAXADAPTER = 10;
        /// <summary>
        /// Serves both as the empty marker in AdapterBindingTable and as the starting capacity of
        /// the string buffers handed to the DLL.
        /// </summary>
        private const int UNDEFINED = 0xff;

        private int nVGACount = 0;

        /// <summary>
        /// Counts Elapsed ticks until the bandwidth refresh in timerSpeedTest_Elapsed.
        /// </summary>
        private int nSpeedTestTimerCount = 0;


        //@Description：Declare network adapter DLL function calls
        //@Date: 2018/07/13
        [DllImport("RtBWCtrlMid.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_GetNetAdapterCount(ref int _nCount);

        /// <summary>
        /// Fills the string buffers, plus the by-ref type and speed, for the adapter at AdpIndex.
        /// The bool is marshaled as one byte, and a false result means the outputs are not used.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool API_GetSpeciAdapInfo(int AdpIndex, ref int adapterType, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder strIPAddr, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder strMACAddr,
                                                            [MarshalAs(UnmanagedType.I8)] ref long strSpeed, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder strLinkState, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder strDescription);

        /// <summary>
        /// Receives AdapterBindingTable. An int[] is blittable and is pinned during the call, so
        /// values the DLL writes into it are seen afterwards; UIGetAdapterInfo then treats each
        /// entry as the adapter index to query.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_DllMapping2EnableAdapter(int nMaxSize, int[]MappingArray);

        /// <summary>
        /// Slot i holds the DLL adapter index whose details go into panel i.
        /// </summary>
        private int[] AdapterBindingTable = new int[MAXADAPTER] ;

        public SysInfoPage(SystemInfo _systemInfo)
        {
            InitializeComponent();

            systemInfo = _systemInfo;
            // Must be read before GetSysInfo below, because GetSysInfo checks it to decide whether
            // to fill the second VGA text.
            nVGACount = systemInfo.GetVGACount();

            // Two or more VGA adapters select the layout with a second VGA line. Zero or one
            // selects the single layout.
            if (nVGACount > 1)
            {
                sysInfo.Visibility = Visibility.Hidden;
                sys2VGAInfo.Visibility = Visibility.Visible;
                spVGA2.Visibility = Visibility.Visible;
            }
            else
            {
                sysInfo.Visibility = Visibility.Visible;
                sys2VGAInfo.Visibility = Visibility.Hidden;
                spVGA2.Visibility = Visibility.Hidden;
            }

            GetSysInfo();
            UIGetAdapterInfo();
            GetBandwidth();

            // The handler is only subscribed here; the timer does not run until StartSpeedTest
            // starts it.
            timerSpeedTest.Elapsed += timerSpeedTest_Elapsed;
        }

        //
        //@Description：Display Adapter Information
        //@Date: 2019/01/03
        //@Parameters:
        //          nAdapterCount: amount of Adapter computer currently
        //@Return: none
        private void UIEnAdapterInfo(int nAdapterCount)
        {
            // Scrollbar setting
            scAdapterList.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            // The scroll bar and margin are reset before the switch, so a previous call with four
            // or more adapters does not leave them in place for a smaller count.
            scAdapterList.Margin = new Thickness(0);
            // Example: with 2 adapters, panels 1 and 2 show, panels 3 and 4 hide, and there is no
            // scroll bar. With 4 or more, all four panels show, the scroll bar appears and the
            // viewer extends 12 units past its right edge; adapters beyond the fourth get no
            // panel. Any other count, including a negative one, falls to default and acts like 4.
            switch (nAdapterCount)
            {
                case 0:
                    UIAdpInfo1.Visibility = Visibility.Hidden;
                    UIAdpInfo2.Visibility = Visibility.Hidden;
                    UIAdpInfo3.Visibility = Visibility.Hidden;
                    UIAdpInfo4.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    UIAdpInfo1.Visibility = Visibility.Visible;
                    UIAdpInfo2.Visibility = Visibility.Hidden;
                    UIAdpInfo3.Visibility = Visibility.Hidden;
                    UIAdpInfo4.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    UIAdpInfo1.Visibility = Visibility.Visible;
                    UIAdpInfo2.Visibility = Visibility.Visible;
                    UIAdpInfo3.Visibility = Visibility.Hidden;
                    UIAdpInfo4.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    UIAdpInfo1.Visibility = Visibility.Visible;
                    UIAdpInfo2.Visibility = Visibility.Visible;
                    UIAdpInfo3.Visibility = Visibility.Visible;
                    UIAdpInfo4.Visibility = Visibility.Hidden;
                    break;
                case 4:
                    scAdapterList.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                    scAdapterList.Margin = new Thickness(0, 0, -12, 0);
                    UIAdpInfo1.Visibility = Visibility.Visible;
                    UIAdpInfo2.Visibility = Visibility.Visible;
                    UIAdpInfo3.Visibility = Visibility.Visible;
                    UIAdpInfo4.Visibility = Visibility.Visible;
                    break;
                default:
                    scAdapterList.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                    scAdapterList.Margin = new Thickness(0, 0, -12, 0);
                    UIAdpInfo1.Visibility = Visibility.Visible;
                    UIAdpInfo2.Visibility = Visibility.Visible;
                    UIAdpInfo3.Visibility = Visibility.Visible;
                    UIAdpInfo4.Visibility = Visibility.Visible;
                    break;
            }
        }

        //
        //@Description: Set Adapter Information in display
        //@Date: 2019/01/03
        //@Parameters:
        //          _adapterType [0]: NIC
        //                       [1]: WIFI
        //          _strIPAddr: IP Address String
        //          _strMACAddr: MAC Address
        //          _strLinkSpeed: LAN Speed
        //          _strLinkState: Connect Status
        //          _strDescription: Adapter description
        //@Return: none
        private void SetUIAdapterInfoDetail(int adapterIndex, ADAPTERTYPE _adapterType, string _strIPAddr, string _strMACAddr, string _strLinkSpeed, string _strLinkState, string _strDescription)
        {
           
            // adapterIndex is the panel position 0 to 3, not the DLL adapter index, and any other
            // value sets nothing. Only the WIFI type changes the colour bar, to a fixed ARGB
            // colour; other types leave whatever fill the panel already had.
            switch (adapterIndex)
            {
                case 0:
                    UIAdpInfo1.AdapterName = _strDescription;
                    UIAdpInfo1.IPAddr = _strIPAddr;
                    UIAdpInfo1.MacAddr = _strMACAddr;
                    UIAdpInfo1.Speed = _strLinkSpeed;
                    UIAdpInfo1.ConnectStatus = _strLinkState;
                    if (_adapterType == ADAPTERTYPE.WIFI)
                    {
                        BrushConverter bc = new BrushConverter();
                        UIAdpInfo1.recAdpColor.Fill = (Brush)bc.ConvertFrom("#FFB840D6");
                    }
                    break;
                case 1:
                    UIAdpInfo2.AdapterName = _strDescription;
                    UIAdpInfo2.IPAddr = _strIPAddr;
                    UIAdpInfo2.MacAddr = _strMACAddr;
                    UIAdpInfo2.Speed = _strLinkSpeed;
                    UIAdpInfo2.ConnectStatus = _strLinkState;
                    if (_adapterType == ADAPTERTYPE.WIFI)
                    {
                        BrushConverter bc = new BrushConverter();
                        UIAdpInfo2.recAdpColor.Fill = (Brush)bc.ConvertFrom("#FFB840D6");
                    }
                    break;
                case 2:
                    UIAdpInfo3.AdapterName = _strDescription;
                    UIAdpInfo3.IPAddr = _strIPAddr;
                    UIAdpInfo3.MacAddr = _strMACAddr;
                    UIAdpInfo3.Speed = _strLinkSpeed;
                    UIAdpInfo3.ConnectStatus = _strLinkState;
                    if (_adapterType == ADAPTERTYPE.WIFI)
                    {
                        BrushConverter bc = new BrushConverter();
                        UIAdpInfo3.recAdpColor.Fill = (Brush)bc.ConvertFrom("#FFB840D6");
                    }
                    break;
                case 3:
                    UIAdpInfo4.AdapterName = _strDescription;
                    UIAdpInfo4.IPAddr = _strIPAddr;
                    UIAdpInfo4.MacAddr = _strMACAddr;
                    UIAdpInfo4.Speed = _strLinkSpeed;
                    UIAdpInfo4.ConnectStatus = _strLinkState;
                    if (_adapterType == ADAPTERTYPE.WIFI)
                    {
                        BrushConverter bc = new BrushConverter();
                        UIAdpInfo4.recAdpColor.Fill = (Brush)bc.ConvertFrom("#FFB840D6");
                    }
                    break;
                default:
                    break;
            }
            
        }

        //
        //@Description: Get Adapter Information once Adapter change
        //@Date: 2019/01/03
        //@Parameters:none
        //@Return：none
        private void UIGetAdapterInfo()
        {
            int nAdapterCount = 0;

            // The native call writes into these buffers, so each is given a capacity of UNDEFINED
            // characters. These buffers and the two numeric outputs are reused for every adapter
            // in the loop below.
            StringBuilder strIPAddr = new StringBuilder(UNDEFINED);
            StringBuilder strMACAddr = new StringBuilder(UNDEFINED);
            long i64LinkSpeed = 0;
            StringBuilder strLinkState = new StringBuilder(UNDEFINED);
            StringBuilder strDescription = new StringBuilder(UNDEFINED);
            int nStructAdapterType = 0;

            //@Initial: Get total number of Adapter ,and clear the buffer of storing adapter information
            API_GetNetAdapterCount(ref nAdapterCount);
            // Every slot is cleared to UNDEFINED before the DLL fills the mapping, so no index
            // from an earlier call remains in the table.
            for (int i = 0; i < MAXADAPTER; i++)
            {
                AdapterBindingTable[i] = UNDEFINED;
            }
            API_DllMapping2EnableAdapter(MAXADAPTER, AdapterBindingTable);

            // Panels are shown or hidden from the raw count before any of them is filled.
            UIEnAdapterInfo(nAdapterCount);

            // Adapters past the MAXADAPTER slots of the table are not looked up.
            for (int i = 0; i < nAdapterCount && i < MAXADAPTER; i++)
            {    
                // The loop goes through the mapped indexes, not i itself. i only picks which panel
                // gets the result. A failed lookup leaves that panel unfilled rather than showing
                // what the buffers still hold from the previous adapter.
                if (API_GetSpeciAdapInfo(AdapterBindingTable[i], ref nStructAdapterType, strIPAddr, strMACAddr, ref i64LinkSpeed, strLinkState, strDescription))
                {
                    // The speed is shown as the DLL's raw integer, with no unit or scaling.
                    SetUIAdapterInfoDetail(i, (ADAPTERTYPE)nStructAdapterType, strIPAddr.ToString(), strMACAddr.ToString(), i64LinkSpeed.ToString(), strLinkState.ToString(), strDescription.ToString());
                }
             }

          
        }

        //
        //@Description: Show download and upload bandwidth from system
        //@Date: 2018/12/28
        //@Parameters: none
        //@Return: none
        private void GetBandwidth()
        {
            // Converts the download rate to bits with BYTE2BIT, then divides by KILOBYTE until the
            // value is no larger than KILOBYTE. The number of divisions picks the unit. Example: a
            // value that needs two divisions is shown with two decimals and Mbps, while one that
            // needs none is shown unformatted as bps.
            int nCount = 0;
            double nBandwidth = systemInfo.GetDNBandwidth();
            nBandwidth *= InfoPage.BYTE2BIT;        // Transfer into bit
            while (nBandwidth > InfoPage.KILOBYTE)
            {
                nBandwidth /= InfoPage.KILOBYTE;
                nCount += 1;
            }

            // If four or more divisions are needed, no case matches and txtDN keeps its previous
            // text.
            switch (nCount)
            {
                case 0:
                    txtDN.Text = nBandwidth.ToString() + " bps";
                    break;
                case 1:
                    txtDN.Text = nBandwidth.ToString("#0.00") + " Kbps";
                    break;
                case 2:
                    txtDN.Text = nBandwidth.ToString("#0.00") + " Mbps";
                    break;
                case 3:
                    txtDN.Text = nBandwidth.ToString("#0.00") + " Gbps";
                    break;
            }

            // The counter is reset so that the upload value is scaled from zero divisions, the
            // same way as the download value.
            nCount = 0;
            nBandwidth = systemInfo.GetUPBandwidth();
            nBandwidth *= InfoPage.BYTE2BIT;        // Transfer into bit

            while (nBandwidth > InfoPage.KILOBYTE)
            {
                nBandwidth /= InfoPage.KILOBYTE;
                nCount += 1;
            }

            // If four or more divisions are needed, no case matches and txtUP keeps its previous
            // text.
            switch (nCount)
            {
                case 0:
                    txtUP.Text = nBandwidth.ToString() + " bps";
                    break;
                case 1:
                    txtUP.Text = nBandwidth.ToString("f2") + " Kbps";
                    break;
                case 2:
                    txtUP.Text = nBandwidth.ToString("#0.00") + " Mbps";
                    break;
                case 3:
                    txtUP.Text = nBandwidth.ToString("#0.00") + " Gbps";
                    break;
            }
        }

        //
        //@Description: Page value initial
        //@Date: 2018/12/28
        //@Parameters:
        //@Return: none
        private void GetSysInfo()
        {
            // Invoke runs the block on the page's UI thread and waits for it to finish; when
            // called from the constructor, it is already on that thread. The OS and CPU lines use
            // += and append to whatever text the controls already hold, so a second call would
            // repeat them.
            this.Dispatcher.Invoke(new Action(() =>
            {
                //set OS version information
                txtOSversion.Text += systemInfo.GetOSInfo();

                //Set CPU information
                txtProcessor.Text += systemInfo.GetCPUInfo();

                //Set RAM information
                double mem = Convert.ToDouble(systemInfo.GetMEMInfo());
                // The RAM value is divided by KILOBYTE while it exceeds 1000, and the division
                // count picks the unit. Four or more divisions match no case, and txtMemory then
                // keeps its previous text.
                int nCount = 0;
                while (mem > 1000)
                {
                    mem /= InfoPage.KILOBYTE;
                    nCount += 1;
                }
                switch (nCount)
                {
                    case 0:
                        txtMemory.Text = "RAM: " + mem.ToString() + " Byte";
                        break;
                    case 1:
                        txtMemory.Text = "RAM: " + mem.ToString("#0.00") + " KB";
                        break;
                    case 2:
                        txtMemory.Text = "RAM: " + mem.ToString("#0.00") + " MB";
                        break;
                    case 3:
                        txtMemory.Text = "RAM: " + mem.ToString("#0.00") + " GB";
                        break;
                }

                //Set VGA information
                txtVGAInfo.Text = systemInfo.GetVGAInfo(0);

                // The second VGA text is filled only when the constructor chose the two-VGA
                // layout.
                if (nVGACount > 1)
                {
                    txtVGA2Info.Text = systemInfo.GetVGAInfo(1);
                }
            }));
        }



        //
        //@Description: Timer to update current bandwidth
        //@Date: 2019/01/03
        //@Parameters:
        //@Return：none
        private void timerSpeedTest_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread, so the redraw is marshaled to the UI thread with
            // Invoke. The counter starts at 0, and ticks 1 to 61 raise it to 61. Tick 62 sees 61 >
            // 60, stops the timer, redraws the bandwidth once and resets the counter for the next
            // StartSpeedTest.
            if (nSpeedTestTimerCount > 60)
            {
                timerSpeedTest.Stop();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    GetBandwidth();
                }));
                nSpeedTestTimerCount = 0;
            }
            else
                nSpeedTestTimerCount += 1;
        }

        /// <summary>
        /// Although it is declared after its handler, it is initialized with the other field
        /// initializers before the constructor body subscribes to Elapsed.
        /// </summary>
        private Timer timerSpeedTest = new Timer();

        /// <summary>
        /// Starts the timer that shows the bandwidth again, after BwCtrlPage has set it.
        /// </summary>
        public void StartSpeedTest()
        {
            timerSpeedTest.Start();
        }

        private void bnSpeedTest_Click(object sender, RoutedEventArgs e)
        {
            // Passes this page, so BwCtrlPage holds a reference back to it; the new page is shown
            // through the same transition control that hosts this page.
            BwCtrlPage spTestPage = new BwCtrlPage(pageTransitionCtrl, systemInfo, this);
            pageTransitionCtrl.ShowPage(spTestPage);
        }
    }
}
