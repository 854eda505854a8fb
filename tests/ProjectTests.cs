/*
 * Tests the project lifecycle: building the base catalog and deciding which groups and components
 * are visible, opening, saving and reopening project files, a failed save, slaves without a
 * control unit, converting an old plain-XML file, a guard against a hang, refusing a newer file
 * version, and managing the topology list. Project files are written as XML into temporary folders
 * by write, and describe flattens a project into one string so two projects can be compared in a
 * single assertion. Most tests end with Init(null) and delete their folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace UPTData.Tests
{
    public class ProjectTests
    {
        /// <summary>
        /// One NC topology on subsystem 3, slave 3, nested as CU_01 → LM_01 → MM_01 → MOT_01 with
        /// component numbers 1 to 4.
        /// </summary>
        private const string Machine = "<wiring name=\"Machine\" mode=\"NC\"><dp><bus subsystem=\"3\"><slave address=\"3\">"
            + "<control_unit_cu compnr=\"1\" name=\"CU_01\"><cliq index=\"0\"><line_module compnr=\"2\" name=\"LM_01\">"
            + "<cliq index=\"1\"><motor_module compnr=\"3\" name=\"MM_01\"><motor compnr=\"4\" name=\"MOT_01\"/></motor_module></cliq>"
            + "</line_module></cliq></control_unit_cu></slave></bus></dp></wiring>";

        /// <summary>
        /// Overwrites any file that already exists at the path and returns the full path.
        /// </summary>
        private static string write(string dir, string name, string xml)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>Each topology with its buses, slaves and components (number, name, class).</summary>
        private static string describe(UPTProject project)
        {
            // Components are written as "subsystem/address/compnr name type" and joined with
            // commas, and topologies are joined with " | ", e.g. "Spare:1/10/1 CU_02 CUModule".
            return string.Join(" | ", project.TopoLib.Topos.Cast<Topo>().Select(topo => topo.Name + ":" + string.Join(",",
                topo.Busses.Cast<Bus>().SelectMany(bus => bus.Slaves.Cast<Slave>().SelectMany(slave => slave.GetComps()
                    .Select(c => string.Format("{0}/{1}/{2} {3} {4}", bus.Subsystem, slave.Address, c.CompNr, c.Name, c.GetType().Name)))))));
        }

        [Fact]
        public void Create_ShippedCatalogShowsComponentsThatHaveADevice()
        {
            TestHost.Reset();
            UPTProject project = new UPTProject(null);

            var comps = project.BaseCatalog.GetAllComps();
            Assert.Contains(comps, c => c.Visible && c.TopoDevice is CU320);
            Assert.Contains(comps, c => c.Visible && c.TopoDevice is LM);
            // Every visible catalog entry has a device.
            Assert.All(comps.Where(c => c.Visible), c => Assert.NotNull(c.TopoDevice));
            // A group is visible exactly when at least one of its components is visible.
            Assert.All(project.BaseCatalog.Groups, g => Assert.Equal(g.GetAllComps().Exists(c => c.Visible), g.Visible));
            // The static accessor returns the same instance that the project holds.
            Assert.Same(project.BaseCatalog, UPTProject.GetBaseCatalog());
        }

        [Fact]
        public void Create_HidesUncheckedComponentsAndThoseWithoutADevice()
        {
            TestHost.Reset();
            // A second catalog whose name sorts after the shipped one becomes the base catalog.
            string file = write(SinCatalog.CatBaseDir, "KTLG_Test_01.00.00.xml", "<catalog product=\"Test\" version=\"1.0\">"
                + "<group id=\"GR_MM\" checked=\"true\"><compType classRef=\"CC_SMM_3DQ_X200\">"
                + "<comp id=\"SMM-5A\" checked=\"true\"/><comp id=\"SMM-99A\" checked=\"false\"/></compType>"
                + "<compType classRef=\"CC_NONE\"><comp id=\"X-1\" checked=\"true\"/></compType></group>"
                + "<group id=\"GR_NONE\" checked=\"true\"><compType classRef=\"CC_SMM_3DQ_X200\"><comp id=\"SMM-5A\" checked=\"true\"/></compType></group>"
                + "</catalog>");
            try
            {
                SinCatalog cat = new UPTProject(null).BaseCatalog;

                Assert.Equal("Test", cat.TargetProduct);
                // The components keep file order: SMM-5A, SMM-99A, then X-1 under CC_NONE.
                var mm = cat.Groups[0].GetAllComps();
                Assert.True(cat.Groups[0].Visible);
                Assert.True(mm[0].Visible);
                Assert.IsType<SMM>(mm[0].TopoDevice);
                // Has a device, but is checked in no catalog.
                Assert.False(mm[1].Visible);
                Assert.NotNull(mm[1].TopoDevice);
                // Checked, but no class of the library describes it.
                Assert.False(mm[2].Visible);
                Assert.Null(mm[2].TopoDevice);
                // The same component under a group that no class names has no device: the group is hidden.
                Assert.False(cat.Groups[1].Visible);
                Assert.Null(cat.Groups[1].GetAllComps()[0].TopoDevice);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void OpenSaveOpen_KeepsTopologiesComponentsAndNumbers()
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            string src = write(dir, "plant.upt", "<wirings version=\"4.8.0.0\">" + Machine
                + "<wiring name=\"Spare\" mode=\"UST\"><dp><bus subsystem=\"1\"><slave address=\"10\">"
                + "<control_unit_cu compnr=\"1\" name=\"CU_02\"/></slave></bus></dp></wiring></wirings>");
            // The original text is kept to prove that saving under a new path leaves the source
            // file untouched.
            string text = File.ReadAllText(src);

            UPTProject project = TestHost.Open(src);
            string before = describe(project);
            Assert.Equal("Machine:3/3/1 CU_01 CUModule,3/3/2 LM_01 LineModule,3/3/3 MM_01 MotorModule,3/3/4 MOT_01 MotorComp"
                + " | Spare:1/10/1 CU_02 CUModule", before);
            Assert.Equal(TOPOMODE.UST, project.TopoLib.Topos[1].Mode);
            // A freshly opened project reports no changes, either on itself or on anything below
            // it.
            Assert.False(project.Modified || project.IsSubModified());

            // Save as: the project is bound to the new file (Init would empty it) and written there.
            string dest = Path.Combine(dir, "copy.uptz");
            project.SourcePath = dest;
            Assert.True(project.Save(), string.Join("\n", TestHost.Messages));
            project.Init(null);
            project.Dispose();
            Assert.Equal(text, File.ReadAllText(src));

            // Reopening the copy must give the same description, including the UST mode of the
            // second topology.
            UPTProject again = TestHost.Open(dest);
            Assert.Equal(before, describe(again));
            Assert.Equal(TOPOMODE.UST, again.TopoLib.Topos[1].Mode);
            again.Init(null);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Save_FailureBeforeWritingLeavesTheFileAsItWas()
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            string src = write(dir, "plant.upt", "<wirings version=\"4.8.0.0\">" + Machine.Replace("Machine", "Blocked") + "</wirings>");
            string text = File.ReadAllText(src);
            UPTProject project = TestHost.Open(src);
            // The NC data cannot be saved: a folder has the name of its file.
            string blocker = Path.Combine(project.TopoLib.Topos[0].ArcPathAbs, "NC", "MACHDATA.INI");
            Directory.CreateDirectory(blocker);
            try
            {
                Assert.False(project.Save());
                project.Dispose();
                // The failed save has left the project file exactly as it was.
                Assert.Equal(text, File.ReadAllText(src));
            }
            finally
            {
                // The blocker is removed even when an assertion fails, so it does not stay behind
                // in the topology's data folder.
                Directory.Delete(blocker);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Open_SlaveWithoutControlUnitGetsNoCatalog()
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            // Slave 4 holds no control unit; the same bus is used in both a UST and a UTZ
            // topology.
            string bus = "<dp><bus subsystem=\"3\"><slave address=\"3\"><control_unit_cu compnr=\"1\" name=\"CU_01\"/></slave><slave address=\"4\"/></bus></dp>";
            string src = write(dir, "empty.upt", "<wirings version=\"4.8.0.0\"><wiring name=\"EmptyUst\" mode=\"UST\">" + bus + "</wiring>"
                + "<wiring name=\"EmptyUtz\" mode=\"UTZ\">" + bus + "</wiring></wirings>");

            UPTProject project = TestHost.Open(src);

            Assert.Equal(2, project.TopoLib.Topos.Count);
            foreach (Topo topo in project.TopoLib.Topos)
            {
                // The slave with a CU gets the CU320-2 catalog in both modes, while the empty
                // slave gets none.
                Assert.Equal("CU320-2", topo.Busses[0].Slaves[0].Catalog.TargetProduct);
                Assert.Null(topo.Busses[0].Slaves[1].Catalog);
            }
            project.Init(null);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Open_Old26PlainXmlIsConvertedAndRebound()
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            // No version attribute, an empty lib element and a control_unit with nr and type
            // attributes make up the old format.
            string src = write(dir, "old.upt", "<wirings><lib/><wiring name=\"Old\"><dp><bus subsystem=\"3\"><slave address=\"3\">"
                + "<control_unit nr=\"1\" type=\"x\" name=\"NCU_01\"><cliq index=\"0\"><motor_module nr=\"2\" name=\"MM_01\"/></cliq></control_unit>"
                + "</slave></bus></dp></wiring></wirings>");
            string text = File.ReadAllText(src);

            UPTProject project = TestHost.Open(src);

            // Opening asks exactly one question, which TestHost answers.
            Assert.Single(TestHost.Messages, m => m.StartsWith("question:"));
            // The old control_unit becomes an NCUModule, and a wiring without a mode opens as UST.
            Assert.Equal("Old:3/3/1 NCU_01 NCUModule,3/3/2 MM_01 MotorModule", describe(project));
            Assert.Equal(TOPOMODE.UST, project.TopoLib.Topos[0].Mode);
            // The project is rebound to a .uptz file beside the old one and marked modified, so
            // saving writes the new file and leaves old.upt unchanged.
            Assert.Equal(Path.Combine(dir, "old.uptz"), project.SourcePath);
            Assert.True(project.Modified);
            Assert.True(project.Save());
            Assert.Equal(text, File.ReadAllText(src));
            project.Init(null);
            project.Dispose();
            UPTProject again = TestHost.Open(Path.Combine(dir, "old.uptz"));
            Assert.Equal("Old:3/3/1 NCU_01 NCUModule,3/3/2 MM_01 MotorModule", describe(again));
            again.Init(null);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Open_LoneHLAMotorModuleWithoutIndex_OpensInBoundedTime()
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            string src = write(dir, "hla.upt", "<wirings version=\"4.8.0.0\">" + Machine.Replace("</line_module></cliq>",
                "</line_module></cliq><cliq index=\"1\"><motor_module_hla compnr=\"5\" name=\"HLA_01\"/></cliq>") + "</wirings>");

            // Forming its device once looped for ever.
            Task<UPTProject> run = Task.Run(() => TestHost.Open(src));
            // A 60-second limit turns a hang into a failed assertion.
            Assert.True(run.Wait(60000));
            Assert.EndsWith(",3/3/5 HLA_01 HLAMotorModule", describe(run.Result));
            run.Result.Init(null);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Open_NewerVersionIsRefusedThroughTheErrorHandler()
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            string src = write(dir, "new.upt", "<wirings version=\"4.9.0.0\" appVersion=\"5.0\">" + Machine + "</wirings>");

            UPTProject project = new UPTProject(null);
            // Binding to the file succeeds; only Load refuses it.
            Assert.True(project.Init(src));
            Assert.False(project.Load());

            Assert.Single(TestHost.Messages, m => m.StartsWith("error:") && m.Contains("5.0"));
            // After the refusal the project is not bound to the file, holds no topology, and the
            // file itself is kept.
            Assert.False(project.AssignedToFile);
            Assert.Empty(project.TopoLib.Topos);
            Assert.True(File.Exists(src));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Topologies_ClashingNameIsNumberedAndInsertDeleteChangeTheList()
        {
            TestHost.Reset();
            TopoLib lib = new UPTProject(null).TopoLib;
            // The GUID keeps the names, and so the data folders, from clashing with earlier runs.
            string name = "T" + Guid.NewGuid().ToString("N");
            Topo a = new Topo(name, ""), b = new Topo(name, ""), c = new Topo(name, ""), first = new Topo("First" + name, "");

            Assert.True(lib.AddTopo(a, false));
            Assert.True(lib.AddTopo(b, false));
            Assert.True(lib.AddTopo(c, false));
            // Inserting at position 1 places First before the renamed b and c.
            Assert.True(lib.InsertTopo(first, 1, false));

            // Clashing names get " (1)", " (2)" in the order they were added, while the first
            // keeps the bare name.
            Assert.Equal(new[] { name, "First" + name, name + " (1)", name + " (2)" }, lib.Topos.Cast<Topo>().Select(t => t.Name));
            // Each gets its own data folder after its (new) name.
            Assert.Equal(name + " (1)", b.DataDir);
            Assert.True(Directory.Exists(b.ArcPathAbs));
            Assert.True(lib.Modified);

            // Deleting a topology also removes its data folder, as the next assertion checks.
            lib.DeleteTopo(b);
            Assert.Equal(new[] { a, first, c }, lib.Topos.Cast<Topo>());
            Assert.False(Directory.Exists(b.DataPathAbs));
            lib.Clear();
            Assert.Empty(lib.Topos);
        }
    }
}
