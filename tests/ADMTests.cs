using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UPRes;
using Xunit;

namespace UPTData.Tests
{
    public class ADMTests
    {
        /// <summary>Two motor modules with motor and encoder; a sensor module adds input 2 to Y_AXIS.</summary>
        private const string Plant = "<wirings version=\"4.8.0.0\"><wiring name=\"Machine\" mode=\"NC\"><dp><bus subsystem=\"3\"><slave address=\"3\">"
            + "<control_unit_cu compnr=\"1\" name=\"CU_01\" dovar=\"CU_3_3\"><cliq index=\"0\"><line_module compnr=\"2\" name=\"LM_01\">"
            + "<cliq index=\"1\"><motor_module compnr=\"3\" name=\"MM_01\" dovar=\"X_AXIS\"><motor compnr=\"4\" name=\"MOT_01\"/>"
            + "<encoder compnr=\"5\" name=\"ENC_01\"/></motor_module></cliq>"
            + "<cliq index=\"2\"><motor_module compnr=\"6\" name=\"MM_02\" dovar=\"Y_AXIS\"><motor compnr=\"7\" name=\"MOT_02\"/>"
            + "<encoder compnr=\"8\" name=\"ENC_02\"/><cliq index=\"1\"><sensor_module compnr=\"9\" name=\"SM_01\" doref=\"Y_AXIS\" sm=\"2\"/></cliq>"
            + "</motor_module></cliq></line_module></cliq></control_unit_cu></slave></bus>"
            + "<varlib><dovar var=\"CU_3_3\" dotype=\"1\" donr=\"1\"/><dovar var=\"X_AXIS\" dotype=\"11\" donr=\"3\"/>"
            + "<dovar var=\"Y_AXIS\" dotype=\"11\" donr=\"4\"/></varlib></dp></wiring></wirings>";

        /// <summary>The rows that have a DO: axis (or "-"), encoder and its input, DO variable, drive.</summary>
        private static string rows(Topo topo)
        {
            return string.Join(" ", topo.ADMData.ADMEntries.Where(e => e.DOData != null).Select(e => (e.AxIdent ?? "-")
                + (e is ADMEncEntry ? "/" + (e as ADMEncEntry).EncIdent.Trim() + "@" + (e as ADMEncEntry).EncInputNr : "")
                + ":" + e.DOVar.Name + ":" + e.NCDRV));
        }

        /// <summary>Gives the axis the DO of the variable and its encoder rows the inputs, as the host's ADM grid does.</summary>
        private static void assign(Topo topo, uint axNr, string var, params uint[] inputs)
        {
            ADMData adm = topo.ADMData;
            DOData dat = adm.DODats.Single(d => d.DOVar.Name == var);
            ADMCtrlEntry ctrl = adm.ADMEntries.OfType<ADMCtrlEntry>().Single(e => e.AxNr == axNr);
            ctrl.DOData = dat;
            adm.ConnectHWDataToDOData(ctrl);
            adm.AssignAddrDataGreen(ctrl);
            ctrl.AxName = var.Substring(0, 1);
            for (int i = 0; i < inputs.Length; i++)
            {
                ADMEncEntry enc = adm.ADMEntries.OfType<ADMEncEntry>().Single(e => e.AxNr == axNr && e.Idx == i);
                enc.DOData = dat;
                enc.EncInputNr = inputs[i];
            }
        }

        private static Component comp(Topo topo, string name)
        {
            return topo.GetComps().Find(c => c.Name == name);
        }

        [Fact]
        public void UpdateADM_OneControlRowPerAxisAndEncoderRowsWithTheirInputs()
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            UPTProject project = TestHost.Open(Path.Combine(dir, "plant.upt"), Plant);
            Topo topo = project.TopoLib.Topos[0] as Topo;
            // Every axis has its control row; the DOs of the motor modules have no axis yet.
            Assert.Equal(Enumerable.Range(1, 31).Select(i => (uint?)i), topo.ADMData.ADMEntries.OfType<ADMCtrlEntry>().Select(e => e.AxNr));
            Assert.Equal("-:X_AXIS: -:Y_AXIS:", rows(topo));

            topo.ADMMode = ADMMODE.ONLINE;
            assign(topo, 1, "X_AXIS", 1);
            assign(topo, 2, "Y_AXIS", 1, 2);
            topo.UpdateADM();
            topo.UpdateVars();

            // The encoder rows take the drive of their axis, and a DO with an axis has no row of its own.
            string expected = "AX1:X_AXIS:DR1 AX1/MS 1@1:X_AXIS:DR1 AX2:Y_AXIS:DR2 AX2/MS 1@1:Y_AXIS:DR2 AX2/MS 2@2:Y_AXIS:DR2";
            Assert.Equal(expected, rows(topo));
            List<ADMBaseEntry> sorted = topo.ADMData.ADMEntries.ToList();
            sorted.Sort(new ADMAxEntryComparer());
            Assert.Equal(sorted, topo.ADMData.ADMEntries);
            // The modules point to their rows; the sensor module to the encoder row of its input.
            Assert.Equal(1u, (comp(topo, "MM_01") as MotorModuleBase).ADMCtrlEntry.AxNr);
            Assert.Equal(2u, (comp(topo, "MM_02") as MotorModuleBase).ADMCtrlEntry.AxNr);
            ADMEncEntry smEnc = (comp(topo, "SM_01") as SensorModule).ADMEncEntry;
            Assert.Equal(new uint?[] { 2, 2 }, new[] { smEnc.AxNr, smEnc.EncInputNr });

