using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace XenGuestLib
{
    //helper functions commonly used for dealing with Nics in different virtualization environment.
    public static class NicUtils
    {
        /// <summary>
        /// Matches a MAC string against the adapter's permanent address when one is found for its
        /// current address, otherwise against the current address itself.
        /// </summary>
        public static bool MatchMac(string mac, NetworkInterface nic)
        {
            var nicBytes = nic.GetPhysicalAddress().GetAddressBytes();
            //We first try to get the permanent mac address from the address bytes we got through System.Net.NetworkInformation.NetworkInterface class.
            var originalBytes = GetPermanentMacFromSoftMac(nicBytes);
            //for the case that there is no permanent mac address in the mib2 interface table, we will just use the address returned from the NetworkInterface class.
            if (originalBytes == null || originalBytes.Length == 0)
                originalBytes = nicBytes;
            return MatchByteArray(GetByteArrayFromMacString(mac), originalBytes);
        }

        /// <summary>
        /// Returns false when either string is null or empty, before any parsing is attempted.
        /// </summary>
        public static bool MatchMac(string permMac, string softMac)
        {
            if (string.IsNullOrEmpty(permMac) || string.IsNullOrEmpty(softMac))
                return false;

            var permMacFromTable = GetPermanentMacFromSoftMac(softMac);
            var permMacFromString = GetByteArrayFromMacString(permMac);

            // When the soft MAC has no table entry, permMacFromTable is empty and matches only an
            // empty parse of permMac.
            return MatchByteArray(permMacFromTable, permMacFromString);
        }

        public static byte[] GetPermanentMacFromSoftMac(string mac)
        {
            return GetPermanentMacFromSoftMac(GetByteArrayFromMacString(mac));
        }

        public static byte[] GetPermanentMacFromSoftMac(byte[] softMacBytes)
        {
            // The lookup compares only the first six bytes, so several table rows can match; the
            // first one wins.
            MibIFSingleton.MibIfRow2[] rows = MibIFSingleton.GetMIB2Interface().Table.Where(mibIfRow => MatchByteArray(softMacBytes, mibIfRow.PhysicalAddress)).ToArray();
            try
            {
                //match nothing, return empty array.
                if (rows == null || rows.Length == 0)
                    return new byte[0];

                var originalBytes = rows[0].PermanentPhysicalAddress;
                //for the case that PermanentPhysicalAddress in MibIfRow isn't a 6 bytes array, we consider it to also match nothing.
                return rows[0].PhysicalAddressLength != 6 ? new byte[0] : originalBytes;
            }
            catch (Exception)
            {
                // Any failure while reading the row is treated the same as finding no row.
                return new byte[0];
            }
        }

        //Truncates the input array when it is longer than the desired length
        public static void FormatArray(ref byte[] arr, int length)
        {
            // Shorter arrays are left alone, so a short array never equals a longer one after
            // truncation.
            if (arr.Length > length)
            {
                //If the length of input array is more than the desired length, we just disgard those extra bytes.
                var result = new byte[length];
                Array.Copy(arr, 0, result, 0, length);
                arr = result;
            }
        }

        //We are using the less strict method here
        public static bool MatchByteArray(byte[] bytes1, byte[] bytes2, int length=6)
        {
            if (bytes1 == null || bytes2 == null)
                return false;

            FormatArray(ref bytes1, length);
            FormatArray(ref bytes2, length);
            // Bytes past the first length bytes are ignored, e.g. an 8-byte address matches a
            // 6-byte one when the first six agree.
            return bytes1.SequenceEqual(bytes2);
        }

        public static byte[] GetByteArrayFromMacString(string macStr)
        {
            if (macStr == null)
                return new byte[0];

            // Colons become dashes because PhysicalAddress.Parse on this framework accepts only
            // dash-separated or plain hex.
            return PhysicalAddress.Parse(macStr.Replace(':', '-').ToUpper()).GetAddressBytes();
        }

        //Suitable for command line output
        public static string MacString(PhysicalAddress pa)
        {
            return MacString(pa.GetAddressBytes());
        }

        //Suitable for command line output
        public static string MacString(byte[] mac)
        {
            // Needs at least six bytes; a shorter array throws IndexOutOfRangeException.
            return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]).ToLower();
        }
    }
}
