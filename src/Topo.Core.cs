using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using AcxASCII;
using AcxASCIIDoc;
using UpControlLib;
using UPTX;
using UzLib;

namespace UPTData
{
    /// <summary>
    /// State of a topology: its busses, modes, folders, variable handler, NC and ADM data, and the
    /// steps that restore it after reading and stage it for the exports.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(UpPropertiesTypeConverter))]
    public partial class Topo : TopoContainerElement, IListViewItemAdapter, IDataGridViewRowAdapter
    {
        #region fields
        /// <summary>
        /// Device ids are handed out across all topologies, so one registry serves every instance.
        /// </summary>
        private static UPT.Com.Naming.DeviceIds _deviceIds = new UPT.Com.Naming.DeviceIds();

        private BusList _busses;
        private TOPOMODE _mode = TOPOMODE.NC;
        private ADMMODE _admMode = ADMMODE.NONE;
        private bool _readOnly = true;
        private bool _arcFormat;
        private bool _arcContainsNC;
        private bool _isARD;
        private string _dataDir;
        private string _lastchange;
        private USTVERS _ustVersion = USTVERS.UST;
        private uint _id;
        internal ushort _deviceId;
        private TopoDOVarHandler _varHandler;
        /// <summary>
        /// The NC data of an archive folder are not copied with the topology; a copy reads them
        /// from the original.
        /// </summary>
        [NonSerialized]
        private UPDData.NC _ncData;
        private ADMData _admData;
        /// <summary>
        /// The library is not part of a copy of the topology, so a clone stays detached.
        /// </summary>
        [NonSerialized]
        private TopoLib _parentLib;
        [NonSerialized]
        private StopClock _sWatch;
        #endregion

        #region ctor
        public Topo(string name, string lastChange)
        {
            _busses = new BusList();
            _busses.ParentTopo = this;
            Name = name;
            _lastchange = lastChange;
            _varHandler = new TopoDOVarHandler(UTZEntryFactory.Instance, this);
            _admData = new ADMData(this);
        }
        #endregion

        #region properties
        [Browsable(false), XmlIgnore]
        public BusList Busses
        {
            get { return _busses; }
        }

        [UpPropertyOrder(2)]
        [XmlIgnore]
        public TOPOMODE Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        [UpPropertyOrder(5)]
        [XmlIgnore]
        public ADMMODE ADMMode
        {
            get { return _admMode; }
            set { _admMode = value; }
        }

        /// <summary>
        /// A topology is read-only until a project or the library takes it over.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// The topology was read from a drive archive and is not yet taken over by a library.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public bool ArcFormat
        {
            get { return _arcFormat; }
            set { _arcFormat = value; }
        }

        [Browsable(false), XmlIgnore]
        public bool ArcContainsNC
        {
            get { return _arcContainsNC; }
            set { _arcContainsNC = value; }
        }

        [Browsable(false), XmlIgnore]
        public bool IsARD
        {
            get { return _isARD; }
            set { _isARD = value; }
        }

        /// <summary>
        /// Name of the data folder. A project archive holds each data folder at its top, and Load
        /// unpacks the archive into the global temp folder.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public string DataDir
        {
            get { return _dataDir; }
            set { _dataDir = value; }
        }

        /// <summary>
        /// Absolute data folder, null while no DataDir is set.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public string DataPathAbs
        {
            get { return string.IsNullOrEmpty(_dataDir) ? null : Path.Combine(UpStuff.GetGlobalTempDirectory(), _dataDir); }
        }

        /// <summary>
        /// The NC archive folder inside the data folder, null while no DataDir is set. The folder
        /// itself may not exist yet.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public string ArcPathAbs
        {
            get { return DataPathAbs == null ? null : Path.Combine(DataPathAbs, "arc"); }
        }

