using System;
using System.Net.NetworkInformation;
using XenGuestLib;

namespace Example
{
    public static class Program
    {
        // For each adapter with a six-byte address: its name, its MAC, and whether the given MAC
        // matches the adapter and its MAC string.
        public static void Main(string[] args)
        {
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                var address = nic.GetPhysicalAddress();
                if (address.GetAddressBytes().Length == 6)
                    Console.WriteLine("{0} {1} {2} {3}", nic.Name, NicUtils.MacString(address), NicUtils.MatchMac(args[0], nic), NicUtils.MatchMac(args[0], NicUtils.MacString(address)));
            }
        }
    }
}
