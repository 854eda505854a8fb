/*
 * Tests the export of a topology to a controller, both through ExportToNC with a tool given an
 * address and through ExportToNCPack writing a package file. Each test first calls openTopo, which
 * opens the small project in Project inside a temp folder and writes NC, PLC and drive files into
 * the topology's archive. It then calls besideProgram to copy the tools it needs from the test
 * output next to the running program. Dispose undoes the state the tests share: the global log
 * writer, the EXPERT_WARNINGS variable, the open project, the temp folder and every placed tool.
 * Results are read from TestHost.Messages, the tool's log beside the project and the entries of
 * the written zip files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using UpControlLib;
using Xunit;
using Areas = Arc.ArcFile.EnumArcAreas;

namespace UPTData.Tests
{
    public class CommissionTests : IDisposable
    {
        // NCU (slave 3) with a line module and a motor module with motor.
        private const string Project = @"<?xml version=""1.0"" encoding=""utf-8""?>
<wirings version=""4.8.0.0"" appVersion=""4.8.1.1"">
  <varlib><dovar var=""CU_3"" donr=""1"" /><dovar var=""ALM_3"" donr=""2"" /><dovar var=""AX_X"" donr=""3"" /></varlib>
  <wiring name=""Line1"" mode=""UTZ"">
    <dp>
      <bus subsystem=""3"">
        <slave address=""3"">
          <control_unit_ncu compnr=""1"" name=""NCU"" dovar=""CU_3"">
            <cliq index=""0""><line_module compnr=""2"" name=""ALM"" dovar=""ALM_3"" /></cliq>
            <cliq index=""1""><motor_module compnr=""3"" name=""MM_X"" dovar=""AX_X""><motor compnr=""4"" name=""MOT_X"" /></motor_module></cliq>
          </control_unit_ncu>
        </slave>
      </bus>
    </dp>
  </wiring>
</wirings>";

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder; the "N"
        /// format gives the GUID as 32 hex digits without hyphens.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "uptnc_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Targets placed beside the running program, which Dispose removes whether they are files
        /// or folders.
        /// </summary>
        private readonly List<string> _placed = new List<string>();
        /// <summary>
        /// Set by openTopo; it stays null when a test fails before opening, which Dispose checks.
        /// </summary>
        private UPTProject _project;

        public void Dispose()
        {
            // The message handler is global, so a writer left here by the package test would keep
            // adding to the list of a finished test.
            UpStuff.GetGlobalMessageHandler().LogWriter = null;
            // Setting the variable to null removes it from the process environment.
            Environment.SetEnvironmentVariable("EXPERT_WARNINGS", null);
            if (_project != null)
                _project.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
            foreach (string path in _placed)
            {
                // A target may be a folder or a file; one whose copy never happened matches
                // neither check and is skipped.
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                else if (File.Exists(path))
                    File.Delete(path);
            }
        }

        /// <summary>
        /// The library takes the tools and data files from beside the running program. Under the
        /// test host that is the host's folder, so the copies the build put into the test output
        /// are placed there for the test and removed afterwards.
        /// </summary>
        private void besideProgram(params string[] names)
        {
            foreach (string name in names)
            {
                string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
                string target = Path.Combine(Application.StartupPath, name);
                // The target is recorded before the copy, so Dispose still deletes a partial copy
                // if the copy throws.
                _placed.Add(target);
                if (Directory.Exists(source))
                    FileHandling.CopyDirectory(source, target, true);
                else
                    File.Copy(source, target, true);
            }
        }

        /// <summary>
        /// Opens the project; its topology's archive holds an NC file, a PLC file and a DO list
        /// PS000099 of slave 3 with an extra parameter, and the data file of DO 3 holds one too.
        /// </summary>
        private Topo openTopo()
        {
            TestHost.Reset();
            Directory.CreateDirectory(_dir);
            _project = TestHost.Open(Path.Combine(_dir, "plant.upt"), Project);
            Topo topo = _project.TopoLib.Topos.Single();
            // BUS3.DIR and SLAVE3.DIR match bus subsystem 3 and slave address 3 of the Project
            // XML.
            string slave = Path.Combine(topo.ArcPathAbs, "DRV", "BUS3.DIR", "SLAVE3.DIR");
            Directory.CreateDirectory(slave);
            // The extra DO list of slave 3; its parameter p4711 shows up later in the tool log, as
            // [B3_S3_PS99] in PS-Data.ups and in the packaged archive.
            File.WriteAllText(Path.Combine(slave, "PS000099.TEA"), "[PARAMETER]\r\np4711[0]=7\r\n");
            // The data file of AX_X, which is DO 3; its p4712 later appears in PS000003.TEA and
            // under [B3_S3_PS3].
            File.WriteAllText(topo.GetDOs().Keys.Single(v => v.Name == "AX_X").DataPathAbs, "[PARAMETER]\r\np4712[0]=8\r\n");
            Directory.CreateDirectory(Path.Combine(topo.ArcPathAbs, "NC"));
            File.WriteAllText(Path.Combine(topo.ArcPathAbs, "NC", "CHAN.INI"), "CHANDATA(1)\r\n");
            Directory.CreateDirectory(Path.Combine(topo.ArcPathAbs, "PLC"));
            // The PLC area exists so that exports which choose it find a file; the first test
            // deletes it to force a failure.
            File.WriteAllText(Path.Combine(topo.ArcPathAbs, "PLC", "OB1.AWL"), "BE\r\n");
            return topo;
        }

        [Fact]
        public void ExportToNC_RunsToolWithAddressAndChosenSources()
        {
            Topo topo = openTopo();
            besideProgram("SSCBT", "Shield");
            Assert.True(topo.ExportToNC(Areas.NC | Areas.DRV, "127.0.0.1"));
            Assert.DoesNotContain(TestHost.Messages, m => m.StartsWith("error"));
            Assert.Equal(TOPOMODE.NC, topo.Mode);
            Assert.False(Directory.Exists(topo.DataPathAbs + "EXPORT"));

            // The tool logs what it would send beside the project file, under the topology's name.
            string[] log = File.ReadAllLines(Path.Combine(_dir, "Line1.log"));
            // The order of the first six lines is fixed. The remaining lines are checked as a set
            // with Subset, so their order is free and extra lines are allowed.
            Assert.Equal(new[] { "address 127.0.0.1", "NC ARCHIVE", "send NC CHAN.INI", "send NC MACHDATA.INI", "PLC ORIGIN", "DRV ARCHIVE" }, log.Take(6));
            Assert.Subset(new HashSet<string>(log), new HashSet<string> { "send DRV BUS3.DIR/SLAVE3.DIR/PS000000.TEA",
                "send DRV BUS3.DIR/SLAVE3.DIR/PS000003.TEA", "send DRV BUS3.DIR/SLAVE3.DIR/PS000099.TEA", "send topology topo.ust", "result 0" });

            // A chosen area the archive lacks makes the tool fail, and so the export.
            Directory.Delete(Path.Combine(topo.ArcPathAbs, "PLC"), true);
            // Only PLC is chosen here, and its folder was just deleted.
            Assert.False(topo.ExportToNC(Areas.PLC, "127.0.0.1"));
            Assert.Contains("error missing PLC file", File.ReadAllText(Path.Combine(_dir, "Line1.log")));
        }

        [Fact]
        public void ExportToNC_WithoutTool_ReportsItAndFails()
        {
            Topo topo = openTopo();
            besideProgram("SSCBT");
            Assert.False(topo.ExportToNC(Areas.NC | Areas.DRV, "127.0.0.1"));
            // Only SSCBT was placed, so the one expected message names the missing Shield.exe, and
            // no log is written.
            Assert.Equal(new[] { "error: Shield.exe missing" }, TestHost.Messages);
            Assert.False(File.Exists(Path.Combine(_dir, "Line1.log")));
        }

        /// <summary>
        /// Opened for reading; disposing the archive also disposes the stream it was given.
        /// </summary>
        private static ZipArchive zip(Stream s)
        {
            return new ZipArchive(s, ZipArchiveMode.Read);
        }

        private static string text(ZipArchive z, string name)
        {
            // GetEntry returns null for an absent name, so a missing entry fails the test with an
            // exception.
            using (StreamReader r = new StreamReader(z.GetEntry(name).Open()))
                return r.ReadToEnd();
        }

        [Fact]
        public void ExportToNCPack_WritesPackageWhoseArcHoldsStagedDrvFiles()
        {
            Topo topo = openTopo();
            besideProgram("SSCBT", "IBNCOMP.SYF", "Expert.exe");
            var logged = new List<string>();
            UpStuff.GetGlobalMessageHandler().LogWriter = e => logged.Add(e.InnerText);
            string package = Path.Combine(_dir, "Line1.upz");
            // The tool writes many warnings to its error stream; the export still ends.
            Environment.SetEnvironmentVariable("EXPERT_WARNINGS", "5000");
            // Running on a task with a 60 s wait turns a hang into a failed assert instead of a
            // blocked test run.
            Task<bool> export = Task.Run(() => topo.ExportToNCPack(Areas.NC | Areas.DRV, package));
            Assert.True(export.Wait(60000), "the export hangs");
            Assert.True(export.Result);
            Assert.DoesNotContain(TestHost.Messages, m => m.StartsWith("error"));
            // Single also requires that the export logged exactly one entry.
            Assert.Contains("written " + package, logged.Single());
            Assert.False(Directory.Exists(topo.DataPathAbs + "EXPORT"));

            using (ZipArchive pack = zip(File.OpenRead(package)))
            {
                // The list is compared in order, including the nested topo/SSCBT.upcfg.
                Assert.Equal(new[] { "NCPLCDRV.arc", "PS-Data.ups", "SDB.arc", "topo.upcfg", "topo.upz", "topo.ust", "topo/SSCBT.upcfg" },
                    pack.Entries.Select(e => e.FullName));
                Assert.Contains("Up.$Dialog.SystemConfig.PlcSource = Up.$Dialog.SystemConfig.PlcSources.ORIGIN", text(pack, "topo.upcfg"));
                Assert.Contains("Up.$Pack.DeployTarget = Up.$Pack.DeployTargets.Linux", text(pack, "topo.upcfg"));
                // The kept old values of the staged files are listed for the PLC.
                string psData = text(pack, "PS-Data.ups").Replace(Environment.NewLine, "\r\n");
                Assert.Contains("[B3_S3_PS3]\r\np4712[0]=8", psData);
                Assert.Contains("[B3_S3_PS99]\r\np4711[0]=7", psData);
                // The inner archive is copied into memory before the outer entry stream is closed,
                // and is then opened from there.
                var arcStream = new MemoryStream();
                using (Stream s = pack.GetEntry("NCPLCDRV.arc").Open())
                    s.CopyTo(arcStream);
                using (ZipArchive arc = zip(arcStream))
                {
                    const string s3 = "DRV/BUS3.DIR/SLAVE3.DIR/";
                    // The Where excludes the folder entry s3 itself, leaving the five staged DO
                    // files, ordered by name.
                    Assert.Equal(new[] { s3 + "PS000000.TEA", s3 + "PS000001.TEA", s3 + "PS000002.TEA", s3 + "PS000003.TEA", s3 + "PS000099.TEA" },
                        arc.Entries.Select(e => e.FullName).Where(n => n.StartsWith(s3) && n != s3));
                    Assert.Contains("p4711[0]=7", text(arc, s3 + "PS000099.TEA"));
                    Assert.Contains("p4712[0]=8", text(arc, s3 + "PS000003.TEA"));
                    // The staged file of DO 3 carries the name of its DO variable.
                    Assert.Contains("p9489[0]=AX_X", text(arc, s3 + "PS000003.TEA"));
                    Assert.Contains("NC/CHAN.INI", arc.Entries.Select(e => e.FullName));
                    // Only NC and DRV were chosen, so no PLC entries may appear.
                    Assert.DoesNotContain(arc.Entries, e => e.FullName.StartsWith("PLC"));
                }
            }
        }

        [Fact]
        public void ExportToNCPack_ReportsToolErrorAndMissingTool()
        {
            Topo topo = openTopo();
            besideProgram("SSCBT", "IBNCOMP.SYF", "Expert.exe");
            // The folder "missing" is never created; the expected message is the tool's error code
            // followed by its error text.
            Assert.False(topo.ExportToNCPack(Areas.DRV, Path.Combine(_dir, "missing", "Line1.upz")));
            Assert.Contains(TestHost.Messages, m => m.StartsWith("error: The expert program ended with error code 2.") && m.Contains("error "));

            // Cleared so that the next check can compare the exact message list.
            TestHost.Messages.Clear();
            // The deleted tool is still in _placed; Dispose then finds neither file nor folder and
            // skips it.
            File.Delete(Path.Combine(Application.StartupPath, "Expert.exe"));
            Assert.False(topo.ExportToNCPack(Areas.DRV, Path.Combine(_dir, "Line1.upz")));
            Assert.Equal(new[] { "error: The expert program was not found in " + Application.StartupPath + "." }, TestHost.Messages);
        }
    }
}
