using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using UPRes;
using UPTX;
using Xunit;

namespace UPTData.Tests
{
    /// <summary>
    /// Builds, edits and shows a topology as a host does: each test starts with a project whose
    /// topology holds bus 3, slave 3 and NCU -> line module -> motor module -> motor with encoder,
    /// all made from the devices of the shipped catalog.
    /// </summary>
    public class TopologyTests : IDisposable
    {
        /// <summary>
        /// The fixture objects are kept so tests can reach each level directly; each test edits its
        /// own copies only, because each test has its own instance.
        /// </summary>
        private readonly UPTProject _project;
        private readonly Topo _topo;
        private readonly Bus _bus;
        private readonly Slave _slave;
        private readonly ControlUnit _cu;
        private readonly Component _lm;
        private readonly MotorModule _mm;
        private readonly Device _motEnc;

        public TopologyTests()
        {
            // Must run before any library call, so that messages are recorded rather than shown
            // and the list starts empty; several tests assert on its exact contents.
            TestHost.Reset();
            _project = new UPTProject(null);
            _topo = new Topo("Line 1", null);
            // Registering the topology in the project's library is what DeleteTopo in Dispose
            // undoes; the test fails here if the library refuses it.
            Assert.True(_project.TopoLib.AddTopo(_topo, false));
            _bus = new Bus(3);
            _topo.Busses.Add(_bus);
            _slave = new Slave(3);
            _bus.Slaves.Add(_slave);

            // The slave holds the control unit as the topology representation of a catalog device,
            // not as the device itself.
            _cu = (ControlUnit)fromCatalog("NCU-4DQ").GetTopoRepresentation();
            _slave.Cu = _cu;
            _lm = connect(_cu.Cliqs[0], fromCatalog("LM-16KW"));
            // The line module's first port that is not marked as uplink carries the motor module.
            _mm = (MotorModule)connect(_lm.Cliqs.First(c => !c.Uplink), fromCatalog("SMM-5A"));
            // Motor and encoder are dropped together and become one device.
            _motEnc = Device.Create(new List<Component> {
                fromCatalog("MOT-1").GetInternalComps()[0], fromCatalog("ENC-1").GetInternalComps()[0] });
            // The joined motor-encoder device goes on the motor module's power connection, which
            // Build_ConnectionRules shows accepts a MotEnc but not a bare ENCODER.
            connect(_mm.PowerConn, _motEnc);

            // These four steps produce what Build_NumbersComponentsAndDOs expects: component
            // numbers 1 to 5 in slave order, DO numbers 1 to 3 with names DO_3_3_n, and names such
            // as MM_01.
            _bus.GenerateCompNrs(false);
            _bus.GenerateDOProps(false);
            _topo.CorrectDeviceNames();
            _topo.CorrectCompNames(false);
        }

        public void Dispose()
        {
            // Takes the test topology out of the project's library before the project is disposed.
            _project.TopoLib.DeleteTopo(_topo);
            _project.Dispose();
        }

        /// <summary>A new device of the type the catalog entry stands for.</summary>
        private Device fromCatalog(string id)
        {
            // Single fails the test if the ID is missing or occurs twice in the base catalog. The
            // prototype is only used for its type: a new instance is made through its
            // parameterless constructor, so every call returns a fresh, unconnected device.
            Device proto = _project.BaseCatalog.GetAllComps().Single(c => c.ID == id).TopoDevice;
            return (Device)Activator.CreateInstance(proto.GetType());
        }

        private static Component connect(Connection conn, Device device)
        {
            // Checking CanConnect first makes a refused connection fail right here. Setting Comp
            // then attaches the device's topology representation, and that attached component is
            // returned so the caller can chain the next connection.
            Assert.True(conn.CanConnect(device));
            conn.Comp = device.GetTopoRepresentation();
            return conn.Comp;
        }

