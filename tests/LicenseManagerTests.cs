/*
 * Runs the LicenseManager program's non-public static Main by reflection, with console output
 * captured and one newline as input. It then checks that Main printed one line per network adapter
 * that has a physical address. Each line holds the address as hyphen-separated hex bytes, then the
 * operational status. The test also checks that Main consumed all of its input.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using Xunit;

namespace SYRELIN.Tests
{
    public class LicenseManagerTests
    {
        [Fact]
        public void ListsEachAdapterWithAMacAddressAndItsState()
        {
            MethodInfo main = Assembly.Load("LicenseManager").GetType("LicenseManager.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            TextWriter oldOut = Console.Out;
            TextReader oldIn = Console.In;
            var output = new StringWriter();
            // The single newline answers one console read. Peek returning -1 afterwards shows that
            // Main read it.
            var input = new StringReader("\n");
            try
            {
                Console.SetOut(output);
                Console.SetIn(input);
                main.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Restored in finally so that a throwing Main does not leave later tests writing
                // into the captured writer.
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }

            string[] expected = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.GetPhysicalAddress().GetAddressBytes().Length > 0)
                .Select(n => BitConverter.ToString(n.GetPhysicalAddress().GetAddressBytes()) + " " + n.OperationalStatus)
                .ToArray();
            // Splitting on both CR and LF and dropping empty entries makes the comparison
            // independent of the line ending Main uses.
            string[] lines = output.ToString().Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            // Keeps the test from passing with both arrays empty on a machine where no adapter
            // reports an address.
            Assert.NotEmpty(expected);
            Assert.Equal(expected, lines);
            Assert.Equal(-1, input.Peek());
        }
    }
}
