/*
 * Collects hardware and OS descriptions through WMI, tracks download and upload bandwidth limits,
 * and keeps a table that maps native adapter numbers to UI slots, with most work done through
 * RtBWCtrlMid.dll and RtBWCtrl.dll. The constructor takes the WMI snapshot once, seeds the limits
 * from lSpeed.DAT, fills the adapter table, then starts a 100 ms timer. Each tick overwrites the
 * limits with the library's available bandwidth and refreshes the adapter table when the library
 * reports a change. Process-list work is forwarded to a ListAllProcess instance, and DragonClose
 * saves its lists and shuts the native environment down.
 */
using System;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

using System.Runtime.InteropServices;

using System.Text;

namespace Dragon
{
    public class SystemInfo
    {
        #region Private Attribute

        /// <summary>
        /// Size of AdapterBindingTable, and the slot limit passed to the native mapping call and to
        /// the ReverseDLLAdapter2UI search.
        /// </summary>
        private const int MAXADAPTER = 4;
        /// <summary>
        /// 0xFF marks an unbound slot in AdapterBindingTable and is the "not found" result of
        /// ReverseDLLAdapter2UI.
        /// </summary>
        private const int UNDEFINED = 0xFF;

        private string strCPUINFO = "";
        private string strMEMINFO = "";
        private StringBuilder strWifiSSID = new StringBuilder(260);
        private StringBuilder strWifiKEY = new StringBuilder(260);

        private int nVGACount;
        private string[] strVGAINFOArray = new string[10];

        private string strOSINFO = "";

        private bool isAutoPriority = true;
        private bool isEnableDiagView;
        private bool isEnableCrossFire;
        private bool isEnableBtPerf;

        /// <summary>
        /// Shared between the UI thread and timer ticks, which run on thread-pool threads because
        /// the timer has no synchronizing object.
        /// </summary>
        private int nMAXUP;
        private int nMAXDN;

        private int nCFstatus;

        private Timer SystemInfoTimer = new Timer();
        /// <summary>
        /// Index is a UI slot, and value is the native adapter number in that slot or UNDEFINED.
        /// The table is filled by API_DllMapping2EnableAdapter.
        /// </summary>
        private int[] AdapterBindingTable = new int[MAXADAPTER];
        /// <summary>
        /// Set by the constructor and by timer ticks, and used to bound the ReverseDLLAdapter2UI
        /// search. AdapterCount keeps its own nAdapterCount instead.
        /// </summary>
        private int _nAdapterCount;

        private ListAllProcess listAllProcess = new ListAllProcess();
        private String errMsgFolder = "";
        /// <summary>
        /// Copied from BasicSetting when the instance is created. Settings must therefore be parsed
        /// before construction for the loaded mode to appear here, and later changes on either side
        /// are not shared.
        /// </summary>
        private ModeType usrSelModeType = BasicSetting.UserSelectGroup;

        private WifiStation wifiStationCtrl;
        private WifiMobileHotspot wifiMobileHotspotCtrl;

        private int nAdapterCount;

