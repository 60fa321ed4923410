/*
 * Reads the system's network interface table once through IP Helper and keeps managed copies of
 * its rows. The first GetMIB2Interface call builds the instance, and each later call returns that
 * same instance, so Table is a snapshot taken at that first call.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace XenGuestLib
{
    // The interface table of IP Helper's GetIfTable2, read once and shared.
    public class MibIFSingleton
    {
        // MIB_IF_ROW2, with only the members that are read named.
        [StructLayout(LayoutKind.Sequential)]
        public struct MibIfRow2
        {
            /// <summary>
            /// The four arrays add up to 1352 bytes, which Marshal.SizeOf returns and the loop
            /// below uses as the stride between native rows.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1056)]
            byte[] head;
            public uint PhysicalAddressLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] PhysicalAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] PermanentPhysicalAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 228)]
            byte[] tail;
        }

        [DllImport("iphlpapi.dll")]
        static extern int GetIfTable2(out IntPtr table);

        [DllImport("iphlpapi.dll")]
        static extern void FreeMibTable(IntPtr table);

        static MibIFSingleton instance;

        public MibIfRow2[] Table { get; private set; }

        MibIFSingleton()
        {
            IntPtr table;
            int error = GetIfTable2(out table);
            // A failure throws here, before the try block, so FreeMibTable is only called on a
            // table that GetIfTable2 filled.
            if (error != 0)
                throw new Win32Exception(error);

            try
            {
                // MIB_IF_TABLE2: NumEntries, then the rows from byte 8.
                Table = new MibIfRow2[Marshal.ReadInt32(table)];
                for (int i = 0; i < Table.Length; i++)
                    Table[i] = (MibIfRow2) Marshal.PtrToStructure(table + 8 + i * Marshal.SizeOf(typeof(MibIfRow2)), typeof(MibIfRow2));
            }
            finally
            {
                FreeMibTable(table);
            }
        }

        public static MibIFSingleton GetMIB2Interface()
        {
            if (instance == null)
                instance = new MibIFSingleton();
            return instance;
        }
    }
}
