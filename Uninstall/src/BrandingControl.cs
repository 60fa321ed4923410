/*
 * Loads a branding assembly from a file path and returns the strings held in its resources, looked
 * up by key.
 */
using System.IO;
using System.Reflection;
using System.Resources;

namespace BrandSupport
{
    // Reads the strings that a resource-only branding library holds.
    public class BrandingControl
    {
        ResourceManager resources;

        public BrandingControl(string path)
        {
            // The resource base name is the file name without its extension, so for C:\x\Brand.dll
            // the strings are read from the Brand resource set.
            resources = new ResourceManager(Path.GetFileNameWithoutExtension(path), Assembly.LoadFrom(path));
        }

        public string getString(string key)
        {
            return resources.GetString(key);
        }
    }
}
