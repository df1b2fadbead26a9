namespace Dragon.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        public Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dragon.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        

        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        public static string AdvAlarm {
            get {
                return ResourceManager.GetString("AdvAlarm", resourceCulture);
            }
        }
        
        public static string AdvAlarmPageCapiton {
            get {
                return ResourceManager.GetString("AdvAlarmPageCapiton", resourceCulture);
            }
        }
        
        public static string AdvAlarmPageDesc {
            get {
                return ResourceManager.GetString("AdvAlarmPageDesc", resourceCulture);
            }
        }
        
        public static string AdvAlarmPageThresDesc {
            get {
                return ResourceManager.GetString("AdvAlarmPageThresDesc", resourceCulture);
            }
        }
        
        public static string AdvAlarmPingServer {
            get {
                return ResourceManager.GetString("AdvAlarmPingServer", resourceCulture);
            }
        }
        
        public static string AdvAlarmThreshold {
            get {
                return ResourceManager.GetString("AdvAlarmThreshold", resourceCulture);
            }
        }
        
        public static string btn_Auto_Mode {
            get {
                return ResourceManager.GetString("btn_Auto_Mode", resourceCulture);
            }
        }
        
        public static string btn_Browser_Mode {
            get {
                return ResourceManager.GetString("btn_Browser_Mode", resourceCulture);
            }
        }
        
        public static string btn_BT_Mode {
            get {
                return ResourceManager.GetString("btn_BT_Mode", resourceCulture);
            }
        }
        
        public static string btn_Commercial_Mode {
            get {
                return ResourceManager.GetString("btn_Commercial_Mode", resourceCulture);
            }
        }
        
        public static string btn_Game_Mode {
            get {
                return ResourceManager.GetString("btn_Game_Mode", resourceCulture);
            }
        }
        
        public static string btn_Info_txt {
            get {
                return ResourceManager.GetString("btn_Info_txt", resourceCulture);
            }
        }
        
        public static string btn_MainPage_txt {
            get {
                return ResourceManager.GetString("btn_MainPage_txt", resourceCulture);
            }
        }
        
        public static string btn_RrowStorm_Mode {
            get {
                return ResourceManager.GetString("btn_RrowStorm_Mode", resourceCulture);
            }
        }
        
        public static string btn_Setting_txt {
            get {
                return ResourceManager.GetString("btn_Setting_txt", resourceCulture);
            }
        }
        
        public static string btn_Stream_Mode {
            get {
                return ResourceManager.GetString("btn_Stream_Mode", resourceCulture);
            }
        }
        
        public static string btn_UsrDefine_Mode {
            get {
                return ResourceManager.GetString("btn_UsrDefine_Mode", resourceCulture);
            }
        }
        
        public static string CPU {
            get {
                return ResourceManager.GetString("CPU", resourceCulture);
            }
        }
        
        public static string db_AdvSetting_Setting {
            get {
                return ResourceManager.GetString("db_AdvSetting_Setting", resourceCulture);
            }
        }
        
        public static string db_BtPerfMode_Desc {
            get {
                return ResourceManager.GetString("db_BtPerfMode_Desc", resourceCulture);
            }
        }
        
        public static string db_LogMsg {
            get {
                return ResourceManager.GetString("db_LogMsg", resourceCulture);
            }
        }
        
        public static string db_RrowStorm_Decs {
            get {
                return ResourceManager.GetString("db_RrowStorm_Decs", resourceCulture);
            }
        }
        
        public static string db_RrowStorm_Setting {
            get {
                return ResourceManager.GetString("db_RrowStorm_Setting", resourceCulture);
            }
        }
        
        public static string db_UsrDefine_Setting {
            get {
                return ResourceManager.GetString("db_UsrDefine_Setting", resourceCulture);
            }
        }
        
        public static string mb_RrowStorm_ErrMsg {
            get {
                return ResourceManager.GetString("mb_RrowStorm_ErrMsg", resourceCulture);
            }
        }
        
        public static string NetUsage {
            get {
                return ResourceManager.GetString("NetUsage", resourceCulture);
            }
        }
        
        public static string OS {
            get {
                return ResourceManager.GetString("OS", resourceCulture);
            }
        }
        
        public static string RAM {
            get {
                return ResourceManager.GetString("RAM", resourceCulture);
            }
        }
        
        public static string str_AppName {
            get {
                return ResourceManager.GetString("str_AppName", resourceCulture);
            }
        }
        
        public static string strAdapterErr {
            get {
                return ResourceManager.GetString("strAdapterErr", resourceCulture);
            }
        }
        
        public static string strDBVersion {
            get {
                return ResourceManager.GetString("strDBVersion", resourceCulture);
            }
        }
        
        public static string strDisable {
            get {
                return ResourceManager.GetString("strDisable", resourceCulture);
            }
        }
        
        public static string strDisplayIconDesc {
            get {
                return ResourceManager.GetString("strDisplayIconDesc", resourceCulture);
            }
        }
        
        public static string strDriverErr {
            get {
                return ResourceManager.GetString("strDriverErr", resourceCulture);
            }
        }
        
        public static string strEnable {
            get {
                return ResourceManager.GetString("strEnable", resourceCulture);
            }
        }
        
        public static string strIsRunning {
            get {
                return ResourceManager.GetString("strIsRunning", resourceCulture);
            }
        }
        
        public static string strLocAddApp {
            get {
                return ResourceManager.GetString("strLocAddApp", resourceCulture);
            }
        }
        
        public static string strLocAddPath {
            get {
                return ResourceManager.GetString("strLocAddPath", resourceCulture);
            }
        }
        
        public static string strLocApplication {
            get {
                return ResourceManager.GetString("strLocApplication", resourceCulture);
            }
        }
        
        public static string strLocApply {
            get {
                return ResourceManager.GetString("strLocApply", resourceCulture);
            }
        }
        
        public static string strLocAppName {
            get {
                return ResourceManager.GetString("strLocAppName", resourceCulture);
            }
        }
        
        public static string strLocBandwidth {
            get {
                return ResourceManager.GetString("strLocBandwidth", resourceCulture);
            }
        }
        
        public static string strLocBlock {
            get {
                return ResourceManager.GetString("strLocBlock", resourceCulture);
            }
        }
        
        public static string strLocCancel {
            get {
                return ResourceManager.GetString("strLocCancel", resourceCulture);
            }
        }
        
        public static string strLocChkFTPfail {
            get {
                return ResourceManager.GetString("strLocChkFTPfail", resourceCulture);
            }
        }
        
        public static string strLocDNTOP5 {
            get {
                return ResourceManager.GetString("strLocDNTOP5", resourceCulture);
            }
        }
        
        public static string strLocDOWNLOAD {
            get {
                return ResourceManager.GetString("strLocDOWNLOAD", resourceCulture);
            }
        }
        
        public static string strLocDownloadDBfail {
            get {
                return ResourceManager.GetString("strLocDownloadDBfail", resourceCulture);
            }
        }
        
        public static string strLocDownloadDBsuccess {
            get {
                return ResourceManager.GetString("strLocDownloadDBsuccess", resourceCulture);
            }
        }
        
        public static string strLocEnable {
            get {
                return ResourceManager.GetString("strLocEnable", resourceCulture);
            }
        }
        
        public static string strLocGroup {
            get {
                return ResourceManager.GetString("strLocGroup", resourceCulture);
            }
        }
        
        public static string strLocHomeApplication {
            get {
                return ResourceManager.GetString("strLocHomeApplication", resourceCulture);
            }
        }
        
        public static string strLocMsgNoTrafficData {
            get {
                return ResourceManager.GetString("strLocMsgNoTrafficData", resourceCulture);
            }
        }
        
        public static string strLocNetTraffic {
            get {
                return ResourceManager.GetString("strLocNetTraffic", resourceCulture);
            }
        }
        
        public static string strLocPlzWait {
            get {
                return ResourceManager.GetString("strLocPlzWait", resourceCulture);
            }
        }
        
        public static string strLocPlzWaitDesc {
            get {
                return ResourceManager.GetString("strLocPlzWaitDesc", resourceCulture);
            }
        }
        
        public static string strLocPriority {
            get {
                return ResourceManager.GetString("strLocPriority", resourceCulture);
            }
        }
        
        public static string strLocSettings {
            get {
                return ResourceManager.GetString("strLocSettings", resourceCulture);
            }
        }
        
        public static string strLocSortBYAppName {
            get {
                return ResourceManager.GetString("strLocSortBYAppName", resourceCulture);
            }
        }
        
        public static string strLocSortBYBlock {
            get {
                return ResourceManager.GetString("strLocSortBYBlock", resourceCulture);
            }
        }
        
        public static string strLocSortBYGroup {
            get {
                return ResourceManager.GetString("strLocSortBYGroup", resourceCulture);
            }
        }
        
        public static string strLocSortBYPriority {
            get {
                return ResourceManager.GetString("strLocSortBYPriority", resourceCulture);
            }
        }
        
        public static string strLocSpeedTest {
            get {
                return ResourceManager.GetString("strLocSpeedTest", resourceCulture);
            }
        }
        
        public static string strLocUP2Date {
            get {
                return ResourceManager.GetString("strLocUP2Date", resourceCulture);
            }
        }
        
        public static string strLocUpdate {
            get {
                return ResourceManager.GetString("strLocUpdate", resourceCulture);
            }
        }
        
        public static string strLocUPLOAD {
            get {
                return ResourceManager.GetString("strLocUPLOAD", resourceCulture);
            }
        }
        
        public static string strLocUPTOP5 {
            get {
                return ResourceManager.GetString("strLocUPTOP5", resourceCulture);
            }
        }
        
        public static string strLocUsrDefine {
            get {
                return ResourceManager.GetString("strLocUsrDefine", resourceCulture);
            }
        }
        
        public static string strMsgBoxWarning {
            get {
                return ResourceManager.GetString("strMsgBoxWarning", resourceCulture);
            }
        }
        
        public static string strReset {
            get {
                return ResourceManager.GetString("strReset", resourceCulture);
            }
        }
        
        public static string strResetConfirm {
            get {
                return ResourceManager.GetString("strResetConfirm", resourceCulture);
            }
        }
        
        public static string strResetDesc {
            get {
                return ResourceManager.GetString("strResetDesc", resourceCulture);
            }
        }
        
        public static string strRxHighPriority {
            get {
                return ResourceManager.GetString("strRxHighPriority", resourceCulture);
            }
        }
        
        public static string strUsrDefWarning {
            get {
                return ResourceManager.GetString("strUsrDefWarning", resourceCulture);
            }
        }
        
        public static string strVersion {
            get {
                return ResourceManager.GetString("strVersion", resourceCulture);
            }
        }
        
        public static string strWebRecognized {
            get {
                return ResourceManager.GetString("strWebRecognized", resourceCulture);
            }
        }
        
        public static string strWifiStation {
            get {
                return ResourceManager.GetString("strWifiStation", resourceCulture);
            }
        }
        
        public static string SystemInfo {
            get {
                return ResourceManager.GetString("SystemInfo", resourceCulture);
            }
        }
        
        public static string VGA {
            get {
                return ResourceManager.GetString("VGA", resourceCulture);
            }
        }
        
        public static string WiFiStationErrKeyLen {
            get {
                return ResourceManager.GetString("WiFiStationErrKeyLen", resourceCulture);
            }
        }
        
        public static string WiFiStationErrSsidLen {
            get {
                return ResourceManager.GetString("WiFiStationErrSsidLen", resourceCulture);
            }
        }
        
        public static string WiFiStationInputDesc {
            get {
                return ResourceManager.GetString("WiFiStationInputDesc", resourceCulture);
            }
        }
        
        public static string WiFiStationKey {
            get {
                return ResourceManager.GetString("WiFiStationKey", resourceCulture);
            }
        }
        
        public static string WiFiStationPageDesc {
            get {
                return ResourceManager.GetString("WiFiStationPageDesc", resourceCulture);
            }
        }
        
        public static string WiFiStationSsid {
            get {
                return ResourceManager.GetString("WiFiStationSsid", resourceCulture);
            }
        }
        
        public static string WiFiStationStatus {
            get {
                return ResourceManager.GetString("WiFiStationStatus", resourceCulture);
            }
        }
    }
}
