/*
 * Reads branding strings from a single BrandingControl loaded from Branding\brandsat.dll beside
 * the running assembly.
 */
using BrandSupport;
using System.Reflection;
using System.IO;

namespace Uninstall
{
    public static class Branding
    {
        static BrandingControl handle;

        static Branding()
        {
            string loc = Assembly.GetExecutingAssembly().Location;
            // The assembly path names a file, so its Parent is the folder holding it.
            DirectoryInfo dirInfo = new DirectoryInfo(loc).Parent;

            // to set custom branding:
            string branding = Path.Combine(dirInfo.FullName, "Branding\\brandsat.dll");

            handle = new BrandingControl(branding);
        }

        public static string GetString(string key)
        {
            return handle.getString(key);
        }
    }
}
