/*
 * Checks three things: the conversion of older wiring XML to the newer element and attribute
 * names, the XML form of UPTDeploymentArguments, and reading a nested hardware configuration into
 * SDB100.NCU with XmlSerializer. Each test works on its own data; only the log-file test touches
 * the disk, in a temporary folder it removes.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Xunit;

namespace UPTData.Tests
{
    public class FormatTests
    {
        [Fact]
        public void Convert26To44_RenamesOldElementsAndAttributes()
        {
            var doc = new XmlDocument();
            // Old names throughout: lib, control_unit with nr, type and name, culink with nr and
            // nr2, and voltage_sensor_module.
            doc.LoadXml("<wirings><lib/><wiring><dp>"
                + "<bus subsystem=\"3\"><slave address=\"3\"><control_unit nr=\"1\" type=\"x\" name=\"\">"
                + "<cliq index=\"0\"><culink nr=\"5\" nr2=\"6\"/><voltage_sensor_module nr=\"7\"/></cliq></control_unit></slave>"
                + "<slave address=\"4\"><control_unit nr=\"2\"/></slave></bus>"
                + "<bus subsystem=\"1\"><slave address=\"3\"><control_unit nr=\"3\"/></slave></bus>"
                + "</dp></wiring></wirings>");

            // True because the document was changed.
            Assert.True(UPTConvert.Convert26To44(doc));

            Assert.Null(doc.DocumentElement.SelectSingleNode("lib"));
            // In these cases the new control unit element depends on its place: bus 3 slave 3
            // becomes control_unit_ncu, bus 3 slave 4 control_unit_nx, and bus 1 control_unit_cu.
            var ncu = (XmlElement)doc.SelectSingleNode("//bus[@subsystem='3']/slave[@address='3']/control_unit_ncu");
            Assert.NotNull(ncu);
            Assert.Equal("1", ncu.GetAttribute("compnr"));
            // nr becomes compnr, and the old type and name attributes are dropped, even the empty
            // name.
            Assert.False(ncu.HasAttribute("nr") || ncu.HasAttribute("type") || ncu.HasAttribute("name"));
            var link = (XmlElement)ncu.SelectSingleNode("cliq/cu_link");
            Assert.Equal("5", link.GetAttribute("compnr"));
            // On the link, nr2 becomes compnr2.
            Assert.Equal("6", link.GetAttribute("compnr2"));
            Assert.Equal("7", ((XmlElement)ncu.SelectSingleNode("cliq/voltage_sensing_module")).GetAttribute("compnr"));
            Assert.Equal("2", ((XmlElement)doc.SelectSingleNode("//slave[@address='4']/control_unit_nx")).GetAttribute("compnr"));
            Assert.NotNull(doc.SelectSingleNode("//bus[@subsystem='1']/slave/control_unit_cu"));
            // No control_unit element is left anywhere.
            Assert.Null(doc.SelectSingleNode("//control_unit"));
        }

        [Fact]
        public void Convert26To44_LeavesCurrentFormatUnchanged()
        {
            const string xml = "<wirings version=\"4.8.0.0\"><wiring><dp><bus subsystem=\"3\"><slave address=\"3\">"
                + "<control_unit_ncu compnr=\"1\" name=\"CU\"><cliq index=\"0\"><cu_link compnr=\"5\"/></cliq></control_unit_ncu>"
                + "</slave></bus></dp></wiring></wirings>";
            var doc = new XmlDocument();
            doc.LoadXml(xml);

            // The serialized text before the call, to show that nothing changed.
            string before = doc.OuterXml;

            // False means nothing was converted.
            Assert.False(UPTConvert.Convert26To44(doc));
            Assert.Equal(before, doc.OuterXml);
        }

        [Fact]
        public void DeploymentArguments_RoundTripThroughXml()
        {
            var args = new UPTDeploymentArguments(@"C:\deploy", "plant")
            {
                FileExtension = ".upt",
                KnowHowProtected = true,
                LogFile = "deploy.log",
                Title = "Line 1",
                SilentMode = true,
            };
            // FileName joins the name and extension, and File puts it into the folder.
            Assert.Equal("plant.upt", args.FileName);
            Assert.Equal(@"C:\deploy\plant.upt", args.File);

            var ser = new XmlSerializer(typeof(UPTDeploymentArguments));
            var sw = new StringWriter();
            ser.Serialize(sw, args);
            var doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            // The root and element names of the XML form differ from the property names.
            Assert.Equal("DeploymentArgumentSettings", doc.DocumentElement.Name);
            Assert.Equal("plant", doc.DocumentElement["deployNameWithoutExtension"].InnerText);
            Assert.Equal(@"C:\deploy", doc.DocumentElement["deployDir"].InnerText);
            Assert.Equal("true", doc.DocumentElement["deployRunSilentMode"].InnerText);

            // Read back, the values return, and File is rebuilt to the same path from the folder
            // and name.
            var back = (UPTDeploymentArguments)ser.Deserialize(new StringReader(sw.ToString()));
            Assert.Equal(".upt", back.FileExtension);
            Assert.True(back.KnowHowProtected);
            Assert.Equal("deploy.log", back.LogFile);
            Assert.Equal("Line 1", back.Title);
            Assert.Equal(args.File, back.File);
        }

        [Fact]
        public void DeploymentArguments_LogFileDefaultsToDeployFileAndCreatesItsFolder()
        {
            // A folder that does not exist yet.
            string dir = Path.Combine(Path.GetTempPath(), "uptdeploy" + System.Guid.NewGuid().ToString("N"));
            var args = new UPTDeploymentArguments(dir, "plant") { FileExtension = ".upt" };

            // With no LogFile set, it is the deploy file with the extension .log.
            Assert.Equal(Path.ChangeExtension(args.File, ".log"), args.LogFile);
            // Reading LogFile has created its folder, which the test then deletes.
            Assert.True(Directory.Exists(Path.GetDirectoryName(args.LogFile)));
            Directory.Delete(Path.GetDirectoryName(args.LogFile), true);
        }

        [Fact]
        public void SDB100_ReadsNestedHardwareConfiguration()
        {
            const string xml = "<NCU AUTName=\"NCU1\" Name=\"NCU_720\" MLFB=\"6FC-1\">"
                + "<PLC Name=\"PLC1\"><SubSlot InAddr=\"256\"><Port><PortName>P1</PortName></Port><Port><PortName>P2</PortName></Port></SubSlot></PLC>"
                + "<BUS Ident=\"DP1\"><SlaveOrDevice Vendor=\"V\" SlaveAdr=\"10\"><GsdFile>dev.gsd</GsdFile>"
                + "<DO Name=\"AX1\" SlotNo=\"4\"><Telegramm Drive_ID=\"3\" InAddr=\"300\" InAddrRange=\"20\"/></DO>"
                + "</SlaveOrDevice></BUS><BUS Ident=\"DP2\"/>"
                + "<XMLVersion>2</XMLVersion></NCU>";

            var ncu = (SDB100.NCU)new XmlSerializer(typeof(SDB100.NCU)).Deserialize(new StringReader(xml));

            Assert.Equal("NCU1", ncu.AUTName);
            Assert.Equal("NCU_720", ncu.Name);
            // Repeated Port elements fill a list.
            Assert.Equal(2, ncu.PLC.SubSlot[0].Port.Count);
            Assert.Equal("P2", ncu.PLC.SubSlot[0].Port[1].PortName);
            Assert.Equal(256, ncu.PLC.SubSlot[0].InAddr);
            // InAddr was present, so its Specified flag is set; OutAddr was absent, so its flag
            // stays false below.
            Assert.True(ncu.PLC.SubSlot[0].InAddrSpecified);
            // The empty second BUS element still counts.
            Assert.Equal(2, ncu.BUS.Count);
            var dev = ncu.BUS[0].SlaveOrDevice[0];
            Assert.Equal("V", dev.Vendor);
            Assert.Equal(10, dev.SlaveAdr);
            Assert.Equal("dev.gsd", dev.GsdFile);
            Assert.Equal("AX1", dev.DO[0].Name);
            Assert.Equal(4, dev.DO[0].SlotNo);
            var tel = dev.DO[0].Telegramm[0];
            // Drive_ID is read as text, the other values as numbers.
            Assert.Equal("3", tel.Drive_ID);
            Assert.Equal(20, tel.InAddrRange);
            Assert.False(tel.OutAddrSpecified);
            Assert.Equal(2, ncu.XMLVersion);
        }
    }
}
