/*
 * Declares the shared types: priority levels, sort keys, mode codes, two per-process record
 * structs, a generic list-filter interface, and constant tables for result codes and
 * connection-flow status. Nothing here holds state or runs logic; these are plain values other
 * code can pass around and compare.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Windows;
using System.Windows.Threading;
using RtUICtrlLib;
using System.IO.Compression;
using System.Windows.Controls;

namespace Dragon
{
    /// <summary>
    /// Int-backed levels from 0 to 5, with LOWEST as 0 and therefore also default(Priority).
    /// </summary>
    public enum Priority : int
    {
        LOWEST = 0, 
        FIRST = 1,   SECOND = 2, THIRD = 3,
        FOURTH = 4, FIFTH = 5,
    }

    /// <summary>
    /// Values start at 1, so default(Sorting) is 0, which matches no named member; None uses 255.
    /// </summary>
    public enum Sorting : int
    {
        Group = 1,
        Name = 2,
        BWMaxDN = 3,
        BWMaxUP = 4,
        Priority = 5,
        Block = 6,
        None = 255,
    }

    /// <summary>
    /// Preset codes 0x01 to 0x0A come in pairs, an odd base type followed by its even USR variant
    /// (for example GAME_TYPE 0x01, USRGAME_TYPE 0x02). Codes 0xA0 to 0xA9 form a separate USR_SEL
    /// range, and 0xFE and 0xFF mark unknown and error.
    /// </summary>
    public enum ModeType : int
    {
        GAME_TYPE = 0x01,
        USRGAME_TYPE = 0x02,
        STREAM_TYPE = 0x03,
        USRSTREAM_TYPE = 0x04,
        BROWSER_TYPE = 0x05,
        USRBROWSER_TYPE = 0x06,
        COMMERCIAL_TYPE = 0x7,
        USRCOMMERCIAL_TYPE = 0x8,
        BT_TYPE = 0x9,
        USRBT_TYPE = 0xA,
        USERDEF_TYPE = 0xB,     // User defined mode
        REMOTE_DEPLOY_TYPE = 0xC,

        USR_SEL_AUTO = 0xA0,
        USR_SEL_GAME = 0xA1,
        USR_SEL_STREAM = 0xA2,
        USR_SEL_BROWSER = 0xA3,
        USR_SEL_SILENT = 0xA4,
        USR_SEL_ADVANCED = 0xA5,
        USR_SEL_ROWSTORM = 0xA6,
        USR_SEL_DEFINED = 0xA7,

        USR_SEL_COMMERCIAL = 0xA8,
        USR_SEL_BT = 0xA9,

        UNKNOW_TYPE = 0xFE,
        ERR_TYPE = 0xFF,
    }

    /// <summary>
    /// A value type, so assigning or passing it copies all four fields.
    /// </summary>
    public struct ProcessInfo
    {
        public ModeType modeType;
        public Priority priority;
        public UInt64 psrRule;
        public string ProcessName;
    }

    public struct UsrDefList
    {
        public String ProcessName;
        public String Location;
    }

    public interface IFilter<T>
    {
        IList<T> Filter(IList<T> c);
    }

    static class RtHRESULT
    {
        /// <summary>
        /// Failure codes all carry the 0xE0000000 high bits, while the two environment states use
        /// 0x8000000x.
        /// </summary>
        public const UInt32 RT_SUCCESS = 0;                  // General success
        public const UInt32 RT_ENVIRONMENT_INIT = 0x80000000;            // Environment is initializied & ready to go
        public const UInt32 RT_ENVIRONMENT_UNINIT = 0x80000001;            // Environment cannot be initialized or supported. 
        public const UInt32 RT_FAILED = 0xE0000000;                  // General failure	  
        public const UInt32 RT_DRIVER_ERR = 0xE0000001;                  // Driver cannot be installed and started.    
        public const UInt32 RT_ADAPTER_ERR = 0xE0000002;                 // Communications adapter failed
        public const UInt32 RT_DEFAULT_FILE_MISSING = 0xE000E000;                  // The default configuration file is missed.
        public const UInt32 RT_USRRULE_FILE_MISSING = 0xE000E001;                  // The user-defined rule file is missed.
        public const UInt32 RT_EXCEPT_FILE_MISSING = 0xE000E002;                  // The except file is missed.
        public const UInt32 RT_TERMINATE_EVENT_FAIL = 0xE000F001;                 // The sending terminated event fails.
        public const UInt32 RT_TERMINATE_THREAD_FAIL = 0xE000F002;                 // The terminate thread fails.		
    }

    static class CFSTATUS       // Connection flow status
    {
        /// <summary>
        /// Packed status word: the two mask bits flag support and enablement, and the low byte
        /// carries the error code. For example, 0x20000004 means enabled with
        /// CF_ERR_ENV_NIC_noLINK.
        /// </summary>
        public const int CF_MASK_SUPPORTED = 0x10000000;
        public const int CF_MASK_ENABLED = 0x20000000;
        public const int CF_MASK_ERRMSG = 0xFF;

        public const int CF_ERR_SUCCESS = 0;
        public const int CF_ERR_NONIC = 0x01;
        public const int CF_ERR_NO_SEC_ADAPTER = 0x02;
        public const int CF_ERR_ENV_NIC_noLINK = 0x4;
        public const int CF_ERR_ENV_SEC_noLINK = 0x08;
        /// <summary>
        /// Evaluates to 0x0C, meaning neither link is up.
        /// </summary>
        public const int CF_ERR_ENV_NIC_SEC_noLINK = (CF_ERR_ENV_NIC_noLINK | CF_ERR_ENV_SEC_noLINK);
        public const int CF_ERR_ENV_PPPoE = 0x20;

    }
}