        [Fact]
        public void Build_NumbersComponentsAndDOs()
        {
            Assert.IsType<MotEnc>(_motEnc);
            // One device yields two components here: the single MotEnc appears as Mot_01 and
            // Enc_01, numbered 4 and 5 after the three modules.
            Assert.Equal("1 NCU_01 NCUModule, 2 LM_01 LineModule, 3 MM_01 MotorModule, 4 Mot_01 MotorComp, 5 Enc_01 EncoderComp",
                string.Join(", ", _slave.GetComps().Select(c => c.CompNr + " " + c.Name + " " + c.GetType().Name)));
            // Only the three DOCompBase components carry a drive object; every DO name holds 3, 3
            // and the DO number.
            Assert.Equal("1 DO_3_3_1 MasterControlUnit, 2 DO_3_3_2 VSUNIT, 3 DO_3_3_3 DO_MM",
                string.Join(", ", _slave.GetComps().OfType<DOCompBase>().Select(c => c.DOVar.DONr + " " + c.DOVar.DOName + " " + c.DOVar.DOType)));
            // Motor and encoder belong to the drive object of their motor module.
            Assert.Same(_mm.DOVar, ((DOSubComp)_mm.Mot).DOVar);
            Assert.Same(_mm.DOVar, ((DOSubComp)_mm.Enc).DOVar);
            // Four devices for five components, because motor and encoder form one device.
            Assert.Equal(new[] { typeof(NCU), typeof(LM), typeof(SMM), typeof(MotEnc) }, _slave.GetDevices().Select(d => d.GetType()));
            // NC data is indexed by bus number, then slave address, and holds one DO entry per DO
            // number.
            Assert.Equal(new[] { 1, 2, 3 }, _topo.NCData.BUSES[3].SLAVES[3].DOs.Keys);
            // With bus 3 in use, the free numbers offered are exactly 1, 2 and 4.
            Assert.Equal(new[] { 1u, 2u, 4u }, _topo.GetFreeBusses());
            Assert.Empty(TestHost.Messages);
        }

        [Fact]
        public void Build_ValidatorsRefuseUsedNamesAndNumbers()
        {
            // A name used by another component is refused, the component's own current name is
            // accepted, and 51 characters are too long.
            Assert.False(_topo.ValidateCompName(_mm, "LM_01"));
            Assert.True(_topo.ValidateCompName(_mm, "MM_01"));
            Assert.False(_topo.ValidateCompName(_mm, new string('x', 51)));
            // Bus and slave numbers follow the same rule: a number held by another object is
            // refused and the holder keeps its own. Bus number 33 is refused although no bus uses
            // it.
            Assert.False(_topo.ValidateBusNr(new Bus(), 3));
            Assert.True(_topo.ValidateBusNr(_bus, 3));
            Assert.False(_topo.ValidateBusNr(new Bus(), 33));
            Assert.False(_bus.ValidateSlaveAddr(new Slave(), 3));
            Assert.True(_bus.ValidateSlaveAddr(_slave, 3));
            // Number 1 belongs to the control unit and is refused; the free number 9 is accepted.
            Assert.False(_slave.ValidateCompNr(_mm, 1, 1));
            Assert.True(_slave.ValidateCompNr(_mm, 9, 1));
            // The six refused calls above leave three warnings and three errors in the record.
            Assert.Equal(3, TestHost.Messages.Count(m => m.StartsWith("warning")));
            Assert.Equal(3, TestHost.Messages.Count(m => m.StartsWith("error")));

            // A number in use is taken only when the user says so.
            UpControlLib.UpStuff.GetGlobalMessageHandler().QuestionHandler = m => DialogResult.No;
            // With the question now answered No, number 2 of the line module is refused. Number 3
            // is the motor module's own number and is accepted.
            Assert.False(_slave.ValidateCompNr(_mm, 2, 1));
            Assert.True(_slave.ValidateCompNr(_mm, 3, 1));
        }

