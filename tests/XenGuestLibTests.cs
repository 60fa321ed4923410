/*
 * Tests XenGuestLib against the live machine, covering MAC matching and formatting, permanent-MAC
 * lookup, trace-level bits read from the registry, and waiting on a process handle.
 */
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using XenGuestLib;
using Xunit;

namespace Tests
{
    public class XenGuestLibTests
    {
        /// <summary>
        /// First throws during type setup if no adapter has a six-byte address, which fails every
        /// test in this class.
        /// </summary>
        static readonly NetworkInterface Nic = NetworkInterface.GetAllNetworkInterfaces().First(n => n.GetPhysicalAddress().GetAddressBytes().Length == 6);
        static readonly string Mac = NicUtils.MacString(Nic.GetPhysicalAddress());
        // A MAC that no adapter here has.
        const string Other = "02:00:5e:10:20:30";

        [Fact]
        public void MatchMacAgainstAdapter()
        {
            Assert.True(NicUtils.MatchMac(Mac, Nic));
            Assert.False(NicUtils.MatchMac(Other, Nic));
        }

        [Fact]
        public void MatchMacAgainstSoftMac()
        {
            // The permanent MAC found for the adapter's current MAC is formatted the same way and
            // must match it.
            string perm = NicUtils.MacString(NicUtils.GetPermanentMacFromSoftMac(Mac));
            Assert.True(NicUtils.MatchMac(perm, Mac));
            Assert.False(NicUtils.MatchMac(Other, Mac));
            Assert.False(NicUtils.MatchMac("", Mac));
        }

        [Fact]
        public void NoPermanentMacForUnknownMac()
        {
            Assert.Empty(NicUtils.GetPermanentMacFromSoftMac(Other));
        }

        [Fact]
        public void MatchByteArrayComparesFirstSixBytes()
        {
            // Only the first six bytes are compared: extra bytes in the first array are ignored,
            // and an array of five bytes fails.
            Assert.True(NicUtils.MatchByteArray(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new byte[] { 1, 2, 3, 4, 5, 6 }));
            Assert.False(NicUtils.MatchByteArray(new byte[] { 1, 2, 3, 4, 5, 6 }, new byte[] { 1, 2, 3, 4, 5, 7 }));
            Assert.False(NicUtils.MatchByteArray(new byte[] { 1, 2, 3, 4, 5 }, new byte[] { 1, 2, 3, 4, 5, 6 }));
        }

        [Fact]
        public void MacStringIsLowerCaseWithColons()
        {
            Assert.Equal("0a:1b:2c:3d:4e:5f", NicUtils.MacString(PhysicalAddress.Parse("0A-1B-2C-3D-4E-5F")));
        }

        [Fact]
        public void TraceLevelSetsTheRegistryValuesBits()
        {
            const string path = @"Software\Obrotro\XenTools\XenGuestLib";
            using (var key = Registry.LocalMachine.CreateSubKey(path))
                key.SetValue("TraceLevel", 5);
            try
            {
                // 5 is binary 0101, so bits 0 and 2 (Error, Info) read as set and bits 1 and 3
                // (Warning, Verbose) read as clear.
                Assert.Equal(new[] { true, false, true, false }, new[] { TraceLevel.Error, TraceLevel.Warning, TraceLevel.Info, TraceLevel.Verbose });
            }
            finally
            {
                // Deleting the key keeps the value from reaching later tests or runs.
                Registry.LocalMachine.DeleteSubKey(path);
            }
        }

        [Fact]
        public void ProcessWaitHandleSignalsWhenTheProcessEnds()
        {
            using (var process = System.Diagnostics.Process.Start("sleep", "1"))
            using (var handle = new ProcessWaitHandle(new SafeWaitHandle(process.Handle, false)))
            {
                // The child sleeps about one second, so a 100 ms wait should time out, while the
                // 10 s wait covers its exit.
                Assert.False(handle.WaitOne(100));
                Assert.True(handle.WaitOne(10000));
            }
        }
    }
}
