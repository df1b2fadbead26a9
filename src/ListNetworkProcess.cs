/*
 * Keeps a UI list of the programs that have rules in a native bandwidth-control table, and sets
 * each program's priority from three things: the mode the user selected, the program's category
 * and the priorities the user saved for each mode. The constructor reads the available bandwidth
 * and loads the saved choices from a comma-separated text file into eight per-mode lists. It then
 * walks the native rule table, creates one ProcessItem for each shown rule with a live connection,
 * copies each rule's counters into its item, sorts the list and starts a 500 ms timer. Each tick
 * rereads the bandwidth, tracks the foreground program when automatic priority is on, adds new
 * rules, refreshes every item, and drops items whose rule has lost its connection or is hidden,
 * saving their choices first. The foreground tracking and the item refresh share CurrentProcess,
 * currentMode and isModeChange, so a foreground change is applied in the next refresh and then
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;

using System.Windows.Forms;

namespace Dragon
{
    /// <summary>
    /// Both DispatcherTimers are created in field initializers, so they raise Tick on the
    /// dispatcher of the thread that constructs this object, and the timer work runs on that same
    /// thread.
    /// </summary>
    public class ListNetworkProcess
    {
        private const int MAXADAPTER = 4;
        /// <summary>
        /// UNDEFINED is passed to RefreshGroupUI as the adapter index when the cross-fire option is
        /// off, in place of a real UI adapter index.
        /// </summary>
        private const int UNDEFINED = 0xFF;

        private List<ulong> NetworkProcessList = new List<ulong>();
        /// <summary>
        /// Available download and upload bandwidth as reported by the native library. Both values
        /// are reread on every refresh tick and handed to each new item and to every item's
        /// CheckMaxBW.
        /// </summary>
        private uint nBWMaxDN = 0;
        private uint nBWMaxUP = 0;
        /// <summary>
        /// TimerRefreshUI drives the 500 ms cycle that the constructor starts. TimerGetActiveWindow
        /// polls the foreground window once a second, but only after StartGetActiveWindow has run.
        /// </summary>
        private DispatcherTimer TimerRefreshUI = new DispatcherTimer();
        private DispatcherTimer TimerGetActiveWindow = new DispatcherTimer();
        /// <summary>
        /// CurrentProcess holds the foreground program as a file name with ".exe" appended and is
        /// compared with item names ignoring case. It starts empty, so no item counts as the
        /// foreground program until the first foreground read.
        /// </summary>
        private string CurrentProcess = "";
        private SystemInfo systemInfo;
        private NotifyIcon notifyIcon;
        /// <summary>
        /// isModeChange is set by GetActiveWindow when the foreground program changes and cleared
        /// at the end of RefreshEachItemData, so the reassignment in ChangePriorityByAutoMode runs
        /// for one refresh per change.
        /// </summary>
        private bool isModeChange;

        /// <summary>
        /// currentMode is the category that CheckModeType gives the foreground program. Automatic
        /// reassignment is skipped while it is UNKNOW_TYPE or ERR_TYPE.
        /// </summary>
        private Dragon.ModeType currentMode = Dragon.ModeType.GAME_TYPE;

        /// <summary>
        /// ProcessList is the collection the UI shows. The sort methods replace it with a new
        /// instance instead of reordering it in place.
        /// </summary>
        ObservableCollection<Dragon.ProcessItem> ProcessList;
        /// <summary>
        /// Saved choices, one list per user-selectable mode. OpenFile fills them,
        /// SaveGroupProcessInfo rebuilds the entries of listed programs, Save2File writes them out
        /// and Reset2Default clears them. ChangePriorityByUsrSelMode reads the list of the current
        /// mode.
        /// </summary>
        private List<Dragon.ProcessInfo> AutoProcessInfoList = new List<Dragon.ProcessInfo>();
        private List<Dragon.ProcessInfo> GameProcessInfoList = new List<Dragon.ProcessInfo>();
        private List<Dragon.ProcessInfo> StreamProcessInfoList = new List<Dragon.ProcessInfo>();
        private List<Dragon.ProcessInfo> BrowserProcessInfoList = new List<Dragon.ProcessInfo>();
        private List<Dragon.ProcessInfo> CommercialProcessInfoList = new List<Dragon.ProcessInfo>();
        private List<Dragon.ProcessInfo> RrowStormProcessInfoList = new List<Dragon.ProcessInfo>();
        private List<Dragon.ProcessInfo> BtProcessInfoList = new List<Dragon.ProcessInfo>();
        private List<Dragon.ProcessInfo> UsrDefProcessInfoList = new List<Dragon.ProcessInfo>();

        /// <summary>
        /// The setter swaps the collection outright. Items left in the old collection are no longer
        /// refreshed or removed by the timer, and callers bound to this property must read it again
        /// after any sort.
        /// </summary>
        public ObservableCollection<Dragon.ProcessItem> UIListProcessList
        {
            get {
                return ProcessList;
            }
            set {
                ProcessList = value;
            }
        }

        /// <summary>
        /// Replaces the saved entries of the listed items for the given mode with their current
        /// user-set priorities. Modes without a list, such as SILENT, ADVANCED and the category
        /// types, return without changes.
        /// </summary>
        public void SaveGroupProcessInfo(Dragon.ModeType _modeType)
        {
            // ProcessInfoList refers to one of the eight list fields, so the RemoveAll and Add
            // calls below change that saved list in place.
            List<Dragon.ProcessInfo> ProcessInfoList;

            switch(_modeType)
            {
                case Dragon.ModeType.USR_SEL_GAME:
                    ProcessInfoList = GameProcessInfoList;
                    break;
                case Dragon.ModeType.USR_SEL_STREAM:
                    ProcessInfoList = StreamProcessInfoList;
                    break;
                case Dragon.ModeType.USR_SEL_BROWSER:
                    ProcessInfoList = BrowserProcessInfoList;
                    break;
                case Dragon.ModeType.USR_SEL_COMMERCIAL:
                    ProcessInfoList = CommercialProcessInfoList;
                    break;
                case Dragon.ModeType.USR_SEL_DEFINED:
                    ProcessInfoList = UsrDefProcessInfoList;
                    break;
                case Dragon.ModeType.USR_SEL_ROWSTORM:
                    ProcessInfoList = RrowStormProcessInfoList;
                    break;
                case Dragon.ModeType.USR_SEL_BT:
                    ProcessInfoList = BtProcessInfoList;
                    break;
                case Dragon.ModeType.USR_SEL_AUTO:
                    ProcessInfoList = AutoProcessInfoList;
                    break;
                default:
                    ProcessInfoList = null;
                    break;

            }

            if(ProcessInfoList == null)
            {
                return;
            }
            
            // Saved entries of the listed programs are replaced by their current choices. Entries
            // of programs not listed now are kept, so a program that is not running keeps its
            // saved priority. Names are matched case-sensitively, as ChangePriorityByUsrSelMode
            // matches them.
            if(ProcessInfoList.Count != 0)
            {
                // RemoveAll drops every entry whose name matches any listed item, so duplicate
                // entries for one name are all removed together. An empty list skips the scan.
                ProcessInfoList.RemoveAll(info => ProcessList.Any(item => String.Compare(item.GetProcessName(), info.ProcessName, false) == 0));
            }
            // Only items whose priority the user set are added back, so a listed program that is
            // back on its default loses its saved entry for this mode. Example: "a.exe" is saved
            // at priority 2 and is listed with no user choice; after the call the list holds no
            // "a.exe" entry.
            foreach (Dragon.ProcessItem processItem in ProcessList)
            {
                // ProcessInfo is filled field by field without new, which C# allows only for a
                // struct, so Add stores a copy of these values.
                Dragon.ProcessInfo processInfo;

                if (processItem.GetUserSetPriority())
                {
                    processInfo.modeType = _modeType;
                    processInfo.priority = (Dragon.Priority)processItem.GetPriority();
                    processInfo.ProcessName = processItem.GetProcessName();
                    // The live rule address is stored here, but Save2File does not write it and
                    // OpenFile sets it to 0 on reload.
                    processInfo.psrRule = processItem.GetPsrRule();
                    ProcessInfoList.Add(processInfo);
                }
            }
        }
        /// <summary>
        /// OpenFile appends to the eight lists without clearing them first, so a second call adds
        /// duplicate entries. The constructor calls it before any rule becomes an item, so new
        /// items can find their saved choices.
        /// </summary>
        public bool OpenFile()
        {
            bool isSuccess = false;

            try
            {
                // The file is read as text from the working directory, one entry per line in the
                // form mode,name,priority, with mode and priority written as integers, as
                // Save2File writes them.
                using (StreamReader srFile = new StreamReader("UsrBasicInfo.bin"))
                {
                    String line;
                    while ((line = srFile.ReadLine()) != null)
                    {
                        Dragon.ProcessInfo processInfo;

                        // These defaults remain when a line has fewer than three fields. For
                        // example, a line holding only a mode and a name keeps priority LOWEST,
                        // and psrRule is always 0 for loaded entries.
                        processInfo.modeType = Dragon.ModeType.UNKNOW_TYPE;
                        processInfo.ProcessName = "";
                        processInfo.priority = Dragon.Priority.LOWEST;
                        processInfo.psrRule = 0;

                        string[] words = line.Split(',');
                        int i = 0;

                        // Fields after the third are ignored. A field that is not an integer where
                        // one is expected makes Convert.ToInt32 throw, which ends the whole read
                        // in the catch block; the lines read before it stay in the lists.
                        foreach (string word in words)
                        {
                            if (i == 0)
                            {
                                // The cast does not check the value, so a number outside the enum
                                // is kept as it is and then discarded by the switch's default
                                // case.
                                processInfo.modeType = (Dragon.ModeType)Convert.ToInt32(word);
                            }
                            else if (i == 1)
                            {
                                processInfo.ProcessName = word;
                            }
                            else if (i == 2)
                            {
                                processInfo.priority = (Dragon.Priority)Convert.ToInt32(word);
                            }
                            i++;
                        }

                        // Each entry goes to the list of its own mode. An entry whose mode is none
                        // of the eight selectable modes is discarded.
                        switch (processInfo.modeType)
                        {
                            case Dragon.ModeType.USR_SEL_AUTO:
                                {
                                    AutoProcessInfoList.Add(processInfo);
                                    break;
                                }
                            case Dragon.ModeType.USR_SEL_GAME:
                                {
                                    GameProcessInfoList.Add(processInfo);
                                    break;
                                }
                            case Dragon.ModeType.USR_SEL_STREAM:
                                {
                                    StreamProcessInfoList.Add(processInfo);
                                    break;
                                }
                            case Dragon.ModeType.USR_SEL_BROWSER:
                                {
                                    BrowserProcessInfoList.Add(processInfo);
                                    break;
                                }
                            case Dragon.ModeType.USR_SEL_COMMERCIAL:
                                {
                                    CommercialProcessInfoList.Add(processInfo);
                                    break;
                                }
                            case Dragon.ModeType.USR_SEL_ROWSTORM:
                                {
                                    RrowStormProcessInfoList.Add(processInfo);
                                    break;
                                }
                            case Dragon.ModeType.USR_SEL_BT:
                                {
                                    BtProcessInfoList.Add(processInfo);
                                    break;
                                }
                            case Dragon.ModeType.USR_SEL_DEFINED:
                                {
                                    UsrDefProcessInfoList.Add(processInfo);
                                    break;
                                }
                            default: break;

                        }
                    }
                    // The using block's Dispose repeats this Close. Success is reported only when
                    // every line has been read.
                    srFile.Close();
                    isSuccess = true;
                }
            }
            catch (Exception)
            {
                // On any failure, including a missing file, an empty file named UsrDef.dat is
                // created (or truncated if it exists) and the method returns false. The lists keep
                // any entries already added.
                using (StreamWriter sw = File.CreateText("UsrDef.dat"))
                {
                    sw.Close();
                }
                isSuccess = false;
            }

            return isSuccess;
        }
        /// <summary>
        /// Writes all eight lists in a fixed order, automatic first and user-defined last, one line
        /// per entry in the format OpenFile reads. CreateText overwrites the file, so anything not
        /// in the lists is gone afterwards.
        /// </summary>
        public bool Save2File()
        {
            bool isSuccess = false;
            string pathFile = "UsrBasicInfo.bin";

            try
            {
                using (StreamWriter sw = System.IO.File.CreateText(pathFile))
                {
                    string sBuf;

                    foreach (Dragon.ProcessInfo processInfo in AutoProcessInfoList)
                    {
                        // Example: an entry with mode value 3, name "a.exe" and priority value 1
                        // becomes the line "3,a.exe,1". psrRule is not written.
                        sBuf = string.Format("{0},{1},{2}", (int)processInfo.modeType,
                                                            processInfo.ProcessName,
                                                            (int)processInfo.priority);
                        sw.WriteLine(sBuf);
                    }
                    foreach (Dragon.ProcessInfo processInfo in GameProcessInfoList)
                    {
                        sBuf = string.Format("{0},{1},{2}", (int)processInfo.modeType,
                                                            processInfo.ProcessName,
                                                            (int)processInfo.priority);
                        sw.WriteLine(sBuf);
                    }
                    foreach (Dragon.ProcessInfo processInfo in StreamProcessInfoList)
                    {
                        sBuf = string.Format("{0},{1},{2}", (int)processInfo.modeType,
                                                            processInfo.ProcessName,
                                                            (int)processInfo.priority);
                        sw.WriteLine(sBuf);
                    }
                    foreach (Dragon.ProcessInfo processInfo in BrowserProcessInfoList)
                    {
                        sBuf = string.Format("{0},{1},{2}", (int)processInfo.modeType,
                                                            processInfo.ProcessName,
                                                            (int)processInfo.priority);
                        sw.WriteLine(sBuf);
                    }
                    foreach (Dragon.ProcessInfo processInfo in CommercialProcessInfoList)
                    {
                        sBuf = string.Format("{0},{1},{2}", (int)processInfo.modeType,
                                                            processInfo.ProcessName,
                                                            (int)processInfo.priority);
                        sw.WriteLine(sBuf);
                    }
                    foreach (Dragon.ProcessInfo processInfo in RrowStormProcessInfoList)
                    {
                        sBuf = string.Format("{0},{1},{2}", (int)processInfo.modeType,
                                                            processInfo.ProcessName,
                                                            (int)processInfo.priority);

                        sw.WriteLine(sBuf);
                    }
                    foreach (Dragon.ProcessInfo processInfo in BtProcessInfoList)
                    {
                        sBuf = string.Format("{0},{1},{2}", (int)processInfo.modeType,
                                                            processInfo.ProcessName,
                                                            (int)processInfo.priority);
                        sw.WriteLine(sBuf);
                    }
                    foreach (Dragon.ProcessInfo processInfo in UsrDefProcessInfoList)
                    {
                        sBuf = string.Format("{0},{1},{2}", (int)processInfo.modeType,
                                                            processInfo.ProcessName,
                                                            (int)processInfo.priority);
                        sw.WriteLine(sBuf);
                    }

                    sw.Close();
                    isSuccess = true;
                }

            }
            catch (Exception e)
            {
                // On failure the exception text goes to the console and false is returned. Lines
                // written before the failure remain in the file.
                Console.WriteLine(e.ToString());
                isSuccess = false;
            }
            return isSuccess;
        }
        /// <summary>
        /// The call order matters. The bandwidth read comes first because CreateProcessItem passes
        /// the limits to each new item. OpenFile must come before GetAllNetworkProcess because
        /// ChangePriorityByUsrSelMode looks up saved choices. The items are refreshed and sorted
        /// before the timer starts repeating these steps every 500 ms.
        /// </summary>
        public ListNetworkProcess(SystemInfo _systemInfo, NotifyIcon _notifyIcon)
        {
            ProcessList = new ObservableCollection<ProcessItem>();
            systemInfo = _systemInfo;
            notifyIcon = _notifyIcon;
            API_GetAvailableBW(ref nBWMaxDN, ref nBWMaxUP);

            // The return value is ignored, so a missing or unreadable file leaves the lists empty
            // or partly filled, and the affected items fall back to the defaults of the current
            // mode.
            OpenFile();
            GetAllNetworkProcess();
            RefreshEachItemData();
            UIListSorting();
            StartUIRefresh();

        }
        /// <summary>
        /// These two user32 calls give the foreground window and the id of the process that owns
        /// it; GetActiveWindow uses them.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, out uint ProcessId);

        /// <summary>
        /// Rule addresses from the native library are held as ulong values and passed back
        /// unchanged. An address of 0 ends a rule chain.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U8)]
        public static extern ulong API_GetRuleTableMemAddr();

        /// <summary>
        /// GetAllNetworkProcess uses this call and the next two to walk one table row from its
        /// first rule through each next rule until it reaches a 0 address.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U8)]
        public static extern ulong API_GetTableRow(ulong pqRuleTable, uint nRow);
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U8)]
        public static extern ulong API_GetFirstRule(ulong pqRuleRow);

        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U8)]
        public static extern ulong API_GetNextRule(ulong psrRule);

        /// <summary>
        /// Fills the two buffers with the rule's program name and path. The buffers are sized by
        /// the caller.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool API_GetProcessNameByRule(ulong psrRule,
                                                           [MarshalAs(UnmanagedType.LPWStr)]StringBuilder ProcessName,
                                                           [MarshalAs(UnmanagedType.LPWStr)]StringBuilder ProcessPath);
        /// <summary>
        /// Reads a rule's traffic counters and settings into the six ref variables.
        /// RefreshEachItemData sets all six to 0 before each call.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_DrawListMem(ulong psrRule, 
                                                  ref ulong nDownload,
                                                  ref ulong nUpload,
                                                  ref ulong nPriority,
                                                  ref ulong nBlock,
                                                  ref ulong nSendLimit,
                                                  ref ulong nRecvLimit);
        /// <summary>
        /// Write a rule's priority and block, the values API_DrawListMem reads back.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_SetRulePriority(ulong psrRule, ulong nPriority);
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_SetRuleBlock(ulong psrRule, ulong nBlock);

        /// <summary>
        /// A rule gets an item only when this check and API_IsShown both return true, and its item
        /// is removed when either returns false.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool API_IsPsrRuleConnExist(ulong psrRule);
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool API_IsShown(ulong psrRule);
        /// <summary>
        /// Called for each rule that fails the connection or shown test during the table walk.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_SetRulePosition2End(ulong psrRule);
        /// <summary>
        /// Writes the available download and upload bandwidth into the two references.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void API_GetAvailableBW(ref uint nBWMaxDN, ref uint nBWMaxUP);

        /// <summary>
        /// Gives the adapter index the cross-fire feature binds to a priority. GetCFUIAdapterIdx
        /// turns that index into the one the UI uses.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int API_GetCRPriorityBindAdapter(int nPriorityIdx);

        /// <summary>
        /// Returns false when the adapter's type cannot be read. On true, adapterType holds the
        /// type, which RefreshEachItemData tests against 1.
        /// </summary>
        [DllImport("RtBWCtrlMid.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool API_GetSpeciAdapType(int AdpIndex, ref int adapterType);
        
        /// <summary>
        /// CreateProcessItem uses this check to put a rule with no known category into
        /// BROWSER_TYPE.
        /// </summary>
        [DllImport("RtBWCtrl.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsRtDefDNSRule(ulong _psrRule);

        /// <summary>
        /// Marks or unmarks the first item whose name matches ignoring case, and returns whether
        /// one was found. Later matches are left unchanged.
        /// </summary>
        public bool isUsrDefProcessExistNetworkList(String _FileName, bool _isSetorRemove)
        {
            bool isSuccess = false;
            foreach (Dragon.ProcessItem processItem in ProcessList)
            {
                if (String.Compare(_FileName, processItem.GetProcessName(), true) == 0)
                {
                    processItem.SetUsrDefModeType(_isSetorRemove);
                    isSuccess = true;
                    break;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Only the stored sort type changes; the list keeps its current order. The next
        /// UIListSorting call then sorts by name, because None falls to the default case.
        /// </summary>
        public void ClearSorting()
        {
            BasicSetting.SortingType = Dragon.Sorting.None;
        }

        /// <summary>
        /// Each sort builds a new collection with LINQ's stable OrderBy, so items with equal keys
        /// keep their previous relative order.
        /// </summary>
        public void SortByGroup()
        {
            ProcessList = new ObservableCollection<ProcessItem>(from i in ProcessList
                                                                orderby i.GetProcessItemMode()
                                                                select i
                                                                );
            BasicSetting.SortingType = Dragon.Sorting.Group;
        }

        public void SortByBlock()
        {
            ProcessList = new ObservableCollection<ProcessItem>(from i in ProcessList
                                                                orderby (-1 * (Convert.ToInt16(i.IsBWLock)))
                                                                select i
                                                                );
            BasicSetting.SortingType = Dragon.Sorting.Block;
        }

        public void SortByPriority()
        {
          ProcessList = new ObservableCollection<ProcessItem>(from i in ProcessList
                                                                orderby i.GetSortPriority()
                                                                select i
                                                                );
            BasicSetting.SortingType = Dragon.Sorting.Priority;
        }

        public void SortByName()
        {
            // The keys are ordered by the default string comparer, which follows the current
            // culture.
            ProcessList = new ObservableCollection<ProcessItem>(from i in ProcessList
                                                                orderby i.GetProcessName()
                                                                select i
                                                                );
            BasicSetting.SortingType = Dragon.Sorting.Name;
        }

        /// <summary>
        /// Reapplies the per-mode rules to every listed item after systemInfo.UsrSelModeType has
        /// changed. With ADVANCED selected, no item changes.
        /// </summary>
        public void UserSelectModeChanged()
        {
            foreach (Dragon.ProcessItem processItem in ProcessList)
            {
                ChangePriorityByUsrSelMode(processItem);
            }
        }

        public void RollBackGroupSetting()
        {
        }

        /// <summary>
        /// Pairs an item's category with the selectable mode of the same kind. A game or user-game
        /// item matches USR_SEL_GAME, and browser, stream, commercial and BT items match in the
        /// same way, while USERDEF_TYPE matches USR_SEL_DEFINED. Every other category, UNKNOW_TYPE
        /// included, returns false.
        /// </summary>
        private bool isEqual2UsrSelectMode(Dragon.ModeType modeType)
        {
            bool isEqual = false;
            switch (modeType)
            {
                case Dragon.ModeType.GAME_TYPE:
                case Dragon.ModeType.USRGAME_TYPE:
                    if (systemInfo.UsrSelModeType == Dragon.ModeType.USR_SEL_GAME)
                    {
                        isEqual = true;
                    }
                    break;
                case Dragon.ModeType.BROWSER_TYPE:
                case Dragon.ModeType.USRBROWSER_TYPE:
                    if (systemInfo.UsrSelModeType == Dragon.ModeType.USR_SEL_BROWSER)
                    {
                        isEqual = true;
                    }
                    break;
                case Dragon.ModeType.STREAM_TYPE:
                case Dragon.ModeType.USRSTREAM_TYPE:
                    if (systemInfo.UsrSelModeType == Dragon.ModeType.USR_SEL_STREAM)
                    {
                        isEqual = true;
                    }
                    break;
                case Dragon.ModeType.COMMERCIAL_TYPE:
                case Dragon.ModeType.USRCOMMERCIAL_TYPE:
                    if (systemInfo.UsrSelModeType == Dragon.ModeType.USR_SEL_COMMERCIAL)
                    {
                        isEqual = true;
                    }
                    break;
                case Dragon.ModeType.BT_TYPE:
                case Dragon.ModeType.USRBT_TYPE:
                    if (systemInfo.UsrSelModeType == Dragon.ModeType.USR_SEL_BT)
                    {
                        isEqual = true;
                    }
                    break;
                case Dragon.ModeType.USERDEF_TYPE:
                    if (systemInfo.UsrSelModeType == Dragon.ModeType.USR_SEL_DEFINED)
                    {
                        isEqual = true;
                    }
                    break;
            }
            return isEqual;
        }
        /// <summary>
        /// Adds an item for a rule that is not yet listed and returns whether one was added.
        /// </summary>
        private bool CreateProcessItem(ulong _psrRule, string ProcessName, string ProcessPath)
        {
            bool isSuccess = false;
            if (IsRuleExist(_psrRule) == false)
            {
                // The second CheckModeType call, with true, is made only for user-defined
                // programs. For every other category, modeType and usrModeType are the same.
                Dragon.ModeType modeType = systemInfo.CheckModeType(ProcessName, false);
                Dragon.ModeType usrModeType = modeType;
                if(modeType == ModeType.USERDEF_TYPE)
                {
                    usrModeType = systemInfo.CheckModeType(ProcessName, true);
                }

                // A rule with no known category that IsRtDefDNSRule accepts is treated as a
                // browser item. usrModeType was set before this step, so it stays UNKNOW_TYPE.
                if((modeType == Dragon.ModeType.UNKNOW_TYPE) && (IsRtDefDNSRule(_psrRule)))
                {
                    modeType = Dragon.ModeType.BROWSER_TYPE;
                }

                Dragon.ProcessItem processItem = new Dragon.ProcessItem(_psrRule, ProcessName, ProcessPath, nBWMaxDN, nBWMaxUP, modeType, usrModeType);

                // An item in the category of the selected mode is pinned at priority 1 with its
                // priority button off and inserted at the top, outside the current sort order
                // until the next sort. Every other item gets its priority from the current mode
                // and is appended at the end.
                if (isEqual2UsrSelectMode(modeType))
                {
                    // The second argument here is true, while the same pinning inside
                    // ChangePriorityByUsrSelMode passes false.
                    processItem.SetCurPriorityForce(1, true);
                    processItem.EnablePriorityButton(false);
                    ProcessList.Insert(0, processItem);
                }
                else
                {
                    ChangePriorityByUsrSelMode(processItem);
                    ProcessList.Add(processItem);
                }
                isSuccess = true;
            }
            return isSuccess;
        }

        /// <summary>
        /// Besides the lookup, every item's bandwidth ceiling is checked against the current
        /// limits. The loop does not stop at a match, so this check runs for all items on every
        /// call, which is once per shown rule in each walk.
        /// </summary>
        private bool IsRuleExist(ulong _psrRule)
        {
            bool isExist = false;
            foreach (Dragon.ProcessItem processItem in ProcessList)
            {
                processItem.CheckMaxBW(nBWMaxDN, nBWMaxUP);
                if (_psrRule == processItem.GetPsrRule())
                {
                    isExist = true;
                }
            }
            return isExist;
        }

        /// <summary>
        /// The timers are stopped first, so no later tick adds or removes items. Then every item is
        /// handed to Add2UsrGameList, the same call RemoveCurItemData makes for each item it
        /// removes.
        /// </summary>
        public void Close()
        {
            TimerGetActiveWindow.Stop();
            TimerRefreshUI.Stop();
            foreach (Dragon.ProcessItem item in ProcessList)
            {
                systemInfo.Add2UsrGameList(item);
            }
        }
        /// <summary>
        /// Reapplies the stored sort. None and any unknown value sort by name, which also changes
        /// the stored type to Name.
        /// </summary>
        public void UIListSorting()
        { 
            switch (BasicSetting.SortingType)
            {
                case Dragon.Sorting.Group:
                    SortByGroup();
                    break;
                case Dragon.Sorting.Name:
                    SortByName();
                    break;
                case Dragon.Sorting.Priority:
                    SortByPriority();
                    break;
                case Dragon.Sorting.Block:
                    SortByBlock();
                    break;
                default:
                    SortByName();
                    break;
            }
        }
        private void GetAllNetworkProcess()
        {
            // The table address is read once per walk. Each of the 32 rows holds a chain of rules
            // linked through API_GetNextRule.
            ulong pqRuleTable = API_GetRuleTableMemAddr();
            // Both buffers hold MAX_PATH characters and are shared by every rule in the walk.
            StringBuilder ProcessName = new StringBuilder(Constants.MAX_PATH);
            StringBuilder ProcessPath = new StringBuilder(Constants.MAX_PATH);
            for (uint row = 0; row < 32; row++)
            {
                ulong psrRule;
                for (psrRule = API_GetFirstRule(API_GetTableRow(pqRuleTable, row));
                     psrRule != 0;
                     psrRule = API_GetNextRule(psrRule))
                {
                    // A rule that has a live connection and is shown gets an item.
                    // CreateProcessItem skips rules that are already listed, so repeated walks add
                    // only new rules.
                    if ((API_IsPsrRuleConnExist(psrRule)) && (API_IsShown(psrRule)))
                    {
                        API_GetProcessNameByRule(psrRule, ProcessName, ProcessPath);
                        CreateProcessItem(psrRule, ProcessName.ToString(), ProcessPath.ToString());
                    }
                    else
                    {
                        // A rule that fails the test is handed to the native library to be moved
                        // to the end.
                        API_SetRulePosition2End(psrRule);
                    }
                }           
            }
        }

        /// <summary>
        /// Finds where an item would go under the current sort: the index of the first listed item
        /// that it sorts at or before, or 0xFF when there is none or the sort type is None.
        /// </summary>
        private UInt16 GetUIProcessListRow(Dragon.ProcessItem _processItem)
        {
            UInt16 row = 0xFF;
            UInt16 count = 0;
            foreach (Dragon.ProcessItem processItem in ProcessList)
            {
                switch (BasicSetting.SortingType)
                {
                    case Dragon.Sorting.Group:
                        if (_processItem.modeType <= processItem.modeType)
                        {
                            row = count;
                        }
                        break;
                    case Dragon.Sorting.Name:
                        // Example under name sort: inserting "b.exe" into [a.exe, c.exe, d.exe],
                        // the first comparison is positive and the second is negative, so row is
                        // 1.
                        if (String.Compare(_processItem.GetProcessName(), processItem.GetProcessName(), true) <= 0)
                        {
                            row = count;
                        }
                        break;
                    case Dragon.Sorting.Priority:
                        if (_processItem.GetSortPriority() <= processItem.GetSortPriority())
                        {
                            row = count;
                        }
                        break;
                    case Dragon.Sorting.Block:
                        // Under block sort the test ignores the listed item. A locked item
                        // therefore gets row 0 whenever the list is not empty, and an unlocked
                        // item gets 0xFF.
                        if (_processItem.IsBWLock)
                        {
                            row = count;
                        }
                        break;
                }
                if (row != 0xFF)
                {
                    break;
                }
                count++;
            }

            return row;
        }

        /// <summary>
        /// Each call adds the Tick handler again, so two calls would run the handler twice per
        /// second.
        /// </summary>
        private void StartGetActiveWindow()
        { 
            TimerGetActiveWindow.Interval = TimeSpan.FromSeconds(1);
            TimerGetActiveWindow.Tick += TimerGetActiveWindowTick;
            TimerGetActiveWindow.Start();
        }
        /// <summary>
        /// Polling happens only while automatic priority is on.
        /// </summary>
        private void TimerGetActiveWindowTick(object sender, EventArgs e)
        {
            if (systemInfo.IsAutoPriority)
            {
                GetActiveWindow();
            }
        }
        /// <summary>
        /// The constructor calls this once. Like StartGetActiveWindow, a further call would add a
        /// second handler.
        /// </summary>
        private void StartUIRefresh()
        {
            TimerRefreshUI.Interval = TimeSpan.FromMilliseconds(500);
            TimerRefreshUI.Tick += TimerRefreshUITick;
            TimerRefreshUI.Start();
        }
        /// <summary>
        /// The order of steps matters. The limits are refreshed first, for new items and for
        /// CheckMaxBW. The foreground check sets isModeChange before RefreshEachItemData acts on it
        /// and clears it. New rules are added before the refresh so they get their counters at
        /// once, and removal comes last.
        /// </summary>
        private void TimerRefreshUITick(object sender, EventArgs e)
        {
            API_GetAvailableBW(ref nBWMaxDN, ref nBWMaxUP);

            if (systemInfo.IsAutoPriority)
            {
                GetActiveWindow();
            }
            GetAllNetworkProcess();
            RefreshEachItemData();
            RemoveCurItemData();
        }
        /// <summary>
        /// Acts only in automatic mode. RefreshEachItemData calls it for every item.
        /// </summary>
        private void ChangePriorityByAutoMode(Dragon.ProcessItem _processItem)
        {
            if (systemInfo.UsrSelModeType == Dragon.ModeType.USR_SEL_AUTO)
            {
                _processItem.EnablePriorityButton(true); 
                // After a foreground change to a program with a known category, every item's
                // priority is set again by category. Game items get 1; stream, browser and
                // commercial items get 1 if they are the foreground program and 2 if not; BT items
                // get 0; all others get 1 if foreground and 3 if not. Saved automatic-mode choices
                // are not consulted on this path.
                if (isModeChange && 
                    (currentMode != Dragon.ModeType.UNKNOW_TYPE) && 
                    (currentMode != Dragon.ModeType.ERR_TYPE))
                {     
                    switch (_processItem.GetProcessItemMode())
                    {
                        case Dragon.ModeType.GAME_TYPE:
                        case Dragon.ModeType.USRGAME_TYPE:
                            _processItem.SetCurPriority(1);
                            break;
                        case Dragon.ModeType.STREAM_TYPE:
                        case Dragon.ModeType.USRSTREAM_TYPE:
                        case Dragon.ModeType.BROWSER_TYPE:
                        case Dragon.ModeType.USRBROWSER_TYPE:
                        case Dragon.ModeType.COMMERCIAL_TYPE:
                        case Dragon.ModeType.USRCOMMERCIAL_TYPE:
                            // Example: with CurrentProcess "player.exe" and two stream items
                            // "player.exe" and "radio.exe", the first item gets 1 and the second
                            // gets 2.
                            if (String.Compare(_processItem.GetProcessName(), CurrentProcess, true) == 0)
                            {
                                _processItem.SetCurPriority(1);
                            }
                            else
                            {
                                _processItem.SetCurPriority(2);
                            }
                            break;
                        case Dragon.ModeType.BT_TYPE:
                        case Dragon.ModeType.USRBT_TYPE:
                            _processItem.SetCurPriority(0);
                            break;
                        default:
                            if (String.Compare(_processItem.GetProcessName(), CurrentProcess, true) == 0)
                            {
                                _processItem.SetCurPriority(1);
                            }
                            else
                            {
                                _processItem.SetCurPriority(3);
                            }
                            break;
                    }
                }
                else
                {
                    // Without a new change, only items with no known category are set, to 3. Other
                    // items keep the priority the last change gave them.
                    if (_processItem.GetProcessItemMode() == Dragon.ModeType.UNKNOW_TYPE)
                    {
                        _processItem.SetCurPriority(3);
                    }
                }
            }
        }
        /// <summary>
        /// Sets one item's priority and button state from the user-selected mode. A saved choice is
        /// matched by exact, case-sensitive name, and the search does not stop at a match, so with
        /// duplicate entries the last one wins.
        /// </summary>
        private void ChangePriorityByUsrSelMode(Dragon.ProcessItem _processItem)
        {
            Dragon.ModeType modeType = systemInfo.UsrSelModeType;
            switch (modeType)
            {
                case Dragon.ModeType.USR_SEL_AUTO:
                    {
                        // In automatic mode a saved choice comes first. Without one, the user-set
                        // flag is cleared and the same category table as in
                        // ChangePriorityByAutoMode applies, with CurrentProcess deciding between 1
                        // and 2, or between 1 and 3.
                        _processItem.EnablePriorityButton(true);
                        bool isFind = false;
                        foreach (Dragon.ProcessInfo processInfo in AutoProcessInfoList)
                        {
                            if (String.Compare(_processItem.GetProcessName(), processInfo.ProcessName, false) == 0)
                            {
                                _processItem.SetCurPriorityForce((int)processInfo.priority, false);
                                _processItem.SetUserSetPriority(true);
                                isFind = true;
                            }
                        }
                        if (isFind)
                        {
                            break;
                        }

                        Dragon.ModeType usrModeType = _processItem.GetProcessItemMode();
                        _processItem.SetUserSetPriority(false);
                        switch (usrModeType)
                        {
                            case Dragon.ModeType.GAME_TYPE:
                            case Dragon.ModeType.USRGAME_TYPE:
                                _processItem.SetCurPriority(1);
                                break;
                            case Dragon.ModeType.STREAM_TYPE:
                            case Dragon.ModeType.USRSTREAM_TYPE:
                            case Dragon.ModeType.BROWSER_TYPE:
                            case Dragon.ModeType.USRBROWSER_TYPE:
                            case Dragon.ModeType.COMMERCIAL_TYPE:
                            case Dragon.ModeType.USRCOMMERCIAL_TYPE:
                                if (String.Compare(_processItem.GetProcessName(), CurrentProcess, true) == 0)
                                {
                                    _processItem.SetCurPriority(1);
                                }
                                else
                                {
                                    _processItem.SetCurPriority(2);
                                }
                                break;
                            case Dragon.ModeType.BT_TYPE:
                            case Dragon.ModeType.USRBT_TYPE:
                                _processItem.SetCurPriority(0);
                                break;
                            default:
                                if (String.Compare(_processItem.GetProcessName(), CurrentProcess, true) == 0)
                                {
                                    _processItem.SetCurPriority(1);
                                }
                                else
                                {
                                    _processItem.SetCurPriority(3);
                                }
                                break;
                        }
                        break;
                    }
                case Dragon.ModeType.USR_SEL_GAME:
                    {
                        // Items in the category of the selected mode are pinned at 1 with the
                        // button off, and no saved choice is looked up. The browser, stream,
                        // commercial, BT and user-defined cases below follow the same pattern.
                        if ((_processItem.GetProcessItemMode() == Dragon.ModeType.GAME_TYPE) ||
                            (_processItem.GetProcessItemMode() == Dragon.ModeType.USRGAME_TYPE))
                        {
                            _processItem.SetCurPriorityForce(1, false);
                            _processItem.EnablePriorityButton(false);
                            break;
                        }
                        bool isFind = false;
                        foreach (Dragon.ProcessInfo processInfo in GameProcessInfoList)
                        {
                            if (String.Compare(_processItem.GetProcessName(), processInfo.ProcessName, false) == 0)
                            {
                                _processItem.SetCurPriorityForce((int)processInfo.priority, false);
                                _processItem.SetUserSetPriority(true);
                                isFind = true;
                            }
                        }
                        // With no saved choice, BT items get 0 and all others get 3. In either
                        // case the button is enabled for items outside the category.
                        if (!isFind)
                        {
                            _processItem.SetUserSetPriority(false);
                            Dragon.ModeType _usrModeType = _processItem.GetProcessItemMode();
                            switch (_usrModeType)
                            {
                                case Dragon.ModeType.BT_TYPE:
                                case Dragon.ModeType.USRBT_TYPE:
                                    _processItem.SetCurPriority(0);
                                    break;
                                default:
                                    _processItem.SetCurPriority(3);
                                    break;
                            }
                        }

                        _processItem.EnablePriorityButton(true);
                        break;
                    }
                case Dragon.ModeType.USR_SEL_BROWSER:
                    {
                        if ((_processItem.GetProcessItemMode() == Dragon.ModeType.BROWSER_TYPE) ||
                            (_processItem.GetProcessItemMode() == Dragon.ModeType.USRBROWSER_TYPE))
                        {
                            _processItem.SetCurPriorityForce(1, false);
                            _processItem.EnablePriorityButton(false);
                            break;
                        }
                        bool isFind = false;
                        foreach (Dragon.ProcessInfo processInfo in BrowserProcessInfoList)
                        {
                            if (String.Compare(_processItem.GetProcessName(), processInfo.ProcessName, false) == 0)
                            {
                                _processItem.SetCurPriorityForce((int)processInfo.priority, false);
                                _processItem.SetUserSetPriority(true);
                                isFind = true;
                            }
                        }
                        if (!isFind)
                        {
                            _processItem.SetUserSetPriority(false);
                            Dragon.ModeType _usrModeType = _processItem.GetProcessItemMode();
                            switch (_usrModeType)
                            {
                                case Dragon.ModeType.BT_TYPE:
                                case Dragon.ModeType.USRBT_TYPE:
                                    _processItem.SetCurPriority(0);
                                    break;
                                default:
                                    _processItem.SetCurPriority(3);
                                    break;
                            }
                        }

                        _processItem.EnablePriorityButton(true);
                        break;

                    }
                case Dragon.ModeType.USR_SEL_STREAM:
                    {
                        if ((_processItem.GetProcessItemMode() == Dragon.ModeType.STREAM_TYPE) ||
                            (_processItem.GetProcessItemMode() == Dragon.ModeType.USRSTREAM_TYPE))
                        {
                            _processItem.SetCurPriorityForce(1, false);
                            _processItem.EnablePriorityButton(false);
                            break;
                        }
                        bool isFind = false;
                        foreach (Dragon.ProcessInfo processInfo in StreamProcessInfoList)
                        {
                            if (String.Compare(_processItem.GetProcessName(), processInfo.ProcessName, false) == 0)
                            {
                                _processItem.SetCurPriorityForce((int)processInfo.priority, false);
                                _processItem.SetUserSetPriority(true);
                                isFind = true;
                            }
                        }
                        if (!isFind)
                        {
                            _processItem.SetUserSetPriority(false);
                            Dragon.ModeType _usrModeType = _processItem.GetProcessItemMode();
                            switch (_usrModeType)
                            {
                                case Dragon.ModeType.BT_TYPE:
                                case Dragon.ModeType.USRBT_TYPE:
                                    _processItem.SetCurPriority(0);
                                    break;
                                default:
                                    _processItem.SetCurPriority(3);
                                    break;
                            }
                        }

                        _processItem.EnablePriorityButton(true);
                        break;

                    }
                case Dragon.ModeType.USR_SEL_COMMERCIAL:
                    {
                        if ((_processItem.GetProcessItemMode() == Dragon.ModeType.COMMERCIAL_TYPE) ||
                            (_processItem.GetProcessItemMode() == Dragon.ModeType.USRCOMMERCIAL_TYPE))
                        {
                            _processItem.SetCurPriorityForce(1, false);
                            _processItem.EnablePriorityButton(false);
                            break;
                        }
                        bool isFind = false;
                        foreach (Dragon.ProcessInfo processInfo in CommercialProcessInfoList)
                        {
                            if (String.Compare(_processItem.GetProcessName(), processInfo.ProcessName, false) == 0)
                            {
                                _processItem.SetCurPriorityForce((int)processInfo.priority, false);
                                _processItem.SetUserSetPriority(true);
                                isFind = true;
                            }
                        }
                        if (!isFind)
                        {
                            _processItem.SetUserSetPriority(false);
                            Dragon.ModeType _usrModeType = _processItem.GetProcessItemMode();
                            switch (_usrModeType)
                            {
                                case Dragon.ModeType.BT_TYPE:
                                case Dragon.ModeType.USRBT_TYPE:
                                    _processItem.SetCurPriority(0);
                                    break;
                                default:
                                    _processItem.SetCurPriority(3);
                                    break;
                            }
                        }
                        _processItem.EnablePriorityButton(true);
                        break;

                    }
                case Dragon.ModeType.USR_SEL_BT:
                    {
                        if ((_processItem.GetProcessItemMode() == Dragon.ModeType.BT_TYPE) ||
                            (_processItem.GetProcessItemMode() == Dragon.ModeType.USRBT_TYPE))
                        {
                            _processItem.SetCurPriorityForce(1, false);
                            _processItem.EnablePriorityButton(false);
                            break;
                        }
                        bool isFind = false;
                        foreach (Dragon.ProcessInfo processInfo in BtProcessInfoList)
                        {
                            if (String.Compare(_processItem.GetProcessName(), processInfo.ProcessName, false) == 0)
                            {
                                _processItem.SetCurPriorityForce((int)processInfo.priority, false);
                                _processItem.SetUserSetPriority(true);
                                isFind = true;
                            }
                        }
                        // Under BT mode, as under ROWSTORM and user-defined mode, an item without
                        // a saved choice is forced to 0 instead of being set by category.
                        if (!isFind)
                        {
                            _processItem.SetCurPriorityForce(0, false);
                            _processItem.SetUserSetPriority(false);
                        }
                        _processItem.EnablePriorityButton(true);
                        break;

                    }
                // This mode pins no category: each item gets its saved choice, or 0 if it has
                // none.
                case Dragon.ModeType.USR_SEL_ROWSTORM:
                    {
                        bool isFind = false;
                        foreach (Dragon.ProcessInfo processInfo in RrowStormProcessInfoList)
                        {
                            if (String.Compare(_processItem.GetProcessName(), processInfo.ProcessName, false) == 0)
                            {
                                _processItem.SetCurPriorityForce((int)processInfo.priority, false);
                                _processItem.SetUserSetPriority(true);
                                isFind = true;
                            }
                        }
                        if (!isFind)
                        {
                            _processItem.SetCurPriorityForce(0, false);
                            _processItem.SetUserSetPriority(false);
                        }
                        _processItem.EnablePriorityButton(true);
                        break;

                    }
                // Silent mode ignores saved choices and leaves the button state unchanged.
                // User-defined items get 1 and are unblocked; every other item is blocked and set
                // to 0.
                case Dragon.ModeType.USR_SEL_SILENT:
                    {
                        if (_processItem.GetProcessItemMode() == Dragon.ModeType.USERDEF_TYPE)
                        {
                            _processItem.SetCurPriorityForce(1, false);
                            if (_processItem.IsBWLock)
                            {
                                _processItem.IsBWLock = false;
                            }
                        }
                        else
                        {
                            if (_processItem.IsBWLock != true)
                            {
                                _processItem.IsBWLock = true;
                            }                            
                            _processItem.SetCurPriorityForce(0, false);
                        }
                        break;
                    }
                case Dragon.ModeType.USR_SEL_DEFINED:
                    {
                        if (_processItem.GetProcessItemMode() == Dragon.ModeType.USERDEF_TYPE)
                        {
                            _processItem.SetCurPriorityForce(1, false);
                            _processItem.EnablePriorityButton(false);
                            break;
                        }
                        bool isFind = false;
                        foreach (Dragon.ProcessInfo processInfo in UsrDefProcessInfoList)
                        {
                            if (String.Compare(_processItem.GetProcessName(), processInfo.ProcessName, false) == 0)
                            {
                                _processItem.SetCurPriorityForce((int)processInfo.priority, false);
                                _processItem.SetUserSetPriority(true);
                                isFind = true;
                            }
                        }
                        if (!isFind)
                        {
                            _processItem.SetCurPriorityForce(0, false);
                            _processItem.SetUserSetPriority(false);
                        }
                        _processItem.EnablePriorityButton(true);
                        break;
                    }
                // Advanced mode, and any value not listed in this switch, leaves the item
                // unchanged. RefreshEachItemData switches to this mode when the user edits an
                // item.
                case Dragon.ModeType.USR_SEL_ADVANCED:
                    break;
            }
        }
        /// <summary>
        /// Turns a native adapter index into the index the UI uses, by way of systemInfo.
        /// </summary>
        private int GetCFUIAdapterIdx(int _nDLLAdapterIdx)
        {
            return systemInfo.ReverseDLLAdapter2UI(_nDLLAdapterIdx);
        }

        /// <summary>
        /// Clears every saved choice in memory and resets each item, then reapplies the current
        /// mode. That mode now finds no saved choices and uses its defaults. The file itself is
        /// unchanged until Save2File runs.
        /// </summary>
        public void Reset2Default()
        {
            if(AutoProcessInfoList.Count != 0)
            {
                AutoProcessInfoList.Clear();
            }
            if (GameProcessInfoList.Count != 0)
            {
                GameProcessInfoList.Clear();
            }
            if (StreamProcessInfoList.Count != 0)
            {
                StreamProcessInfoList.Clear();
            }
            if (BrowserProcessInfoList.Count != 0)
            {
                BrowserProcessInfoList.Clear();
            }
            if (CommercialProcessInfoList.Count != 0)
            {
                CommercialProcessInfoList.Clear();
            }
            if (RrowStormProcessInfoList.Count != 0)
            {
                RrowStormProcessInfoList.Clear();
            }
            if (BtProcessInfoList.Count != 0)
            {
                BtProcessInfoList.Clear();
            }
            if (UsrDefProcessInfoList.Count != 0)
            {
                UsrDefProcessInfoList.Clear();
            }

            foreach (Dragon.ProcessItem processItem in ProcessList)
            {
                processItem.Reset2Default();
                processItem.SetUsrDefModeType(false);
                ChangePriorityByUsrSelMode(processItem);
            }
        }

        /// <summary>
        /// Runs for all items on every tick and copies each rule's current state from the native
        /// library into its item.
        /// </summary>
        private void RefreshEachItemData()
        {
            foreach (Dragon.ProcessItem processItem in ProcessList)
            {
                // A user change on any item switches the selected mode to ADVANCED. From then on,
                // ChangePriorityByUsrSelMode and ChangePriorityByAutoMode leave items unchanged.
                // The flag is cleared so the switch happens once per change.
                if(processItem.IsUserChanged)
                {
                    systemInfo.UsrSelModeType = Dragon.ModeType.USR_SEL_ADVANCED;
                    processItem.IsUserChanged = false;
                }
                // Automatic reassignment runs here for each item in turn, before that item's
                // native values are read.
                ChangePriorityByAutoMode(processItem);
                // All six values start at 0, so anything the native call does not write is shown
                // as 0.
                ulong nPriority = 0, nBlock = 0, nSendLimit = 0, nRecvLimit = 0, nDownload = 0, nUpload = 0;
                API_DrawListMem(processItem.GetPsrRule(), 
                                ref nDownload,
                                ref nUpload, 
                                ref nPriority,
                                ref nBlock,
                                ref nSendLimit,
                                ref nRecvLimit);
                processItem.RefreshUIPriority(nPriority);
                processItem.RefreshUIBWLock(nBlock);
                processItem.RefreshUIBW(nDownload, nUpload);
                processItem.RefreshUIBWLimit(nSendLimit, nRecvLimit);
                // Icon visibility and the enable box follow BasicSetting on every tick, so a
                // setting change shows within one refresh.
                if (!BasicSetting.IsIconDisplay)
                {
                    processItem.imgProcess.Visibility = Visibility.Hidden;
                }
                else
                {
                    processItem.imgProcess.Visibility = Visibility.Visible;
                }
                if (BasicSetting.UserSelectGroup == Dragon.ModeType.REMOTE_DEPLOY_TYPE)
                {
                    processItem.isEnProcessItem.Visibility = Visibility.Visible;
                }
                else
                {
                    processItem.isEnProcessItem.Visibility = Visibility.Hidden;
                }
                if(systemInfo.IsEnableCrossFire)
                {
                    // With cross-fire on, the adapter bound to the item's priority is looked up
                    // and shown by its UI index. The third argument is true only when the adapter
                    // type can be read and equals 1.
                    int _nAdapter = API_GetCRPriorityBindAdapter(processItem.GetPriority());
                    int _uiAdapter = GetCFUIAdapterIdx(_nAdapter);
                    int adwType = 0;
                    if(API_GetSpeciAdapType(_nAdapter, ref adwType))
                    {
                        if(adwType == 1)
                        {
                            processItem.RefreshGroupUI(false, _uiAdapter, true);
                        }
                        else
                        {
                            processItem.RefreshGroupUI(false, _uiAdapter, false);
                        }
                    }
                    else
                    {
                        processItem.RefreshGroupUI(false, _uiAdapter, false);
                    }                    
                }
                else
                {
                    // With cross-fire off, UNDEFINED takes the place of the adapter index.
                    processItem.RefreshGroupUI(true, UNDEFINED, false);
                }
            }
            // Cleared only after every item has seen the change, so the next reassignment waits
            // for another foreground change.
            isModeChange = false;
        }

        /// <summary>
        /// Drops each item whose rule has lost its connection or is no longer shown.
        /// </summary>
        private void RemoveCurItemData()
        {
            for(int index = 0; index < ProcessList.Count; index++)
            {
                Dragon.ProcessItem processItem = ProcessList[index];
                if ((!API_IsPsrRuleConnExist(processItem.GetPsrRule())) ||
                    (!API_IsShown(processItem.GetPsrRule())))
                {
                    // Before removal, the item goes to Add2UsrGameList, and the current mode's
                    // saved list is rebuilt while the item is still in ProcessList, so a priority
                    // the user set for it is kept.
                    systemInfo.Add2UsrGameList(processItem);
                    SaveGroupProcessInfo(systemInfo.UsrSelModeType);
                    ProcessList.RemoveAt(index);
                    // Stepping back one index stops the item that moved into this slot from being
                    // skipped. With [A, B, C] and A removed at index 0, B moves to index 0, and
                    // the loop checks index 0 again.
                    index--;
                }
            }
        }

        /// <summary>
        /// Records the foreground program for automatic mode, and flags a change only when its name
        /// differs from the last one, ignoring case.
        /// </summary>
        private void GetActiveWindow()
        {
            uint PID;
            IntPtr hWnd = GetForegroundWindow();
            GetWindowThreadProcessId(hWnd, out PID);

            Process process;


            // When the foreground lookup gives process id 0, nothing changes.
            if(PID == 0)
            {
                return;
            }
            // If the process exits between these calls, GetProcessById throws ArgumentException,
            // or ProcessName InvalidOperationException, and CurrentProcess and the mode stay as
            // they were.
            string _process;
            try
            {
                process = Process.GetProcessById((int)PID);
                // ProcessName has no extension, so ".exe" is added to match the names of items and
                // saved entries.
                _process = process.ProcessName + ".exe";
            }
            catch (ArgumentException)
            {
                return;
            }
            catch (InvalidOperationException)
            {
                return;
            }
            // When the foreground window belongs to this application, matched by the application
            // domain's friendly name, CurrentProcess is updated but no change is flagged, so the
            // other items keep their priorities.
            if(String.Compare(_process, AppDomain.CurrentDomain.FriendlyName, true) == 0)
            {
                CurrentProcess = _process;
                return;
            }
            // For the host process named here (the comparison is case-sensitive), a window whose
            // title contains the tested text is given the fixed process name below, so it can
            // match that program's item. Other hosted windows keep the host's name.
            if(string.Compare(_process, "ApplicationFrameHost.exe") == 0)
            {
                string _processPath = process.MainModule.FileName;
                if(process.MainWindowTitle.Contains("Microsoft Edge"))
                {
                    _process = "MicrosoftEdgeCP.exe";
                }

            }
            // A different name updates the category and sets isModeChange, which the next
            // RefreshEachItemData acts on.
            if (String.Compare(_process, CurrentProcess, true) != 0)
            {
                CurrentProcess = _process;
                currentMode = systemInfo.CheckModeType(_process, false);
                isModeChange = true;
            }
         }

    }
    
}