        [Fact]
        public void Build_ConnectionRules()
        {
            // Each refused case pairs a port or connection with a device type it does not take.
            Assert.False(_cu.Cliqs[1].CanConnect(new NCU()));
            Assert.False(_cu.Cliqs[0].CanConnect(new LM()));
            Assert.False(_mm.GetUpLink().CanConnect(new SMM()));
            // The motor-encoder device is removed first, so the power connection is free for the
            // two checks that follow.
            _mm.PowerConn.Comp = null;
            Assert.False(_mm.PowerConn.CanConnect(new ENCODER()));
            Assert.True(_mm.PowerConn.CanConnect(new MotEnc()));
            // The bus takes an NCUModule but not a CUModule.
            Assert.True(_bus.CanConnect(new NCUModule()));
            Assert.False(_bus.CanConnect(new CUModule()));
        }

        [Fact]
        public void Edit_RenumberRemoveAndUpdateDerivedData()
        {
            // Without the flag, a number already set is kept: 40 stays and the others keep 1, 2, 4
            // and 5. With the flag, all components are numbered again in order, 1 to 5.
            _mm.CompNr = 40;
            _bus.GenerateCompNrs(false);
            Assert.Equal(new ushort?[] { 1, 2, 40, 4, 5 }, _slave.GetComps().Select(c => c.CompNr));
            _bus.GenerateCompNrs(true);
            Assert.Equal(new ushort?[] { 1, 2, 3, 4, 5 }, _slave.GetComps().Select(c => c.CompNr));

            // UpdateNCDO moves the NC entry from key 3 to key 5, and its section name is built
            // from bus 3, slave 3 and DO 5.
            _mm.DOVar.DONr = 5;
            _topo.UpdateNCDO();
            Assert.Equal(new[] { 1, 2, 5 }, _topo.NCData.BUSES[3].SLAVES[3].DOs.Keys);
            Assert.Equal("[B3_S3_PS5]", _topo.NCData.BUSES[3].SLAVES[3].DOs[5].Section);

            // ExtendDOProps turns an UNKNOWN DO type back into the one the motor module calls for,
            // DO_MM.
            _mm.DOVar.DOType = DOTYPE.UNKNOWN;
            _topo.ExtendDOProps();
            Assert.Equal(DOTYPE.DO_MM, _mm.DOVar.DOType);

            // The variable is kept before the motor module is cut from its parent port. UpdateVars
            // then drops the detached components from its links, and UpdateNCDO removes DO entry
            // 3.
            TopoDOVar var = _mm.DOVar;
            ((Cliq)_mm.ParentConn).Comp = null;
            _topo.UpdateVars();
            _topo.UpdateNCDO();
            Assert.Empty(var.LinkedComps);
            Assert.Equal(new[] { 1, 2 }, _topo.NCData.BUSES[3].SLAVES[3].DOs.Keys);
        }

        [Fact]
        public void Edit_DefaultsMergeByIndex_AndADONumberChangedBackLeavesOneNCEntry()
        {
            // A p107[1] equal to its default counts as default again; a missing p107[2] is restored.
            TopoDOVar cuVar = _cu.DOVar;
            _topo.LoadDefaultDOData(cuVar, _slave);
            cuVar.DataList.Find(d => d.Nr == 107 && d.Idx == 1).Default = false;
            cuVar.DataList.RemoveAll(d => d.Nr == 107 && d.Idx == 2);
            // The merge matches entries by parameter number and index. It sets Default again on a
            // p107[1] that equals its default, and it restores p107[2] exactly once, which Single
            // checks.
            _topo.MergeDefaultDataToDataList(_topo, cuVar, _slave);
            Assert.True(cuVar.DataList.Find(d => d.Nr == 107 && d.Idx == 1).Default);
            Assert.True(cuVar.DataList.Single(d => d.Nr == 107 && d.Idx == 2).Default);

            // Moving the DO number away and back, with an NC update after each step, must leave no
            // stale entry for 20.
            _mm.DOVar.DONr = 20;
            _topo.UpdateNCDO();
            _mm.DOVar.DONr = 3;
            _topo.UpdateNCDO();
            Assert.Equal(new[] { 1, 2, 3 }, _topo.NCData.BUSES[3].SLAVES[3].DOs.Keys);
        }

