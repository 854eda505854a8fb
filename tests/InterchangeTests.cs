using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UPRes;
using Xunit;

namespace UPTData.Tests
{
    public class InterchangeTests
    {
        /// <summary>
        /// Created on the first read and kept for the rest of the class; only its base catalog is
        /// used.
        /// </summary>
        private static UPTProject _project;

        /// <summary>
        /// {0} receives the device class through string.Format. ProfiBusID and ProfiBusSlaveAddress
        /// become the bus subsystem 1 and slave address 5 asserted below, and port X100, listed
        /// first, becomes DQ index 0.
        /// </summary>
        private const string CU = "<Device ID=\"D1\" Name=\"CU_01\" sincatgroup=\"GR_SINAMICS_S120_CU\" sincatclass=\"{0}\">"
            + "<OrderID><MLFB Content=\"CU-4DQ-DP\"/></OrderID><AvailablePortDQ Port=\"X100\"/><AvailablePortDQ Port=\"X101\"/>"
            + "<AvailablePortDQ Port=\"X102\"/><AvailablePortDQ Port=\"X103\"/><Property ID=\"ProfiBusID\" Value=\"1\"/>"
            + "<Property ID=\"ProfiBusSlaveAddress\" Value=\"5\"/><Property ID=\"DriveObject.1\" Value=\"CU_DO\"/>"
            + "<Property ID=\"ComponentName.1\" Value=\"CU_01\"/></Device>";
        /// <summary>
        /// Ports are listed X200, X201, X202; the test expects the SM linked on X201 at DQ index 1.
        /// </summary>
        private const string MM = "<Device ID=\"D2\" Name=\"MM_01\" sincatgroup=\"GR_MM\" sincatclass=\"CC_SMM_3DQ_X200\">"
            + "<OrderID><MLFB Content=\"SMM-5A\"/></OrderID>"
            + "<AvailablePortDQ Port=\"X200\"/><AvailablePortDQ Port=\"X201\"/><AvailablePortDQ Port=\"X202\"/><Property ID=\"DriveObject.1\" Value=\"SERVO_X\"/>"
            + "<Property ID=\"ComponentName.1\" Value=\"MM_01\"/></Device>";
        /// <summary>
        /// One device carries two components of the same drive object: the motor MOT_01 and its
        /// encoder ENC_01.
        /// </summary>
        private const string MOT = "<Device ID=\"D3\" Name=\"MOT_01\" sincatgroup=\"GR_MOT\" sincatclass=\"CC_MOT_ENC\">"
            + "<Property ID=\"DriveObject.1\" Value=\"SERVO_X\"/><Property ID=\"ComponentName.1\" Value=\"MOT_01\"/>"
            + "<Property ID=\"DriveObject.2\" Value=\"SERVO_X\"/><Property ID=\"ComponentName.2\" Value=\"ENC_01\"/></Device>";
        private const string SM = "<Device ID=\"D4\" Name=\"SM_01\" sincatgroup=\"GR_SM\" sincatclass=\"{0}\">"
            + "<AvailablePortDQ Port=\"X500\"/><Property ID=\"DriveObject.1\" Value=\"SERVO_X\"/><Property ID=\"ComponentName.1\" Value=\"SM_01\"/></Device>";
        private const string LINKS = "<TopologyDQ RootDeviceIDREF=\"D1\" MotionControlDeviceIDREF=\"\" MotionControlDevicePort=\"\" RootDevicePort=\"\">"
            + "<LinkDQ SourceDeviceIDREF=\"D1\" SourcePort=\"X100\" TargetDeviceIDREF=\"D2\" TargetPort=\"X200\"/>"
            + "<LinkDQ SourceDeviceIDREF=\"D2\" SourcePort=\"X201\" TargetDeviceIDREF=\"D4\" TargetPort=\"X500\"/>"
            + "<LinkDQ SourceDeviceIDREF=\"D4\" SourcePort=\"X520\" TargetDeviceIDREF=\"D3\" TargetPort=\"X2\"/></TopologyDQ>"
            + "<TopologyPower><LinkPower SourceDeviceIDREF=\"D2\" SourcePort=\"X1\" TargetDeviceIDREF=\"D3\" TargetPort=\"X1\"/></TopologyPower>";
        /// <summary>
        /// Maps each component to a DO variable and a number: compnr 1 to 5 become CompNr, sm="1"
        /// becomes the sensor module's SmNr, and adm_ctrl/adm_enc define axis 1 named X1 with
        /// encoder index 0.
        /// </summary>
        private const string UVDX = "<doaxcomplist version=\"4.8.0.0\"><do doname=\"CU_DO\" dovar=\"CU_VAR\" dotype=\"1\"><comp compname=\"CU_01\" compnr=\"1\"/></do>"
            + "<do doname=\"SERVO_X\" dovar=\"AX_X\" dotype=\"11\" donr=\"2\" dostate=\"1\"><comp compname=\"MM_01\" compnr=\"2\"/>"
            + "<comp compname=\"MOT_01\" compnr=\"3\"/><comp compname=\"ENC_01\" compnr=\"4\"/><comp compname=\"SM_01\" compnr=\"5\" sm=\"1\"/>"
            + "<adm_ctrl axnr=\"1\" axname=\"X1\" ctrltype=\"1\" drvnr=\"1\"/><adm_enc axnr=\"1\" enctype=\"1\" idx=\"0\" encnr=\"0\"/></do></doaxcomplist>";

