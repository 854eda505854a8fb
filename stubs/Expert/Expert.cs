// Stand-in for the deployment tool Expert.exe that Topo.ExportToNCPack starts beside the program,
// as: Expert.exe /silent /deploy /config "<settings>" /log "<log>" "<package>". It reads the settings
// file (lines "Up.$<group>.<setting> = <value>"), checks that the package, its folder (the package
// name without extension) with the package settings named by Up.$Dialog.PackageConfig.CfgFile, and
// the topology file named by Up.$Dialog.DriveTopology.UstFile exist, and writes the deployment
// package <DeployDir>\<DeployName>: a ZIP file of the files beside the package and of the package
// folder, for either deploy target. It prints its log and writes it as XML (<log><entry/>…</log>) to
// the log file. Exit code 0 on success, 2 when something is missing or cannot be written. With the
// environment variable EXPERT_WARNINGS set to a number, it first writes that many warning lines to
// its error stream, as the tool does on a package with many warnings.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;

namespace Expert
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int warnings;
            if (int.TryParse(Environment.GetEnvironmentVariable("EXPERT_WARNINGS"), out warnings))
            {
                for (int i = 0; i < warnings; i++)
                    Console.Error.WriteLine("warning " + i + ": setting checked with default value");
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("log"));
            string cfg = valueOf(args, "/config");
            string logFile = valueOf(args, "/log");
            // The package is the argument that is neither a switch nor the value of one.
            string package = args.Where((a, i) => a != "/silent" && a != "/deploy" && a != "/config" && a != "/log"
                && (i == 0 || args[i - 1] != "/config" && args[i - 1] != "/log")).LastOrDefault();
            int result = 0;
            try
            {
                if (cfg == null || package == null || !File.Exists(cfg) || !File.Exists(package))
                    throw new FileNotFoundException("missing settings or package file");
                Dictionary<string, string> settings = UpcfgSettings.Read(cfg);
                string dir = Path.GetDirectoryName(Path.GetFullPath(package));
                string packageDir = Path.Combine(dir, Path.GetFileNameWithoutExtension(package));
                foreach (string name in new[] { "Up.$Dialog.PackageConfig.CfgFile", "Up.$Dialog.DriveTopology.UstFile" })
                {
                    string file;
                    if (!settings.TryGetValue(name, out file) || !File.Exists(Path.Combine(packageDir, file)) && !File.Exists(Path.Combine(dir, file)))
                        throw new FileNotFoundException("missing file of " + name + ": " + file);
                }
                string deployName, deployDir;
                if (!settings.TryGetValue("Up.$Pack.DeployName", out deployName) || !settings.TryGetValue("Up.$Pack.DeployDir", out deployDir))
                    throw new ArgumentException("no deploy name or folder");
                string target = Path.Combine(deployDir, deployName);
                entry(doc, "target " + settings["Up.$Pack.DeployTarget"]);
                using (FileStream fs = new FileStream(target, FileMode.Create))
                using (ZipArchive zip = new ZipArchive(fs, ZipArchiveMode.Create))
                {
                    foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        if (logFile == null || Path.GetFullPath(file) != Path.GetFullPath(logFile))
                            add(zip, file, Path.GetFileName(file), doc);
                    }
                    foreach (string file in Directory.GetFiles(packageDir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                        add(zip, file, (Path.GetFileName(packageDir) + file.Substring(packageDir.Length)).Replace('\\', '/'), doc);
                }
                entry(doc, "written " + target);
            }
            catch (Exception ex)
            {
                entry(doc, "error " + ex.Message);
                result = 2;
            }
            if (logFile != null)
                doc.Save(logFile);
            return result;
        }

        private static string valueOf(string[] args, string option)
        {
            int i = Array.IndexOf(args, option);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        private static void add(ZipArchive zip, string file, string name, XmlDocument doc)
        {
            using (Stream es = zip.CreateEntry(name).Open())
            using (FileStream src = File.OpenRead(file))
                src.CopyTo(es);
            entry(doc, "packed " + name);
        }

        /// <summary>
        /// Prints a log line and adds it to the XML log.
        /// </summary>
        private static void entry(XmlDocument doc, string text)
        {
            Console.WriteLine(text);
            doc.DocumentElement.AppendChild(doc.CreateElement("entry")).InnerText = text;
        }
    }
}