        [Fact]
        public void Devices_PortsOfCU305AndHLA()
        {
            // A new CU305 or CU310 wires its modules to its control unit's ports; the CU305's
            // motor module is reached through its port 0, like every module chained forward.
            CU305 cu305 = new CU305();
            Assert.Same(cu305.MM, cu305.GetTopoRepresentation(null).Cliqs[1].Comp);
            Assert.Equal(0u, cu305.MM.GetUpLinkIndex());
            Assert.True(cu305.MM.Cliqs[0].Uplink);
            CU310 cu310 = new CU310();
            // Unlike the CU305, the CU310 hangs its motor module on control-unit port 0.
            Assert.Same(cu310.MM, cu310.GetTopoRepresentation(null).Cliqs[0].Comp);
            // An HLA's motor modules have four ports; the device offers four of them outward.
            HLA hla = new HLA();
            // The device's ports are wired up when its topology representation is made, so this
            // call comes before reading Cliqs.
            hla.GetTopoRepresentation(null);
            // The order is MM1 port 0, MM2 port 1, then port 2 of each module.
            Assert.Equal(new[] { hla.MM1.Cliqs[0], hla.MM2.Cliqs[1], hla.MM1.Cliqs[2], hla.MM2.Cliqs[2] }, hla.Cliqs);
        }

        [Fact]
        public void Devices_CreateTakesOnlyTheComponentsItKeeps()
        {
            // A third terminal module and one under another device's module stay in the list.
            TerminalModule tm1 = new TerminalModule(3), tm2 = new TerminalModule(1), tm3 = new TerminalModule(1), tmMM = new TerminalModule(1);
            foreach (TerminalModule tm in new[] { tm1, tm2, tm3, tmMM })
                tm.Init();
            // Putting tmMM on port 2 of the fixture's motor module makes it part of another
            // device.
            _mm.Cliqs[2].Comp = tmMM;
            List<Component> tms = new List<Component> { tm1, tm2, tm3, tmMM };
            // Create works on the given list in place: the modules it takes are removed, and the
            // rest stay in their original order.
            TM54F tm54f = TM54F.Create(tms);
            Assert.Equal(new[] { tm1, tm2 }, tm54f.TMs);
            Assert.Equal(new Component[] { tm3, tmMM }, tms);

            // A plain motor module of its own is not drawn into the device of a DQE.
            MotorModule mm = new MotorModule { DeviceName = "D", CompType = 3002 };
            List<Component> comps = new List<Component> { mm, new SensorModule { DeviceName = "D" } };
            // The sensor module named "D" becomes a DQE. The motor module sharing that name gets
            // no device but keeps its DeviceName, and it is the only entry left in the list.
            Assert.IsType<DQE>(SMWithEncDevice.Create(comps));
            Assert.Null(mm.Device);
            Assert.Equal("D", mm.DeviceName);
            Assert.Equal(new Component[] { mm }, comps);
        }

        [Fact]
        public void Devices_LinkedDOsGroupedByNameTakeEveryInstance()
        {
            // Three components with distinct TopoDOVar objects share one name. GetLinkedDOs(true)
            // forms one group, keyed by the first component's variable and holding all three in
            // input order.
            string name = _mm.DOVar.Name;
            MotorModule mm = new MotorModule { DOVar = new TopoDOVar { Name = name } };
            SensorModule sm = new SensorModule { DOVar = new TopoDOVar { Name = name } };
            KeyValuePair<TopoDOVar, ComponentList> group = Assert.Single(new ComponentList { _mm, mm, sm }.GetLinkedDOs(true));
            Assert.Same(_mm.DOVar, group.Key);
            Assert.Equal(new Component[] { _mm, mm, sm }, group.Value);
        }

