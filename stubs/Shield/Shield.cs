// Stand-in for the commissioning tool Shield\Shield.exe that Topo.ExportToNC starts beside the
// program. It contacts nothing: it reads the batch file given as "-l <language> -batch '<file>'"
// (the steps to run, one a line; ';' starts a comment) and the settings file of the same name with
// the extension .upcfg beside it (lines "Up.$<group>.<setting> = <value>"), checks that the steps'
// settings name an address and existing files, and writes what it would send to the log
// <LogDir>\<LogName>.log of the settings. Exit code 0 when all is right; 1 when the arguments, the
// batch or the settings are wrong (the reason goes to the error output and the log).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Shield
{
    internal static class Program
    {
        private const string Dialog = "Up.$Dialog.";

        private static int Main(string[] args)
        {
            List<string> log = new List<string>();
            Dictionary<string, string> settings = new Dictionary<string, string>();
            string error = null;
            int i = Array.IndexOf(args, "-batch");
            // The batch path may come in single quotes, which a Windows command line keeps.
            string batch = i >= 0 && i + 1 < args.Length ? args[i + 1].Trim('\'') : null;
            string cfg = batch == null ? null : Path.ChangeExtension(batch, ".upcfg");
            if (batch == null)
                error = "usage: Shield.exe -l <language> -batch <batch file>";
            else if (!File.Exists(batch) || !File.Exists(cfg))
                error = "missing batch or settings file " + batch;
            else
            {
                settings = UpcfgSettings.Read(cfg);
                foreach (string line in File.ReadAllLines(batch, Encoding.Default))
                {
                    string step = line.Split(';')[0].Trim();
                    if (step.Length > 0 && error == null)
                        error = runStep(step, settings, log);
                }
            }
            if (error != null)
            {
                log.Add("error " + error);
                Console.Error.WriteLine(error);
            }
            log.Add("result " + (error == null ? 0 : 1));
            string logDir, logName;
            if (settings.TryGetValue(Dialog + "PackageEnd.LogDir", out logDir) && settings.TryGetValue(Dialog + "PackageEnd.LogName", out logName))
                File.WriteAllLines(Path.Combine(Path.GetFullPath(logDir), logName + ".log"), log);
            return error == null ? 0 : 1;
        }

        /// <summary>
        /// Logs what one step would send; returns the reason when its settings are wrong.
        /// </summary>
        private static string runStep(string step, Dictionary<string, string> settings, List<string> log)
        {
            string value;
            switch (step)
            {
                case "NcuAccess":
                    if (!settings.TryGetValue(Dialog + "NcuAccess.Address", out value) || value.Length == 0)
                        return "no address";
                    log.Add("address " + value);
                    return null;
                case "SystemConfig":
                    foreach (string area in new[] { "Nc", "Plc", "Drv" })
                    {
                        string source, path;
                        settings.TryGetValue(Dialog + "SystemConfig." + area + "Source", out source);
                        log.Add(area.ToUpper() + " " + source);
                        if (source != "ARCHIVE")
                            continue;
                        if (!settings.TryGetValue(Dialog + "SystemConfig." + area + "File", out path) || !Directory.Exists(path) && !File.Exists(path))
                            return "missing " + area.ToUpper() + " file " + path;
                        string[] files = File.Exists(path) ? new[] { path } : Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                        foreach (string file in files.OrderBy(f => f, StringComparer.Ordinal))
                            log.Add("send " + area.ToUpper() + " " + (file == path ? Path.GetFileName(file) : file.Substring(path.Length + 1)).Replace('\\', '/'));
                    }
                    return null;
                case "DriveTopology":
                    if (!settings.TryGetValue(Dialog + "DriveTopology.UstFile", out value) || !File.Exists(value))
                        return "missing topology file " + value;
                    log.Add("send topology " + Path.GetFileName(value));
                    return null;
                case "PackageEnd":
                    return null;
                default:
                    return "unknown step " + step;
            }
        }
    }
}
