/*
 * Holds the program's shared constant values in one internal static class: Windows limits and
 * result codes, ping test settings, error-message file naming, temp-folder paths for a downloaded
 * database archive, data file names, FTP locations and settings key names. Every member is a const
 * except the two temp paths, which are static readonly because their values are computed at run
 * time.
 */
using System;
using System.IO;
using Dragon;

namespace Dragon
{
    internal static class Constants
    {
        /// <summary>
        /// The classic Windows path length limit, typed as UInt16 so it fits sizes passed to native
        /// calls.
        /// </summary>
        public const UInt16 MAX_PATH = 260;
        /// <summary>
        /// Zero is the success value of a Windows HRESULT.
        /// </summary>
        public const int S_OK = 0;

        // -------------------------------------------------------------
        // PING METHOD
        // -------------------------------------------------------------
        public const string PingData = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
        public const string PingServer = "www.google.com";
        /// <summary>
        /// UInt16, so the threshold can range from 0 to 65535.
        /// </summary>
        public const UInt16 unPingThreshold = 30; // reference for 2M EPON

        // -------------------------------------------------------------
        // Error Message
        // -------------------------------------------------------------
        public const string ErrMsgIndexExtension = ".Dindex";
        public const string ErrMsgIndexFilterDesc = "Dragon Message Files (*.Dindex)|*.Dindex";
        public const string ErrMsgWarnningFile = "_warnning";
        public const string ErrMsgNormalFile = "_normal";
        public const string ErrMsgExtension = ".msg";
        /// <summary>
        /// A verbatim string, so each backslash is literal and not an escape.
        /// </summary>
        public const string InitLogErrFolder = @"C:\Program Files (x86)\Daltazo\Dragon\ErrMsg";
        public const string ErrMsg_NoPingLost = "There is no drop packet and exceed threshold round trip in this testing.";
        public const string ErrMsg_DropAllPacket = "All packet was drop in this testing";
        public const string AdvAlarmFileName = @"AdvAlarm.bin";
        // -------------------------------------------------------------
        // PATH
        // -------------------------------------------------------------
        public static readonly string DBdownloadedPath = Path.Combine(Path.GetTempPath() + "DragonDB");
        /// <summary>
        /// Built the same way as the folder path, so the archive sits beside that folder in the
        /// temp directory, for example C:\Temp\DragonDB.zip.
        /// </summary>
        public static readonly string DBdownloadedFile = Path.Combine(Path.GetTempPath() + "DragonDB.zip").ToString();
        /// <summary>
        /// Has separators at both ends, so it can sit between a base path and a file name by plain
        /// concatenation.
        /// </summary>
        public const string IconFolder = @"\noci\";
        public const string ProjectName = "AlsaLor 2.5Gbps LAN";

        // -------------------------------------------------------------
        // FILE
        // -------------------------------------------------------------
        public const string GameDat = "Dragon.dat";
        public const string BrowserDat = "Internet.dat";
        public const string StreamDat = "Entertainment.dat";
        public const string CommercialDat = "Commercial.dat";
        public const string BtDat = "BtPerf.dat";
        public const string ExceptFileName = "except.dat";
        public const string UserDefineFileName = "UsrDef.dat";
        /// <summary>
        /// The upper-case extension still matches .dat on Windows, where file names ignore case.
        /// </summary>
        public const string UserSelectFileName = "UsrSel.DAT";
        public const string InfoDat = "info.dat";
        public const string DNSDatabase = "WRecData.dat";
        // -------------------------------------------------------------
        // FTP
        // -------------------------------------------------------------
        public const string FtpUser = "<FTP_USER>";
        public const string FtpPW = "<FTP_PASSWORD>";
        public const string FtpDBVersion = "ftp://ftp.example/DragonDB/DBVersion.dat";
        /// <summary>
        /// The archive name matches the file name of DBdownloadedFile, and both URLs share one
        /// remote folder.
        /// </summary>
        public const string FtpDBPath = "ftp://ftp.example/DragonDB/DragonDB.zip";

        // -------------------------------------------------------------
        // Config.ini
        // -------------------------------------------------------------
        public const string StringTRUE = "TRUE";
        public const string StringFALSE = "FALSE";
        public const string ProductVersion = "ProductVersion";
        public const string DatabaseVersion = "DBVersion";
        public const string IsIconDisplay = "IsIconDisplay";
        public const string UserSelectMode = "UserSelectMode";
        public const string SortingType = "SortingType";
        public const string IsWebsiteRecognized = "IsWebsiteRecognized";
        public const string IsRxHighPriority = "IsRxHighPriority";


        public const string StringMobileHotspot = "MobileHotspot";
    }
}