        [Fact]
        public void Slave_PartsNotYetCompleteAreSkipped()
        {
            // A bus holding a slave without control unit is copied with its parent links.
            _bus.Slaves.Add(new Slave(4));
            Bus copy = (Bus)_bus.Clone();
            // The copy's second slave points to the copied bus, not to _bus.
            Assert.Same(copy, copy.Slaves[1].ParentBus);
            // A link without drive variable gets no drive-object number.
            _cu.Cliqs[1].Comp = new CuLink();
            _slave.PrepareForSOT();
            // A DQE as encoder 1 of a motor module without motor clashes with nothing.
            SensorModule sm = (SensorModule)new DQE().GetTopoRepresentation(null);
            // Sharing the motor module's variable with SmNr 1 makes the sensor module that DO's
            // encoder 1; removing the motor leaves nothing to compare against.
            sm.DOVar = _mm.DOVar;
            sm.SmNr = 1;
            _mm.Mot = null;
            Assert.True(_slave.CrossCheckEncMot(_mm, sm));
        }

        [Fact]
        public void Edit_ArchiveNamesFromPaddedNumbersAndForUnnamedComponents()
        {
            _mm.Name = null;
            // With true, the control unit gets the archive form NCU_3_3_01 (bus, slave and a
            // padded number). The unnamed motor module gets MM_01 again, and the other names stay
            // unchanged.
            _topo.CorrectCompNames(true);
            Assert.Equal("NCU_3_3_01, LM_01, MM_01, Mot_01, Enc_01", string.Join(", ", _slave.GetComps().Select(c => c.Name)));
        }

        [Fact]
        public void Views_TreeListGridAndPropertyGrid()
        {
            _topo.ResetModified();
            // Node texts show the ports in brackets (or "[internal]"), then the name and the type
            // text.
            Assert.Equal("[X201-X200]   MM_01 (Motor Module)", _mm.NodeText);
            Assert.Equal("MM", _mm.GetImageKey());
            Assert.Equal("[internal]   Enc_01 (Encoder)", _mm.Enc.NodeText);
            Assert.Equal("MOTORINT", _mm.Mot.GetImageKey());
            // Sub-items are name, type text and the topology's name; grid cells 1 and 2 hold type
            // text and name, and the CNR cell holds the number as ushort.
            Assert.Equal(new[] { "MM_01", "Motor Module", "Line 1" }, _mm.SubItemTexts);
            object[] cells = _mm.CellObjects;
            Assert.Equal(new object[] { "Motor Module", "MM_01" }, cells.Skip(1).Take(2));
            Assert.Equal((ushort)3, cells[(int)CELLS.CNR]);
            Assert.Equal(COMPSTATE.ACTIVE, cells[(int)CELLS.COMPSTATE]);
            // A slave shows its version; a bare new slave shows only its address.
            Assert.Equal("Slave 3     (Version: UTZ 4.9.2)", _slave.NodeText);
            Assert.Equal("Slave 4", new Slave(4) { ParentBus = _bus }.NodeText);
            // The topology's tree children are its buses, here only bus 3.
            Assert.Equal(new[] { "Bus 3" }, _topo.ITreeNodeItemAdapters.Select(n => n.NodeText));
            // The row members are read through the interface type.
            UpControlLib.IDataGridViewRowAdapter topoRow = _topo;
            Assert.Equal("Line 1", topoRow.RowHeaderText);
            Assert.Equal("Line 1", topoRow.CellObjects[2]);
            // A container row has nine columns; each per-column array has an entry for every one.
            UpControlLib.IDataGridViewRowAdapter busRow = new Bus(5) { SHAPE = UpControlLib.VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK };
            Assert.Equal(9, busRow.CellTypes.Length);
            Assert.False(busRow.CellReadOnlyStates[8]);
            Assert.Null(busRow.ComboCellsItems[8]);

            // A compare message row shows the image for its level followed by its four texts; the
            // component and the null argument are not shown as cells.
            var row = (UpControlLib.IDataGridViewRowAdapter)new CompareMsg(COMPARE_LEVEL.WARNING, "short", "long", "4", "5", _mm, null);
            Assert.Equal(new object[] { Images.WARNING, "short", "long", "4", "5" }, row.CellObjects);

            // Property grid: texts from the resources, rules from the providers.
            PropertyDescriptorCollection props = grid(_mm);
            Assert.Equal("Component Name", props["Name"].DisplayName);
            // Display names come from the resources, and ADMCtrlEntry is not browsable on a motor
            // module.
            Assert.Equal("Set 4", props["CompState"].DisplayName);
            Assert.Equal("Component Nr.", props["CompNr"].DisplayName);
            Assert.Null(props["ADMCtrlEntry"]);
            // The component number can be edited on the motor module but not on the control unit.
            // An existing bus's Subsystem is read-only, while a new bus under the same topology
            // can still be edited.
            Assert.False(props["CompNr"].IsReadOnly);
            Assert.True(grid(_cu)["CompNr"].IsReadOnly);
            Assert.True(grid(_mm.Mot)["DOVar"].IsReadOnly);
            Assert.True(grid(_bus)["Subsystem"].IsReadOnly);
            Assert.False(grid(new Bus(1) { ParentTopo = _topo })["Subsystem"].IsReadOnly);
            // In UTZ mode the topology lists UTZVersion and not USTVersion.
            Assert.NotNull(grid(_topo)["UTZVersion"]);
            Assert.Null(grid(_topo)["USTVersion"]);

            // A read-only topology locks Name but leaves DOVar editable. Switching to UST mode
            // hides CompNr and swaps the version property.
            _topo.ReadOnly = true;
            Assert.True(grid(_mm)["Name"].IsReadOnly);
            Assert.False(grid(_mm)["DOVar"].IsReadOnly);
            _topo.Mode = TOPOMODE.UST;
            Assert.Null(grid(_mm)["CompNr"]);
            Assert.Null(grid(_topo)["UTZVersion"]);
            Assert.NotNull(grid(_topo)["USTVersion"]);
        }

