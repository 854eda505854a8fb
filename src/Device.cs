/*
 * Groups topology components into devices: the abstract Device answers its own properties (order
 * number, reference designator, serial number, modified flag, errors, init, reduce, cliq
 * correction) by reading or writing its internal components as returned by GetInternalComps. The
 * intermediate bases hold fixed component slots: SMWithEncDevice for a sensor module with encoder,
 * CUWithMMDevice for control unit, motor module and sensor module, MultiMMDevice for several
 * indexed motor modules. The static Device.Create consumes a component list pass by pass, trying
 * the specialised factories in a fixed order, otherwise building a single-component device by
 * reflection. Each device built is then given a unique name against the topology's devices by
 * CorrectDeviceName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using UPTD;
using UPTX;
using UPRes;
using UzLib;
using UpControlLib;


namespace UPTData
{
    /// <summary>
    /// base-Klasse für Devices als Baugruppe (SCompDevice, MMDevice, CBCUDevice, usw.)
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(UpPropertiesTypeConverter))]
    public abstract class Device : CompDevBase, IListViewItemAdapter
    {
        /// <summary>
        /// Backing store for FirstVersion; it is only read and written through that property in
        /// this class.
        /// </summary>
        private string _firstVers;
        private string _endVers;

        /// <summary>
        /// Shape bits of rows shown inside their device.
        /// </summary>
        public static class SHPATTR
        {
            /// <summary>
            /// Row of an internal component: the short (type) row, where the state is in column
            /// CELLSTY.COMPSTATE instead of CELLS.COMPSTATE; the same bit as SHAPEMASKS.TYPE.
            /// </summary>
            public static readonly VIEW_ITEM_SHAPE_MASKS InternalComp = 0x10;
        }

        /// <summary>
        /// Alle internen Cliqs
        /// </summary>
        [Browsable(false)]
        public abstract CliqList Cliqs
        { get; }

        /// <summary>
        /// Almost every delegating member here iterates this list. The implementations below build
        /// a new list on each call, so adding to or removing from the result does not change the
        /// device.
        /// </summary>
        public abstract ComponentList GetInternalComps();

        public abstract Component GetTopoRepresentation(Component uplinkComp = null);

        /// <summary>
        /// The device keeps no cliq state of its own to correct, so the work is handed to each
        /// internal component.
        /// </summary>
        public virtual void CorrectCliqs()
        {
            foreach (Component comp in GetInternalComps())
                comp.CorrectCliqs();
        }

        #region Eigenschaften -----------------------------------------------------------------------


        /// <summary>
        /// Gerätebezeichnung
        /// </summary>
        [UpCategoryOrder(0)]
        [UpPropertyOrder(0)]
        [ReadOnly(true)]
        [XmlIgnore]
        public string DeviceClass
        {
            // The first matching type test wins, so a subclass must be tested before any of its
            // base types to get its own label. TM54F and TM share one label, and a type matched by
            // no test yields "?".
            get
            {
                if (this is NCU) return "NCU"; 
                if (this is PPU) return "PPU"; 
                if (this is NX) return "NX"; 
                if (this is CU305) return "CU305";
                if (this is CU310) return "CU310"; 
                if (this is CU320) return "CU320"; 
                if (this is LM) return "Line Module"; 
                if (this is SMM) return "Single Motor Module"; 
                if (this is DMM) return "Double Motor Module"; 
                if (this is COMBI3) return "S120 Combi (3 Axis)"; 
                if (this is COMBI4) return "S120 Combi (4 Axis)"; 
                if (this is HFMM) return "HF Motor Module"; 
                if (this is HFDM) return "HF Damping Module"; 
                if (this is HFSFM) return "HF Choke Module"; 
                if (this is HLA) return "HLA Module"; 
                if (this is SMC) return "SMC / SME"; 
                if (this is SMI) return "DQI- / SMI-Motor"; 
                if (this is DQE) return "DQ-Encoder (ext)"; 
                if (this is VSM) return "Voltage Sensing Module"; 
                if (this is MotEnc) return "Motor with Encoder"; 
                if (this is MOTOR) return "Motor"; 
                if (this is ENCODER) return "Encoder"; 
                if (this is HLAVALVE) return "HLA Valve"; 
                if (this is HLAACT) return "HLA Cylinder"; 
                if (this is HUB) return "HUB Module"; 
                if ((this is TM54F)||(this is TM)) return "Terminal Module"; 
                if (this is TB) return "Terminal Board"; 
                if (this is CB) return "Communication Board"; 
                if (this is S120M) return "S120M";
                return "?";
            }
        }
        /// <summary>
        /// The class label doubles as the name stem, so CorrectDeviceName and Create build names
        /// such as "Line Module_01" from it.
        /// </summary>
        public override string GetDefaultName()
        {
            return DeviceClass;
        }

        /// <summary>
        /// Gerätegruppe für Wely-Ansicht
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public string DeviceGroup
        {
            // Branches are tried in order and the first match decides, e.g. a device holding both
            // a ControlUnit and a MotorModule is reported as "Control Unit", never "Servo".
            // Components that match the hydraulic test are also reported as "Servo HF". With no
            // internal components, or none matching, the result is "unknown".
            get
            {
                string group = "unknown";
                //Control Unit and CU/NX extension buses
                ComponentList compList = GetInternalComps();
                if (compList.Exists(c => (c is ControlUnit) || (c is CBComp)))
                    group = "Control Unit";
                //Servo Power Module
                else if (compList.Exists(c => (c is MotorModule) || (c is SensorModule) || (c is MotorComp) || (c is EncoderComp)))
                    group = "Servo";
                //Servo HF Power Module
                else if (compList.Exists(c => (c is HFMotorModule) || (c is DampingModule) || (c is SineFilterModule)))
                    group = "Servo HF";
                // Hydraulic Line Axis
                else if (compList.Exists(c => (c is HLAMotorModule) || (c is HLAValveComp) || (c is HLAValveComp)))
                    group = "Servo HF";
                //Line Module, VSM
                else if (compList.Exists(c => (c is LineModule) || (c is VoltageSensingModule)))
                    group = "Infeed";
                // Terminal  Module
                else if (compList.Exists(c => (c is TerminalModule)))
                    group = "Terminal Modules";
                // Hub Module
                else if (compList.Exists(c =>(c is HubModule) || (c is HubPart) ) )
                    group = "Hub";
                //BICO/NAMUR Board
                else if (compList.Exists(c => (c is TBComp)))
                    group = "Terminal Board";
                return group;
            }
        }

        /// <summary>
        /// Get and set only pass through to the base; the override exists to attach the grid
        /// attributes and the display name.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(false)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [DisplayName("DeviceName")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [TypeConverter(typeof(StrConverter))]
        [UpCategoryOrder(0)]
        [UpPropertyOrder(2)]
        [Browsable(true)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [XmlIgnore]
        public override string Mlfb
        {
            // Reads from the first internal component only, so the device shows whatever that
            // component holds; the setter writes the same value to every component, after which
            // all of them agree. A device without internal components reads as an empty string.
            get
            {
                Component comp = GetInternalComps().FirstOrDefault();
                if (comp == null) return string.Empty;
                return comp.Mlfb;
            }
            set
            {
                GetInternalComps().ForEach(c => { c.Mlfb = value; });
            }

        }

        [UpPropertyOrder(27)]
        [ReadOnly(true)]
        [XmlIgnore]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public virtual string HWSerialNr
        {
            // Read from the first internal component like Mlfb, but the setter discards the value.
            // Whether the row is shown at all is decided in DynamicPropertyAttributesProvider.
            get
            {
                Component comp = GetInternalComps().FirstOrDefault();
                if (comp == null) return string.Empty;
                return comp.HWSerialNr;
            }
            set
            {

            }
        }

        /// <summary>
        /// Gerätebeschreibung
        /// </summary>
        [UpPropertyOrder(30)]
        [DisplayName("DeviceDesc")]
        [XmlAttribute("desc")]
        [ReadOnly(true)]
        [Browsable(false)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public override string Desc
        {
            get
            {
                return base.Desc;
            }            
            set
            {
                base.Desc = value;
            }
        }

        /// <summary>
        /// Die übergeordnete Baugruppe (z.B. bei Mehrkomponenten-Baugruppen wird dies die CU sein)
        /// Nur der Uplink der Bauguppe wird zurückgeliefert.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override UPTX.TopoObject ParentObject
        {
            // The device has no parent of its own; it reports the parent of its uplink component,
            // or null when GetUplinkComp finds none. Assignments are ignored.
            get
            {
                Component uplink = GetUplinkComp();
                if (uplink == null) return null;
                return uplink.ParentObject;
            }
            set
            {
            }
        }

        /// <summary>
        /// Referenzbezeichner
        /// </summary>
        [UpPropertyOrder(29)]
        [XmlAttribute("rds")]
        [ReadOnly(false)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public string BMK
        {
            // Same pattern as Mlfb: read from the first internal component, written to all of
            // them.
            get
            {
                Component comp = GetInternalComps().FirstOrDefault();
                if (comp == null) return string.Empty;
                return comp.BMK;
            }
            set
            {
                GetInternalComps().ForEach(c => { c.BMK = value; });
            }

        }

        /// <summary>
        /// zum Durchschleifen des Modified-Flags
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override bool Modified
        {
            // ORs the base flag with each internal component's flag, so a single changed component
            // marks the whole device as modified.
            get
            {
                bool ret = base.Modified;
                foreach (Component comp in GetInternalComps())
                    ret |= comp.Modified;
                return ret;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string FirstVersion
        {
            get { return _firstVers; }
            set { _firstVers = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string EndVersion
        {
            get { return _endVers; }
            set { _endVers = value; }
        }

        #endregion

        /// <summary>
        /// The base clone is cast with "as", so the result is null if the base returns an object
        /// that is not a Device.
        /// </summary>
        public Device Clone()
        {
            return base.Clone() as Device;
        }

        
        /// <summary>
        /// liefert true, wenn die Komponente über die interne Struktur des Devices enthalten ist.
        /// </summary>
        /// <param name="comp"></param>
        /// <returns></returns>
        public bool ContainsInternalComp(Component comp)
        {
            // Membership is decided by Component.Equals, not by reference comparison at this
            // level.
            foreach (Component c in GetInternalComps())
                if (c.Equals(comp)) return true;
            return false;
        }

        /// <summary>
        /// Liefert die erste interne Komponente, deren Elternkomponente fehlt
        /// oder zu einer anderen Baugruppe gehört. Falls keine vorhanden ist, wird null zurückgegeben.
        /// </summary>
        /// <returns></returns>
        public Component GetUplinkComp()
        {
            // The uplink is the first internal component whose parent is missing or carries a
            // device name other than this device's Name. When several qualify, the order of
            // GetInternalComps decides; e.g. for CUWithMMDevice the control unit is checked before
            // the motor and sensor modules.
            foreach ( Component intComp in GetInternalComps() )
                if ( (intComp.ParentComp == null) || (intComp.ParentComp.DeviceName != Name) )
                   return intComp;
            return null;
        }

        /// <summary>
        /// Liefert die Verbindungen der Baugruppe zu den anderen Komponenten oder Baugruppen zurück.
        /// (Die Verbindungen der internen Komponenten untereinander werden nicht zurück gegeben)
        /// </summary>
        /// <returns></returns>
        public virtual List<Connection> GetConnections()
        {
            // Starts from the device-level cliqs (skipped when null), then adds each internal
            // component's non-cliq connections whose target is missing or belongs to a device
            // other than this one. Connections between two internal components are therefore left
            // out.
            List<Connection> cons = new List<Connection>();
            if (Cliqs != null)
            {
                cons.AddRange(Cliqs);
            }
            foreach (Component comp in GetInternalComps())
            {
                foreach (Connection con in comp.GetNonCliQConnections())
                {
                    if ((con.Comp == null) || (con.Comp.Device != this))
                    {
                        cons.Add(con);
                    }
                }
            }
            return cons;
        }

        /// <summary>
        /// Cliq-Verbindungen zwischen den internen Komponenten der Baugruppe werden auf null gesetzt
        /// </summary>
        public virtual void PrepareForTopo()
        {
            // For each internal component c, every cliq on the other internal components that
            // points at c gets its Comp set to null. After all passes no cliq links two internal
            // components, so only external links remain. This changes the components in place.
            ComponentList ilist = GetInternalComps();
            for (int i = 0; i < ilist.Count; i++)
            {
                Component c = ilist[i];
                foreach(Component local in ilist)
                {
                    if (!c.Equals(local))
                    {
                        foreach (Cliq con in local.Cliqs)
                        {
                            if (ilist[i].Equals(con.Comp))
                                con.Comp = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as one internal component reports errors; a device without internal
        /// components has none.
        /// </summary>
        public virtual bool HasErrors()
        {
            foreach(Component c in GetInternalComps())
            {
                if (c.HasErrors()) return true;
            }
            return false;
        }

        /// <summary>
        /// Each internal component reduces itself; subclasses with fixed slots override this to do
        /// nothing.
        /// </summary>
        public virtual void Reduce()
        {
            foreach(Component c in GetInternalComps())
            {
                c.Reduce();
            }
        }

        public override void SetParents()
        {
            //nothing to do
        }
        /// <summary>
        /// Ob die Baugruppe ein freies passendes (weil Typenunabhängiges) Interface besitzt (UPT 4.0-Vormaliger IF-Cliq).
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        public override bool CanConnect(TopoElement el)
        {
            return false;
		}

        /// <summary>
        /// Ob die Baugruppe einen freies passendes (weil Typenunabhängiges) Interface besitzt (UPT 4.0-Vormaliger IF-Cliq).
        /// </summary>
        public override bool CanConnectType(string format)
        {
            return false;
        }

        /// <summary>
        /// Initialisierung der Baugruppe über die Initialisierung aller internen Komponenten.
        /// </summary>
        public override void Init()
        {
            //Init muss auf Komponentenebene stattfinden, da hier den 'HasNodeID' auf
            //false gesetzt wird
            GetInternalComps().ForEach(c => { c.Init(); });
        }

        /// <summary>
        /// Called by Create and needs a non-null devList. A missing name first becomes
        /// "&lt;default&gt;_01" and the device is marked modified. Later renames in the loop do not
        /// call SetModified.
        /// </summary>
        public void CorrectDeviceName(List<Device> devList)
        {
            //Gerätenamen vorhanden
            if (Name == null)
            {
                // The "00" format pads the counter to at least two digits, giving "_01".
                Name = string.Format("{0}_{1:00}", GetDefaultName(), 1);
                SetModified();
            }

            //nun alle Geräte durchschauen, ob es den Namen schon gibt und ggf. inkrementieren
            string sname = Name; string snameRegex = @"(?<name>.*)_(?<num>[0-9]+)$";
            // The greedy name group keeps everything before the last "_digits" suffix, e.g.
            // "A_1_05" gives the stem "A_1". A name without a numeric suffix is used whole as the
            // stem.
            Match m = Regex.Match(Name, snameRegex);
            if (m.Success)
            {
                sname = m.Groups["name"].Value;
            }
            int i = 1;
            // While another device in the list (this one excluded) has the same Name, try stem_01,
            // stem_02 and so on. Example: this device is "Motor_01", and others are named
            // "Motor_01" and "Motor_02"; the stem is "Motor", _01 and _02 clash, and _03 is kept.
            while (devList.Any(d => (d!=this && d.Name == Name)) && i<int.MaxValue )
            {
                Name = sname + string.Format("_{0:00}", i++);
            }
        }

        /// <summary>
        /// Sämtliche Eigenschaften, die abhängig vom Contex gemacht werden müssen, werden hier eingetragen.
        /// Nicht vergessen wären die Propertyattribute eures Controles zu setzen.
        /// <br></br>
        /// <a href="..\codeProject\DynPropertyGridProvider\PropertyGrid_Banner.html" target="navigationFrame">Siehe DynPropertyGrid.</a>
        /// </summary>
        /// <param name="attributes"></param>
        public virtual void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
        {
            // The serial number row is only browsable for an existing topology that is both
            // read-only and in ArcFormat. Child rows become read-only with no topology, a
            // read-only topology, or a VarHandler that is both IsRef and IsUVDXRef.
            if (attributes.Name.Equals(PropertyHandler.GetPropertyName(() => HWSerialNr)))
                attributes.IsBrowsable = ParentTopo != null && ParentTopo.ReadOnly && ParentTopo.ArcFormat;
            if (ParentTopo == null || ParentTopo.ReadOnly || (ParentTopo.VarHandler.IsRef && ParentTopo.VarHandler.IsUVDXRef) )
                attributes.ChildsReadOnly = true;
        }

        //================================================================================
        #region Komponentenerstellung

        /// <summary>
        /// erstellt aus der Komponente ein Device.
        /// </summary>
        /// <param name="comp"></param>
        /// <returns></returns>
        public static Device Create(Component comp)
        {
            // Wraps the component in a new list, so the list Create consumes is not one the caller
            // holds.
            return Device.Create(new List<Component> { comp });
        }

        /// <summary>
        /// Teilt eine Gruppe von Komponenten in Devices auf.
        /// </summary>
        /// <returns></returns>
        public static Device Create(List<Component> compList)
        {
            // The list must not be empty, since compList[0] is read before the loop. The "unknown"
            // flag and the topology are taken once from the first component. A non-null
            // NodeIDSerialNr forces every device built in this call back to its default name
            // before deduplication.
            Device dev = null;
            bool unknown = (compList[0].NodeIDSerialNr != null);
            Topo topo = compList[0].ParentTopo;
            while (compList.Count > 0)
            {
                // The topology's device list is fetched anew on each pass and is used for naming
                // only; without a topology, devices are built but not named.
                List<Device> dList = topo!=null ? topo.GetDevices() : null;
                dev = null;
                //CU305/310
                if (compList.Exists(comp => comp is ControlUnit))
                {
                    // Control units are tried first, so a list with a ControlUnit never reaches
                    // the motor-module tests in this pass. If the factory returns null, the
                    // fallback below handles the first component.
                    dev = CUWithMMDevice.Create(compList);
                }
                //Multimotormodule
                else if (compList.Count(comp => comp is MotorModule) > 1)
                {
                    // More than one motor module is needed here; a single motor module falls
                    // through to the later tests.
                    dev = MultiMMDevice.Create(compList);
                }
                //Hydraulic-Line Axis (HLA)
                else if (compList.Exists(comp => comp is HLAMotorModule))
                {
                    dev = HLA.Create(compList);
                }
                //S120M
                else if (compList.Exists(comp => comp is SensorModule))
                {
                    dev = SMWithEncDevice.Create(compList);
                }
                //TM54F
                else if (compList.All(comp => comp is TerminalModule))
                {
                    dev = TM54F.Create(compList);                   
                }
                //Motor mit Encoder
                else if (compList.Exists(comp => comp is MotorComp))
                {
                    if (compList.Exists(comp => comp is EncoderComp))
                    {
                        dev = MotEnc.Create(compList);
                    }
                }

                //das restliche Zeug wird einfach zu "manuellen" Devices
                if (dev == null)
                {
                    // Scans the executing assembly for concrete SingleCompDevice subclasses and
                    // uses the first whose constructor accepts the first component's runtime type.
                    // When several qualify, GetTypes order decides. The first component is removed
                    // whether or not a constructor was found, so an unmatched component is dropped
                    // and that pass yields no device.
                    List<Type> types = Assembly.GetExecutingAssembly().GetTypes()
                                .Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(SingleCompDevice))).ToList();
                    foreach (Type type in types)
                    {
                        ConstructorInfo cons = type.GetConstructor(new Type[] { compList[0].GetType() });
                        if (cons != null)
                        {
                            dev = cons.Invoke(new object[] { compList[0] }) as Device;
                            break;
                        }
                    }
                    compList.RemoveAt(0);
                }
                
                //Gerätename vervollständigen
                if ( (dev!=null)&&(dList != null) )
                {
                    // Without a name, or when the "unknown" flag is set, the device restarts from
                    // "<default>_01" before CorrectDeviceName makes it unique.
                    if ((dev.Name == null) || unknown)
                        dev.Name = string.Format("{0}_01", dev.GetDefaultName());
                    dev.CorrectDeviceName(dList);
                }
            }
            // Only the device from the last pass is returned; it is null if that pass produced
            // none.
            return dev;
        }

        #endregion

        #region IListViewItemAdapter Members

        [Browsable(false)]
        [XmlIgnore]
        public override string ItemGroup
        {
            // Groups list-view rows by the same categories as DeviceGroup.
            get { return DeviceGroup; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ItemText
        {
            // Uses the local _modified field, not the Modified property, so changes held only by
            // internal components do not add the " *" marker. A null or empty name shows as "?".
            get
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    if (_modified) return Name + " *";
                    return Name;
                }
                return "?";
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string[] SubItemTexts
        {
            get
            {
                // Columns are the row text (including any " *"), the class label and the topology
                // name, which is null without a topology.
                return new string[] { ItemText, DeviceClass, ParentTopo?.Name };
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ItemToolTip
        {
            get
            {
                // Lists the internal component names in GetInternalComps order, separated by "; ",
                // after the localized "components" label.
                List<string> compNames = new List<string>();
                GetInternalComps().ForEach(c => compNames.Add(c.Name));
                return StringsUPT.Comps + ": " + String.Join("; ", compNames);
            }
        }
        /// <summary>
        /// Rows are visible until a caller hides them.
        /// </summary>
        private bool _itemVisible = true;
        [Browsable(false)]
        [XmlIgnore]
        public override bool ItemVisible { get { return _itemVisible; } set { _itemVisible = value; } }

        #endregion
    }

    /// <summary>
    /// Baugruppenbasisklasse für Baugruppen mit mehreren internen Komponenten.
    /// </summary>
    [Serializable]
    public abstract class MultiCompDevice : Device
    {
        public MultiCompDevice()
        {
        }

        /// <summary>
        /// The component argument is not used; subclasses fill their slots themselves.
        /// </summary>
        public MultiCompDevice(Component comp)
        {
        }
    }
    /// <summary>
    /// base-Klasse für MotorModulen
    /// </summary>
    [Serializable]
    public abstract class MultiMMBaseDevice : MultiCompDevice, ICliqComp
    {
        /// <summary>
        /// Starts as an empty array. PrepareForTopo first clears internal cliqs in the base, then
        /// renumbers the modules by array position, e.g. three entries get Index 1, 2 and 3. This
        /// matches the MMs[Index-1] placement in MultiMMDevice.Create.
        /// </summary>
        protected MotorModuleBase[] _mms = new MotorModuleBase[] { };
        public override void PrepareForTopo()
        {
            base.PrepareForTopo();
            for (int i = 0; i < _mms.Length; i++)
            {
                _mms[i].Index = (ushort)(i + 1);
            }
        }
    }
    /// <summary>
    /// Baugruppe für Multimotormodulkonfigurationen (also Double- und Combi-Baugruppen)
    /// </summary>
    [Serializable]
    public abstract class MultiMMDevice : MultiMMBaseDevice
    {
        [XmlIgnore]
        [Browsable(false)]
        public MotorModule [] MMs
        {
            get 
            {
                // The "as" cast yields null unless the stored array was created as MotorModule[]
                // or a more derived array type; the default empty MotorModuleBase[] is not.
                return _mms as MotorModule[];
            }
            set
            {
                _mms = value;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public ComponentList Motors
        {
            get
            {
                // One entry per module in array order; a module without a motor contributes a null
                // entry.
                ComponentList motors = new ComponentList();
                foreach (MotorModule mm in _mms)
                    motors.Add(mm.Mot);
                return motors;
            }
        }

        public override List<TopoElement> GetAllSubElements()
        {
            // Unlike Motors, modules without a motor add nothing here.
            List<TopoElement> subElements = base.GetAllSubElements();
            foreach(MotorModule mm in MMs)
            {
                if (mm.Mot != null)
                    subElements.Add(mm.Mot);
            }
            return subElements;
        }

        public static MultiMMDevice Create(List<Component> compList)
        {
            // DMM is chosen for exactly two motor modules with no line module and no sensor
            // module. COMBI3 or COMBI4 needs both a line module and a sensor module with three or
            // four motor modules. Any other mix leaves mmDev null, and nothing is moved out of the
            // list.
            MultiMMDevice mmDev = null;

            List<Component> mms = compList.FindAll(comp => comp is MotorModule);
            Component lm = compList.Find(comp => comp is LineModule);
            Component sm = compList.Find(comp => comp is SensorModule);
            Component enc = compList.Find(comp => comp is EncoderComp);
            Component motor = compList.Find(comp => comp is MotorComp);

            if ((mms.Count == 2) && (lm == null) && (sm == null))
                mmDev = new DMM(compList[0].DeviceName);
            else if ((lm != null) && (sm != null))
            {
                if      (mms.Count == 3)
                    mmDev = new COMBI3(compList[0].DeviceName);
                else if (mms.Count == 4)
                    mmDev = new COMBI4(compList[0].DeviceName);
            }

            //Check auf richtige Indexierung
            for (int i = 0; i <= mms.Max(mm => mm.Index); i++)
            {
                // Any index from 0 up to the highest one that is used by more than one module
                // makes the call return null before anything is moved, e.g. indices 1, 2, 2.
                // Device.Create only calls this with two or more motor modules, so Max always has
                // values.
                if (mms.Count(mm => (mm.Index == i)) > 1) return null;
            }

            //compList in mmDev einbauen
            for (int i = 0; i < compList.Count; i++)
            {
                Component curComp = compList[i];
                bool done = false;
                if (mmDev != null)
                {
                    // These casts assume mmDev is a CombiDevice. DMM is only chosen when the list
                    // has neither a line module nor a sensor module, so these branches are not
                    // reached for it.
                    if (curComp is LineModule)
                    {
                        (mmDev as CombiDevice).LM = curComp as LineModule;
                        done = true;
                    }
                    else if (curComp is SensorModule)
                    {
                        (mmDev as CombiDevice).SM = curComp as SensorModule;
                        done = true;
                    }
                    else if ((curComp is MotorModule) && (curComp.Index != 0))
                    {
                        mmDev.MMs[curComp.Index - 1] = curComp as MotorModule;
                        done = true;
                    }
                    if (done)
                    {
                        // A consumed component loses its own device name and points at the new
                        // device. Stepping i back after RemoveAt keeps the next element from being
                        // skipped. Encoders, motors and index-0 modules stay in the list.
                        curComp.DeviceName = null;
                        curComp.Device = mmDev;
                        compList.RemoveAt(i--);
                    }
                }
            }
            return mmDev;
        }
    }
    /// <summary>
    /// Basisklasse für Devices, die ein Sensormodul und einen integrierten Encoder enthalten
    /// (S120M, SMI, DQE)
    /// </summary>
    [Serializable]
    public abstract class SMWithEncDevice : MultiCompDevice, ICliqComp
    {
        /// <summary>
        /// A fresh device already owns an initialised sensor module with an encoder, both pointing
        /// back to this device.
        /// </summary>
        public SMWithEncDevice()
        {
            _sm = new SensorModule();
            _sm.Enc = new EncoderComp();
            _sm.Init();
            _sm.Enc.Init();
            _sm.Device = _sm.Enc.Device = this;
        }
        /// <summary>
        /// Chains to the default constructor, so the slots exist before the name is set.
        /// </summary>
        public SMWithEncDevice(string name) : this()
        {
            this.Name = name;
        }

        #region Eigenschaften

        SensorModule _sm;

        [Browsable(false)]
        [XmlIgnore]
        public override CliqList Cliqs
        {
            get { return SM.Cliqs; }
        }

        [UpCategoryOrder(4)]
        [UpPropertyOrder(0)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [XmlElement("sm")]
        public SensorModule SM
        {
            get { return _sm; }
            set { _sm = value; }
        }

        [UpPropertyOrder(1)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [XmlElement("enc")]
        public EncoderComp Enc
        {
            // There is no setter; the encoder always follows whatever SM currently holds.
            get { return SM.Enc; }
        }

        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [UpChildsReadOnly(true)]
        [UpCategoryOrder(3)]
        [UpPropertyOrder(30)]
        [XmlIgnore]
        [Browsable(false)]
        public virtual TopoDOVar DOVar
        {
            get { return SM.DOVar; }
            set { SM.DOVar = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public List<DOTYPE> ValideDOTypes
        {
            get { return SM.ValideDOTypes; }
        }
        #endregion

        #region overrides
        /// <summary>
        /// The encoder is listed before the sensor module, so Mlfb, BMK and HWSerialNr read from
        /// the encoder, and GetUplinkComp checks it first.
        /// </summary>
        public override ComponentList GetInternalComps()
        {
            ComponentList ret = new ComponentList();
            if (Enc != null) ret.Add(Enc);
            if (SM != null) ret.Add(SM);
            return ret;
        }
        public override void Reduce()
        {
            //nichts zu reduzieren
        }
        #endregion

        #region Erstellung
        /// <summary>
        /// A list whose components all share one runtime type returns null untouched. Otherwise,
        /// the first SensorModule in the list forms one device, together with the last MotorModule
        /// seen before it (if any), its encoder, and a motor. The motor is the encoder's own Mot,
        /// or else a MotorComp with the same device name as the encoder.
        /// </summary>
        public static SMWithEncDevice Create(List<Component> compList)
        {
            SMWithEncDevice dev = null;
            if (!compList.All(c => c.GetType() == compList[0].GetType()))
            {
                MotorModule mm = null;
                for (int i = 0; i < compList.Count; i++)
                {
                    Component curComp = compList[i];
                    if (curComp is MotorModule)
                    {
                        mm = curComp as MotorModule;
                    }
                    else if (curComp is SensorModule)
                    {
                        ComponentList devComps = new ComponentList();
                        SensorModule sm = curComp as SensorModule;
                        EncoderComp enc = sm.Enc;
                        MotorComp mot = null;
                        if (enc != null)
                        {
                            mot = enc.Mot;
                            if (mot == null)
                                mot = compList.Find(c => ((c is MotorComp) && (c.DeviceName == enc.DeviceName))) as MotorComp;
                        }
                        if (mm != null)
                            devComps.Add(mm);
                        devComps.Add(sm);
                        devComps.Add(enc);
                        if (mot != null) devComps.Add(mot);

                        // A sensor module that already belongs to a device stops the search with
                        // null and removes nothing.
                        if (sm.Device != null) break;

                        //Verschiedene Device-Typen
                        if (mm != null)
                        {
                            // A motor module that has its own device name and whose
                            // ClassDeviceType equals its CompType is kept out; any other motor
                            // module yields an S120M named after it.
                            if ((mm.DeviceName != null) && (mm.ClassDeviceType == mm.CompType))
                            {
                                // A motor module of its own stays out of the sensor's device.
                                devComps.Remove(mm);
                                mm = null;
                            }
                            else
                                dev = new S120M(mm.DeviceName);
                        }
                        // Without an S120M, a found motor gives an SMI, named after the motor's
                        // device or else the first component's. With no motor the result is a DQE,
                        // which also covers a sensor module without an encoder.
                        if ((dev == null))
                        {
                            if (mot != null)
                            {
                                dev = new SMI(mot.DeviceName ?? compList[0].DeviceName);
                            }
                            else
                            {
                                dev = new DQE(compList[0].DeviceName);
                            }
                        }
                        dev.SM = sm;

                        // Only an SMI is ever built with a non-null motor, so mot can be used
                        // directly. The motor is detached from a motor-module parent before it is
                        // attached to the sensor module.
                        if (dev is SMI)
                        {
                            if (mot.ParentComp is MotorModule)
                                (mot.ParentComp as MotorModule).Mot = null;
                            (dev as SMI).SM.Mot = mot;
                        }
                        if (dev is S120M) (dev as S120M).MM = mm;
                        // Null members such as a missing encoder are filtered out before their
                        // device name is cleared and their device is set.
                        foreach (Component gc in devComps.FindAll(gci => gci != null))
                        {
                            gc.DeviceName = null;
                            if (dev != null)
                                gc.Device = dev;
                        }
                        // Every consumed component leaves the list. mm is null here when it was
                        // excluded above, so that module stays for a later pass; the break limits
                        // each call to one sensor group.
                        compList.Remove(mm);
                        compList.Remove(mot);
                        compList.Remove(sm);
                        compList.Remove(enc);
                        break;
                    }
                }
            }
            return dev;
        }
        #endregion
    }

    /// <summary>
    /// Basisklasse für Devices , die eine Controlunit, ein Motormodul und ein Sensormodul enthalten
    /// (CU310,CU305).
    /// </summary>
    [Serializable]
    public abstract class CUWithMMDevice : MultiCompDevice
    {
        /// <summary>
        /// A fresh device owns an initialised CUModule, motor module, sensor module and encoder,
        /// all pointing back to this device; the motor slot of the motor module is not filled here.
        /// </summary>
        public CUWithMMDevice()
        {
            _mm = new MotorModule();
            _cu = new CUModule();
            _sm = new SensorModule();
            _sm.Enc = new EncoderComp();
            _cu.Init();
            _mm.Init();
            _sm.Init();
            _sm.Enc.Init();
            _cu.Device = _mm.Device = _sm.Device = _sm.Enc.Device = this;
        }
        public CUWithMMDevice(string name) : this()
        {
            this.Name = name;
        }

        protected ControlUnit _cu;
        protected MotorModule _mm;
        protected SensorModule _sm;

        #region Eigenschaften 
        [Browsable(false)]
        [XmlIgnore]
        public override CliqList Cliqs
        {
            // Device-level cliqs are those of the control unit.
            get { return CU.Cliqs; }
        }

        [UpCategoryOrder(1)]
        [UpPropertyOrder(0)]
        [XmlElement("cu")]
        public ControlUnit CU
        {
            get { return _cu; }
            set { _cu = value; }
        }

        [UpPropertyOrder(1)]
        [XmlElement("mm")]
        public MotorModule MM
        {
            get { return _mm; }
            set { _mm = value; }
        }

        [UpPropertyOrder(2)]
        [XmlElement("sm")]
        public SensorModule SM
        {
            get { return _sm; }
            set { _sm = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public EncoderComp Enc
        {
            get { return _sm.Enc; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public MotorComp Mot
        {
            get { return _mm.Mot; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public List<DOTYPE> ValideDOTypes
        {
            get { return this.CU.ValideDOTypes; }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The order is control unit, motor module, sensor module, so delegated properties such as
        /// Mlfb read from the control unit. Encoder and motor are not internal components;
        /// GetAllSubElements adds them instead.
        /// </summary>
        public override ComponentList GetInternalComps()
        {
            ComponentList ret = new ComponentList();
            if (_cu != null) ret.Add(_cu);
            if (_mm != null) ret.Add(_mm);
            if (_sm != null) ret.Add(_sm);
            return ret;
        }
        /// <summary>
        /// Motor and encoder are appended only when both they and their holder are present.
        /// </summary>
        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> subElements = base.GetAllSubElements();
            if (MM != null)
                if (MM.Mot != null)
                    subElements.Add(MM.Mot);
            if (SM != null)
                if (SM.Enc != null)
                    subElements.Add(SM.Enc);
            return subElements;
        }
        public override void Reduce()
        {
            //nichts zu reduzieren
        }
        #endregion
        #region Device-Create
        /// <summary>
        /// A control unit, a sensor module and a motor module are all required; otherwise the call
        /// returns null and the list is unchanged. The first of each is taken and removed. A
        /// control unit with more than one cliq gives a CU305, otherwise a CU310, e.g. two cliqs
        /// give a CU305.
        /// </summary>
        public static CUWithMMDevice Create(List<Component> compList)
        {
            CUWithMMDevice cumDev = null;
            if (compList.Any(c => c is ControlUnit))
            {
                if (compList.Any(c => c is SensorModule))
                {
                    if (compList.Any(c => c is MotorModule))
                    {
                        ControlUnit cu = compList.Find(comp => comp is ControlUnit) as ControlUnit;
                        SensorModule sm = compList.Find(comp => comp is SensorModule) as SensorModule;
                        MotorModule mm = compList.Find(comp => comp is MotorModule) as MotorModule;
                        compList.Remove(cu);
                        compList.Remove(sm);
                        compList.Remove(mm);

                        if (cu.Cliqs.Count > 1)
                            cumDev = new CU305(cu, mm, sm);
                        else
                            cumDev = new CU310(cu, mm, sm);
                    }
                }
            }
            return cumDev;
        }
        #endregion
    }
}
