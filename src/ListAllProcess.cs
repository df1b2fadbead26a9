/*
 * Classifies processes by name into mode types, using lists loaded from data files when the object
 * is constructed. The constructor fills the built-in game, browser, streaming, commercial and BT
 * lists from the second comma field of each line, then loads user selections (name and mode
 * number) and user-defined programs (name and location). CheckModeType looks a name up
 * case-insensitively across all lists with a fixed precedence. The user lists are edited in memory
 * and reach disk only when Save2UsrGameFile or Save2UsrDefDataBase is called. File names are
 * relative, so they resolve against the process's current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Linq;

namespace Dragon
{
    public class ListAllProcess
    {
        /// <summary>
        /// Built-in name lists filled from Dragon.dat, Internet.dat, Entertainment.dat,
        /// Commercial.dat and BtPerf.dat; each holds raw strings matched ignoring case by
        /// CheckModeType.
        /// </summary>
        List<String> GameProcessList = new List<String>();
        List<String> BrowserProcessList = new List<String>();
        List<String> StreamProcessList = new List<String>();
        List<String> CommercialProcessList = new List<String>();
        List<String> BtProcessList = new List<String>();
        /// <summary>
        /// User-defined programs with name and location, mirrored in UsrDef.dat; names here
        /// override every other category in CheckModeType unless a recheck is requested.
        /// </summary>
        List<UsrDefList> UsrDefProcessList = new List<UsrDefList>();
        /// <summary>
        /// User overrides pairing a process name with a user mode type, mirrored in UsrSel.DAT and
        /// consulted only after every built-in list misses.
        /// </summary>
        List<UsrSelGroup> UsrSelGroupList = new List<UsrSelGroup>();
        List<String> ExceptProcessList = new List<String>();
        object thisLock = new object();
        private ModeType _nMode = ModeType.GAME_TYPE;

        /// <summary>
        /// Keeps only the field at index 1 of each comma-separated line: "A,b.exe,c" adds "b.exe",
        /// while a line without a comma adds nothing. Any exception, including a missing file,
        /// shows an error box and returns false, keeping the entries read before the failure.
        /// </summary>
        private bool InitGameList()
        {
            try
            {
                // Open the file to read from.
                using (StreamReader sr = new StreamReader("Dragon.dat"))
                {
                    string tmpString;
                    while ((tmpString = sr.ReadLine()) != null)
                    {
                        string[] tmpSplitString = tmpString.Split(',');
                        int i = 0;
                        foreach (string s in tmpSplitString)
                        {
                            if (i == 1)
                            {
                                GameProcessList.Add(s);
                            }
                            i++;
                        }
                    }
                    sr.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("The file could not be read:" + e.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Stores each whole line unsplit, unlike the other list loaders; failures are reported the
        /// same way.
        /// </summary>
        private bool InitExceptList()
        {
            try
            {
                // Open the file to read from.
                using (StreamReader sr = new StreamReader("except.dat"))
                {
                    string tmpString;
                    while ((tmpString = sr.ReadLine()) != null)
                    {
                        ExceptProcessList.Add(tmpString);
                    }
                    sr.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("The file could not be read:" + e.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Same parsing as InitGameList: the second comma field of each Internet.dat line goes to
        /// BrowserProcessList.
        /// </summary>
        private bool InitBrowserList()
        {
            try
            {
                // Open the file to read from.
                using (StreamReader sr = new StreamReader("Internet.dat"))
                {
                    string tmpString;
                    while ((tmpString = sr.ReadLine()) != null)
                    {
                        string[] tmpSplitString = tmpString.Split(',');
                        int i = 0;
                        foreach (string s in tmpSplitString)
                        {
                            if (i == 1)
                            {
                                BrowserProcessList.Add(s);
                            }
                            i++;
                        }
                    }
                    sr.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("The file could not be read:" + e.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// The second comma field of each Entertainment.dat line goes to StreamProcessList; errors
        /// show a message box and return false.
        /// </summary>
        private bool InitStreamList()
        {
            try
            {
                using (StreamReader sr = new StreamReader("Entertainment.dat"))
                {
                    string tmpString;
                    while ((tmpString = sr.ReadLine()) != null)
                    {
                        string[] tmpSplitString = tmpString.Split(',');
                        int i = 0;
                        foreach (string s in tmpSplitString)
                        {
                            if (i == 1)
                            {
                                StreamProcessList.Add(s);
                            }
                            i++;
                        }
                    }
                    sr.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("The file could not be read:" + e.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// The second comma field of each Commercial.dat line goes to CommercialProcessList.
        /// </summary>
        private bool InitCommercialList()
        {
            try
            {
                using (StreamReader sr = new StreamReader("Commercial.dat"))
                {
                    string tmpString;
                    while ((tmpString = sr.ReadLine()) != null)
                    {
                        string[] tmpSplitString = tmpString.Split(',');
                        int i = 0;
                        foreach (string s in tmpSplitString)
                        {
                            if (i == 1)
                            {
                                CommercialProcessList.Add(s);
                            }
                            i++;
                        }
                    }
                    sr.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("The file could not be read:" + e.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// The second comma field of each BtPerf.dat line goes to BtProcessList.
        /// </summary>
        private bool InitBtList()
        {
            try
            {
                using (StreamReader sr = new StreamReader("BtPerf.dat"))
                {
                    string tmpString;
                    while ((tmpString = sr.ReadLine()) != null)
                    {
                        string[] tmpSplitString = tmpString.Split(',');
                        int i = 0;
                        foreach (string s in tmpSplitString)
                        {
                            if (i == 1)
                            {
                                BtProcessList.Add(s);
                            }
                            i++;
                        }

                    }
                    sr.Close();
                    return true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("The file could not be read:" + e.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        #region UsrSelGroup
        /// <summary>
        /// Reads "name,mode" lines, the mode being the ModeType's integer value as written by
        /// Save2UsrGameFile. Failures return false without any message, so a missing UsrSel.DAT
        /// simply leaves the list empty.
        /// </summary>
        private bool InitUsrGameProcess()
        {
            try
            {
                using (StreamReader sr = new StreamReader("UsrSel.DAT"))
                {
                    string tmpString;
                    while ((tmpString = sr.ReadLine()) != null)
                    {
                        string[] tmpSplitString = tmpString.Split(',');
                        int i = 0;
                        UsrSelGroup tmpUsrSelGroup;
                        // Both fields get defaults first because a struct local must be fully
                        // assigned before it is added; a line with no comma thus becomes a name
                        // with UNKNOW_TYPE.
                        tmpUsrSelGroup.modeType = ModeType.UNKNOW_TYPE;
                        tmpUsrSelGroup.ProcessName = "";
                        foreach (string s in tmpSplitString)
                        {
                            switch (i)
                            {
                                case 0:
                                    tmpUsrSelGroup.ProcessName = s;
                                    break;

                                case 1:
                                    // Convert.ToInt16 throws on a non-numeric field, which ends
                                    // the whole load through the catch; lines read before it stay
                                    // in the list.
                                    tmpUsrSelGroup.modeType = (ModeType)Convert.ToInt16(s);
                                    break;
                            }
                            i++;
                        }

                        UsrSelGroupList.Add(tmpUsrSelGroup);
                    }
                    sr.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;

            }
        }
        #endregion


        /// <summary>
        /// Reads "name,location" lines in the format written by Save2UsrDefDataBase; fields after
        /// the second are ignored and failures return false silently.
        /// </summary>
        private bool InitUsrDefProcess()
        {
            try
            {
                using (StreamReader sr = new StreamReader("UsrDef.dat"))
                {
                    string tmpString;
                    UsrDefList tmpUsrList = new UsrDefList();
                    while ((tmpString = sr.ReadLine()) != null)
                    {
                        string[] tmpSplitString = tmpString.Split(',');
                        int i = 0;
                        foreach (string s in tmpSplitString)
                        {
                            switch (i)
                            {
                                case 0:
                                    tmpUsrList.ProcessName = s;
                                    break;

                                case 1:
                                    tmpUsrList.Location = s;
                                    break;
                            }
                            i++;
                        }

                        UsrDefProcessList.Add(tmpUsrList);
                    }
                    sr.Close();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;

            }
        }

        public void Save2UsrDefDataBase()
        {
            // An empty list removes the file rather than writing an empty one; if deletion fails
            // with an IOException the message goes to the console and the method returns.
            if (UsrDefProcessList.Count == 0)
            {
                // Delete the file if it exists.
                if (File.Exists("UsrDef.dat"))
                {
                    try
                    {
                        File.Delete("UsrDef.dat");
                    }
                    catch (IOException e)
                    {
                        Console.WriteLine(e.Message);
                        return;
                    }
                }
            }
            else
            {
                // File.CreateText overwrites any existing file; exceptions while writing are not
                // caught here and reach the caller.
                using (StreamWriter sw = File.CreateText("UsrDef.dat"))
                {
                    foreach (UsrDefList s in UsrDefProcessList)
                    {
                        sw.WriteLine(s.ProcessName + "," + s.Location);
                    }
                    sw.Close();

                }
            }

        }

        /// <summary>
        /// Load order fills the built-in lists before the user lists; each loader handles its own
        /// failure and construction continues regardless.
        /// </summary>
        public ListAllProcess()
        {
            InitGameList();
            InitBrowserList();
            InitStreamList();
            InitCommercialList();
            InitBtList();
            InitUsrGameProcess();
            InitUsrDefProcess();
        }

        ~ListAllProcess()
        {
            System.GC.Collect();
        }

        // Get the numbers from the UserDef list
        public int GetUsrDefListCount() { return UsrDefProcessList.Count; }


        #region Userge List
        /// <summary>
        /// One user override: a process name and the mode assigned to it, serialized as the name
        /// and the mode's integer value.
        /// </summary>
        public struct UsrSelGroup
        {
            public String ProcessName;
            public ModeType modeType;
        };

        /// <summary>
        /// Records the user's choice of mode for a process. For an existing name (ignoring case), a
        /// USR* mode replaces the entry and UNKNOW_TYPE deletes it, while other modes leave it
        /// alone. A name not yet present is appended only with a USR* mode. Example: "a.exe" with
        /// USRGAME_TYPE is added, and a later call with UNKNOW_TYPE removes it.
        /// </summary>
        public void Add2UsrGameList(ProcessItem processItem)
        {
            bool IsFound = false;
            UsrSelGroup tmpUsrSelGroup;
            tmpUsrSelGroup.ProcessName = processItem.GetProcessName();
            tmpUsrSelGroup.modeType = processItem.modeType;

            // Returning here means picking a built-in category never creates or changes an
            // override.
            switch (tmpUsrSelGroup.modeType)
            {
                case ModeType.GAME_TYPE:
                case ModeType.BROWSER_TYPE:
                case ModeType.STREAM_TYPE:
                case ModeType.COMMERCIAL_TYPE:
                    return;
                default:
                    break;
            }

            for (int i = 0; i < UsrSelGroupList.Count; i++)
            {
                if (string.Compare(tmpUsrSelGroup.ProcessName, UsrSelGroupList[i].ProcessName, true) == 0)
                {
                    IsFound = true;
                    switch (tmpUsrSelGroup.modeType)
                    {
                        case ModeType.USRGAME_TYPE:
                        case ModeType.USRSTREAM_TYPE:
                        case ModeType.USRBROWSER_TYPE:
                        case ModeType.USRCOMMERCIAL_TYPE:
                            UsrSelGroupList[i] = tmpUsrSelGroup;
                            break;
                        case ModeType.UNKNOW_TYPE: 
                            UsrSelGroupList.RemoveAt(i);
                            break;
                    }
                }
            }

            if (IsFound == false)
            {
                switch (tmpUsrSelGroup.modeType)
                {
                    case ModeType.USRGAME_TYPE:
                    case ModeType.USRSTREAM_TYPE:
                    case ModeType.USRBROWSER_TYPE:
                    case ModeType.USRCOMMERCIAL_TYPE:
                        UsrSelGroupList.Add(tmpUsrSelGroup);
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Clears only the in-memory user lists; a following Save2UsrGameFile or
        /// Save2UsrDefDataBase deletes the corresponding files because the lists are then empty.
        /// </summary>
        public void Reset2Default()
        {
            if (UsrSelGroupList.Count != 0)
            {
                UsrSelGroupList.Clear();
            }

            if (UsrDefProcessList.Count != 0)
            {
                UsrDefProcessList.Clear();
            }
        }

        /// <summary>
        /// Returns on the first case-insensitive match; modeType is written only on a match, so the
        /// caller's initial value survives a miss.
        /// </summary>
        private bool isExistUsrSelGroupList(string ProcessName, ref ModeType modeType)
        {
            bool IsFound = false;

            foreach (UsrSelGroup s in UsrSelGroupList)
            {
                if (string.Compare(ProcessName, s.ProcessName, true) == 0 )
                {
                    IsFound = true;
                    modeType = s.modeType;
                    break;
                }
            }
            return IsFound;
        }
        #endregion


        /// <summary>
        /// Precedence: user-defined first (skipped when _isRecheck is true), then game, browser,
        /// stream, commercial, BT, user selection, and UNKNOW_TYPE when nothing matches. A name
        /// found in both the browser and stream lists yields BROWSER_TYPE, and a user selection for
        /// a name already in a built-in list has no effect here. All lookups run before any
        /// decision, each as a linear case-insensitive scan.
        /// </summary>
        public ModeType CheckModeType(string _processName, bool _isRecheck = false)
        {
            ModeType nMode = ModeType.ERR_TYPE;
            ModeType tmpModeType = ModeType.ERR_TYPE;

            bool isGame = GameProcessList.Exists(x => ((string.Compare(x, _processName, true) == 0) ? true : false));
            bool isBrowser = BrowserProcessList.Exists(x => ((string.Compare(x, _processName, true) == 0) ? true : false));
            bool isStream = StreamProcessList.Exists(x => ((string.Compare(x, _processName, true) == 0) ? true : false));
            bool isComm = CommercialProcessList.Exists(x => ((string.Compare(x, _processName, true) == 0) ? true : false));
            bool isBt = BtProcessList.Exists(x => ((string.Compare(x, _processName, true) == 0) ? true : false));
            bool isUserDef = UsrDefProcessList.Exists(x => ((string.Compare(x.ProcessName, _processName, true) == 0) ? true : false));
            bool isExistUsrSel = isExistUsrSelGroupList(_processName, ref tmpModeType);


            // A recheck ignores the user-defined list, so the result is the category the name gets
            // from the remaining lists.
            if (_isRecheck)
                isUserDef = false;

            if (isUserDef == true)
            {
                return ModeType.USERDEF_TYPE;
            }

            if (isGame == true)
            {
                nMode = ModeType.GAME_TYPE;
            }
            else if (isBrowser == true)
            {
                nMode = ModeType.BROWSER_TYPE;
            }
            else if (isStream == true)
            {
                nMode = ModeType.STREAM_TYPE;
            }
            else if (isComm == true)
            {
                nMode = ModeType.COMMERCIAL_TYPE;
            }
            else if (isBt == true)
            {
                nMode = ModeType.BT_TYPE;
            }
            else if (isExistUsrSel == true)
            {
                nMode = tmpModeType;
            }
            else
            {
                nMode = ModeType.UNKNOW_TYPE;
            }

            return nMode;
        }

        /// <summary>
        /// Names are deduplicated ignoring case; when the name already exists the new location is
        /// discarded and the first entry kept.
        /// </summary>
        private void AddUsrDefProcessList(UsrDefList _tmpUsrDef)
        {
            if (UsrDefProcessList.Exists(x => ((string.Compare(x.ProcessName, _tmpUsrDef.ProcessName, true) == 0) ? true : false)) != true)
            {
                UsrDefProcessList.Add(_tmpUsrDef);
            }
        }

        public void AddInstProgram2UsrDefList(string _FileName, string _FileLocation)
        {
            // Both name and location must be non-empty, otherwise the call does nothing.
            if (string.IsNullOrEmpty(_FileName) || string.IsNullOrEmpty(_FileLocation)) 
                return;

            UsrDefList tmpUsrDef = new UsrDefList();
            tmpUsrDef.ProcessName = _FileName;
            tmpUsrDef.Location    = _FileLocation;
            AddUsrDefProcessList(tmpUsrDef);
        }

        public void DelInstProgramInUsrDefList(string _FileName, string _FileLocation)
        {
            // The location is only checked for emptiness; matching uses the name alone, compared
            // case-sensitively, unlike the case-insensitive check when adding.
            if (string.IsNullOrEmpty(_FileName) || string.IsNullOrEmpty(_FileLocation)) 
                return;
            try
            {
                // SingleOrDefault throws InvalidOperationException when more than one entry has
                // this name; the catch then removes every match one at a time.
                UsrDefList itemToRemove = UsrDefProcessList.SingleOrDefault(r => r.ProcessName == _FileName);
                UsrDefProcessList.Remove(itemToRemove);
            }
            catch (Exception)
            {
                while (UsrDefProcessList.Exists(itemToRemove => itemToRemove.ProcessName == _FileName))
                {
                    UsrDefProcessList.Remove(UsrDefProcessList.Find(itemToRemove => itemToRemove.ProcessName == _FileName));
                }
            }
        }

        public List<UsrDefList> GetUsrDefList()
        {
            // Returns the live list, not a copy, so a caller's changes alter what CheckModeType
            // sees and what Save2UsrDefDataBase writes.
            return UsrDefProcessList;
        }

        /*save usergeProcess to file(UsrSel.DAT)*/
        public bool Save2UsrGameFile()
        {
            // Returns false when deleting the file for an empty list fails with an IOException, or
            // when any exception occurs while writing; otherwise true, including when there was
            // nothing to delete.
            bool isRet = true;

            if (UsrSelGroupList.Count == 0)
            {
                // Delete the file if it exists.
                if (File.Exists("UsrSel.DAT"))
                {
                    try
                    {
                        File.Delete("UsrSel.DAT");
                    }
                    catch (IOException e)
                    {
                        Console.WriteLine(e.Message);
                        isRet = false;
                        return isRet;
                    }
                }
            }
            else
            {
                try
                {
                    using (StreamWriter sw = File.CreateText("UsrSel.DAT"))
                    {
                        foreach (UsrSelGroup s in UsrSelGroupList)
                        {
                            // Writes the mode as its Int16 value, the format InitUsrGameProcess
                            // parses back with Convert.ToInt16.
                            sw.WriteLine(s.ProcessName + "," + Convert.ToInt16(s.modeType));
                        }
                        sw.Close();
                    }
                }
                catch (Exception)
                {
                    isRet = false;
                }
            }

            return isRet;
        }

    }
}