            string dest = Path.Combine(dir, "plant.uptz");
            project.SourcePath = dest;
            Assert.True(project.Save(), string.Join("\n", TestHost.Messages));
            project.Init(null);
            project.Dispose();
            UPTProject again = TestHost.Open(dest);
            Topo reopened = again.TopoLib.Topos[0] as Topo;
            Assert.Equal(expected, rows(reopened));
            Assert.Equal(ADMMODE.ONLINE, reopened.ADMMode);
            Assert.Equal("X", (comp(reopened, "MM_01") as MotorModuleBase).ADMCtrlEntry.AxName);
            Assert.Equal(2u, (comp(reopened, "SM_01") as SensorModule).ADMEncEntry.EncInputNr);
            again.Init(null);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void UpdateADM_RemovedMotorModuleTakesItsRows()
        {
            TestHost.Reset();
            string dir = TestHost.TempDir();
            UPTProject project = TestHost.Open(Path.Combine(dir, "plant.upt"), Plant);
            Topo topo = project.TopoLib.Topos[0] as Topo;
            topo.ADMMode = ADMMODE.ONLINE;
            assign(topo, 1, "X_AXIS", 1);
            topo.UpdateADM();
            Assert.Equal("AX1:X_AXIS:DR1 AX1/MS 1@1:X_AXIS:DR1 -:Y_AXIS:", rows(topo));

            // The host takes the module off its port and updates the derived data.
            comp(topo, "MM_01").ParentConn.Comp = null;
            topo.UpdateVars();
            topo.UpdateADM();
            Assert.Equal("-:Y_AXIS:", rows(topo));
            ADMBaseEntry ax1 = topo.ADMData.ADMEntries.OfType<ADMCtrlEntry>().First();
            Assert.Null(ax1.AddrData);
            Assert.Equal(ADMENTRYSTATE.NONE, topo.ADMData.State);
            // The remaining DO moved up to the first slot of the slave.
            Assert.Equal(1u, topo.ADMData.DODats.Single().Slot);

            comp(topo, "MM_02").ParentConn.Comp = null;
            topo.UpdateVars();
            topo.UpdateADM();
            Assert.Equal("", rows(topo));
            Assert.Empty(topo.ADMData.DODats);
            Assert.DoesNotContain(topo.ADMData.ADMEntries, e => e is ADMNonAxEntry);
            project.Init(null);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs the action with the application-data folder (where the configurations are stored)
        /// in a fresh temp folder, so that no stored state of the user is read or changed.
        /// </summary>
        private static void withTempAppData(Action<string> action)
        {
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string dir = TestHost.TempDir();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                Assert.StartsWith(dir, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                action(dir);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ColumnConfig_UncheckedColumnStaysUncheckedAfterSaveAndLoad()
        {
            TestHost.Reset();
            withTempAppData(home =>
            {
                // Nothing stored: the default list, which is not stored either.
                ConfigADM adm = ConfigADM.GetConfig("Standard");
                Assert.True(adm.IsChecked("AxIdent") && adm.IsChecked("NCDRV"));
                // A column that is not checkable cannot be unchecked in the grid.
                Assert.True(adm.PropList.Single(p => p.Name == "AxIdent").CellReadOnlyStates[0]);
                Assert.Empty(Directory.GetFileSystemEntries(home));

                adm.Name = "Standard";
                adm.PropList.Single(p => p.Name == "NCDRV").Checked = false;
                UPConfig.ConfigList list = ConfigADM.All;
                list.Add(adm);
                ConfigADM.All = list;
                ConfigTopo topo = ConfigTopo.GetConfig("Standard");
                topo.Name = "Standard";
                topo.PropList.Single(p => p.Name == "Mlfb").Checked = false;
                ConfigTopo.All = new UPConfig.ConfigList { topo };

                ConfigADM loaded = ConfigADM.GetConfig("Standard");
                Assert.NotSame(adm, loaded);
                Assert.False(loaded.IsChecked("NCDRV"));
                Assert.True(loaded.IsChecked("AxName"));
                // An unknown name falls back to the stored "Standard".
                Assert.False(ConfigADM.GetConfig("Other").IsChecked("NCDRV"));
                Assert.False(ConfigTopo.GetConfig("Standard").IsChecked("Mlfb"));
                Assert.True(ConfigTopo.GetConfig("Standard").IsChecked("Subsystem"));

                // All loads the stored list anew: a change is kept only when the list is stored back.
                ((ConfigADM)ConfigADM.All[0]).PropList.Single(p => p.Name == "DO").Checked = false;
                Assert.True(ConfigADM.GetConfig("Standard").IsChecked("DO"));
            });
        }

        private static string updateFile(string type, string name, string checkedProp)
        {
            return "<configs xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Config xsi:type=\"" + type + "\">"
                + "<Name>" + name + "</Name><prop name=\"" + checkedProp + "\" checked=\"true\" checkable=\"true\"/></Config></configs>";
        }

        [Fact]
        public void CheckUpdates_EachGridTakesItsOwnUpdateFile()
        {
            TestHost.Reset();
            withTempAppData(home =>
            {
                Directory.CreateDirectory(StringsUPD.cfgUpdateDir);
                File.WriteAllText(Path.Combine(StringsUPD.cfgUpdateDir, ConfigADM.Identifier + ".xml"), updateFile("ConfigADM", "Standard", "Bus"));
                File.WriteAllText(Path.Combine(StringsUPD.cfgUpdateDir, ConfigTopo.Identifier + ".xml"), updateFile("ConfigTopo", "Wide", "Slot"));

                Assert.True(ConfigADM.CheckUpdates());
                Assert.True(ConfigADM.GetConfig("Standard").IsChecked("Bus"));
                Assert.Empty(ConfigTopo.All);

                Assert.True(ConfigTopo.CheckUpdates());
                Assert.True(ConfigTopo.GetConfig("Wide").IsChecked("Slot"));
                Assert.Single(ConfigADM.All);
            });
        }
    }
}
