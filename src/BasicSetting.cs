/*
 * Holds the application's global settings in static fields and saves them to, or loads them from,
 * a text file named info.dat in the current working directory, one "Key = Value" line per setting.
 * BasicSettingStore writes every setting, and BasicSettingParsing reads the file back through the
 * same public properties. Loading the website and receive-priority flags therefore also pushes
 * them into RtBWCtrl.dll. ProductVersion reports the ClickOnce deployment version when the app was
 * network-deployed, and otherwise the executing assembly's version.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;



namespace Dragon
{
    /// <summary>
    /// Initial and store setting
    /// </summary>
    public static class BasicSetting
    {
        private static String databaseVersion = "2015031000";
        private static Boolean isIconDisplay = false;
        private static ModeType userSelectGroup = ModeType.USR_SEL_AUTO;
        private static Sorting sortingType = Sorting.Name;

        /// <summary>
        /// These two flags are mirrored in the native library. Their setters below forward every
        /// assignment to it, even when the value has not changed.
        /// </summary>
        private static Boolean isWebsiteRecognized = false;
        private static Boolean isRxHighPriority = false;

        //[RuntimeEnableWebReconstruct PInvoke]
        [DllImportAttribute("RtBWCtrl.dll", EntryPoint = "DllenWebRecognized", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllenWebRecognized(Boolean _blEnabled);

        //[Enable RX Processing in High Thread Priority PInvoke]
        [DllImportAttribute("RtBWCtrl.dll", EntryPoint = "DllenRxHighPriority", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DllenRxHighPriority(Boolean _blEnabled);

        #region Public Functions
        public static string ProductVersion
        {
            get
            {
                if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                    return System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();

                else
                    return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            }
        }

        public static String DBVersion
        {
            get
            {
                return databaseVersion;
            }
            set
            {
                databaseVersion = value;
            }
        }

        public static Boolean IsIconDisplay
        {
            get
            {
                return isIconDisplay;
            }
            set
            {
                isIconDisplay = value;
            }
        }

        public static ModeType UserSelectGroup
        {
            get
            {
                return userSelectGroup;
            }
            set
            {
                userSelectGroup = value;
            }
        }

        public static Sorting SortingType
        {
            get
            {
                return sortingType;
            }
            set
            {
                sortingType = value;
            }
        }

        public static Boolean IsWebsiteRecognized
        {
            get
            {
                return isWebsiteRecognized;
            }
            set
            {
                // The field is updated before the native call, so the getter already reports the
                // new value even if the call into RtBWCtrl.dll throws.
                isWebsiteRecognized = value;
                //[[ Runtime EnableWebReconstruct]]
                DllenWebRecognized(isWebsiteRecognized);
            }
        }

        public static Boolean IsRxHighPriority
        {
            get
            {
                return isRxHighPriority;
            }
            set
            {
                isRxHighPriority = value;
                DllenRxHighPriority(isRxHighPriority);
            }

        }
        #endregion

        #region Basic Setting Process Function

        //[1]
        public static void BasicSettingStore()
        {
            // An existing file is deleted first. If deletion fails with an IOException, the
            // message goes to the console and nothing is written, so the old file stays as it was.
            if (File.Exists("info.dat"))
            {
                try
                {
                    File.Delete("info.dat");
                }
                catch (IOException ex)
                {
                    Console.WriteLine(ex.Message);
                    return;
                }

            }
            try
            {

                // Any exception raised while creating or writing the file is caught below and only
                // printed to the console.
                using (StreamWriter sw = File.CreateText("info.dat"))
                {
                    sw.WriteLine("DBVersion = " + DBVersion);

                    if (IsIconDisplay == true)
                    {
                        sw.WriteLine("IsIconDisplay = TRUE");
                    }
                    else
                    {
                        sw.WriteLine("IsIconDisplay = FALSE");
                    }

                    // The mode is written in hexadecimal and the sorting type in decimal, and
                    // BasicSettingParsing reads them back in base 16 and base 10. For example, an
                    // enum value of 26 is stored as "1A" and parsed back to 26.
                    sw.WriteLine("UserSelectMode = " + (Convert.ToInt16(UserSelectGroup)).ToString("X"));
                    sw.WriteLine("SortingType = " + (Convert.ToInt16(SortingType)).ToString());
                    if (IsWebsiteRecognized == true)
                    {
                        sw.WriteLine("IsWebsiteRecognized = TRUE");
                    }
                    else
                    {
                        sw.WriteLine("IsWebsiteRecognized = FALSE");
                    }
                    if (IsRxHighPriority == true)
                    {
                        sw.WriteLine("IsRxHighPriority = TRUE");
                    }
                    else
                    {
                        sw.WriteLine("IsRxHighPriority = FALSE");
                    }


                    // Close the file handle.
                    sw.Close();
                }
            
                }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex.ToString());
            }

        }

        //[2]
        public static void BasicSettingParsing()
        {
            try
            {
                using (StreamReader sr = new StreamReader("info.dat"))
                {
                    String strLine;
                    while ((strLine = sr.ReadLine()) != null)
                    {
                        // All spaces are removed before splitting, so "DBVersion = X" becomes
                        // "DBVersion=X"; this also strips spaces inside a value. Keys and the TRUE
                        // literal are compared case-insensitively, and any value other than TRUE
                        // sets a flag to false.
                        strLine = strLine.Replace(" ", String.Empty);
                        // A known key with no '=' yields a single token, so token[1] throws. That
                        // exception, like a missing file or an unparsable number, is swallowed by
                        // the empty catch and ends the loop. Settings read before it stay applied,
                        // and keys not reached keep their previous values.
                        string[] token = strLine.Split('=');
                        if (String.Compare(token[0], "DBVersion", true) == 0)
                            DBVersion = token[1];

                        if (String.Compare(token[0], "IsIconDisplay", true) == 0)
                        {
                            if (String.Compare(token[1], "TRUE", true) == 0)
                                IsIconDisplay = true;
                            else
                                IsIconDisplay = false;
                        }

                        if (String.Compare(token[0], "UserSelectMode", true) == 0)
                        {
                            // UserSelectMode is parsed as hexadecimal to match the writer. The
                            // cast does not check that the number is a defined ModeType member.
                            UserSelectGroup = (ModeType)Convert.ToUInt16(token[1], 16);
                        }

                        if (String.Compare(token[0], "SortingType", true) == 0)
                        {
                            SortingType = (Sorting)Convert.ToUInt16(token[1]);
                        }

                        if (String.Compare(token[0], "IsWebsiteRecognized", true) == 0)
                        {
                            if (String.Compare(token[1], "TRUE", true) == 0)
                                IsWebsiteRecognized = true;
                            else
                                IsWebsiteRecognized = false;
                        }
                        if (String.Compare(token[0], "IsRxHighPriority", true) == 0)
                        {
                            if (String.Compare(token[1], "TRUE", true) == 0)
                                IsRxHighPriority = true;
                            else
                                IsRxHighPriority = false;
                        }


                    }
                    //close fiel handle
                    sr.Close();

                }
            }
            catch (Exception)
            {
            }
        }



        #endregion

    }
}
