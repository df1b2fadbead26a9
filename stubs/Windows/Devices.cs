// Stand-in for the Windows device API (Windows.Devices.WiFi, Windows.Devices.Enumeration): access
// is always allowed and one stand-in Wi-Fi adapter is listed.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Windows.Devices.WiFi;

namespace Windows.Devices.WiFi
{
    public enum WiFiAccessStatus
    {
        Unspecified,
        Allowed
    }

    public static class WiFiAdapter
    {
        public static Task<WiFiAccessStatus> RequestAccessAsync()
        {
            // Always Allowed here, whereas Windows can return a denied status depending on user
            // and system settings.
            return Task.FromResult(WiFiAccessStatus.Allowed);
        }

        public static string GetDeviceSelector()
        {
            return "WiFiAdapter";
        }
    }
}

namespace Windows.Devices.Enumeration
{
    public class DeviceInformation
    {
        public static Task<DeviceInformationCollection> FindAllAsync(string selector)
        {
            List<DeviceInformation> devices = new List<DeviceInformation>();
            if (selector == WiFiAdapter.GetDeviceSelector())
            {
                devices.Add(new DeviceInformation());
            }
            return Task.FromResult(new DeviceInformationCollection(devices));
        }
    }

    public class DeviceInformationCollection : ReadOnlyCollection<DeviceInformation>
    {
        internal DeviceInformationCollection(IList<DeviceInformation> devices) : base(devices)
        {
        }
    }
}
