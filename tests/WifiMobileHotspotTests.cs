/*
 * Starts a hotspot through WifiMobileHotspot, with the connection profiles taken from this
 * machine's network interfaces. A name that no interface has gives UNDEFINE. The loopback
 * interface's name, with an eight-character passphrase, gives ENABLE and then reports started. The
 * test needs the machine to have a loopback interface.
 */
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Dragon;
using Xunit;

namespace Dragon.Tests
{
    public class WifiMobileHotspotTests
    {
        [Fact]
        public async Task StartMobileHotSpotStartsOnAListedProfileOnly()
        {
            string loopback = NetworkInterface.GetAllNetworkInterfaces().First(x => x.NetworkInterfaceType == NetworkInterfaceType.Loopback).Name;
            WifiMobileHotspot hotspot = new WifiMobileHotspot();

            Assert.Equal(WifiMobileHotspot.WifiMobileHotspotStatus.UNDEFINE, await hotspot.StartMobileHotSpot("Dragon", "12345678", "no such profile"));
            Assert.Equal(WifiMobileHotspot.WifiMobileHotspotStatus.ENABLE, await hotspot.StartMobileHotSpot("Dragon", "12345678", loopback));
            Assert.Equal((uint)WifiMobileHotspot.WifiMobileHotspotStatus.started, hotspot.GetTetheringStatus());
        }
    }
}
