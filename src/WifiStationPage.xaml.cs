/*
 * Lets the user set up and switch a Wi-Fi mobile hotspot, and lists the devices connected to it.
 * The constructor takes the hotspot controller from the shared SystemInfo, or creates one there.
 * It fills the adapter combo box, waits briefly while tethering is still starting, and then draws
 * the switch as on or off. A 5-second DispatcherTimer then polls the tethering status, brings
 * isEnable and the controls back in line with the real state, and adds or removes client rows.
 * Each change of isEnable is also passed to the native EnableMobileHotspot call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Media.Imaging;

using Windows.Networking.Connectivity;

namespace Dragon
{
    public partial class WifiStationPage : UserControl
    {
        /// <summary>
        /// Runs on the UI dispatcher, so its Tick handler can change controls directly.
        /// </summary>
        private DispatcherTimer timerRefreshDevice = new DispatcherTimer();

        /// <summary>
        /// Both bindings read properties of the application resource "Resources". The status text
        /// is bound, not assigned, so it follows whatever that resource exposes.
        /// </summary>
        private Binding bindingEnableString = new Binding();
        private Binding bindingDisableString = new Binding();

        /// <summary>
        /// Whether the page treats the hotspot as running. The constructor, the click handler and
        /// the timer each change it together with the controls' IsEnabled states and the switch
        /// image.
        /// </summary>
        private bool isEnable;

        /// <summary>
        /// Keeping the controller in the shared SystemInfo lets a later instance of this page reuse
        /// the same controller and its SSID and password.
        /// </summary>
        private SystemInfo systemInfo;
        private WifiMobileHotspot wifiMobileHotspotCtrl;
        /// <summary>
        /// Each page instance gets a new, empty collection. Rows appear only when the timer finds
        /// connected clients.
        /// </summary>
        public ObservableCollection<WifiStationDeviceItem> UIListDeviceList { get; set; }

        public WifiStationPage(SystemInfo _systemInfo)
        {
            InitializeComponent();

            this.bindingEnableString.Path = new PropertyPath("strEnable");
            this.bindingEnableString.Source = System.Windows.Application.Current.FindResource("Resources");
            this.bindingDisableString.Path = new PropertyPath("strDisable");
            this.bindingDisableString.Source = System.Windows.Application.Current.FindResource("Resources");

            systemInfo = _systemInfo;

            // Both branches build the list the same way; they differ only in whether the
            // controller is new or reused.
            if (systemInfo.WifiMobileHotspotCtrl == null)
            {
                wifiMobileHotspotCtrl = new WifiMobileHotspot();
                systemInfo.WifiMobileHotspotCtrl = wifiMobileHotspotCtrl;

                UIListDeviceList = new ObservableCollection<WifiStationDeviceItem>();
                this.lvListWifiDevice.ItemsSource = UIListDeviceList;
            }
            else
            {
                wifiMobileHotspotCtrl = systemInfo.WifiMobileHotspotCtrl;

                UIListDeviceList = new ObservableCollection<WifiStationDeviceItem>();
                this.lvListWifiDevice.ItemsSource = UIListDeviceList;
            }

            UIwifiSSID.Text = wifiMobileHotspotCtrl.SSID;
            UIwifiKey.Text = wifiMobileHotspotCtrl.PASSWORD;

            UIUpdateAdapterList();

            // While the status reads starting, it is polled up to three more times, 500 ms apart,
            // blocking the UI thread for at most about 1.5 s. For example, starting, starting,
            // started costs two sleeps and ends as on.
            int n = 0;
            UInt32 status = wifiMobileHotspotCtrl.GetTetheringStatus();
            while ((status == (uint)(WifiMobileHotspot.WifiMobileHotspotStatus.starting)) && (n < 3))
            {
                Thread.Sleep(500);
                status = wifiMobileHotspotCtrl.GetTetheringStatus();
                n++;
            }

            // Only started counts as on. A status still reading starting after the retries is
            // shown as off, with isEnable left at false.
            if (status == (uint)(WifiMobileHotspot.WifiMobileHotspotStatus.started))
            {
                isEnable = true;
                UIwifiSSID.IsEnabled = false;
                UIwifiKey.IsEnabled = false;
                cbBoxAdapter.IsEnabled = false;
                bnRefreshAdapters.IsEnabled = false;
                BindingOperations.SetBinding(txtStatusWFStation, TextBlock.TextProperty, bindingEnableString);
                this.imgWFStationSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }
            else
            {
                BindingOperations.SetBinding(txtStatusWFStation, TextBlock.TextProperty, bindingDisableString);
                this.imgWFStationSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
            }

            // The timer starts in both cases, because its Tick handler also detects a hotspot that
            // comes on later.
            StartDeviceListRefresh();

            EnableMobileHotspot(isEnable);

        }
        /// <summary>
        /// Called with the current isEnable after every change. A C# bool is marshalled by default
        /// as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("RtBWCtrl.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnableMobileHotspot(bool _blEnabled);
        async private void bnEnableWFStation_Click(object sender, RoutedEventArgs e)
        {
            if (isEnable != true)
            {
                // Text lengths are counted in UTF-16 characters. An SSID of 1 to 32 characters and
                // a key of 8 to 63 characters are accepted; an empty SSID or a 7-character key is
                // rejected with a message.
                if (UIwifiSSID.Text.Length < 1 || UIwifiSSID.Text.Length > 32)
                {
                   MessageBox.Show(Dragon.Properties.Resources.WiFiStationErrSsidLen);
                   return;
                }
                else if (UIwifiKey.Text.Length < 8 || UIwifiKey.Text.Length > 63)
                {
                    MessageBox.Show(Dragon.Properties.Resources.WiFiStationErrKeyLen);
                    return;
                }
                // The text inputs are locked before the start is awaited. Adapter selection and
                // refresh stay usable until the start is confirmed.
                isEnable = true;
                UIwifiSSID.IsEnabled = false;
                UIwifiKey.IsEnabled = false;
                // The adapter is passed by the profile name shown in the combo box, not by its
                // GUID. A start that fails, is denied or finds no profile leaves the hotspot off
                // and the inputs open again.
                if (await wifiMobileHotspotCtrl.StartMobileHotSpot(UIwifiSSID.Text, UIwifiKey.Text,cbBoxAdapter.Text) != WifiMobileHotspot.WifiMobileHotspotStatus.ENABLE)
                {
                    isEnable = false;
                    UIwifiSSID.IsEnabled = true;
                    UIwifiKey.IsEnabled = true;
                    return;
                }
                cbBoxAdapter.IsEnabled = false;
                bnRefreshAdapters.IsEnabled = false;
                BindingOperations.SetBinding(txtStatusWFStation, TextBlock.TextProperty, bindingEnableString);
                this.imgWFStationSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
            }
            else
            {
                // The stop result is not checked. The UI returns to off at once and the client
                // rows are cleared.
                isEnable = false;
                UIwifiKey.IsEnabled = true;
                UIwifiSSID.IsEnabled = true;
                wifiMobileHotspotCtrl.StopMobileHotspot();
                cbBoxAdapter.IsEnabled = true;
                bnRefreshAdapters.IsEnabled = true;
                BindingOperations.SetBinding(txtStatusWFStation, TextBlock.TextProperty, bindingDisableString);
                this.imgWFStationSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
                this.UIListDeviceList.Clear();
            }
            // A failed start returns early, so the native side is told only about a successful
            // start or a stop.
            EnableMobileHotspot(isEnable);
        }

        /// <summary>
        /// Each call adds the Tick handler again; only the constructor calls it.
        /// </summary>
        private void StartDeviceListRefresh()
        {
            timerRefreshDevice.Interval = TimeSpan.FromMilliseconds(5000);
            timerRefreshDevice.Tick += TimerRefreshDeviceListTick;
            timerRefreshDevice.Start();
        }

        private void StopDeviceListRefresh()
        {
            timerRefreshDevice.Stop();
        }

        /// <summary>
        /// First brings the page's on/off state in line with the real tethering status, then
        /// updates the client rows, but only while tethering is started.
        /// </summary>
        private void TimerRefreshDeviceListTick(object sender, EventArgs e)
        {
            string strDeviceName = "";
            string strDeviceIPAddr = "";
            string strDeviceMacAddr = "";

            // The hotspot stopped without this page stopping it, so the page switches to off,
            // clears the rows and notifies the native side.
            if (wifiMobileHotspotCtrl.GetTetheringStatus() != (uint)(WifiMobileHotspot.WifiMobileHotspotStatus.started))
            {
                if (isEnable == true)
                {
                    isEnable = false;
                    UIwifiKey.IsEnabled = true;
                    UIwifiSSID.IsEnabled = true;
                    cbBoxAdapter.IsEnabled = true;
                    bnRefreshAdapters.IsEnabled = true;
                    BindingOperations.SetBinding(txtStatusWFStation, TextBlock.TextProperty, bindingDisableString);
                    this.imgWFStationSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_off.png", UriKind.Relative));
                    this.UIListDeviceList.Clear();
                    EnableMobileHotspot(isEnable);
                }
            }
            else
            {
                // The hotspot is running but the page shows off, for example because it started
                // after the constructor's wait, so the page switches to on.
                if (isEnable == false)
                {
                    isEnable = true;
                    UIwifiKey.IsEnabled = false;
                    UIwifiSSID.IsEnabled = false;
                    cbBoxAdapter.IsEnabled = false;
                    bnRefreshAdapters.IsEnabled = false;
                    BindingOperations.SetBinding(txtStatusWFStation, TextBlock.TextProperty, bindingEnableString);
                    this.imgWFStationSwitch.Source = new BitmapImage(new Uri("image/SP_CF_switch_on.png", UriKind.Relative));
                    EnableMobileHotspot(isEnable);
                }
                // With more rows than clients, rows whose names are no longer clients are removed
                // and the tick ends there, so new clients are added on a later tick. For example,
                // 3 rows and 2 clients removes each row whose name is missing.
                if (UIListDeviceList.Count > wifiMobileHotspotCtrl.GetTetheringClientsCount())
                {
                    for (int i = 0; i < UIListDeviceList.Count; i++)
                    {
                        WifiStationDeviceItem UIItem = UIListDeviceList[i];
                        if (wifiMobileHotspotCtrl.isInTetheringClients(UIItem.StrDeviceName) == false)
                        {
                            UIListDeviceList.RemoveAt(i);
                            // Steps back so the item that moved into index i is checked too.
                            i--;
                        }
                    }
                    return;
                }
                // The client count is read again on every loop pass.
                for (int i = 0; i < wifiMobileHotspotCtrl.GetTetheringClientsCount(); i++)
                {
                    // The same three ref strings are reused for each client and overwritten by the
                    // controller.
                    wifiMobileHotspotCtrl.GetLinkedDeviceInfo(i, ref strDeviceName, ref strDeviceIPAddr, ref strDeviceMacAddr);

                    WifiStationDeviceItem wifiDeviceItem = new WifiStationDeviceItem();

                    wifiDeviceItem.StrDeviceName = strDeviceName;
                    wifiDeviceItem.StrIPAddr = strDeviceIPAddr;
                    wifiDeviceItem.StrMacAddr = strDeviceMacAddr;
                    // Duplicates are matched by name only. A known name keeps its old IP and MAC,
                    // and clients sharing a name give a single row.
                    if (isInUIDeviceList(wifiDeviceItem) == false)
                    {
                        UIListDeviceList.Add(wifiDeviceItem);
                    }

                }

            }
        }

        /// <summary>
        /// Linear, case-insensitive name match, so "Phone" and "PHONE" count as the same device.
        /// </summary>
        private bool isInUIDeviceList(WifiStationDeviceItem wifiDeviceItem)
        {
            bool isInList = false;
            foreach (WifiStationDeviceItem item in UIListDeviceList)
            {
                if (String.Compare(wifiDeviceItem.StrDeviceName, item.StrDeviceName, true) == 0)
                {
                    isInList = true;
                    break;
                }
            }
            return isInList;
        }

        private void bnSortDeviceName_Click(object sender, RoutedEventArgs e)
        {

        }

        private void bnSortIPAddr_Click(object sender, RoutedEventArgs e)
        {

        }

        private void bnSortMACaddr_Click(object sender, RoutedEventArgs e)
        {

        }
       
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_GetNetAdapterCount(ref int _nCount);

        /// <summary>
        /// Collects the native adapter GUIDs by index, in lower case. It then keeps each connection
        /// profile whose adapter is IANA type 6 (Ethernet CSMA/CD), has internet access and has an
        /// id that appears inside one of those GUID strings. The profile names fill the combo box.
        /// </summary>
        public void UIUpdateAdapterList()
        {
            int mAdapterCount = 0;
            // One buffer with a capacity of 255 characters is reused for every index; the native
            // call fills it before each read.
            StringBuilder str = new StringBuilder(255);
            List<string> guidList = new List<string>();
            API_GetNetAdapterCount(ref mAdapterCount);
            for (int i = 0; i < mAdapterCount; i++)
            {
                DllGetSpeciAdpGUID(i, str);
                guidList.Add(str.ToString().ToLower());
            }
            // Cleared before refilling, so repeated refreshes do not stack entries.
            this.cbBoxAdapter.Items.Clear();
            var profiles = NetworkInformation.GetConnectionProfiles();
            foreach (ConnectionProfile connection in profiles)
            {
                if (connection.NetworkAdapter.IanaInterfaceType == 6 && connection.GetNetworkConnectivityLevel() == NetworkConnectivityLevel.InternetAccess)
                {
                    foreach (string resultGUID in guidList)
                    {
                        // A substring test, so a native GUID string with extra characters around
                        // the adapter id still matches.
                        if (resultGUID.Contains(connection.NetworkAdapter.NetworkAdapterId.ToString().ToLower()))
                        {
                            this.cbBoxAdapter.Items.Add(connection.ProfileName);
                        }
                    }
                }
            }
            // Selects the first entry, so cbBoxAdapter.Text holds a profile name for the start
            // call.
            this.cbBoxAdapter.SelectedIndex = 0;
        }

        private void bnRefreshAdapters_Click(object sender, RoutedEventArgs e)
        {
            UIUpdateAdapterList();
        }
        /// <summary>
        /// The StringBuilder is marshalled as a UTF-16 buffer that the native side writes the
        /// adapter GUID into. The int result is not read by UIUpdateAdapterList.
        /// </summary>
        [DllImport("RtBWCtrl.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int DllGetSpeciAdpGUID(int _nAdpIdx, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder _strGUID);
    }
}