        /// <summary>
        /// Root of the parameter descriptions, a PD folder beside this library.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public string PDPath
        {
            // The code base is the folder the library was loaded from, also when it runs from a
            // shadow copy.
            get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(Topo).Assembly.CodeBase).LocalPath), "PD"); }
        }

        [UpPropertyOrder(6), ReadOnly(true)]
        [XmlIgnore]
        public string LastChange
        {
            get { return _lastchange; }
            set { _lastchange = value; }
        }

        [UpPropertyOrder(3)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [XmlIgnore]
        public USTVERS USTVersion
        {
            get { return _ustVersion; }
            set { _ustVersion = value; }
        }

        /// <summary>
        /// Version of the control units: the common one, MIX when they differ and UTZUnknown when
        /// there is no control unit. Setting a selectable value sets it on every control unit.
        /// </summary>
        [UpPropertyOrder(4)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [UpPropertyEnumValueProvider("DynamicPropertyEnumValueProvider")]
        [UpPropertyEnumAllowedVals(UTZVERS.UTZ492)]
        [XmlIgnore]
        public UTZVERS UTZVersion
        {
            get
            {
                List<UTZVERS> versions = getControlUnits().Select(cu => cu.UTZVersion).Distinct().ToList();
                if (versions.Count == 0)
                    return UTZVERS.UTZUnknown;
                return versions.Count == 1 ? versions[0] : UTZVERS.MIX;
            }
            set
            {
                if (value < UTZVERS.UTZUnknown)
                {
                    foreach (ControlUnit cu in getControlUnits())
                    {
                        if (cu.UTZVersion != value)
                        {
                            cu.UTZVersion = value;
                            cu.SetModified();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Format version of the topology, taken from USTVersion: UST (48) gives 4.8.0.0.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public System.Version Version
        {
            get { return new System.Version((int)_ustVersion / 10, (int)_ustVersion % 10, 0, 0); }
        }

        [Browsable(false), XmlIgnore]
        public uint ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [Browsable(false), XmlIgnore]
        public UPT.Com.Naming.DeviceIds DeviceIds
        {
            get { return _deviceIds; }
        }

        [Browsable(false), XmlIgnore]
        public TopoLib ParentLib
        {
            get { return _parentLib; }
            set
            {
                _parentLib = value;
                // Changes are reported through the library to the project and the views.
                ParentObject = value;
            }
        }

        [Browsable(false), XmlIgnore]
        public UPTProject ParentProject
        {
            get { return _parentLib != null ? _parentLib.ParentProject : null; }
        }

        [Browsable(false), XmlIgnore]
        public TopoDOVarHandler VarHandler
        {
            get { return _varHandler; }
        }

        [Browsable(false), XmlIgnore]
        public UPDData.NC NCData
        {
            get { return _ncData; }
            set { _ncData = value; }
        }

        [Browsable(false), XmlIgnore]
        public ADMData ADMData
        {
            get { return _admData; }
        }

        private StopClock sWatch
        {
            get { return _sWatch ?? (_sWatch = new StopClock()); }
        }
        #endregion

        #region TopoObject overrides
        /// <summary>
        /// A change stamps the topology with the current time. Loading restores the stored time
        /// after its own changes.
        /// </summary>
        public override void SetModified()
        {
            _lastchange = DateTime.Now.ToString("g");
            base.SetModified();
        }

        public override void ResetModified()
        {
            base.ResetModified();
            GetComps().ForEach(comp => comp.ResetModified());
            _varHandler.ResetModified();
            _admData.ResetModified();
        }

        public override bool IsSubModified()
        {
            return GetComps().Exists(comp => comp.Modified)
                || _varHandler.Modified || _varHandler.IsSubModified()
                || _admData.Modified || _admData.IsSubModified();
        }

        public override void SetParents()
        {
            _busses.ParentTopo = this;
            foreach (Bus bus in _busses)
            {
                bus.ParentTopo = this;
                bus.Slaves.ParentBus = bus;
                foreach (Slave slave in bus.Slaves)
                {
                    slave.ParentBus = bus;
                    if (slave.Cu != null)
                        slave.SetParents();
                }
            }
            _varHandler.ParentTopo = this;
            _varHandler.SetParents();
            _admData.ParentObject = this;
            _admData.SetParents();
        }

        public override void Rename(string name)
        {
            base.Rename(name);
            if (_ncData != null)
                _ncData.FilePath = Name;
        }
        #endregion

        #region TopoElement overrides
        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> subElements = new List<TopoElement>();
            foreach (Bus bus in _busses)
            {
                subElements.Add(bus);
                subElements.AddRange(bus.GetAllSubElements());
            }
            return subElements;
        }

        public override void GenerateDOProps(bool force)
        {
            _busses.ForEach(delegate(Bus bus)
                {
                    bus.GenerateDOProps(force);
                });
        }
        #endregion

        #region public methods
        /// <summary>
        /// Copy of the topology. The deep copy holds its own busses, variables and ADM data, shares
        /// the NC data and is not attached to a library.
        /// </summary>
        public Topo Clone(bool deep)
        {
            if (!deep)
                return MemberwiseClone() as Topo;

            // The copy has no parent; TopoObject.Clone sets its inner parent links again.
            Topo clone = base.Clone() as Topo;
            clone._ncData = _ncData;
            // The links from variables to their components are not copied; setting each
            // component's variable again lists it there.
            foreach (Component comp in clone.GetComps())
            {
                DOCompBase doComp = comp as DOCompBase;
                if (doComp != null && doComp.DOVar != null)
                    doComp.DOVar = doComp.DOVar;
            }
            return clone;
        }

        /// <summary>
        /// Ends the topology after it left its library: it is detached and its unpacked data folder
        /// in the temp folder is removed.
        /// </summary>
        public void Close()
        {
            ParentLib = null;
            string dataPath = DataPathAbs;
            string tempPath = Path.GetFullPath(UpStuff.GetGlobalTempDirectory());
            if (dataPath != null && Directory.Exists(dataPath)
                && Path.GetFullPath(dataPath).StartsWith(tempPath, StringComparison.OrdinalIgnoreCase)
                && Path.GetFullPath(dataPath).Length > tempPath.Length)
            {
                try
                {
                    Directory.Delete(dataPath, true);
                }
                catch (Exception ex)
                {
                    _msg.ExceptionExHandler(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Makes component names unique within the topology; with fromArc they get the archive
        /// naming with bus and slave.
        /// </summary>
        public void CorrectCompNames(bool fromArc)
        {
            ComponentList comps = GetComps();
            foreach (Component comp in comps)
            {
                comp.CorrectCompName(comps, fromArc);
            }
        }

        /// <summary>
        /// Gives devices without a name a default one and makes the names unique within the
        /// topology.
        /// </summary>
        public void CorrectDeviceNames()
        {
            List<Device> devices = GetDevices();
            foreach (Device device in devices)
            {
                device.CorrectDeviceName(devices);
            }
        }

        /// <summary>
        /// Removes motors that another device already holds and sets the node indices inside the
        /// devices.
        /// </summary>
        public void CorrectDevices()
        {
            deleteExtraMotors();
            correctGroupIndices();
        }

        /// <summary>
        /// Reads a dp element: the busses and the ADM data. With ust set, the element is the root
        /// of a UST file and its mode is taken over. Afterwards the parent links, the variables of
        /// reference components, the CU links, the cliqs and the devices are restored.
        /// </summary>
        public bool ImportFromDPNode(XmlNode dp, bool ust)
        {
            XmlElement dpElement = dp as XmlElement;
            if (dpElement == null)
                return false;
            try
            {
                if (ust)
                {
                    TOPOMODE mode;
                    // A UST file names only the UTZ mode; any other file is a UST topology.
                    Mode = Enum.TryParse(dpElement.GetAttribute("mode"), out mode) ? mode : TOPOMODE.UST;
                }

                _busses.Clear();
                foreach (XmlNode node in dpElement.ChildNodes)
                {
                    if (node is XmlElement && node.Name == "bus")
                    {
                        Bus bus = UpSerial.FromXmlTag(node as XmlElement, typeof(Bus)) as Bus;
                        if (bus != null)
                            _busses.Add(bus);
                    }
                }
                SetParents();
                extendDOVarRefs();
                correctCuLinks();
                correctCliqs();
                generateDevices();

                _admData.ImportFromXml(dpElement);
                // The ADM data names its variables; they are the component variables of this
                // topology until UpdateVars links everything to the library.
                DOVarList vars = GetLinkedVars();
                foreach (DOData dat in _admData.DODats)
                {
                    TopoDOVar var = dat.DOVar == null ? null : vars.GetVarByVarName(dat.DOVar.Name) as TopoDOVar;
                    if (var != null)
                        dat.DOVar = var;
                }
                return true;
            }
            catch (Exception ex)
            {
                _msg.ExceptionExHandler(ex.Message, ex);
                return false;
            }
        }
        #endregion

        #region private methods
        private List<ControlUnit> getControlUnits()
        {
            List<ControlUnit> cus = new List<ControlUnit>();
            foreach (Bus bus in _busses)
                foreach (Slave slave in bus.Slaves)
                    if (slave.Cu != null)
                        cus.Add(slave.Cu);
            return cus;
        }

        /// <summary>
        /// DO variables of a slave that carry a DO number, in DO number order.
        /// </summary>
        private List<TopoDOVar> getNumberedDOVars(Slave slave)
        {
            return slave.GetDOs().Keys.Where(var => var.DONr.HasValue).OrderBy(var => var.DONr.Value).ToList();
        }

        /// <summary>
        /// Builds the parameter set of a DO from the topology alone, without a parameter
        /// description.
        /// </summary>
        private IPsDocument generateDefaultPsDocFromDO(TopoDOVar var)
        {
            Slave slave = var.LinkedComps.Count > 0 ? var.LinkedComps[0].ParentSlave : null;
            List<Component> doComps = slave != null ? slave.GetDOComps(var) : new List<Component>();
            List<TopoDOVar> allVars = slave != null ? getNumberedDOVars(slave) : new List<TopoDOVar> { var };
            List<Component> allComps = slave != null ? slave.GetComps() : new List<Component>();
            return generatePsDocFromDO(var, doComps, allVars, allComps, null, null, string.Empty, new Dictionary<string, string>());
        }

        /// <summary>
        /// Writes the drive parameter files of every slave below arcDir:
        /// DRV\BUS&lt;b&gt;.DIR\SLAVE&lt;a&gt;.DIR\PS0000&lt;nr&gt;.TEA per DO plus PS000000 and PS000099,
        /// and the used parameter descriptions to arcDir\DRV. Existing files are merged; with a
        /// writer, their kept old values are written to it as PS data.
        /// </summary>
        private bool setBusListToArcDir(string arcDir, StreamWriter psDataWriter)
        {
            try
            {
                const string pdView = "000";
                Dictionary<string, string> usedPDFiles = new Dictionary<string, string>();
                foreach (Bus bus in _busses.FindAll(b => b.Subsystem.HasValue))
                {
                    foreach (Slave slave in bus.Slaves.FindAll(s => s.Address.HasValue))
                    {
                        TopoDOVar cuVar = slave.Cu == null ? null : slave.Cu.DOVar;
                        if (cuVar == null)
                            continue;
                        string slavePath = arcDir + string.Format(@"\DRV\BUS{0}.DIR\SLAVE{1}.DIR", bus.Subsystem.Value, slave.Address.Value);
                        if (!Directory.Exists(slavePath))
                            Directory.CreateDirectory(slavePath);

                        System.Version sinamicsVer = GetSinamicsVersionFromUtzVers(slave.Cu.UTZVersion);
                        List<TopoDOVar> vars = getNumberedDOVars(slave);
                        List<Component> allComps = slave.GetComps();
                        foreach (TopoDOVar var in vars)
                        {
                            ASCIIPsDocument psDoc = generatePsDocFromDO(var, slave.GetDOComps(var), vars, allComps, sinamicsVer, psDataWriter, pdView, usedPDFiles);
                            // A missing parameter description is already reported; that DO gets
                            // no file.
                            if (psDoc != null)
                                writePsDocToFile(psDoc, Path.Combine(slavePath, string.Format("PS0000{0:00}.TEA", var.DONr.Value)), psDataWriter);
                        }
                        generatePS000000File(slavePath, cuVar, sinamicsVer, psDataWriter, pdView, usedPDFiles);
                        generatePS000099File(slavePath, cuVar, vars, slave.Address.Value, sinamicsVer, psDataWriter, pdView, usedPDFiles);
                    }
                }
                // The files name their description as name_version.ext, so it is stored under
                // that name.
                foreach (KeyValuePair<string, string> pd in usedPDFiles)
                {
                    string target = Path.Combine(arcDir, "DRV", pd.Key);
                    if (!Directory.Exists(Path.GetDirectoryName(target)))
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(pd.Value, target, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                _msg.ExceptionExHandler(ex.Message, ex);
                return false;
            }
        }
        #endregion
    }
}
