/*
 * Sets four static trace flags once, from a bit mask in the registry, keeping only errors and
 * warnings on when the key is missing.
 */
using Microsoft.Win32;

namespace XenGuestLib
{
    internal static class TraceLevel
    {
        public static bool Error { get; private set; }
        public static bool Warning { get; private set; }
        public static bool Info { get; private set; }
        public static bool Verbose { get; private set; }

        static TraceLevel()
        {
            Error = true;
            Warning = true;
            Info = false;
            Verbose = false;

            // A stored value that is not a DWORD makes the cast throw before any flag is
            // reassigned, so the empty catch leaves the defaults.
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\XenTools\XenGuestLib"))
                {
                    if (key == null)
                    {
                        return;
                    }

                    // Bit 1 is Error, 2 Warning, 4 Info, 8 Verbose; the default 3 enables Error
                    // and Warning, while 12 enables only Info and Verbose.
                    int value = (int) key.GetValue("TraceLevel", 3);

                    Error = (value & 0x1) != 0;
                    Warning = (value & 0x2) != 0;
                    Info = (value & 0x4) != 0;
                    Verbose = (value & 0x8) != 0;
                }
            }
            catch
            {
            }
        }
    }
}