        [Fact]
        public void Views_EnumConverterAndEditors()
        {
            TypeConverter conv = TypeDescriptor.GetConverter(typeof(UTZVERS));
            // TypeDescriptor hands out the library's converter, which maps enum values to their
            // display texts and back.
            Assert.IsType<UPTEnumConverter>(conv);
            Assert.Equal("UTZ 4.9.2", conv.ConvertToString(UTZVERS.UTZ492));
            Assert.Equal(UTZVERS.UTZ48, conv.ConvertFromString("UTZ 4.8"));
            // The topology offers every version below UTZUnknown.
            Context ctx = new Context(_topo, grid(_topo)["UTZVersion"]);
            Assert.Equal(new[] { UTZVERS.UTZ27, UTZVERS.UTZ44, UTZVERS.UTZ45, UTZVERS.UTZ46, UTZVERS.UTZ47, UTZVERS.UTZ48, UTZVERS.UTZ492 },
                conv.GetStandardValues(ctx).Cast<UTZVERS>().ToArray());

            DOVarEditor doEditor = new DOVarEditor();
            // The motor's DOVar editor offers no edit, while the motor module's opens a modal
            // dialog. A value is painted only for a variable without base.
            Assert.Equal(UITypeEditorEditStyle.None, doEditor.GetEditStyle(new Context(_mm.Mot, grid(_mm.Mot)["DOVar"])));
            Context mmCtx = new Context(_mm, grid(_mm)["DOVar"]);
            Assert.Equal(UITypeEditorEditStyle.Modal, doEditor.GetEditStyle(mmCtx));
            Assert.False(doEditor.GetPaintValueSupported(mmCtx));
            _mm.DOVar.IsVarWithoutBase = true;
            Assert.True(doEditor.GetPaintValueSupported(mmCtx));
            // With Pick 0, the context's ShowDialog selects the first list entry and answers OK.
            // The edit therefore returns the control unit's variable, although the motor module's
            // was selected.
            doEditor.Values = new Dictionary<string, object> { { "A", _cu.DOVar }, { "B", _mm.DOVar } };
            doEditor.SelectedValue = _mm.DOVar;
            mmCtx.Pick = 0;
            Assert.Same(_cu.DOVar, doEditor.EditValue(mmCtx, mmCtx, _mm.DOVar));

            // A control unit's number can only go back to 1.
            _cu.CompNr = 7;
            // The editor turns 7 into 1 after asking a question, which TestHost answers Yes.
            Assert.Equal((ushort)1, new NrEditor().EditValue(new Context(_cu, grid(_cu)["CompNr"]), new Context(null, null), _cu.CompNr));
            Assert.Contains(TestHost.Messages, m => m.StartsWith("question"));
        }

