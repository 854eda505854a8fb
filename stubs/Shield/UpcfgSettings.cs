// Part of the stand-ins for the commissioning tool (Shield.exe) and the deployment tool
// (Expert.exe): reads the "Up.$<path> = <value>" lines of the .upcfg files that Topo writes.
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class UpcfgSettings
{
    /// <summary>
    /// Settings by name; a quoted value loses its quotes, an enum value keeps its last name
    /// (Up.$Dialog.SystemConfig.NcSources.ARCHIVE gives ARCHIVE).
    /// </summary>
    public static Dictionary<string, string> Read(string cfg)
    {
        Dictionary<string, string> settings = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(cfg, Encoding.Default))
        {
            int eq = line.IndexOf('=');
            if (eq < 0)
                continue;
            string value = line.Substring(eq + 1).Trim();
            if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                value = value.Substring(1, value.Length - 2);
            else
                value = value.Substring(value.LastIndexOf('.') + 1);
            settings[line.Substring(0, eq).Trim()] = value;
        }
        return settings;
    }
}
