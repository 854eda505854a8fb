/*
 * Checks how a topology is written out, both as a UST description file and as a UTZ archive of
 * parameter files, and that such output reads back. Most tests open the Project XML through
 * openTopo, which loads it into a project file in a per-instance temporary folder and returns its
 * single topology; the nine-module test builds its own project string the same way. describe
 * flattens a topology into one line per component so an export and its re-import can be compared.
 * walk lists the archive's entries as slash-separated paths through their list-view adapters.
 * Dispose releases the project before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UpControlLib;
using UzLib;
using Xunit;

namespace UPTData.Tests
{
    public class ExportTests : IDisposable
    {
        // NCU (slave 3) with a line module, a motor module with motor and a CU link to an NX
        // (slave 13) with one more motor module. The DO types come from the components.
        private const string Project = @"<?xml version=""1.0"" encoding=""utf-8""?>
<wirings version=""4.8.0.0"" appVersion=""4.8.1.1"">
  <varlib>
    <dovar var=""CU_3"" donr=""1"" /><dovar var=""ALM_3"" donr=""2"" /><dovar var=""AX_X"" donr=""3"" />
    <dovar var=""LINK_13"" /><dovar var=""NX_13"" donr=""1"" /><dovar var=""AX_Y"" donr=""2"" />
  </varlib>
  <wiring name=""Line1"" mode=""UTZ"">
    <dp>
      <bus subsystem=""3"">
        <slave address=""3"">
          <control_unit_ncu compnr=""1"" name=""NCU"" dovar=""CU_3"">
            <cliq index=""0""><line_module compnr=""2"" name=""ALM"" dovar=""ALM_3"" /></cliq>
            <cliq index=""1""><motor_module compnr=""3"" name=""MM_X"" dovar=""AX_X""><motor compnr=""4"" name=""MOT_X"" /></motor_module></cliq>
            <cliq index=""2"" />
            <cliq index=""3""><cu_link compnr=""199"" name=""LINK_NX"" address=""13"" dovar=""LINK_13"" /></cliq>
          </control_unit_ncu>
        </slave>
        <slave address=""13"">
          <control_unit_nx compnr=""1"" name=""NX"" dovar=""NX_13"">
            <cliq index=""0"" uplink=""true"" />
            <cliq index=""1""><motor_module compnr=""2"" name=""MM_Y"" dovar=""AX_Y"" /></cliq>
          </control_unit_nx>
        </slave>
      </bus>
    </dp>
  </wiring>
</wirings>";

        /// <summary>
        /// Unique per test instance; it is created only when a test opens a project.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "uptexport_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set once a test opens a project and still null if a test fails before that, which is why
        /// Dispose checks it.
        /// </summary>
        private UPTProject _project;

        public void Dispose()
        {
            if (_project != null)
                _project.Dispose();
            if (Directory.Exists(_dir))
                Directory.Delete(_dir, true);
        }

        private Topo openTopo()
        {
            // Resets the host before each opening; several tests then look through its Messages.
            TestHost.Reset();
            Directory.CreateDirectory(_dir);
            _project = TestHost.Open(Path.Combine(_dir, "plant.uptz"), Project);
            // Single also asserts that the project holds exactly one topology.
            return _project.TopoLib.Topos.Single();
        }

        /// <summary>
        /// Builds lines like 3/3 199 LINK_NX CuLink 254/60: subsystem/address, component number,
        /// name, class name, then DO type and number of the linked variable, both empty for a
        /// component without one.
        /// </summary>
        private static List<string> describe(Topo topo)
        {
            var lines = new List<string>();
            foreach (Bus bus in topo.Busses)
                foreach (Slave slave in bus.Slaves)
                    foreach (Component c in slave.GetComps())
                    {
                        DOCompBase d = c as DOCompBase;
                        // DOType is cast to uint so the enum prints as its number; string.Format
                        // prints a null argument as an empty string.
                        lines.Add(string.Format("{0}/{1} {2} {3} {4} {5}/{6}", bus.Subsystem, slave.Address, c.CompNr, c.Name, c.GetType().Name,
                            d == null || d.DOVar == null ? null : (object)(uint)d.DOVar.DOType, d == null || d.DOVar == null ? null : d.DOVar.DONr));
                    }
            return lines;
        }

        [Fact]
        public void ExportToUST_WritesDpWithVersionsAndNumbers_AndImportGivesSameTopology()
        {
            Topo topo = openTopo();
            // The out folder does not exist yet, so the export has to create it.
            string ust = Path.Combine(_dir, "out", "Line1.ust");
            Assert.True(topo.exportToUST(ust));

            var doc = new XmlDocument();
            doc.Load(ust);
            XmlElement dp = doc.DocumentElement;
            Assert.Equal("dp", dp.Name);
            // The dp root gets the program's current version, while appVersion is carried over
            // from the project's wirings element.
            Assert.Equal(UPTProject.CurrentVersion.ToString(), dp.GetAttribute("version"));
            Assert.Equal("4.8.1.1", dp.GetAttribute("appVersion"));
            Assert.Equal("002", dp.GetAttribute("build"));
            Assert.Equal("false", dp.GetAttribute("preliminary"));
            Assert.Equal("UTZ", dp.GetAttribute("mode"));
            // The path leads to the motor module under cliq index 1 of the NCU on bus 3, slave 3.
            var mm = (XmlElement)dp.SelectSingleNode("bus[@subsystem='3']/slave[@address='3']/control_unit_ncu[@compnr='1']/cliq[@index='1']/motor_module");
            Assert.Equal("3", mm.GetAttribute("compnr"));
            // donr 3 comes from AX_X in the project's varlib.
            Assert.Equal("3", mm.GetAttribute("donr"));
            Assert.Equal("4", ((XmlElement)mm.SelectSingleNode("motor")).GetAttribute("compnr"));
            // The CU link is written with DO number 60 even though its varlib entry LINK_13 has no
            // donr.
            Assert.Equal("60", ((XmlElement)dp.SelectSingleNode("bus/slave[@address='3']//cu_link")).GetAttribute("donr"));
            Assert.Equal("2", ((XmlElement)dp.SelectSingleNode("bus/slave[@address='13']/control_unit_nx/cliq[@index='1']/motor_module")).GetAttribute("compnr"));

            var copy = new Topo("copy", string.Empty);
            // Importing the written dp into a new topology must give the same mode and, line for
            // line, the same components and DO numbers.
            Assert.True(copy.ImportFromDPNode(dp, true));
            Assert.Equal(TOPOMODE.UTZ, copy.Mode);
            Assert.Equal(describe(topo), describe(copy));

            // A UST topology writes no mode, and the link loses its DO number only in the file.
            topo.Mode = TOPOMODE.UST;
            // The stream overload writes into memory; the position is reset so the document loads
            // from the start.
            var ms = new MemoryStream();
            Assert.True(topo.exportToUST(ms));
            ms.Position = 0;
            doc.Load(ms);
            Assert.False(doc.DocumentElement.HasAttribute("mode"));
            // The root's version is now the topology's own version.
            Assert.Equal(topo.Version.ToString(), doc.DocumentElement.GetAttribute("version"));
            Assert.False(((XmlElement)doc.SelectSingleNode("//cu_link")).HasAttribute("donr"));
            // The topology itself still holds the link as DO number 60.
            Assert.Contains("3/3 199 LINK_NX CuLink 254/60", describe(topo));
            copy = new Topo("copy", string.Empty);
            Assert.True(copy.ImportFromDPNode(doc.DocumentElement, true));
            Assert.Equal(TOPOMODE.UST, copy.Mode);
            // Neither export nor re-import may report an error.
            Assert.DoesNotContain(TestHost.Messages, m => m.StartsWith("error"));
        }

        /// <summary>
        /// An empty parent, needed only to create the entries container.
        /// </summary>
        private class Host : IEntriesContainerParent
        {
        }

        /// <summary>
        /// Depth first: each list item is added as path plus its text, and items that are tree
        /// nodes with children are descended into with that text and a slash appended, so a folder
        /// comes before its content.
        /// </summary>
        private static void walk(ITreeNodeItemAdapter node, string path, List<string> lines)
        {
            foreach (IListViewItemAdapter item in node.IListViewItemAdapters)
            {
                lines.Add(path + item.ItemText);
                if (item is ITreeNodeItemAdapter && ((ITreeNodeItemAdapter)item).ITreeNodeItemAdapters.Count > 0)
                    walk((ITreeNodeItemAdapter)item, path + item.ItemText + "/", lines);
            }
        }

        [Fact]
        public void ExportToUTZ_ArchiveHoldsUstAndOneTeaPerDO_ListedThroughFactory()
        {
            Topo topo = openTopo();
            string utz = Path.Combine(_dir, "out", "Line1.utz");
            Assert.True(topo.ExportToUTZ(utz));
            Assert.DoesNotContain(TestHost.Messages, m => m.StartsWith("error"));

            var root = new UTZDirEntry("root");
            Uz.InflateHeader header;
            using (FileStream fs = File.OpenRead(utz))
            {
                // Reading the header fills root with the archive's folder and file entries made by
                // the factory; Inflate then unpacks the files from the same stream under _dir/x.
                header = new Uz.InflateHeader(fs, root, UTZEntryFactory.Instance);
                new Uz(UpStuff.GetGlobalMessageHandler()).Inflate(fs, header, Path.Combine(_dir, "x"));
            }
            // A container from the factory, filled with the entries just read, so its tree and
            // list adapters can be queried.
            var container = (UPTZEntriesContainer<Host>)UTZEntryFactory.Instance.CreateEntriesContainer(utz, new Host());
            container.DirEntries.AddRange(root.DirEntries);
            container.FileEntries.AddRange(root.FileEntries);
            // The tree shows only the folders at the top, the list the files too.
            Assert.Equal(new[] { "arc" }, container.ITreeNodeItemAdapters.Select(n => n.NodeText));
            Assert.Equal(new[] { "arc", "topo.ust" }, container.IListViewItemAdapters.Select(i => i.ItemText));

            var lines = new List<string>();
            walk(container, string.Empty, lines);
            // The file numbers match the DO numbers, 1, 2, 3 and 60 on slave 3 and 1 and 2 on
            // slave 13, and each slave also has PS000000 and PS000099.
            const string s3 = "arc/DRV/BUS3.DIR/SLAVE3.DIR/", s13 = "arc/DRV/BUS3.DIR/SLAVE13.DIR/";
            Assert.Equal(new[] { s3 + "PS000000.TEA", s3 + "PS000001.TEA", s3 + "PS000002.TEA", s3 + "PS000003.TEA", s3 + "PS000060.TEA", s3 + "PS000099.TEA" },
                lines.Where(l => l.StartsWith(s3)));
            Assert.Equal(new[] { s13 + "PS000000.TEA", s13 + "PS000001.TEA", s13 + "PS000002.TEA", s13 + "PS000099.TEA" },
                lines.Where(l => l.StartsWith(s13)));
            // The pd file named inside the parameter files sits directly in arc/DRV.
            Assert.Contains("arc/DRV/pd000011_5200000.acx", lines);
            // topo.ust is listed last, after the whole arc folder.
            Assert.Equal("topo.ust", lines.Last());
            // The entry reached through arc, DRV, BUS3.DIR and the slave folder is PS000003.TEA;
            // its first two sub-item texts hold name and extension apart.
            Assert.Equal(new[] { "PS000003", "TEA" }, ((IListViewItemAdapter)root.DirEntries[0].DirEntries[0].DirEntries[0].DirEntries[1].FileEntries[3]).SubItemTexts.Take(2));
            // A file hidden in the list hides only itself, not its folder or the folder's other files.
            var slave3 = (ITreeNodeItemAdapter)root.DirEntries[0].DirEntries[0].DirEntries[0].DirEntries[1];
            ((IListViewItemAdapter)root.DirEntries[0].DirEntries[0].DirEntries[0].DirEntries[1].FileEntries[0]).SHAPE
                = VIEW_ITEM_SHAPE_MASKS.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND | VIEW_ITEM_SHAPE_MASKS.VIEW_ITEM_MASK_BLOCK_OFF;
            // SLAVE3.DIR held six files; hiding one leaves five in its list, and the folder stays
            // visible.
            Assert.Equal(5, slave3.IListViewItemAdapters.Count);
            Assert.True(slave3.NodeVisible);

            // Reads the lines of an unpacked parameter file below arc/DRV/BUS3.DIR.
            Func<string, string[]> tea = name => File.ReadAllLines(Path.Combine(_dir, "x", "arc", "DRV", "BUS3.DIR", name));
            // The motor module's file names the pd file unpacked above.
            Assert.Contains("PdFile=pd000011_5200000.acx", tea("SLAVE3.DIR/PS000003.TEA"));
            // The values are those of the Project string: 3 and 4 are the component numbers of
            // MM_X and MOT_X, and AX_X is its variable.
            Assert.Subset(new HashSet<string>(tea("SLAVE3.DIR/PS000003.TEA")), new HashSet<string> { "p121[0]=3", "p131[0]=4", "r107[0]=11", "p9489[0]=AX_X" });
            Assert.Subset(new HashSet<string>(tea("SLAVE3.DIR/PS000002.TEA")), new HashSet<string> { "p120[0]=1", "p121[0]=2", "p9489[0]=ALM_3" });
            // For the link, 199 is its component number and 13 the address it points to.
            Assert.Subset(new HashSet<string>(tea("SLAVE3.DIR/PS000060.TEA")), new HashSet<string> { "p162[0]=199", "p8800[0]=13", "p199[0]=DO_60" });
            // In the CU's file the indexed values 1, 2, 3 and 60 are the slave's DO numbers in
            // order.
            Assert.Subset(new HashSet<string>(tea("SLAVE3.DIR/PS000001.TEA")),
                new HashSet<string> { "p101[0]=1", "p101[1]=2", "p101[2]=3", "p101[3]=60", "p107[3]=254", "p9903[3]=MOT_X|||" });
            // In slave 13's file 13 is its address, and the values 1 and 2 match the DO numbers of
            // NX and AX_Y.
            Assert.Subset(new HashSet<string>(tea("SLAVE13.DIR/PS000099.TEA")), new HashSet<string> { "p918[0]=13", "p978[9]=1", "p978[10]=2" });
            // The unpacked description keeps the UTZ mode.
            Assert.Contains("mode=\"UTZ\"", File.ReadAllText(Path.Combine(_dir, "x", "topo.ust")));
        }

        [Fact]
        public void ExportToUTZ_OlderDescriptionListsTheDriveObjectsThatFitItsDOList()
        {
            // A CU with nine motor modules in a row, DO numbers 2 to 10.
            string chain = string.Empty, vars = "<dovar var=\"CU_1\" donr=\"1\" />";
            // Built from the innermost module out: at i = 9 the chain is MM_9 alone in cliq 1,
            // each lower i wraps the chain so far, and MM_1 ends in cliq 0 of the CU; compnr and
            // donr are both i + 1.
            for (int i = 9; i >= 1; i--)
            {
                chain = "<cliq index=\"" + (i == 1 ? 0 : 1) + "\"><motor_module compnr=\"" + (i + 1) + "\" name=\"MM_" + i + "\" dovar=\"AX_" + i + "\">" + chain + "</motor_module></cliq>";
                vars += "<dovar var=\"AX_" + i + "\" donr=\"" + (i + 1) + "\" />";
            }
            TestHost.Reset();
            Directory.CreateDirectory(_dir);
            _project = TestHost.Open(Path.Combine(_dir, "nine.uptz"), "<wirings version=\"4.8.0.0\"><varlib>" + vars + "</varlib><wiring name=\"Nine\" mode=\"UTZ\"><dp>"
                + "<bus subsystem=\"3\"><slave address=\"3\"><control_unit_cu compnr=\"1\" name=\"CU\" dovar=\"CU_1\">" + chain + "</control_unit_cu></slave></bus></dp></wiring></wirings>");
            Topo topo = _project.TopoLib.Topos.Single();
            // The CU plus nine motor modules.
            Assert.Equal(10, topo.GetDOs().Count);
            // Descriptions of an older version, whose DO list holds 17 entries.
            topo.Busses[0].Slaves[0].Cu.UTZVersion = UTZVERS.UTZ27;
            // Descriptions for that version are made by copying the 5.20 files into a 2.7 folder
            // beside them, with 5200000 replaced by 2700000 in their text.
            string pd = Path.Combine(topo.PDPath, "2.7");
            Directory.CreateDirectory(pd);
            try
            {
                foreach (string file in Directory.GetFiles(Path.Combine(topo.PDPath, "5.20")))
                    File.WriteAllText(Path.Combine(pd, Path.GetFileName(file)), File.ReadAllText(file).Replace("5200000", "2700000"));
                string utz = Path.Combine(_dir, "Nine.utz");
                // On failure the collected messages become the assertion text.
                Assert.True(topo.ExportToUTZ(utz), string.Join("\n", TestHost.Messages));
                var root = new UTZDirEntry("root");
                using (FileStream fs = File.OpenRead(utz))
                    new Uz(UpStuff.GetGlobalMessageHandler()).Inflate(fs, new Uz.InflateHeader(fs, root, UTZEntryFactory.Instance), Path.Combine(_dir, "x"));
                // With 17 entries the indices run from 0 to 16: entries 6, 9 and 16 carry 1, 2 and
                // 9, and nothing is written from index 17 on.
                string[] ps99 = File.ReadAllLines(Path.Combine(_dir, "x", "arc", "DRV", "BUS3.DIR", "SLAVE3.DIR", "PS000099.TEA"));
                Assert.Equal(new[] { "p978[6]=1", "p978[9]=2", "p978[16]=9" }, ps99.Where(l => new[] { "p978[6]=", "p978[9]=", "p978[16]=" }.Any(l.StartsWith)));
                Assert.DoesNotContain(ps99, l => l.StartsWith("p978[17]"));
            }
            finally
            {
                // The 2.7 folder lives under the topology's description path rather than the test
                // folder, so finally removes it even when an assertion fails.
                Directory.Delete(pd, true);
            }
        }

        [Fact]
        public void ExportToUTZ_ReportsErrors()
        {
            Topo topo = openTopo();
            // A plain file named file stands where the output folder would have to be, so the
            // export cannot create its target.
            string blocker = Path.Combine(_dir, "file");
            File.WriteAllText(blocker, string.Empty);
            Assert.False(topo.ExportToUTZ(Path.Combine(blocker, "Line1.utz")));
            Assert.Contains(TestHost.Messages, m => m.StartsWith("error"));
            // The failed export leaves no Line1Export folder behind in the global temporary
            // folder.
            Assert.False(Directory.Exists(Path.Combine(UpStuff.GetGlobalTempDirectory(), "Line1Export")));

            // Without a description for the control unit's version a DO is reported and left out.
            TestHost.Messages.Clear();
            // Slaves[1] is the NX on address 13.
            topo.Busses[0].Slaves[1].Cu.UTZVersion = UTZVERS.UTZ48;
            string utz = Path.Combine(_dir, "Line1.utz");
            // The export as a whole still succeeds.
            Assert.True(topo.ExportToUTZ(utz));
            Assert.Contains(TestHost.Messages, m => m.StartsWith("error") && m.Contains("parameter description"));
            var root = new UTZDirEntry("root");
            using (FileStream fs = File.OpenRead(utz))
                new Uz.InflateHeader(fs, root, UTZEntryFactory.Instance);
            // Steps through arc and DRV to BUS3.DIR.
            Uz.DirEntry bus = root.DirEntries[0].DirEntries[0].DirEntries[0];
            // Only SLAVE3.DIR has files; the slave whose description is missing gets no parameter
            // file.
            Assert.Equal(new[] { "SLAVE3.DIR" }, bus.DirEntries.Where(d => d.FileEntries.Count > 0).Select(d => d.Name));
        }
    }
}
