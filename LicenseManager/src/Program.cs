/*
 * Prints each network interface's hardware address as dash-separated hex byte pairs, with its
 * operational status, then waits for Enter.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
namespace LicenseManager
{
    class Program
    {
        static void Main(string[] args)
        {
            var nifs = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var nif in nifs)
            {
                var physicalAddress = nif?.GetPhysicalAddress()?.GetAddressBytes() ?? Array.Empty<byte>();
                var address = BitConverter.ToString(physicalAddress);
                // An empty byte array formats to an empty string, so interfaces without a hardware
                // address are skipped.
                if (string.IsNullOrWhiteSpace(address)) continue;
                Console.WriteLine($"{address} {nif.OperationalStatus}");
            }
            Console.ReadLine();
        }
    }
}