        /// <summary>
        /// Writes an unpacked package into a fresh folder: interchange.xml of the given devices and
        /// links, and the optional UVDX\uvdx.xml and SystemConfiguration.xml.
        /// </summary>
        private static string writePackage(string devices, string links, string uvdx, string sysCfg = null)
        {
            // The GUID makes each call's folder unique, so packages from different tests never
            // mix.
            string dir = Path.Combine(Path.GetTempPath(), "j9_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "UVDX"));
            // Links follow the Devices element directly under Interchange, so callers can pass
            // several TopologyDQ blocks or leave TopologyPower out.
            File.WriteAllText(Path.Combine(dir, "interchange.xml"), "<Interchange><Devices>" + devices + "</Devices>" + links + "</Interchange>");
            if (uvdx != null)
                File.WriteAllText(Path.Combine(dir, "UVDX", "uvdx.xml"), uvdx);
            if (sysCfg != null)
                File.WriteAllText(Path.Combine(dir, "SystemConfiguration.xml"), sysCfg);
            return dir;
        }

        /// <summary>
        /// Defaults give a catalogued sensor module and control unit, the UVDX file and no system
        /// configuration; tests override one argument to vary a single part.
        /// </summary>
        private static string package(string smClass = "CC_SMC_1DQ", string uvdx = UVDX, string sysCfg = null, string cuClass = "CC_CU_4DQ")
        {
            return writePackage(string.Format(CU, cuClass) + MM + MOT + string.Format(SM, smClass), LINKS, uvdx, sysCfg);
        }

        private static bool read(Topo topo, string dir)
        {
            if (_project == null)
                _project = new UPTProject(null);
            // The folder is what gets read; "pkg.zip" appears only as the package name inside
            // messages.
            return new ThorInterchange().Read(topo, dir, "pkg.zip", _project.BaseCatalog);
        }

        private static T comp<T>(Topo topo) where T : Component
        {
            // Returns null when the topology has no component of that type and throws when it has
            // more than one.
            return topo.GetComps().OfType<T>().SingleOrDefault();
        }

        private static Component linked(Component c, CONNECTIONTYPE type, uint index)
        {
            // Requires exactly one connection with that type and index; the component it returns
            // may be null when the port exists but holds nothing.
            return c.GetConnections().Single(conn => conn.Type == type && conn.Index == index).Comp;
        }

        [Fact]
        public void Read_Package_BuildsLinkedSlaveWithDriveObjectsAndAxis()
        {
            TestHost.Reset();
            Topo topo = new Topo("T1", "");

            Assert.True(read(topo, package()));

            Assert.Empty(TestHost.Messages);
            Bus bus = Assert.Single(topo.Busses);
            Assert.Equal(1u, bus.Subsystem);
            Slave slave = Assert.Single(bus.Slaves);
            Assert.Equal(5u, slave.Address);
            CUModule cu = Assert.IsType<CUModule>(slave.Cu);
            MotorModule mm = comp<MotorModule>(topo);
            SensorModule sm = comp<SensorModule>(topo);
            MotorComp mot = comp<MotorComp>(topo);
            // The five names come from the ComponentName properties, including ENC_01, which has
            // no device of its own.
            Assert.Equal(new[] { "CU_01", "ENC_01", "MM_01", "MOT_01", "SM_01" }, slave.GetComps().Select(c => c.Name).OrderBy(n => n));
            Assert.Equal(new ushort?[] { 1, 2, 3, 4, 5 }, new Component[] { cu, mm, mot, mot.Enc, sm }.Select(c => c.CompNr));
            // X100, the first CU port, maps to DQ 0; MM's X201, its second port, maps to DQ 1.
            Assert.Same(mm, linked(cu, CONNECTIONTYPE.DQ, 0));
            Assert.Same(sm, linked(mm, CONNECTIONTYPE.DQ, 1));
            Assert.Same(mot, linked(mm, CONNECTIONTYPE.POWER, 0));
            Assert.Equal("ENC_01", mot.Enc.Name);
            // The motor brings its own encoder: the sensor module's link to it is not made.
            Assert.Null(sm.Enc);

            Assert.Equal("CU_VAR", cu.DOVar.DOVarName);
            Assert.Equal("CU_DO", cu.DOVar.DOName);
            // MM and SM share one DO variable because both belong to drive object SERVO_X.
            Assert.Same(mm.DOVar, sm.DOVar);
            Assert.Equal("AX_X", mm.DOVar.DOVarName);
            Assert.Equal((ushort?)2, mm.DOVar.DONr);
            Assert.Equal((ushort?)1, sm.SmNr);

            // Supplying adm_ctrl and adm_enc data in the UVDX file puts the topology in
            // ADMMODE.ONLINE; without UVDX it stays NONE.
            Assert.Equal(ADMMODE.ONLINE, topo.ADMMode);
            ADMCtrlEntry ax = topo.ADMData.ADMEntries.OfType<ADMCtrlEntry>().Single(e => e.AxNr == 1);
            Assert.Equal("X1", ax.AxName);
            Assert.Same(mm.DOVar, ax.DOData.DOVar);
            Assert.Equal(1u, ax.AddrData.Nr);
            ADMEncEntry enc = topo.ADMData.ADMEntries.OfType<ADMEncEntry>().Single(e => e.AxNr == 1 && e.Idx == 0);
            Assert.Same(ax.DOData, enc.DOData);
            Assert.Equal(1u, enc.EncInputNr);
            // The DO now has an axis: no row of its own beside it.
            Assert.DoesNotContain(topo.ADMData.ADMEntries, e => e is ADMNonAxEntry && e.DOData == ax.DOData);
        }

        [Fact]
        public void Read_SystemConfigurationRedefinesPortOfItsDevice()
        {
            TestHost.Reset();
            Topo topo = new Topo("T1", "");
            string cfg = "<SystemConfiguration xmlns=\"urn:x\"><UnknownDeviceDefinition Type=\"MM\" OrderNumber=\"SMM-5A\">"
                + "<Ports Type=\"DriveCLiQ\" Name=\"X201\" SubComponent=\"1\" Number=\"3\"/></UnknownDeviceDefinition></SystemConfiguration>";

            Assert.True(read(topo, package(sysCfg: cfg)));

            MotorModule mm = comp<MotorModule>(topo);
            // The redefinition moves X201 to index 2, which leaves index 1 existing but empty.
            Assert.Null(linked(mm, CONNECTIONTYPE.DQ, 1));
            Assert.Same(comp<SensorModule>(topo), linked(mm, CONNECTIONTYPE.DQ, 2));
        }

        [Fact]
        public void Read_WithoutUVDX_GroupsDOsByName()
        {
            TestHost.Reset();
            Topo topo = new Topo("T1", "");

            // With no UVDX file, DOs are grouped by the DriveObject property values and take the
            // component's preferred DO type.
            Assert.True(read(topo, package(uvdx: null)));

            MotorModule mm = comp<MotorModule>(topo);
            Assert.Same(mm.DOVar, comp<SensorModule>(topo).DOVar);
            Assert.Equal("SERVO_X", mm.DOVar.DOName);
            Assert.Equal(mm.PreferedDOType, mm.DOVar.DOType);
            Assert.Equal(ADMMODE.NONE, topo.ADMMode);
        }

        [Fact]
        public void Read_PackageWithoutDevice_IsRefused()
        {
            TestHost.Reset();
            Topo topo = new Topo("T1", "");

            // A package with an empty device list and a folder that does not exist are both
            // refused with the same info message and add no bus.
            Assert.False(read(topo, writePackage("", LINKS, UVDX)));
            Assert.False(read(topo, Path.Combine(Path.GetTempPath(), "j9_missing")));

            string info = "info: " + StringsUPT.NoTopoInfoFormat("pkg.zip");
            Assert.Equal(new[] { info, info }, TestHost.Messages);
            Assert.Empty(topo.Busses);
        }

        [Fact]
        public void Read_DeviceClassMissingFromCatalog_IsLeftOutWithWarning()
        {
            // Neither sensor module class is in the catalog; the second has a _SPEC suffix.
            foreach (string smClass in new[] { "CC_SMX_1DQ", "CC_SMX_SPEC" })
            {
                TestHost.Reset();
                Topo topo = new Topo("T1", "");
                // A _SPEC class missing from the catalog once looped for ever.
                Task<bool> run = Task.Run(() => read(topo, package(smClass)));
                Assert.True(run.Wait(60000));

                Assert.True(run.Result);
                Assert.Equal(new[] { "warning: " + StringsUPT.ErrorInSdxFormat("pkg.zip") }, TestHost.Messages);
                // Only the uncatalogued device is dropped; the motor is still attached to the
                // motor module.
                Assert.Null(comp<SensorModule>(topo));
                Assert.NotNull(comp<MotorModule>(topo).Mot);
            }

            // A root device of a missing class is left out with its topology, with the warning.
            TestHost.Reset();
            Topo topo2 = new Topo("T2", "");
            // When the control unit's class is missing, its whole topology is dropped, leaving no
            // bus.
            Assert.True(read(topo2, package(cuClass: "CC_CU_XX")));
            Assert.Equal(new[] { "warning: " + StringsUPT.ErrorInSdxFormat("pkg.zip") }, TestHost.Messages);
            Assert.Empty(topo2.Busses);
        }

        [Fact]
        public void Read_RootDeviceWithoutBus_IsLeftOutWithWarning()
        {
            // A root device that is no control unit, and an NX module with no NCU bus to join,
            // come before the CU's topology; the CU's topology is still read.
            string nx = "<Device ID=\"D5\" Name=\"NX_01\" sincatgroup=\"GR_SINUMERIK_NX\" sincatclass=\"CC_CU_EXT_4DQ\">"
                + "<AvailablePortDQ Port=\"X100\"/><AvailablePortDQ Port=\"X101\"/><AvailablePortDQ Port=\"X102\"/><AvailablePortDQ Port=\"X103\"/></Device>";
            // D2 is a motor module, not a control unit; D5 is an NX with no NCU bus it could join.
            foreach (string root in new[] { "D2", "D5" })
            {
                TestHost.Reset();
                Topo topo = new Topo("T1", "");
                // This extra TopologyDQ block comes before LINKS, so it is read before the CU's
                // topology.
                string links = "<TopologyDQ RootDeviceIDREF=\"" + root + "\" MotionControlDeviceIDREF=\"\" MotionControlDevicePort=\"\" RootDevicePort=\"\"/>" + LINKS;

                Assert.True(read(topo, writePackage(string.Format(CU, "CC_CU_4DQ") + MM + MOT + string.Format(SM, "CC_SMC_1DQ") + nx, links, UVDX)));

                Assert.Equal(new[] { "warning: " + StringsUPT.ErrorInSdxFormat("pkg.zip") }, TestHost.Messages);
                Assert.IsType<CUModule>(Assert.Single(Assert.Single(topo.Busses).Slaves).Cu);
                Assert.Same(comp<SensorModule>(topo), linked(comp<MotorModule>(topo), CONNECTIONTYPE.DQ, 1));
            }

            // A package without power links need not have a TopologyPower element.
            TestHost.Reset();
            Topo topo2 = new Topo("T2", "");
            // LINKS is cut just before TopologyPower; without the power link the motor is not
            // attached, and no message is produced.
            Assert.True(read(topo2, writePackage(string.Format(CU, "CC_CU_4DQ") + MM + MOT + string.Format(SM, "CC_SMC_1DQ"), LINKS.Substring(0, LINKS.IndexOf("<TopologyPower>")), UVDX)));
            Assert.Empty(TestHost.Messages);
            Assert.Same(comp<MotorModule>(topo2), linked(comp<CUModule>(topo2), CONNECTIONTYPE.DQ, 0));
            Assert.Null(comp<MotorModule>(topo2).Mot);
        }
    }
}
