/*
 * Checks a topology's drive-object variables against the small description in Dp. It covers export
 * to and import from UVDX files, linking such a file as a reference, and inserting, renaming,
 * removing and updating variables. xUnit builds a new instance for each test, so each test gets a
 * fresh project from the constructor and its own temporary folder. Each test's own topology comes
 * from addTopo, which imports the description, registers the topology with the project and
 * remembers it so Dispose can delete its data folder. Several tests read TestHost.Messages, whose
 * host the constructor resets, to check reported warnings and errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UPTX;
using Xunit;

namespace UPTData.Tests
{
    /// <summary>
    /// The drive-object variable library of a topology: UVDX export, import and link, and editing.
    /// </summary>
    public class DOVarLibTests : IDisposable
    {
        // A CU, a motor module with its sensor module on variable AX1, and a hub module.
        private const string Dp = "<dp><bus subsystem='3'><slave address='3'>"
            + "<control_unit_cu compnr='1' name='CU_01' dovar='CU' dotype='1' donr='1' doname='CU_001' dodesc='the cu'>"
            + "<cliq index='0'><motor_module compnr='2' name='MM_01' dovar='AX1' dotype='11' donr='2' doname='SERVO_02' dodesc='axis one' dostate='0' compstate='1'>"
            + "<cliq index='2'><sensor_module compnr='3' name='SM_01' doref='AX1' sm='1' compstate='1'/></cliq></motor_module></cliq>"
            + "<cliq index='1'><hub_module compnr='4' compnr2='5' name='HUB_01' dovar='HUB' dotype='150' donr='5' doname='HUB_05'/></cliq>"
            + "</control_unit_cu></slave></bus></dp>";

        /// <summary>
        /// A fresh folder name per instance, so the UVDX and parameter files written by one test do
        /// not meet those of another.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "dovarlib" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every topology made by addTopo, whose data folders Dispose removes if they exist.
        /// </summary>
        private readonly List<Topo> _topos = new List<Topo>();
        /// <summary>
        /// Project into whose topology library addTopo registers each topology.
        /// </summary>
        private readonly UPTProject _project;

        public DOVarLibTests()
        {
            // Resets the shared test host first; tests later inspect its Messages list.
            TestHost.Reset();
            _project = new UPTProject(null);
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // A topology may have no data path, or one not present on disk, so both are checked
            // before the recursive delete.
            foreach (Topo topo in _topos)
                if (topo.DataPathAbs != null && Directory.Exists(topo.DataPathAbs))
                    Directory.Delete(topo.DataPathAbs, true);
            // Removes the temporary folder together with every file a test wrote into it.
            Directory.Delete(_dir, true);
        }

        /// <summary>A topology of the project, read from dp (or empty), its variables taken into its library.</summary>
        private Topo addTopo(string dp)
        {
            // The random eight-character name keeps several topologies of one project apart.
            Topo topo = new Topo("t" + Guid.NewGuid().ToString("N").Substring(0, 8), "");
            // With null the topology stays empty, as the import target of the first test;
            // otherwise the import must succeed or the test stops here.
            if (dp != null)
                Assert.True(topo.ImportFromDPNode(load(dp), true));
            // The topology is listed in _topos only after this call, so a failed import or add
            // leaves nothing in the list for Dispose.
            Assert.True(_project.TopoLib.AddTopo(topo, true));
            _topos.Add(topo);
            return topo;
        }

        private static XmlElement load(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        private static TopoDOVar var(Topo topo, string name)
        {
            // The as cast yields null both for an unknown name and for a variable of another type,
            // so a caller that dereferences the result fails in either case.
            return topo.VarHandler.VarLib.Vars.GetVarByVarName(name) as TopoDOVar;
        }

        private static Component comp(Topo topo, string name)
        {
            // Looks a component up by name; the component names in Dp are unique within one
            // topology.
            return topo.GetComps().Find(c => c.Name == name);
        }

        [Fact]
        public void ExportThenImport_VariablesSurviveIntoAnotherTopology()
        {
            Topo t1 = addTopo(Dp);
            TopoDOVar ax1 = var(t1, "AX1");
            // Slots 0 and 2 get values and slot 1 is left alone, so the import can be shown to
            // keep the gap as well as the values.
            ax1.ADMPreconfig[0].AxNr = 1;
            ax1.ADMPreconfig[0].AxName = "X1";
            ax1.ADMPreconfig[2].AxNr = 2;
            string file = Path.Combine(_dir, "lib.uvdx");
            Assert.True(t1.VarHandler.ExportUVDX(file));

            // An empty topology, so every imported variable arrives with no placed component to
            // link to.
            Topo t2 = addTopo(null);
            // Without a project's catalog the import creates one from the shipped catalog file.
            UPTProject.GetBaseCatalog = null;
            Assert.True(t2.VarHandler.ImportUVDX(file));

            // The imported order is CU, AX1, HUB, the order in which the variables appear in Dp.
            Assert.Equal(new[] { "CU", "AX1", "HUB" }, t2.VarHandler.VarLib.Vars.Select(v => v.Name));
            foreach (TopoDOVar v in t1.VarHandler.VarLib.Vars)
            {
                TopoDOVar w = var(t2, v.Name);
                Assert.Equal(v.DOType, w.DOType);
                Assert.Equal(v.DONr, w.DONr);
                Assert.Equal(v.DOName, w.DOName);
                Assert.Equal(v.DOState, w.DOState);
                // HUB has no dodesc in Dp, so its source description is null while the import
                // gives an empty string; the ?? makes the two comparable.
                Assert.Equal(v.DODesc ?? "", w.DODesc);
                // Component sets are compared as sorted name-plus-number strings, e.g. MM_012 and
                // SM_013 for AX1, so order does not matter; the imported side uses ProjectedComps
                // because t2 has no placed components.
                Assert.Equal(v.AllComps.Select(c => c.Name + c.CompNr).OrderBy(s => s), w.ProjectedComps.Select(c => c.Name + c.CompNr).OrderBy(s => s));
                // Each imported variable's parameter file is its name plus .tea inside t2's
                // library folder, e.g. AX1.tea.
                Assert.Equal(Path.Combine(t2.VarHandler.VarLib.LibPath, v.Name + ".tea"), w.DataPathAbs);
            }
            TopoDOVar ax2 = var(t2, "AX1");
            // The motor module's dostate of 0 in Dp comes back as INACTIVE.
            Assert.Equal(DOSTATE.INACTIVE, ax2.DOState);
            // The projected components are rebuilt as their specific classes, and the sensor
            // module's sm attribute of 1 arrives as SmNr.
            Assert.IsType<MotorModule>(ax2.ProjectedComps.Single(c => c.Name == "MM_01"));
            Assert.Equal((ushort)1, ((SensorModule)ax2.ProjectedComps.Single(c => c.Name == "SM_01")).SmNr);
            Assert.IsType<CUModule>(var(t2, "CU").ProjectedComps.Single());
            HubModule hub = (HubModule)var(t2, "HUB").ProjectedComps.Single();
            Assert.Equal("HUB_01", hub.Name);
            // The hub keeps its second component number, 5 from compnr2.
            Assert.Equal((ushort)5, hub.CompNr2);
            Assert.Equal(1u, ax2.ADMPreconfig[0].AxNr);
            Assert.Equal("X1", ax2.ADMPreconfig[0].AxName);
            // Slot 1 was not set before export and is still null after import.
            Assert.Null(ax2.ADMPreconfig[1].AxNr);
            Assert.Equal(2u, ax2.ADMPreconfig[2].AxNr);
            // Importing marks the receiving library as modified.
            Assert.True(t2.VarHandler.VarLib.Modified);
        }

        [Fact]
        public void ImportIntoOwnTopology_UnlinksItsComponents_AndABadFileFails()
        {
            Topo t1 = addTopo(Dp);
            string file = Path.Combine(_dir, "lib.uvdx");
            Assert.True(t1.VarHandler.ExportUVDX(file));

            // Importing into the topology that wrote the file leaves no placed component pointing
            // to a variable, while the library again holds the three variables.
            Assert.True(t1.VarHandler.ImportUVDX(file));
            Assert.All(t1.GetComps().OfType<DOCompBase>(), c => Assert.Null(c.DOVar));
            Assert.Equal(3, t1.VarHandler.VarLib.Vars.Count);

            // A component whose class list names no component of its catalog group keeps its
            // general type.
            File.WriteAllText(file, "<doaxcomplist><do dovar='AX1' dotype='11' donr='2'>"
                + "<comp compname='MM_01' compnr='2' nIDt='3002' sincatgroup='GR_MM' sincatclasses='CC_NONE'/></do></doaxcomplist>");
            // The file holds only AX1 with one component, which arrives as the single projected
            // component MM_01.
            Assert.True(t1.VarHandler.ImportUVDX(file));
            Assert.Equal("MM_01", var(t1, "AX1").ProjectedComps.Single().Name);
            // A project without a library element imports none.
            t1.VarHandler.ImportFromProjectXml(null);

            File.WriteAllText(file, "<doaxcomplist><do dovar='A'");
            // Truncated XML makes the import fail.
            Assert.False(t1.VarHandler.ImportUVDX(file));
            // After the null project import and the failed parse the library holds no variables,
            // not the AX1 of the previous import.
            Assert.Empty(t1.VarHandler.VarLib.Vars);
            // A file that does not exist also fails, and at least one report starts with error:.
            Assert.False(t1.VarHandler.ImportUVDX(Path.Combine(_dir, "missing.uvdx")));
            Assert.Contains(TestHost.Messages, m => m.StartsWith("error:"));
        }

        [Fact]
        public void Export_IsRefusedForMissingBlankOrRepeatedDONames()
        {
            Topo t1 = addTopo(Dp);
            string file = Path.Combine(_dir, "lib.uvdx");
            // The target already holds old, so a refused export can be shown to leave it
            // untouched.
            File.WriteAllText(file, "old");
            // Three bad DO names for AX1 in turn: none at all, one beginning with a space, and
            // CU_001, which the CU already carries.
            foreach (string doName in new[] { null, " SERVO", "CU_001" })
            {
                var(t1, "AX1").DOName = doName;
                // Messages are cleared each round so every refusal is shown to report exactly one
                // message.
                TestHost.Messages.Clear();
                Assert.False(t1.VarHandler.ExportUVDX(file));
                Assert.Single(TestHost.Messages);
                Assert.Equal("old", File.ReadAllText(file));
            }
        }

        [Fact]
        public void Edit_InsertRenameRemove()
        {
            Topo t1 = addTopo(Dp);
            TopoDOVarLib lib = t1.VarHandler.VarLib;
            TopoDOVar ax1 = var(t1, "AX1");
            // The variables of the placed components got their default parameter files.
            Assert.Equal(Path.Combine(lib.LibPath, "AX1.tea"), ax1.DataPathAbs);
            Assert.Contains("[PARAMETER]", File.ReadAllText(ax1.DataPathAbs));

            // A taken name is replaced by a free one; the file path follows the new name.
            TopoDOVar dup = new TopoDOVar { Name = "AX1", DOName = "HUB_05", DOType = DOTYPE.SERVO, DONr = 3 };
            // The name AX1 is taken, so the insert renames the variable after its DO name, HUB_05,
            // which is still free as a variable name.
            lib.InsertVar(lib.Vars.Count, dup);
            Assert.Equal("HUB_05", dup.Name);
            TopoDOVar dup2 = new TopoDOVar { Name = "AX1", DOName = "HUB_05" };
            // Now both AX1 and HUB_05 are taken, so the DO name gets the suffix _1, and the data
            // path is built from that final name.
            lib.InsertVar(0, dup2);
            Assert.Equal("HUB_05_1", dup2.Name);
            Assert.Equal(Path.Combine(lib.LibPath, "HUB_05_1.tea"), dup2.DataPathAbs);
            // Three variables from Dp plus the two inserted ones.
            Assert.Equal(5, lib.Vars.Count);

            string old = ax1.DataPathAbs;
            // Renaming moves the parameter file: the old path is gone, the new one exists, the
            // previous name is first in LastNames, and the motor module still holds the same
            // object.
            ax1.Rename("AXIS1");
            Assert.False(File.Exists(old));
            Assert.Equal(Path.Combine(lib.LibPath, "AXIS1.tea"), ax1.DataPathAbs);
            Assert.True(File.Exists(ax1.DataPathAbs));
            Assert.Equal("AX1", ax1.LastNames[0]);
            Assert.Same(ax1, ((DOCompBase)comp(t1, "MM_01")).DOVar);

            // Removing deletes the file; the components keep the variable, which the topology then
            // marks as one without a base in the library.
            lib.RemoveVar(ax1);
            // Removing deletes the parameter file and drops the name from the library.
            Assert.False(File.Exists(ax1.DataPathAbs));
            Assert.Null(lib.Vars.GetVarByVarName("AXIS1"));
            // After UpdateVars the sensor module still has the removed object, now flagged as
            // without base and with its DO number cleared.
            t1.UpdateVars();
            Assert.Same(ax1, ((DOCompBase)comp(t1, "SM_01")).DOVar);
            Assert.True(ax1.IsVarWithoutBase);
            Assert.Null(ax1.DONr);
        }

        [Fact]
        public void ImportList_RelinksToLibraryVarsAndCopiesDataFiles()
        {
            Topo t1 = addTopo(Dp);
            TopoDOVarLib lib = t1.VarHandler.VarLib;
            // Components pasted from another topology bring their own variable objects.
            Topo other = new Topo("other", "");
            // This topology is not added to the project, so its components and variables stand
            // apart from t1's library.
            Assert.True(other.ImportFromDPNode(load(Dp), true));
            DOVarList vars = other.GetLinkedVars();
            TopoDOVar foreignAx1 = (TopoDOVar)vars.GetVarByVarName("AX1");
            // AX1 of the other topology is linked to both its motor and its sensor module.
            Assert.Equal(2, foreignAx1.LinkedComps.Count);
            // Copying the library's description makes this foreign AX1 match the library's AX1 in
            // that field as well.
            foreignAx1.DODesc = lib.Vars.GetVarByVarName("AX1").DODesc;
            string tea = Path.Combine(_dir, "new.tea");
            // A parameter file outside the library, which the import has to copy in.
            File.WriteAllText(tea, "[PARAMETER]\n");
            vars.Add(new TopoDOVar { Name = "NEW", DOName = "NEW_DO", DataPathAbs = tea });
            // A second CU with another DO name and an arc extension, clashing by name with the
            // library's CU.
            vars.Add(new TopoDOVar { Name = "CU", DOName = "ARC_DO", ArcExtension = ".arc" });

            Assert.True(lib.ImportList(vars));

            // Afterwards every DO component of the other topology points to the library's own
            // object of the same name rather than its foreign copy.
            Assert.All(other.GetComps().OfType<DOCompBase>(), c => Assert.Same(lib.Vars.GetVarByVarName(c.DOVar.Name), c.DOVar));
            TopoDOVar added = var(t1, "NEW");
            // NEW's file is copied into the library folder under the variable's name.
            Assert.Equal(Path.Combine(lib.LibPath, "NEW.tea"), added.DataPathAbs);
            Assert.True(File.Exists(added.DataPathAbs));
            // The clashing CU entry is stored under its DO name ARC_DO, with the arc extension
            // cleared.
            TopoDOVar arc = var(t1, "ARC_DO");
            Assert.Null(arc.ArcExtension);
            // CU, AX1 and HUB merge into the existing ones; only NEW and ARC_DO are added, giving
            // 3 + 2 = 5.
            Assert.Equal(5, lib.Vars.Count);
        }

        [Fact]
        public void UpdateAndValidateCompName()
        {
            Topo t1 = addTopo(Dp);
            TopoDOVar ax1 = var(t1, "AX1");
            // A copy with the same values, so Update finds nothing to change and returns false.
            TopoDOVar copy = new TopoDOVar { Name = "AX1", DOType = ax1.DOType, DONr = ax1.DONr, DOName = ax1.DOName, DODesc = ax1.DODesc };
            Assert.False(ax1.Update(copy));

            // A different DO number and name make the copy differ.
            copy.DONr = 7;
            copy.Name = "AX7";
            // Modified is reset first so the later check proves that this Update set it.
            ax1.ResetModified();
            Assert.True(ax1.Update(copy));
            Assert.Equal("AX7", ax1.Name);
            Assert.Equal((ushort)7, ax1.DONr);
            Assert.True(ax1.Modified);

            // A variable without a base keeps only its name.
            copy.IsVarWithoutBase = true;
            // Update with a copy flagged without base still reports a change and clears DOName and
            // DONr.
            Assert.True(ax1.Update(copy));
            Assert.Null(ax1.DOName);
            Assert.Null(ax1.DONr);

            // MM_09 is now a projected component of AX1, so that name is refused with exactly one
            // warning while an unused name passes.
            ax1.ProjectedComps.Add(new MotorModule { Name = "MM_09" });
            Assert.True(ax1.ValidateCompName("MM_08"));
            Assert.False(ax1.ValidateCompName("MM_09"));
            Assert.Single(TestHost.Messages, m => m.StartsWith("warning:"));
        }

        [Fact]
        public void Link_MakesTheFileVariablesAvailableAsReferences()
        {
            string file = Path.Combine(_dir, "ref.uvdx");
            // A UVDX file with AX1, whose description sits in a desc attribute, and CU; HUB is not
            // in it.
            File.WriteAllText(file, "<doaxcomplist version='4.8.0.0'>"
                + "<do doname='SERVO_02' dovar='AX1' dotype='11' donr='2' dostate='1' desc='linked'>"
                + "<comp compname='MM_01' compnr='2' compstate='1' nIDt='3002' sincatgroup='GR_MM' sincatclasses='CC_SMM_3DQ_X200'/></do>"
                + "<do doname='CU_001' dovar='CU' dotype='1' donr='1'/></doaxcomplist>");
            Topo t1 = addTopo(Dp);

            // Linking without edit mode turns the handler into a UVDX reference that is not in
            // edit mode.
            t1.VarHandler.LinkUVDX(file, false);
            Assert.True(t1.VarHandler.IsRef);
            Assert.True(t1.VarHandler.IsUVDXRef);
            Assert.False(t1.VarHandler.EditMode);
            // The library now holds the file's variables in file order; the topology's own HUB
            // variable is gone from it.
            Assert.Equal(new[] { "AX1", "CU" }, t1.VarHandler.VarLib.Vars.Select(v => v.Name));
            Assert.Equal("linked", var(t1, "AX1").DODesc);
            // A read-only reference takes even a clashing variable as it is.
            TopoDOVar clash = new TopoDOVar { Name = "CU", DOName = "CU_002" };
            t1.VarHandler.VarLib.InsertVar(0, clash);
            Assert.Equal("CU", clash.Name);

            // The placed components take the referenced variables; the hub has none there.
            t1.UpdateVars();
            // After UpdateVars the motor module points to the referenced AX1 and is not without
            // base, while the hub, whose HUB is missing from the file, gets a variable without
            // base.
            Assert.Same(var(t1, "AX1"), ((DOCompBase)comp(t1, "MM_01")).DOVar);
            Assert.False(comp(t1, "MM_01").IsCompWithoutBase);
            Assert.True(((DOCompBase)comp(t1, "HUB_01")).DOVar.IsVarWithoutBase);

            // In edit mode the referenced library is edited like the own one.
            t1.VarHandler.LinkUVDX(file, true);
            // Linking again in edit mode reloads the file: two variables, the clash inserted
            // before is gone, and a new clash with CU is renamed after its DO name, CU_002.
            Assert.True(t1.VarHandler.EditMode);
            Assert.Equal(2, t1.VarHandler.VarLib.Vars.Count);
            t1.VarHandler.VarLib.InsertVar(0, clash);
            Assert.Equal("CU_002", clash.Name);
        }
    }
}
