using System;
using System.IO;
using System.Windows.Forms;
using UpControlLib;

namespace UPTData.Example
{
    /// <summary>
    /// Starts the library as a host does: hands in message handlers that write to the console,
    /// creates a project with its catalog, opens the given project file, prints its topologies
    /// and saves it as &lt;name&gt;.uptz in the output folder (default: the file's folder).
    /// Usage: UPTData.Example.exe &lt;project file&gt; [&lt;output folder&gt;]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: UPTData.Example <project file> [<output folder>]");
                return 2;
            }
            string projectFile = Path.GetFullPath(args[0]);
            string outDir = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.GetDirectoryName(projectFile);
            Directory.CreateDirectory(outDir);

            Msg msg = UpStuff.GetGlobalMessageHandler();
            msg.InformationHandler = m => Console.WriteLine("info: " + m);
            msg.WarningHandler = m => Console.WriteLine("warning: " + m);
            msg.ErrorHandler = m => { Console.WriteLine("error: " + m); return false; };
            msg.ExceptionHandler = m => { Console.WriteLine("error: " + m); return false; };
            msg.ExceptionExHandler = (m, ex) => { Console.WriteLine("error: " + m + " (" + ex.GetType().Name + ")"); return false; };
            msg.ExceptionDetailHandler = (m, d) => { Console.WriteLine("error: " + m + ": " + d); return false; };
            msg.QuestionHandler = m => { Console.WriteLine("question: " + m + " -> yes"); return DialogResult.Yes; };
            msg.OkCancelHandler = m => { Console.WriteLine("question: " + m + " -> ok"); return DialogResult.OK; };
            msg.YesAllNoAllCancelHandler = m => { Console.WriteLine("question: " + m + " -> yes"); return DialogResult.Yes; };
            msg.OkChkHandler = (string m, string c, ref bool chk) => Console.WriteLine("info: " + m);

            UPTProject project = new UPTProject(null);
            if (!project.Init(projectFile) || !project.Load())
                return 1;
            foreach (Topo topo in project.TopoLib.Topos)
            {
                Console.WriteLine("topology {0} ({1})", topo.Name, topo.Mode);
                foreach (Bus bus in topo.Busses)
                {
                    Console.WriteLine("  bus {0}", bus.Subsystem);
                    foreach (Slave slave in bus.Slaves)
                    {
                        Console.WriteLine("    slave {0}, catalog {1}", slave.Address,
                            slave.Catalog != null ? slave.Catalog.TargetProduct + " " + slave.Catalog.TargetVersion : "none");
                        foreach (Component comp in slave.GetComps())
                            Console.WriteLine("      {0} {1} ({2})", comp.CompNr, comp.Name, comp.GetType().Name);
                    }
                }
                Verify.Run(topo);
                Graph.WritePng(topo, outDir);
                // The export prepares the live topology for the simulator, so it comes last.
                UtzExport.Write(topo, outDir);
            }
            // Saves as <name>.uptz in the output folder; the opened file is left as it was.
            project.SourcePath = Path.Combine(outDir, Path.GetFileNameWithoutExtension(projectFile) + ".uptz");
            bool saved = project.Save();
            Console.WriteLine(saved ? "saved " + project.SourcePath : "not saved");
            // Unbinding closes the topologies, which removes their data folders in the temp folder.
            project.Init(null);
            project.Dispose();
            return saved ? 0 : 1;
        }
    }
}
