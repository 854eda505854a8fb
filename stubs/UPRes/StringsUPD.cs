// Stand-in for UPRes.StringsUPD of the maker's UPRes library: the folder in which configuration
// updates are looked for. The folder need not exist.
using System;
using System.IO;

namespace UPRes
{
    public static class StringsUPD
    {
        public static string cfgUpdateDir
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UPTData", "ConfigUpdates"); }
        }
    }
}
