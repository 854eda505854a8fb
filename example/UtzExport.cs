using System;
using System.IO;

namespace UPTData.Example
{
    /// <summary>
    /// Exports a topology for the simulator as &lt;topology name&gt;.utz into the output folder.
    /// </summary>
    internal static class UtzExport
    {
        public static bool Write(Topo topo, string outDir)
        {
            string file = Path.Combine(outDir, topo.Name + ".utz");
            bool exported = topo.ExportToUTZ(file);
            Console.WriteLine(exported ? "  exported " + file : "  not exported " + file);
            return exported;
        }
    }
}