        [Fact]
        public void VersionHelpers_MapBothWaysAsTheTablesSay()
        {
            // Each row holds the version enum, the drive version, the same drive version as a
            // number, and the NC version. For example, UTZ48 maps to 5.10 and 4.8, and 5100000
            // maps back to UTZ48.
            var table = new[] {
                Tuple.Create(UTZVERS.UTZ27, "2.7", 2700000u, "2.7"), Tuple.Create(UTZVERS.UTZ44, "4.4", 4400000u, "4.4"),
                Tuple.Create(UTZVERS.UTZ45, "4.5", 4500000u, "4.5"), Tuple.Create(UTZVERS.UTZ46, "4.6", 4600000u, "4.6"),
                Tuple.Create(UTZVERS.UTZ47, "4.7", 4700000u, "4.7"), Tuple.Create(UTZVERS.UTZ48, "5.10", 5100000u, "4.8"),
                Tuple.Create(UTZVERS.UTZ492, "5.20", 5200000u, "4.92") };
            foreach (var t in table)
            {
                Assert.Equal(new Version(t.Item2), _topo.GetSinamicsVersionFromUtzVers(t.Item1));
                Assert.Equal(t.Item1, _topo.GetUTZVersFromSinamicsVers(t.Item3, _slave));
                Assert.Equal(new Version(t.Item4), _topo.GetSinumerikVersionFromUtzVers(t.Item1));
            }
            // 4900000, which lies between the table's 4700000 and 5100000, maps to UTZ48 without a
            // message.
            Assert.Equal(UTZVERS.UTZ48, _topo.GetUTZVersFromSinamicsVers(4900000, _slave));
            Assert.Empty(TestHost.Messages);

            // UTZUnknown and MIX give the newest versions, 5.20 and 4.92.
            Assert.Equal(new Version("5.20"), _topo.GetSinamicsVersionFromUtzVers(UTZVERS.UTZUnknown));
            Assert.Equal(new Version("4.92"), _topo.GetSinumerikVersionFromUtzVers(UTZVERS.MIX));
            // A drive version above the table, 5300000, falls back to UTZ48 and records exactly
            // one info message.
            Assert.Equal(UTZVERS.UTZ48, _topo.GetUTZVersFromSinamicsVers(5300000, _slave));
            Assert.Equal("info: Bus 3, slave 3: the drive version 5.3 is not supported; version UTZ 4.8 is used instead.", Assert.Single(TestHost.Messages));
        }

        /// <summary>The properties a property grid lists for the object.</summary>
        private static PropertyDescriptorCollection grid(object obj)
        {
            // Lists the browsable properties the object's converter gives, with no context, as a
            // property grid would.
            return TypeDescriptor.GetConverter(obj).GetProperties(null, obj, new Attribute[] { BrowsableAttribute.Yes });
        }

        /// <summary>
        /// What a property grid hands to converters and editors; as editor service its dialog picks
        /// entry Pick of the list and answers OK.
        /// </summary>
        private class Context : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            /// <summary>
            /// Converters and editors read Instance and PropertyDescriptor. GetService returns this
            /// object only when an editor service is asked for, and null for anything else.
            /// </summary>
            public Context(object instance, PropertyDescriptor pd)
            {
                Instance = instance;
                PropertyDescriptor = pd;
            }

            public int Pick { get; set; }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public IContainer Container { get { return null; } }
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }

            public DialogResult ShowDialog(Form dialog)
            {
                // The form is never shown: the entry at Pick is selected in its only ListBox, and
                // Single fails if the form has none or several.
                dialog.Controls.OfType<ListBox>().Single().SelectedIndex = Pick;
                return DialogResult.OK;
            }
        }
    }
}
