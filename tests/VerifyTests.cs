/*
 * Runs the topology check UPTVerify over one project file, which open writes with five topologies:
 * one is without errors, the others carry duplicate numbers, refused DO numbers, a second bus, UST
 * mode, or a control unit of another line. Results are compared as "Level Code" strings, so each
 * test shows which checks fire and how the summary's level follows them. Callback records progress
 * calls and can abort the check partway. The tests cover DoVerify, how SetErrors moves results
 * onto the components, checks that depend on mode and catalog, the catalog offered for a selected
 * slave, BeginVerify with EndVerify, and the static usage checks. Each test resets TestHost first
 * and disposes its project at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Moq;
using UPVerify;
using Xunit;

namespace UPTData.Tests
{
    public class VerifyTests
    {
        // One slave: a control unit, MM_01 (AX1, DO 2) with its motor and, in the faulty case,
        // MM_02 with the same component number and a DO number the type rule refuses.
        private static string slaveXml(string cuName, int compNr2)
        {
            // Names are suffixed with cuName so that components in different topologies and buses
            // stay distinct; cuName "CU_B" gives MM_02CU_B. A compNr2 of 2 repeats MM_01's number.
            return "<slave address=\"3\"><control_unit_cu compnr=\"1\" name=\"" + cuName + "\" dovar=\"CU_" + cuName + "\">"
                + "<cliq index=\"0\"><motor_module compnr=\"2\" name=\"MM_01" + cuName + "\" dovar=\"AX1" + cuName + "\" compstate=\"1\"><motor compnr=\"3\" name=\"MOT_01" + cuName + "\"/></motor_module></cliq>"
                + "<cliq index=\"1\"><motor_module compnr=\"" + compNr2 + "\" name=\"MM_02" + cuName + "\" dovar=\"AX2" + cuName + "\" compstate=\"1\"><motor compnr=\"4\" name=\"MOT_02" + cuName + "\"/></motor_module></cliq>"
                + "</control_unit_cu></slave>";
        }

        private static string varsXml(string cuName, int doNr2)
        {
            // The dovar attributes in slaveXml refer to these variables. doNr2 sets MM_02's DO
            // number: the tests show that 61 passes and 60 gives DONR.
            return "<dovar var=\"CU_" + cuName + "\" dotype=\"1\" donr=\"1\"/><dovar var=\"AX1" + cuName + "\" dotype=\"11\" donr=\"2\" name=\"DO_AX1\"/>"
                + "<dovar var=\"AX2" + cuName + "\" dotype=\"11\" donr=\"" + doNr2 + "\"/>";
        }

        private static string wiring(string name, string mode, string busXml, string varXml)
        {
            return "<wiring name=\"" + name + "\" mode=\"" + mode + "\" lastmod=\"2024-05-01\" datadir=\"" + name + "\"><dp>"
                + busXml + "<varlib>" + varXml + "</varlib></dp></wiring>";
        }

        /// <summary>Good: no fault (DO number 61 is allowed); Ncu: the same with an NCU. Bad: duplicate component number 2 and DO number 60 on MM_02.
        /// Two: two buses with the faults of Bad each. Ust: the duplicate number in UST mode, MM_02
        /// named with a leading blank.</summary>
        private static UPTProject open(IUPTProjectUI ui = null)
        {
            // Each call writes into a new temp folder, so tests never share a file.
            string file = Path.Combine(TestHost.TempDir(), "verify.upt");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><wirings version=\"4.8.0.0\">"
                + wiring("Good", "UTZ", "<bus subsystem=\"3\">" + slaveXml("CU_G", 5) + "</bus>", varsXml("CU_G", 61))
                + wiring("Ncu", "UTZ", "<bus subsystem=\"3\">" + slaveXml("CU_N", 5).Replace("control_unit_cu", "control_unit_ncu") + "</bus>", varsXml("CU_N", 61))
                + wiring("Bad", "UTZ", "<bus subsystem=\"3\">" + slaveXml("CU_B", 2) + "</bus>", varsXml("CU_B", 60))
                + wiring("Two", "UTZ", "<bus subsystem=\"3\">" + slaveXml("CU_1", 2) + "</bus><bus subsystem=\"4\">" + slaveXml("CU_2", 2) + "</bus>",
                    varsXml("CU_1", 60) + varsXml("CU_2", 60))
                + wiring("Ust", "UST", "<bus subsystem=\"3\">" + slaveXml("CU_U", 2).Replace("\"MM_02", "\" MM_02") + "</bus>", varsXml("CU_U", 3))
                + "</wirings>");
            // Open fails the test with the recorded messages if Init or Load does not succeed.
            return TestHost.Open(file, null, ui);
        }

        private static Topo topo(UPTProject project, string name)
        {
            return project.TopoLib.Topos.First(t => t.Name == name);
        }

        private static string[] codes(List<VerifyResult> results)
        {
            return results.Select(r => r.Level + " " + r.Code).ToArray();
        }

        /// <summary>
        /// IsAborting calls Abort each time it is read, so a test can make the decision depend on
        /// the calls recorded so far.
        /// </summary>
        private class Callback : IVerifyProgressCallback
        {
            public readonly List<string> Calls = new List<string>();
            public Func<bool> Abort = () => false;

            public bool IsAborting
            {
                get { return Abort(); }
            }

            public void Begin() { Calls.Add("begin"); }
            public void End(bool stopped) { Calls.Add("end " + stopped); }
            public void AddResult(string group, VerifyResult result) { Calls.Add("add " + result.Code); }
            public void UpdateResult(VerifyResult result) { Calls.Add("update " + result.Level); }
            public void SetDescription(string text) { }
        }

        [Fact]
        public void DoVerify_TopologyWithoutFaults_GivesNoError()
        {
            var msg = TestHost.Reset();
            var log = new List<XmlElement>();
            // Every result is passed to the log writer as an XmlElement.
            msg.LogWriter = log.Add;
            UPTProject project = open();
            Topo good = topo(project, "Good");
            var cb = new Callback();
            var verify = new UPTVerify(cb);

            Assert.True(verify.DoVerify(good));

            // The licence notice is shown before the check.
            Assert.Contains(TestHost.Messages, m => m.Contains("not licensed"));
            // The CU slave has the catalog shipped for its line and version.
            Assert.Equal("CU320-2 4.92", good.Busses[0].Slaves[0].Catalog.TargetProduct + " " + good.Busses[0].Slaves[0].Catalog.TargetVersion);
            // A topology without errors gives only the summary, at level OK, and its short text
            // ends in ", ok".
            Assert.Equal(new[] { "OK TOPO_GLOBAL_INFO" }, codes(verify.VerifyResults));
            Assert.EndsWith(", ok", verify.VerifyResults[0].ShortDesc);
            Assert.Equal(0, verify.CountErrors);
            Assert.Equal(0, verify.CountWarnings);
            // The check runs on a copy of the topology, which is why SetErrors must carry results
            // back to the original components.
            Assert.NotSame(good, verify.Topo);
            // DoVerify reports only the added result and the summary update; begin and end appear
            // only with BeginVerify.
            Assert.Equal(new[] { "add TOPO_GLOBAL_INFO", "update OK" }, cb.Calls);
            // Each result is logged as XML when it is found.
            Assert.Equal(new[] { "TOPO_GLOBAL_INFO" }, log.Select(e => e["Code"].InnerText));
            good.SetErrors(verify.VerifyResults);
            Assert.All(good.GetComps(), c => Assert.Empty(c.ErrorMsgs));

            // No catalog is shipped for the NCU's line.
            verify = new UPTVerify(null);
            // A null callback is accepted, and the Ncu slave, which has no catalog, gets an info
            // instead of a catalog check.
            Assert.True(verify.DoVerify(topo(project, "Ncu")));
            Assert.Contains("INFO CATALOG_MISSING", codes(verify.VerifyResults));
            project.Dispose();
        }

        [Fact]
        public void DoVerify_Faults_GiveTheirResults_AndSetErrorsMarksTheComponents()
        {
            TestHost.Reset();
            UPTProject project = open();
            Topo bad = topo(project, "Bad");
            var verify = new UPTVerify(null);

            // DoVerify returns true even with errors; it returns false when aborted.
            Assert.True(verify.DoVerify(bad));

            // The summary comes first at ERROR_INFO, then one duplicate-number result per
            // component, then DONR. CountErrors counts only the three ERROR entries.
            Assert.Equal(new[] { "ERROR_INFO TOPO_GLOBAL_INFO", "ERROR COMP_NR_MULTI", "ERROR COMP_NR_MULTI", "ERROR DONR" },
                codes(verify.VerifyResults));
            Assert.EndsWith(", nok", verify.VerifyResults[0].ShortDesc);
            Assert.Equal(3, verify.CountErrors);
            Assert.Equal(0, verify.CountWarnings);
            // The first duplicate result mentions MM_02CU_B, yet SetErrors files it under
            // MM_01CU_B, and the reverse holds for the second.
            Assert.Contains("MM_02CU_B", verify.VerifyResults[1].LongDesc);
            Assert.Contains("MM_01CU_B", verify.VerifyResults[2].LongDesc);

            // The errors found on the copy land on the topology's own components; INFO does not.
            bad.SetErrors(verify.VerifyResults);
            Assert.Equal(new[] { verify.VerifyResults[1].LongDesc }, bad.GetComp("MM_01CU_B").ErrorMsgs);
            Assert.Equal(new[] { verify.VerifyResults[2].LongDesc, verify.VerifyResults[3].LongDesc }, bad.GetComp("MM_02CU_B").ErrorMsgs);
            Assert.Empty(bad.GetComp("CU_B").ErrorMsgs);
            // A later check without errors clears the marks.
            bad.SetErrors(new List<VerifyResult>());
            Assert.Empty(bad.GetComp("MM_02CU_B").ErrorMsgs);

            // A second check on the same instance gives the results of that check only.
            Assert.True(verify.DoVerify(topo(project, "Good")));
            Assert.Equal(new[] { "OK TOPO_GLOBAL_INFO" }, codes(verify.VerifyResults));
            Assert.Equal(0, verify.CountErrors);
            project.Dispose();
        }

        [Fact]
        public void DoVerify_SerialChecksAndCatalog_DependOnModeAndSlaveCatalog()
        {
            TestHost.Reset();
            UPTProject project = open();

            // UST mode: no number or catalog checks; a blank at a name's start is a warning.
            var verify = new UPTVerify(null);
            // In UST mode the duplicate number 2 gives nothing; the only warning is the leading
            // blank, which raises the summary to WARNING_INFO.
            Assert.True(verify.DoVerify(topo(project, "Ust")));
            Assert.Equal(new[] { "WARNING_INFO TOPO_GLOBAL_INFO", "WARNING COMPNAME_BLANK" }, codes(verify.VerifyResults));
            Assert.Equal(1, verify.CountWarnings);

            // A slave is checked against its catalog: a component whose type no checked catalog
            // component holds is refused.
            Topo good = topo(project, "Good");
            // Every catalog entry of the slave whose device holds a MotorComp is unchecked, so
            // both motors are refused. The component arrives as the result's first argument.
            good.Busses[0].Slaves[0].Catalog.GetAllComps().FindAll(c => c.TopoDevice != null && c.TopoDevice.GetInternalComps().Exists(x => x is MotorComp))
                .ForEach(c => c.Checked = false);
            verify = new UPTVerify(null);
            Assert.True(verify.DoVerify(good));
            Assert.Equal(new[] { "ERROR_INFO TOPO_GLOBAL_INFO", "ERROR COMP_INVALIDE", "ERROR COMP_INVALIDE" }, codes(verify.VerifyResults));
            Assert.Equal(new[] { "MOT_01CU_G", "MOT_02CU_G" }, verify.VerifyResults.Skip(1).Select(r => ((Component)r.Args[0]).Name));
            project.Dispose();
        }

        [Fact]
        public void GetCatalogToDisplay_EnablesOnlyWhatTheSelectedSlavesCatalogHolds()
        {
            TestHost.Reset();
            Topo focused = null;
            var ui = new Mock<IUPTProjectUI>();
            // The lambdas read focused each time they run, so the same mock follows the topology
            // the test sets later; the selected element is that topology's first slave.
            ui.Setup(u => u.FocusedTopo).Returns(() => focused);
            ui.Setup(u => u.SelectedTopoElement).Returns(() => focused.Busses[0].Slaves[0]);
            UPTProject project = open(ui.Object);

            // The CU slave: its own control unit and the drive components, not the other control units.
            focused = topo(project, "Good");
            // The catalog of the selected CU slave comes back with the other control units
            // disabled and the drive components enabled.
            SinCatalog cat = project.GetCatalogToDisplay();
            Assert.Equal("CU320-2 4.92", cat.TargetProduct + " " + cat.TargetVersion);
            Assert.Equal(new[] { "CU-1DQ-PM", "CU-3DQ-PM", "NCU-4DQ", "NCU-6DQ", "PPU-3DQ", "NX-4DQ" },
                cat.GetAllComps().Where(c => !c.Enabled).Select(c => c.ID));

            // A slave without a catalog leaves every component enabled.
            focused = topo(project, "Ncu");
            Assert.All(project.GetCatalogToDisplay().GetAllComps(), c => Assert.True(c.Enabled));
            project.Dispose();
        }

        [Fact]
        public void BeginVerify_RaisesEndVerifyWithTheResultsOfDoVerify()
        {
            TestHost.Reset();
            UPTProject project = open();
            Topo bad = topo(project, "Bad");
            // A synchronous run on a second instance gives the reference results.
            var sync = new UPTVerify(null);
            sync.DoVerify(bad);

            var cb = new Callback();
            var verify = new UPTVerify(cb);
            // The wait lets EndVerify be raised from elsewhere; the 30-second bound fails the test
            // instead of letting it hang.
            var ended = new ManualResetEvent(false);
            CancelEventArgs args = null;
            verify.EndVerify += (s, e) => { args = e; ended.Set(); };

            Assert.True(verify.BeginVerify(bad));
            Assert.True(ended.WaitOne(30000));

            // An uncancelled run reports begin first and "end False" last, and its results match
            // the synchronous run by level, code and text.
            Assert.False(args.Cancel);
            Assert.Equal("begin", cb.Calls.First());
            Assert.Equal("end False", cb.Calls.Last());
            Assert.Equal(sync.VerifyResults.Select(r => r.Level + " " + r.Code + " " + r.LongDesc),
                verify.VerifyResults.Select(r => r.Level + " " + r.Code + " " + r.LongDesc));
            Assert.Equal(sync.CountErrors, verify.CountErrors);
            project.Dispose();
        }

        [Fact]
        public void Abort_ThroughTheCallback_StopsTheCheck()
        {
            TestHost.Reset();
            UPTProject project = open();
            Topo two = topo(project, "Two");

            // Aborting after the first bus: the second bus and the variables are not checked.
            var cb = new Callback();
            var verify = new UPTVerify(cb);
            // Abort becomes true once both duplicate results of the first bus have been added. The
            // summary stays at INFO, because no update follows.
            cb.Abort = () => cb.Calls.Count(c => c == "add COMP_NR_MULTI") >= 2;
            Assert.False(verify.DoVerify(two));
            Assert.Equal(new[] { "INFO TOPO_GLOBAL_INFO", "ERROR COMP_NR_MULTI", "ERROR COMP_NR_MULTI" }, codes(verify.VerifyResults));
            Assert.DoesNotContain(cb.Calls, c => c.StartsWith("update"));

            var ended = new ManualResetEvent(false);
            bool cancelled = false;
            // Aborting at once raises EndVerify with Cancel set and leaves only the summary.
            verify = new UPTVerify(new Callback { Abort = () => true });
            verify.EndVerify += (s, e) => { cancelled = e.Cancel; ended.Set(); };
            verify.BeginVerify(two);
            Assert.True(ended.WaitOne(30000));
            Assert.True(cancelled);
            Assert.Equal(new[] { "INFO TOPO_GLOBAL_INFO" }, codes(verify.VerifyResults));
            project.Dispose();
        }

        [Fact]
        public void StaticChecks_FindAVariableOrDOPropertyAlreadyInUse()
        {
            TestHost.Reset();
            UPTProject project = open();
            Topo good = topo(project, "Good");
            Slave slave = good.Busses[0].Slaves[0];

            // A variable name already in the topology gives DO_INVALIDE; an unknown name gives no
            // result.
            Assert.Equal(VERIFY_CODE.DO_INVALIDE, UPTVerify.VerifyDOUsageInTopo(good, new TopoDOVar { DOVarName = "AX1CU_G" }).Code);
            Assert.Null(UPTVerify.VerifyDOUsageInTopo(good, new TopoDOVar { DOVarName = "NEW" }));

            // Against the slave's other variables, DO number 2 is taken and gives ERROR
            // DONR_INVALIDE. With a free number 9, the taken name DO_AX1 gives DONAME_INVALIDE,
            // and a new name gives no result.
            VerifyResult nr = UPTVerify.VerifyDOPropUsageInSlave(slave, new TopoDOVar { DOVarName = "NEW", DONr = 2, DOName = "DO_AX1" });
            Assert.Equal(VERIFY_LEVEL.ERROR + " " + VERIFY_CODE.DONR_INVALIDE, nr.Level + " " + nr.Code);
            Assert.Equal(VERIFY_CODE.DONAME_INVALIDE, UPTVerify.VerifyDOPropUsageInSlave(slave, new TopoDOVar { DOVarName = "NEW", DONr = 9, DOName = "DO_AX1" }).Code);
            Assert.Null(UPTVerify.VerifyDOPropUsageInSlave(slave, new TopoDOVar { DOVarName = "NEW", DONr = 9, DOName = "DO_NEW" }));
            // The variable itself is no clash.
            Assert.Null(UPTVerify.VerifyDOPropUsageInSlave(slave, new TopoDOVar { DOVarName = "AX1CU_G", DONr = 2, DOName = "DO_AX1" }));
            // No DO number on either side is no clash either.
            ((DOComp)good.GetComp("MM_02CU_G")).DOVar.DONr = null;
            Assert.Null(UPTVerify.VerifyDOPropUsageInSlave(slave, new TopoDOVar { DOVarName = "NEW", DOName = "DO_NEW" }));
            project.Dispose();
        }
    }
}