        [DllImportAttribute("RtBWCtrlMid.dll", EntryPoint = "API_GetAvailableBW", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_GetAvailableBW(ref Int32 nMaxDN, ref Int32 nMaxUP);

        [DllImport("RtBWCtrlMid.dll", EntryPoint = "API_SetBandwidth", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_SetBandwidth(int _nMaxDN, int _nMaxUP);

        [DllImport("RtBWCtrlMid.dll", EntryPoint = "API_IsCrossFireSupported", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern Int32 API_IsCrossFireSupported();

        [DllImportAttribute("RtBWCtrlMid.dll", EntryPoint = "API_IsCrossFireEnabled", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool API_IsCrossFireEnabled();

        [DllImportAttribute("RtBWCtrlMid.dll", EntryPoint = "API_EnableCrossFire", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_EnableCrossFire(bool _blEnabled);

        [DllImportAttribute("RtBWCtrlMid.dll", EntryPoint = "API_GetNetAdapterCount", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_GetNetAdapterCount(ref Int32 _nCount);

        [DllImportAttribute("RtBWCtrlMid.dll", EntryPoint = "API_DllMapping2EnableAdapter", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_DllMapping2EnableAdapter(Int32 nMaxSize, Int32[] MappingArray);

        [DllImport("RtBWCtrlMid.dll", EntryPoint = "API_GetAdapterChangeStatus", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern Int32 API_GetAdapterChangeStatus();

        [DllImportAttribute("RtBWCtrlMid.dll", EntryPoint = "API_SetAdapterChangeStatus", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_SetAdapterChangeStatus(Int32 AdapterChangeStatus);
       
        [DllImportAttribute("RtBWCtrl.dll", EntryPoint = "UnInitRuntimeEnvironment", CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt64 UnInitRuntimeEnvironment();

        //[Enable BT Perf in runtime PInvoke]
        [DllImportAttribute("RtBWCtrl.dll", EntryPoint = "EnableBtPerfMode", CallingConvention = CallingConvention.Cdecl)]
        public static extern void EnableBtPerfMode(Boolean _blEnabled);


        #endregion


        #region Get Popular Properties
        public WifiStation WifiStationCtrl
        {
            get
            {
                return wifiStationCtrl;
            }
            set
            {
                wifiStationCtrl = value;
            }
        }

        public WifiMobileHotspot WifiMobileHotspotCtrl
        {
            get
            {
                return wifiMobileHotspotCtrl;
            }
            set
            {
                wifiMobileHotspotCtrl = value;
            }
        }

        public ListAllProcess GetListAllProcess()
        {
            return listAllProcess;
        }

        public ModeType CheckModeType(String _processName, Boolean _isRecheck = false)
        {
            return listAllProcess.CheckModeType(_processName, _isRecheck);
        }

        public void Add2UsrGameList(ProcessItem processItem)
        {
            listAllProcess.Add2UsrGameList(processItem);
        }

        public Boolean IsUsrDefListEmpty()
        {
            Boolean Flag = false;
            if (listAllProcess.GetUsrDefListCount() == 0)
            {
                Flag = true;
            }
            return Flag;
        }

        public String ErrMsgFolder
        {
            get
            {
                return errMsgFolder;
            }
            set
            {
                errMsgFolder = value;
            }
        }

        public ModeType UsrSelModeType
        {
            get
            {
                return usrSelModeType;
            }
            set
            {
                usrSelModeType = value;
            }
        }

        public int AdapterCount
        {
            get
            {
                // Each read asks the library for a fresh count rather than returning a cached
                // value.
                SystemInfo.API_GetNetAdapterCount(ref nAdapterCount);

                return nAdapterCount;
            }



        }
        #endregion

        #region Local Functions

        //get CPU's name
        private static string QueryProcessorName()
        {
            // Returns the Name of the first processor instance WMI reports, so a multi-socket
            // machine is described by one entry; returns "Unknown" when there are none.
            ManagementClass mc = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject m in moc)
            {
                return m.Properties["Name"].Value.ToString();
            }
            return "Unknown";
        }

        private static string QueryMemoryInfo()
        {
            long memCapacity = 0;
            ManagementClass mc = new ManagementClass("Win32_PhysicalMemory");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject m in moc)
            {
                // Capacity is in bytes per module and is summed over all modules; for example, two
                // 8 GiB modules give 17179869184.
                memCapacity += Convert.ToInt64(m.Properties["Capacity"].Value.ToString());
            }

            if (memCapacity != 0)
            {
                return memCapacity.ToString();
            }
            else
            {
                return "0";
            }
        }

        private static string QueryOSMemoryInfo()
        {
            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject m in moc)
            {
                return m.Properties["TotalVisibleMemorySize"].Value.ToString();
            }
            return "0";
        }

        private static int QueryVGACount()
        {
            ManagementClass mcvga = new ManagementClass("Win32_VideoController");
            return mcvga.GetInstances().Count;
        }

        private static void QueryVGAInfo(string[] strVGAInfoArray)
        {
            ManagementClass mc = new ManagementClass("Win32_VideoController");
            ManagementObjectCollection moc = mc.GetInstances();
            int index = 0;
            foreach (ManagementObject m in moc)
            {
                // Stops after index 8, so at most nine names are stored, even though the array has
                // ten slots and GetVGACount counts every controller.
                if (index >= 9)
                {
                    break;
                }
                strVGAInfoArray[index] = m.Properties["Name"].Value.ToString();
                index++;
            }
        }

        private static string QueryOSInfo()
        {
            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject m in moc)
            {
                return m.Properties["Caption"].Value.ToString();
            }
            return "Unknown";
        }

        /// <summary>
        /// Runs once from the constructor. The getters below return this snapshot and never query
        /// WMI again.
        /// </summary>
        private void GetSysInfo()
        {
            strOSINFO = QueryOSInfo();
            strCPUINFO = QueryProcessorName();
            strMEMINFO = QueryMemoryInfo();
            nVGACount = QueryVGACount();
            QueryVGAInfo(strVGAINFOArray);
        }


        private void InitEnvTraffic()
        {
            try
            {
                // lSpeed.DAT holds "download;upload": for example, "1000;500" gives nMAXDN 1000
                // and nMAXUP 500, and tokens after the second are ignored. A missing file, a
                // single token or a non-numeric value lands in the catch, which sets both values
                // to 0.
                using (StreamReader sr = new StreamReader("lSpeed.DAT"))
                {
                    string strMAXDN = "";
                    string strMAXUP = "";
                    string line = sr.ReadToEnd();
                    string[] tokens = line.Split(';');
                    int index = 0;
                    foreach (var token in tokens)
                    {
                        if (index == 0)
                        {
                            strMAXDN = token;
                        }
                        else
                        {
                            strMAXUP = token;
                            break;
                        }
                        index++;
                    }
                    nMAXDN = Convert.ToInt32(strMAXDN);
                    nMAXUP = Convert.ToInt32(strMAXUP);
                }
            }
            catch (Exception)
            {
                nMAXDN = 0;
                nMAXUP = 0;
            }

        }

        private void SystemInfoTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Every 100 ms this replaces nMAXDN and nMAXUP with the native available bandwidth, so
            // values from lSpeed.DAT or SetBandwidth last only until the next tick.
            API_GetAvailableBW(ref nMAXDN, ref nMAXUP);

            // Only a status of 2 triggers a refresh: the count and table are re-read, then the
            // status is set to 0 so later ticks skip the refresh until the library reports 2
            // again.
            if (API_GetAdapterChangeStatus() == 2)
            {
                API_GetNetAdapterCount(ref _nAdapterCount);
                API_DllMapping2EnableAdapter(MAXADAPTER, AdapterBindingTable);
                API_SetAdapterChangeStatus(0);
            }
        }

        #endregion

        #region Public Functions
        public void Reset2Default()
        {
            listAllProcess.Reset2Default();
        }

        public int ReverseDLLAdapter2UI(int nAdapter)
        {
            // For example, with table {3, 0, 0xFF, 0xFF} and _nAdapterCount 2, adapter 0 maps to
            // slot 1 and adapter 5 returns UNDEFINED.
            int nAdp = UNDEFINED;

            // Only the first _nAdapterCount slots, and at most MAXADAPTER, are searched. If
            // several slots hold the same adapter, the last one wins.
            for (int i = 0; i < _nAdapterCount && i < MAXADAPTER; ++i)
            {
                if (AdapterBindingTable[i] == nAdapter)
                    nAdp = i;
            }

            return nAdp;
        }

        public int GetCFSupported()
        {
            int CFflag = 0;

            CFflag = API_IsCrossFireSupported();

            // When the supported bit is set the result is 0. Otherwise only the bits under
            // CF_MASK_ERRMSG are kept, so callers get either 0 or those error bits.
            if (Convert.ToBoolean(CFflag & CFSTATUS.CF_MASK_SUPPORTED))
                CFflag = 0;     // single card. always supported. show full screen
            else
                CFflag &= CFSTATUS.CF_MASK_ERRMSG; // has CF.

            return CFflag;
        }

        public bool IsCFSupported()
        {
            bool isCF = false;
            int CFflags = 0;

            CFflags = GetCFSupported();

            // GetCFSupported also returns 0 when the supported bit is clear but no error bits are
            // set, so that case counts as supported too.
            if (CFflags == 0)   // 0 means Single card or support CF.
            {
                isCF = true;
            }
            return isCF;
        }

        public void SetBandwidth(int _nMaxDN, int _nMaxUP)
        {
            // The pair is pushed to the native library, but the stored copy is overwritten by the
            // next timer tick.
            nMAXDN = _nMaxDN;
            nMAXUP = _nMaxUP;
            API_SetBandwidth(nMAXDN, nMAXUP);
        }

        public String GetOSInfo()
        {
            return strOSINFO;
        }

        public String GetCPUInfo()
        {
            return strCPUINFO;
        }

        public String GetMEMInfo()
        {
            return strMEMINFO;
        }

        public int GetVGACount()
        {
            return nVGACount;
        }

        public String GetVGAInfo(int nIndex)
        {
            // Slots from nine up, and slots past the controllers found, hold null. An index
            // outside 0 to 9 throws IndexOutOfRangeException.
            return strVGAINFOArray[nIndex];
        }

        public int GetDNBandwidth()
        {
            return nMAXDN;
        }

        public int GetUPBandwidth()
        {
            return nMAXUP;
        }

        public void DragonClose()
        {
            // The polling timer is stopped first, so it no longer calls the native library once
            // it is uninitialized. The user lists are saved before that.
            SystemInfoTimer.Stop();
            listAllProcess.Save2UsrDefDataBase();
            listAllProcess.Save2UsrGameFile();
            SystemInfo.UnInitRuntimeEnvironment();
        }



        #endregion

        #region Get Simple Properties
        public Boolean IsAutoPriority
        {
            get
            {
                return isAutoPriority;
            }
            set
            {
                isAutoPriority = value;
            }
        }

        public Boolean IsEnableDiagView
        {
            get
            {
                return isEnableDiagView;
            }
            set
            {
                isEnableDiagView = value;
            }
        }

        private bool isEnableAdvAlarm;

        public Boolean IsEnableAdvAlarm
        {
            get
            {
                return isEnableAdvAlarm;
            }
            set
            {
                isEnableAdvAlarm = value;
            }
        }

        public Boolean IsEnableCrossFire
        {
            get
            {
                return isEnableCrossFire;
            }
            set
            {
                isEnableCrossFire = value;

                // Enabling CrossFire turns automatic priority off, and disabling it turns it back
                // on. IsEnableBtPerf does the same, so whichever of the two was set last decides
                // IsAutoPriority.
                API_EnableCrossFire(isEnableCrossFire);
                IsAutoPriority = !isEnableCrossFire;
            }
        }

        public Boolean IsEnableBtPerf
        {
            get
            {
                return isEnableBtPerf;
            }
            set
            {
                isEnableBtPerf = value;
                EnableBtPerfMode(isEnableBtPerf);
                IsAutoPriority = !isEnableBtPerf;
            }
        }
        #endregion

        private delegate void SimpleDelegate();

        /// <summary>
        /// The adapter count is read and the table filled with UNDEFINED before the library maps
        /// adapters into it. The timer is attached and started last, so its first tick finds a
        /// filled table.
        /// </summary>
        public SystemInfo()
        {
            // Only the path string is built here; nothing in this constructor creates the folder.
            ErrMsgFolder = Directory.GetCurrentDirectory() + "\\ErrMsg";

            GetSysInfo();
            InitEnvTraffic();


            API_GetNetAdapterCount(ref _nAdapterCount);
            for (int index = 0; index < MAXADAPTER; index++)
            {
                AdapterBindingTable[index] = UNDEFINED;
            }
            API_DllMapping2EnableAdapter(MAXADAPTER, AdapterBindingTable);

            SystemInfoTimer.Elapsed += new System.Timers.ElapsedEventHandler(SystemInfoTimerElapsed);
            SystemInfoTimer.Interval = 100;
            SystemInfoTimer.Start();
        }
    }
}
