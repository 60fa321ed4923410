/*
 * Prints the branding string for each command-line key, one line each.
 */
using System;

namespace Uninstall
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            foreach (string key in args)
                Console.WriteLine(Branding.GetString(key));
        }
    }
}
