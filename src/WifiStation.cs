/*
 * Two ways to run a Wi-Fi hotspot. WifiMobileHotspot drives the Windows tethering manager. Its
 * constructor binds to an Ethernet connection profile to read the current access point settings.
 * StartMobileHotSpot rebinds to a named profile, sets the SSID and passphrase, and starts
 * tethering, and the other methods query state and clients through whichever manager was created
 * last. WifiStation wraps a native library handle: its constructor initializes the handle and
 * fills SSID and key buffers, then enable and disable move a small status state machine, with
 * FAILED set on any nonzero native result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Windows.Devices.Enumeration;
using Windows.Devices.WiFi;
using Windows.Networking.Connectivity;
using Windows.Networking.NetworkOperators;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Dragon
{
    public class WifiMobileHotspot
    {
        /// <summary>
        /// Result codes for StartMobileHotSpot, where ENABLE is 2 by implicit numbering. started
        /// and starting mirror values from GetTetheringStatus, and started shares the value 1 with
        /// INITIAL, so the two compare equal.
        /// </summary>
        public enum WifiMobileHotspotStatus : int
        {
            INITIAL = 1,
            ENABLE,
            /// <summary>
            /// GetTetheringStatus values: TetheringOperationalState On and InTransition.
            /// </summary>
            started = 1,
            starting = 3,
            FAILED = 224,
            UNDEFINE = 255,
        };
        /// <summary>
        /// IANA interface type number for Ethernet, used by the constructor to pick a connection
        /// profile.
        /// </summary>
        private const int ethernetCsmacd = 6;
        private const int ieee80211 = 71;
        private NetworkOperatorTetheringManager tetheringManager;
        /// <summary>
        /// Indexes into a tethering client's HostNames list: entry 0 is read as the display name
        /// and entry 1 as the IP address.
        /// </summary>
        private const ushort DISPLAYNAME = 0;
        private const ushort IPADDR = 1;
        private string ssid = "";
        private string password = "";

        /// <summary>
        /// Reads the access point settings of the last connection profile whose adapter is
        /// Ethernet. With no such profile the manager stays null and the next call throws. That
        /// exception, like any other here, is swallowed, so SSID and PASSWORD remain empty strings.
        /// </summary>
        public WifiMobileHotspot()
        {
            try
            {
                if (tetheringManager == null)
                {
                    ConnectionProfile profile = NetworkInformation.GetConnectionProfiles()
                        .LastOrDefault(x => x.NetworkAdapter.IanaInterfaceType == ethernetCsmacd);
                    if (profile != null)
                    {
                        tetheringManager = NetworkOperatorTetheringManager.CreateFromConnectionProfile(profile);
                    }
                }
                NetworkOperatorTetheringAccessPointConfiguration apConfig = tetheringManager.GetCurrentAccessPointConfiguration();
                ssid = apConfig.Ssid;
                password = apConfig.Passphrase;
            }
            catch (Exception)
            {
            }
        }
        public string SSID { get { return ssid; } }
        public string PASSWORD { get { return password; } }

        /// <summary>
        /// Does nothing without a manager. Being async void, it returns before stopping has
        /// finished, so callers cannot wait for the hotspot to go down.
        /// </summary>
        public async void StopMobileHotspot()
        {
            if (tetheringManager == null)
            {
                return;
            }
            await tetheringManager.StopTetheringAsync();
        }

        /// <summary>
        /// Returns UNDEFINE when Wi-Fi access is not allowed, no Wi-Fi adapter is found, or no
        /// profile name exactly equals strAdapter (case-sensitive). Otherwise the manager is
        /// replaced by one for that profile, so later stop and query calls act on it. The result is
        /// then ENABLE on success and FAILED otherwise; SSID and PASSWORD are not updated.
        /// </summary>
        public async Task<WifiMobileHotspotStatus> StartMobileHotSpot(string strSSID, string strPassphrase, string strAdapter)
        {
            WifiMobileHotspotStatus status = WifiMobileHotspotStatus.UNDEFINE;
            IReadOnlyCollection<ConnectionProfile> profiles = NetworkInformation.GetConnectionProfiles();
            ConnectionProfile profile = profiles.FirstOrDefault(x => x.ProfileName.Equals(strAdapter));

            WiFiAccessStatus access = await WiFiAdapter.RequestAccessAsync();
            if (access == WiFiAccessStatus.Allowed)
            {
                DeviceInformationCollection adapters = await DeviceInformation.FindAllAsync(WiFiAdapter.GetDeviceSelector());
                if (adapters.Count >= 1 && profile != null)
                {
                    tetheringManager = NetworkOperatorTetheringManager.CreateFromConnectionProfile(profile);
                    NetworkOperatorTetheringAccessPointConfiguration apConfig = new NetworkOperatorTetheringAccessPointConfiguration();
                    apConfig.Passphrase = strPassphrase;
                    apConfig.Ssid = strSSID;
                    // The configuration is applied before starting so the hotspot comes up with
                    // the new SSID and passphrase.
                    await tetheringManager.ConfigureAccessPointAsync(apConfig);

                    NetworkOperatorTetheringOperationResult result = await tetheringManager.StartTetheringAsync();
                    if (result.Status == TetheringOperationStatus.Success)
                    {
                        status = WifiMobileHotspotStatus.ENABLE;
                    }
                    else
                    {
                        status = WifiMobileHotspotStatus.FAILED;
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Counts the entries in the client list, while GetTetheringClientsCount reads the
        /// manager's ClientCount property; both return 0 without a manager.
        /// </summary>
        public int GetLinkedDeviceCount()
        {
            int nCount = 0;
            if (tetheringManager == null)
            {
                return nCount;
            }
            nCount = tetheringManager.GetTetheringClients().Count;
            return nCount;
        }
        /// <summary>
        /// Casts the manager's operational state to a number that can be compared with started and
        /// starting; returns 0 when no manager exists.
        /// </summary>
        public uint GetTetheringStatus()
        {
            if (tetheringManager == null)
            {
                return 0;
            }
            return (uint)tetheringManager.TetheringOperationalState;
        }
        public uint GetTetheringClientsCount()
        {
            if (tetheringManager == null)
            {
                return 0;
            }
            return tetheringManager.ClientCount;
        }
        /// <summary>
        /// Compares the name case-insensitively with each client's first host name and stops at the
        /// first match, so "laptop" matches a client shown as "LAPTOP".
        /// </summary>
        public bool isInTetheringClients(string _deviceName)
        {
            bool bFound = false;
            foreach (NetworkOperatorTetheringClient client in tetheringManager.GetTetheringClients())
            {
                if (string.Compare(_deviceName, client.HostNames[DISPLAYNAME].DisplayName, true) == 0)
                {
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }
        /// <summary>
        /// nIdx must be in the range 0 to client count minus 1. Index 1 of HostNames is taken as
        /// the IP address, which is empty when the client reports only one entry. Without a
        /// manager the ref arguments keep their values.
        /// </summary>
        public void GetLinkedDeviceInfo(int nIdx, ref string displayName, ref string ipAddr, ref string macAddr)
        {
            if (tetheringManager == null)
            {
                return;
            }
            IReadOnlyList<NetworkOperatorTetheringClient> clients = tetheringManager.GetTetheringClients();
            displayName = clients[nIdx].HostNames[DISPLAYNAME].DisplayName;
            ipAddr = (clients[nIdx].HostNames.Count > IPADDR) ? clients[nIdx].HostNames[IPADDR].DisplayName : "";
            macAddr = clients[nIdx].MacAddress;
        }
    }

    public class WifiStation
    {
        public enum WifiStationStatus : int
        {
            INITIAL = 1,
            ENABLE,
            FAILED = 224,
            UNDEFINE = 255,
        };
        private uint wifiMHCtrl;
        /// <summary>
        /// Buffers with capacity 260 that InitMHInstance fills with the SSID and key; the getters
        /// turn them into strings.
        /// </summary>
        private System.Text.StringBuilder strWifiSSID = new System.Text.StringBuilder(260);
        private System.Text.StringBuilder strWifiKEY = new System.Text.StringBuilder(260);
        /// <summary>
        /// Moves from INITIAL to ENABLE and back. Any nonzero native result sets FAILED, and no
        /// method leaves FAILED, so a new instance is needed to try again.
        /// </summary>
        private WifiStationStatus wifiStationStatus = WifiStationStatus.UNDEFINE;
        /// <summary>
        /// Native calls use the cdecl convention and take the handle by reference so the library
        /// can update it; callers treat a return of 0 as success.
        /// </summary>
        [DllImport("RtHNCtrl.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern uint InitMHInstance(
                            ref uint wifiMHCtrl, 
                            [MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder strWifiSSID,
                            [MarshalAs(UnmanagedType.LPWStr)] System.Text.StringBuilder strWifiKey);
        [DllImport("RtHNCtrl.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern uint EnableMobileHotspot(ref uint wifiMHCtrl);
        [DllImport("RtHNCtrl.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern uint DisableMobileHotspot(ref uint wifiMHCtrl);

        /// <summary>
        /// UNDEFINE is always replaced here: INITIAL when native initialization returns 0,
        /// otherwise FAILED.
        /// </summary>
        public WifiStation()
        {
            if ( InitMHInstance( ref this.wifiMHCtrl, strWifiSSID, strWifiKEY) == 0)
            {
                wifiStationStatus = WifiStationStatus.INITIAL;
            }
            else
            {
                wifiStationStatus = WifiStationStatus.FAILED;
            }
        }
        public string GetWifiStationSSID() { return strWifiSSID.ToString(); }
        public string GetWifiStationKEY() { return strWifiKEY.ToString(); }
        public uint GetWifiStationHandle() { return this.wifiMHCtrl; }
        /// <summary>
        /// Acts only from INITIAL; from ENABLE or FAILED it returns false without calling the
        /// library.
        /// </summary>
        public bool EnableWifiStation()
        {
            bool bRet = false;

            if ( wifiStationStatus == WifiStationStatus.INITIAL)
            {
                if( EnableMobileHotspot( ref wifiMHCtrl) == 0)
                {
                    bRet = true;
                    wifiStationStatus = WifiStationStatus.ENABLE;
                }
                else
                {
                    wifiStationStatus = WifiStationStatus.FAILED;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Acts only from ENABLE; success sets the status back to INITIAL so the hotspot can be
        /// enabled again.
        /// </summary>
        public bool DisableWifiStation()
        {
            bool bRet = false;

            if (wifiStationStatus == WifiStationStatus.ENABLE)
            {
                if (DisableMobileHotspot( ref wifiMHCtrl) == 0)
                {
                    bRet = true;
                    wifiStationStatus = WifiStationStatus.INITIAL;
                }
                else
                {
                    wifiStationStatus = WifiStationStatus.FAILED;
                }
            }
            return bRet;
        }

    }
}
