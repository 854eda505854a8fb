/*
 * Models one level of a topology tree: a Bus holds a list of Slaves, each Slave holds at most one
 * control unit, and the abstract Connection links a parent Component to at most one child
 * Component. Bus, Slave and Connection store their parent in ParentElement, set by property
 * setters and again by SetParents, and the upward properties (ParentBus, ParentTopo, ParentSlave)
 * walk that chain, returning null as soon as a link is missing. Bus and Slave work out free slave
 * addresses, component numbers and drive object numbers, check user entries against them, and ask
 * through _msg when a change needs confirmation. CanConnect and CanConnectType decide what may be
 * dropped onto an element, by element type or by clipboard format name; Bus and Connection refuse
 * when the owning topology is missing or is a reference in edit mode, and Slave always refuses.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Text.RegularExpressions;
using UPTX;
using UpControlLib;
using UPRes;


namespace UPTData
{
    #region Bus

    /// <summary>
    /// Bus element whose children are Slaves; its Subsystem value switches which control unit types
    /// it accepts and whether Subsystem itself is editable.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(UpPropertiesTypeConverter))]
    [XmlRoot("bus")]
    [DebuggerDisplay("Subsystem={Subsystem}")]
    public class Bus : TopoContainerElement, ISubTopoElement
    {
        #region Spezifik

        /// <summary>
        /// Starts at 3, so a new Bus follows the subsystem-3 rules in CanConnect, CanConnectType
        /// and DynamicPropertyAttributesProvider until changed; null means no subsystem set.
        /// </summary>
        private System.Nullable<uint> _subsystem = 3;
        private SlaveList _slaves = new SlaveList();

        [Editor(typeof(NrEditor), typeof(UITypeEditor))]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [XmlIgnore()]
        public System.Nullable<uint> Subsystem {
            get { return this._subsystem; }
            set { this._subsystem = value; }
        }
        /// <summary>
        /// XML form of Subsystem: null is written as 0 and a read 0 becomes null, so 0 can never be
        /// held as a real subsystem value.
        /// </summary>
        [XmlAttribute("subsystem")]
        [Browsable(false)]
        public virtual uint SubsystemXML {
            get { return (this._subsystem.HasValue ? this._subsystem.Value : 0); }
            set { this._subsystem = (value != 0 ? new System.Nullable<uint>(value) : null); }
        }
        /// <summary>
        /// XmlSerializer reads this name pattern to decide whether to write the subsystem
        /// attribute, so the attribute is left out for null or 0; the setter ignores input because
        /// presence follows from the value.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public bool SubsystemXMLSpecified {
            get { return this.SubsystemXML != 0; }
            set {}
        }
    
        [UpGlobalizedProperty(BaseName="TopoElement")]
        [Browsable(false)]
        [XmlElement(ElementName = "slave")]
        public SlaveList Slaves
        {
            get { return this._slaves; }
            // Points the list and each slave in it back at this bus so ParentBus and ParentTopo
            // work for slaves assigned as a whole; a null list is stored without any links.
            set {
                this._slaves = value;
                if (this._slaves != null)
                {
                    this._slaves.ParentBus = this;
                    foreach (Slave slv in this._slaves) slv.ParentBus = this;
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string Name
        {
            // A missing subsystem shows as a question mark, e.g. "Bus 3" or "Bus ?".
            get { return String.Format("Bus {0}", this._subsystem.HasValue ? this._subsystem.Value.ToString() : "?"); }
        }


        [XmlIgnore()]
        [Browsable(false)]
        public Topo ParentTopo {
            get { return this.ParentElement as Topo; }
            set { this.ParentElement = value; }
        }

        /// <summary>
        /// Flattens the subtree depth-first: each slave is followed at once by everything below it.
        /// </summary>
        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> subElements = new List<TopoElement>();
            foreach (Slave sl in this._slaves)
            {
                subElements.Add(sl);
                subElements.AddRange(sl.GetAllSubElements());
            }
            return subElements;
        }

        /// <summary>
        /// For every CuLink among the bus components, drops its cliq links; only in UST mode is the
        /// DONr of its drive variable also cleared.
        /// </summary>
        public void PrepareUSTExport(TOPOMODE mode)
        {
            this.GetComps().FindAll(delegate(Component comp)
            { return comp is CuLink; })
                .ForEach(delegate(Component comp)
                {
                    comp.Cliqs.Clear();
                    if ((mode == TOPOMODE.UST) && (((CuLink)comp).DOVar != null))
                        ((CuLink)comp).DOVar.DONr = null;
                });
        }

        /// <summary>
        /// Starts from all addresses 1 to 125 and removes those held by slaves; e.g. slaves at 1
        /// and 3 leave 2, 4 .. 125. Slaves without an address remove nothing.
        /// </summary>
        public List<uint> GetFreeSlaves()
        {
            List<uint> freeAddr = new List<uint>();
            for (uint addr = 1; addr <= 125; addr++)
                freeAddr.Add(addr);
            foreach (Slave s in this.Slaves.FindAll(delegate(Slave s) { return s.Address.HasValue; }))
                freeAddr.Remove(s.Address.Value);
            return freeAddr;
        }

        /// <summary>
        /// Uses the same address pool as GetFreeSlaves, but the slave being edited is skipped via
        /// Equals so it may keep its own address. A null addr is accepted; an address that is taken
        /// or outside 1 to 125 reports an error through _msg.ExceptionHandler and returns false.
        /// </summary>
        public bool ValidateSlaveAddr(Slave slave, uint? addr)
        {
            List<uint> freeAddr = new List<uint>();
            for (uint taddr = 1; taddr <= 125; taddr++)
                freeAddr.Add(taddr);
            foreach (Slave s in this.Slaves.FindAll(delegate(Slave s) { return s.Address.HasValue; }))
                if (!s.Equals(slave))
                    freeAddr.Remove(s.Address.Value);

            if ((addr.HasValue) && (!freeAddr.Contains(addr.Value)))
            {
                _msg.ExceptionHandler(StringsUPT.AddressInvalideFormat(addr));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Forwards to each slave; with force each slave clears its existing numbers first.
        /// </summary>
        public void GenerateCompNrs(bool force)
        {
            foreach (Slave sl in this.Slaves)
            {
                sl.GenerateCompNrs(force);
            }
        }

        public override void GenerateDOProps(bool force)
        {
            this.Slaves.ForEach(delegate(Slave sl)
                {
                    sl.GenerateDOProps(force);
                });
        }
        
        /// <summary>
        /// Searches each slave's control unit for a cliq whose CuLink address equals the address of
        /// the slave that owns nx; two null addresses count as a match. The outer loop does not
        /// stop, so when several slaves match, the link found on the last one is returned; a null
        /// nx gives null.
        /// </summary>
        public CuLink GetCuLink(NXModule nx)
        {
            CuLink link = null;

            if (nx != null)
            {
                foreach (Slave slv in this.Slaves)
                {
                    if (slv.Cu != null)
                    {
                        Cliq linkCliq = slv.Cu.Cliqs.Find(delegate(Cliq cliq)
                        {
                            if (cliq.Comp is CuLink)
                            {
                                uint? cliqAddr = (cliq.Comp as CuLink).Address;
                                uint? nxAddr = nx.ParentSlave.Address;
                                if (cliqAddr != nxAddr)
                                    return false;
                                return (cliqAddr.HasValue == nxAddr.HasValue);
                            }
                            else return false;
                        });
                        if (linkCliq != null)
                            link = linkCliq.Comp as CuLink;
                    }
                }
            }
            return link;
        }

        /// <summary>
        /// Reverse of GetCuLink: returns the NXModule of the first slave whose address equals the
        /// link's address, null matching null; returns null when link is null or nothing matches.
        /// </summary>
        public NXModule GetNx(CuLink link)
        {
            if (link != null)
            {
                foreach (Slave s in Slaves)
                {
                    if ((s.Cu != null) && (s.Cu is NXModule))
                    {
                        uint? addrS = s.Address;
                        uint? addrLink = link.Address;
                        if ((addrS == addrLink) && (addrS.HasValue == addrLink.HasValue))
                            return s.Cu as NXModule;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each slave numbers its own components, so WiringOrderIndex restarts at 1 per slave.
        /// </summary>
        public void Indicate()
        {
            foreach (Slave s in Slaves)
                s.Indicate();
        }
        #endregion

        #region Allgemein

        public override string GetImageKey()
        {
            return "BUSLAVE";
        }

        [Browsable(false)]
        [XmlIgnore()]
        public override string NodeText
        {
            get { return Name; }
        }

        [Browsable(false)]
        [XmlIgnore()]
        public override List<ITreeNodeItemAdapter> ITreeNodeItemAdapters
        {
            // Builds a new list on each call, so changes to the returned list do not reach the
            // slave list.
            get { return new List<ITreeNodeItemAdapter>(this._slaves.ToArray()); }
        }

        [Browsable(false)]
        [XmlIgnore()]
        public override string RowHeaderText
        {
            get { return (this.ParentTopo == null) ? null : this.ParentTopo.Name; }
        }

        /// <summary>
        /// Clipboard format registered under the type's full name; CanConnectType of other elements
        /// compares against Format.Name.
        /// </summary>
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(Bus).FullName);

        /// <summary>
        /// Null input answers true. Otherwise a Slave is always accepted, and the control unit
        /// types depend on Subsystem: with 3, NCUModule, PPUModule or NXModule; with any other
        /// value or null, CUModule or CUWithMMDevice. The result is forced to false when no parent
        /// topology exists or its VarHandler is a reference in edit mode.
        /// </summary>
        public override bool CanConnect(TopoElement el)
        {
            if (el != null)
            {
                bool canConnect = (el is Slave);
                if (this.Subsystem == 3)
                    canConnect |= ((el is NCUModule) || (el is PPUModule) || (el is NXModule));
                else canConnect |= ((el is CUModule) || (el is CUWithMMDevice));
                if ((this.ParentTopo == null) || ((this.ParentTopo.VarHandler.IsRef) && (this.ParentTopo.VarHandler.EditMode)))
                    canConnect = false;

                return canConnect;
            }
            else return true;
        }

        /// <summary>
        /// Format-name counterpart of CanConnect: subsystem 3 also accepts the NCU, PPU and NX
        /// formats besides the module formats, while other buses accept CU320, CU305, CU310 and
        /// CUModule. The same topology check can turn the result to false.
        /// </summary>
        public override bool CanConnectType(string format)
        {
            bool canConnect = (Slave.Format.Name.Equals(format));
            if (this.Subsystem == 3)
                canConnect |= (NCU.Format.Name.Equals(format) || PPU.Format.Name.Equals(format) || NX.Format.Name.Equals(format) || NCUModule.Format.Name.Equals(format) || PPUModule.Format.Name.Equals(format));
            else canConnect |= (CU320.Format.Name.Equals(format) || CU305.Format.Name.Equals(format) || CU310.Format.Name.Equals(format) || CUModule.Format.Name.Equals(format));
            if ((this.ParentTopo == null) || ((this.ParentTopo.VarHandler.IsRef) && (this.ParentTopo.VarHandler.EditMode)))
                canConnect = false;

            return canConnect;
        }
        #endregion

        /// <summary>
        /// Rebuilds the downward parent chain: each slave gets this bus as parent before it
        /// recurses, so elements below it can reach ParentBus.
        /// </summary>
        public override void SetParents()
        {
            this.Slaves.ForEach(delegate(Slave sl)
            {
                sl.ParentBus = this;
                sl.SetParents();
            });
        }

        #region Properties

        /// <summary>
        /// Regex.IsMatch matches any property name containing "Subsystem". That property is
        /// read-only on a subsystem-3 bus, and every property is read-only when no parent topology
        /// exists or the topology is ReadOnly.
        /// </summary>
        public virtual void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
        {
            if (((this.Subsystem == 3) && (Regex.IsMatch(attributes.Name, "(Subsystem)")))
                || (this.ParentTopo == null) || (this.ParentTopo.ReadOnly))
                attributes.IsReadOnly = true;
        }
        #endregion

        public Bus() : base()
        {
            // The slave list created by the field initializer gets its back link to this bus here.
            this._slaves.ParentBus = this;
        }

        public Bus(uint subsystem) : this()
        {
            this.Subsystem = subsystem;
        }
    }
    #endregion

    #region Slave

    /// <summary>
    /// One bus node identified by Address, holding at most one control unit; its number helpers
    /// work on the components returned by GetComps.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(UpPropertiesTypeConverter))]
    [XmlRoot("slave")]
    [DebuggerDisplay("Address={Address}")]
    public class Slave : TopoContainerElement, ISubBusElement, ISubTopoElement
    {
        #region Spezifik

        private System.Nullable<uint> _address;
        private ControlUnit _cu;
        private SinCatalog _catalog;

        [Editor(typeof(NrEditor), typeof(UITypeEditor))]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [XmlIgnore()]
        public System.Nullable<uint> Address {
            get { return this._address; }
            set { this._address = value; }
        }
        /// <summary>
        /// Same XML mapping as Bus.SubsystemXML: 0 and null mean the same, and the attribute is
        /// skipped for both.
        /// </summary>
        [XmlAttribute("address")]
        [Browsable(false)]
        public virtual uint AddressXML {
            get { return (this._address.HasValue ? this._address.Value : 0); }
            set { this._address = (value != 0 ? new System.Nullable<uint>(value) : null); }
        }
        [XmlIgnore()]
        [Browsable(false)]
        public bool AddressXMLSpecified {
            get { return this.AddressXML != 0; }
            set {}
        }
    

        /// <summary>
        /// The XML element name selects the concrete control unit type on read and is chosen from
        /// the runtime type on write; a plain ControlUnit uses control_unit.
        /// </summary>
        [UpGlobalizedProperty(BaseName="TopoElement")]
        [Browsable(false)]
        [XmlElement(ElementName = "control_unit", Type = typeof(ControlUnit))]
        [XmlElement(ElementName = "control_unit_ncu", Type = typeof(NCUModule))]
        [XmlElement(ElementName = "control_unit_ncu_828", Type = typeof(PPUModule))]
        [XmlElement(ElementName = "control_unit_nx", Type = typeof(NXModule))]
        [XmlElement(ElementName = "control_unit_cu", Type = typeof(CUModule))]
        public ControlUnit Cu {
            get { return this._cu; }
            set
            {
                // Setting a control unit also sets its ParentSlave back link; a null value clears
                // the slot without touching the old unit.
                this._cu = value;
                if (this._cu != null)
                    this._cu.ParentSlave = this;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string Name
        {
            get { return String.Format("Slave {0}", this._address.HasValue ? this._address.Value.ToString() : "?"); }
        }


        [XmlIgnore()]
        [Browsable(false)]
        public Bus ParentBus
        {
            get { return this.ParentElement as Bus; }
            set { this.ParentElement = value; }
        }

        [XmlIgnore()]
        [Browsable(false)]
        public Topo ParentTopo
        {
            // Returns null when the slave is not on a bus or the bus has no topology.
            get { return (this.ParentBus == null) ? null : this.ParentBus.ParentTopo; }
        }

        [XmlIgnore()]
        [Browsable(false)]
        public SinCatalog Catalog
        {
            get { return this._catalog; }
            set { this._catalog = value; }
        }

        public Slave Clone()
        {
            // Returns null if base.Clone yields something other than a Slave.
            return base.Clone() as Slave;
        }

        /// <summary>
        /// Returns the control unit followed by its own subelements, or an empty list when no unit
        /// is set.
        /// </summary>
        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> subElements = new List<TopoElement>();
            if (this._cu != null)
            {
                subElements.Add(this._cu);
                subElements.AddRange(this._cu.GetAllSubElements());
            }
            return subElements;
        }

        public override void SetParents()
        {
            // A slave without a control unit has no parent links below it.
            if (this.Cu == null)
                return;
            this.Cu.ParentSlave = this;
            this.Cu.SetParents();
        }

        public Component GetComp(System.Nullable<ushort> compNr)
        {
            return this.GetComps().GetComp(compNr);
        }

        public ushort GetNextFreeDONr()
        {
            return this.getNextFreeDONr();
        }

        public ushort GetNextFreeCompNr(ushort nrStart)
        {
            return this.GetComps().GetNextFreeCompNr(nrStart);
        }

        /// <summary>
        /// Scans the components tied to var for a SensorModule with SmNr 1 whose device is an SMI,
        /// and for a MotorModule without a motor. As soon as both are found it returns them as the
        /// motor module and the SMI's SM; otherwise it returns null. Until the pair is complete, a
        /// later match replaces an earlier one.
        /// </summary>
        public ComponentList GetMMSMIConnection(TopoDOVar var)
        {
            MotorModule mm = null;
            SMI smi = null;

            foreach (Component comp in this.GetDOComps(var))
            {
                if ((comp is SensorModule) && (((SensorModule)comp).SmNr == 1)
                    && (((SensorModule)comp).Device is SMI))
                {
                    smi = ((SensorModule)comp).Device as SMI;
                }
                if ((comp is MotorModule) && (((MotorModule)comp).Mot == null))
                    mm = comp as MotorModule;
                if ((mm != null) && (smi != null))
                {
                    return new ComponentList { mm, smi.SM };
                }
            }
            return null;
        }

        /// <summary>
        /// Before SOT, clears the data lists of every linked variable. It then turns each CuLink with
        /// a drive variable on a DOComp control unit into a SHORTCUT drive object with a number
        /// counted down from 60. A name is given only when none is set.
        /// </summary>
        public void PrepareForSOT()
        {
            // Runs first, so every linked variable starts SOT with an empty data list; variables
            // with a null list are skipped.
            this.GetLinkedVars().ForEach(delegate(DOVar var)
            {
                if (((TopoDOVar)var).DataList != null)
                    ((TopoDOVar)var).DataList.Clear();
            });
            foreach (Component comp in this.GetComps().
                FindAll(delegate(Component c) { return (c is DOComp) && (c is ControlUnit); }))
            {
                DOComp source = comp as DOComp;
                // Restarts at 60 for each control unit. The loop walks cliqs from last to first,
                // so with three link cliqs the last gets 60, then 59, then 58; cliqs without a
                // CuLink or DOVar use no number.
                int cliqDONr = 60;
                for (int i = source.Cliqs.Count - 1; i >= 0; i--)
                {
                    if ((source.Cliqs[i].Comp as CuLink)?.DOVar != null)
                    {
                        TopoDOVar var = (source.Cliqs[i].Comp as CuLink).DOVar;
                        var.DOType = DOTYPE.SHORTCUT;
                        var.DONr = (ushort)cliqDONr--;
                        if (var.DOName == null)
                            var.DOName = String.Format("DO_{0}", var.DONr);
                    }
                }
            }
        }

        /// <summary>
        /// Step 0 lets each component propose its own DO settings. Step 1 then adjusts motor
        /// modules whose third cliq holds a sensor module while no SmNr 1 sensor module is tied to
        /// their DOVar.
        /// </summary>
        public override void GenerateDOProps(bool force)
        {
            ComponentList comps = this.GetComps();
            // delAll and ignoreAll keep an "all" answer, so later motor modules are not asked
            // again.
            bool delAll = false;
            bool ignoreAll = false;

            // 0. Generate Proposals in all Components
            foreach (Component comp in comps)
                comp.GenerateDOProps(force);

            // 1. Check MotorModule with Motor connected to SMC plus SMI
            //    Connection will be reseted in MotorModule!
            foreach (Component comp in comps)
            {
                if (comp is MotorModule)
                {
                    MotorModule mm = comp as MotorModule;
                    bool smiExists = false;
                    foreach (Component doComp in this.GetDOComps(mm.DOVar))
                    {
                        if ((doComp is SensorModule) && (((SensorModule)doComp).SmNr == 1))
                        {
                            smiExists = true;
                        }
                    }
                    if (!smiExists && (comp is MotorModule)
                        && (comp.Cliqs[2].Comp is SensorModule))
                    {
                        SensorModule sm = comp.Cliqs[2].Comp as SensorModule;
                        bool doReset = false;
                        // An SMI sensor on a module that still has a motor asks the user. Yes
                        // resets this module, OK resets this and all later ones, and Ignore skips
                        // this and all later ones. Cancel leaves the method and keeps earlier
                        // changes, and any other answer skips only this module. Without an SMI
                        // device or a motor, no question is asked and doReset is set.
                        if ((sm.Device is SMI) && (mm != null) && (mm.Mot != null))
                        {
                            if (!delAll && !ignoreAll)
                            {
                                switch (_msg.YesAllNoAllCancelHandler(StringsUPT.DelMotConectSMIFormat(mm.Name, mm.Mot.Name, (sm.Device as SMI).Name, mm.DOVar.Name)))
                                {
                                    case DialogResult.Cancel: return;
                                    case DialogResult.OK: delAll = true; break;
                                    case DialogResult.Ignore: ignoreAll = true; break;
                                    case DialogResult.Yes: doReset = true; break;
                                    default: break;
                                }
                            }
                            if (doReset || delAll)
                            {
                                mm.Mot = null;
                                mm.SetModified();
                            }
                        }
                        else doReset = true;
                        // A reset ties the sensor module to the motor module's DOVar and gives it
                        // SmNr 1. It only fills values that are still empty and marks each change
                        // as modified.
                        if (doReset || delAll)
                        {
                            if (sm.DOVar == null)
                            {
                                sm.DOVar = mm.DOVar;
                                sm.SetModified();
                            }
                            if (!sm.SmNr.HasValue)
                            {
                                sm.SmNr = 1;
                                sm.SetModified();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on a sensor module with SmNr 1 on the same DOVar as the motor part; otherwise
        /// it returns true. A DQE sensor beside a motor with a MotEnc device is refused with a
        /// warning. An SMI sensor drops the motor, after OK if one is set, and an SMC sensor beside
        /// a MotEnc motor drops the sensor's encoder, after OK if one is set. Cancel returns false
        /// and changes nothing.
        /// </summary>
        public bool CrossCheckEncMot(IMotorParentComp mmBase, SensorModule sm)
        {
            DOCompBase mMB = mmBase as DOCompBase;
            if ((mMB != null) && (sm != null) && (sm.DOVar != null) && (sm.DOVar == mMB.DOVar) && (sm.SmNr == 1))
            {
                if ((sm.Device is DQE) && (mmBase is MotorModule) && (mmBase.Mot != null) && (mmBase.Mot.Device is MotEnc))
                {
                    _msg.WarningHandler(StringsUPT.EncAlreadyExistsFormat(sm.Device.Name, sm.DOVar.Name));
                    return false;
                }
                else if ((sm.Device is SMI) && (mmBase is MotorModule))
                {
                    MotorModule mm = mmBase as MotorModule;
                    if ((mm.Mot == null) || (_msg.OkCancelHandler(StringsUPT.DelMotConectSMIFormat(mMB.Name, mm.Mot.Name, (sm.Device as SMI).Name, mMB.DOVar.Name)) == DialogResult.OK))
                    {
                        mm.Mot = null;
                        mm.SetModified();
                    }
                    else return false;
                }
                else if ((sm.Device is SMC) && (mmBase is MotorModule) && (mmBase.Mot != null) && (mmBase.Mot.Device is MotEnc))
                {
                    if ((sm.Enc == null) || (_msg.OkCancelHandler(StringsUPT.DelEncConectMotEncFormat(sm.Name, sm.Enc.Name, (mmBase.Mot.Device as MotEnc).Name, mMB.DOVar.Name)) == DialogResult.OK))
                    {
                        sm.Enc = null;
                        sm.SetModified();
                    }
                    else return false;
                }
            }
            return true;
        }

        public List<ushort> ListUsedCompNrs()
        {
            return this.GetComps().ListUsedCompNrs();
        }

        /// <summary>
        /// Component numbers run from 2 to 193; returns the unused ones in ascending order, e.g.
        /// used 2 and 4 leave 3, 5 .. 193.
        /// </summary>
        public List<ushort> GetFreeCompNrs()
        {
            List<ushort> used = this.ListUsedCompNrs();
            List<ushort> free = new List<ushort>();
            for (ushort nr = 2; nr <= 193; nr++)
                if (!used.Contains(nr))
                    free.Add(nr);

            return free;
        }

        /// <summary>
        /// With force, every number is cleared first, so all components get new numbers; either way
        /// GenerateCompNrs(null) numbers all components.
        /// </summary>
        public void GenerateCompNrs(bool force)
        {
            if (force)
            {
                this.GetComps().ForEach(delegate(Component comp)
                {
                    comp.ClearCompNrs();
                });
            }

            this.GenerateCompNrs(null);
        }

        /// <summary>
        /// A null list means every component; otherwise only listed components are numbered, in
        /// GetComps order, each with GenerateCompNr(false).
        /// </summary>
        public void GenerateCompNrs(ComponentList newComps)
        {
            foreach (Component comp in this.GetComps())
            {
                if ((newComps == null) || (newComps.Contains(comp)))
                    comp.GenerateCompNr(false);
            }
        }

        /// <summary>
        /// nridx is 1-based: slot nridx of si is the one being set, so its old value is not a
        /// clash. A value outside 2 to 193 warns and fails, but a null nr passes the range test
        /// because lifted comparisons with null are false. If another component or another slot of
        /// si already holds nr, the user is asked and only Yes accepts; a match in si's own slots
        /// is the one named in the message.
        /// </summary>
        public bool ValidateCompNr(Component si, System.Nullable<ushort> nr, int nridx)
        {
            Component comp;

            if ((nr < 2) || (nr > 193))
            { _msg.WarningHandler(StringsUPT.CompNrInvalideFormat(nr)); return false; }

            List<Component> comps = si.ParentSlave.GetComps().GetComps(nr);
            comp = null;
            foreach (Component c in comps)
                if (!c.Equals(si)) { comp = c; break; }
            for (int i = 0; i < si.CompNrs.Length; i++)
            {
                if ((i + 1 != nridx) && (si.CompNrs[i] == nr) && (nr.HasValue))
                {
                    comp = si;
                    break;
                }
            }
            return ((comp == null) || (_msg.QuestionHandler(StringsUPT.CompNrUsedFormat(nr, si.ParentSlave.Address, comp.Name)) == DialogResult.Yes));
        }

        public void ConvertToArcRepresentation()
        {
            foreach (Component comp in this.GetComps())
            {
                comp.ConvertToArcRepresentation();
            }
        }

        /// <summary>
        /// Sets WiringOrderIndex to 1, 2, 3 .. following GetComps order, so the order of that list
        /// gives the wiring order numbers.
        /// </summary>
        public void Indicate()
        {
            ComponentList comps = this.GetComps();
            for (int i = 0; i < comps.Count; i++)
                comps[i].WiringOrderIndex = i + 1;
        }

        /// <summary>
        /// A null number is never reported as used.
        /// </summary>
        public bool IsCompNrUsed(System.Nullable<ushort> nr)
        {
            return this.isCompNrUsed(nr);
        }

        #endregion

        #region Allgemein

        public override string GetImageKey()
        {
            return "BUSLAVE";
        }

        [Browsable(false)]
		[XmlIgnore()]
		public override string NodeText 
        {
            get 
            {
                // This expects ParentTopo to be set.
                return this.Name + ((this.Cu != null) && (this.ParentTopo.Mode != TOPOMODE.UST)
                    ? String.Format("     (Version: {0})", UPLocalizedEnumConverter.ConvertToString(this.Cu.UTZVersion)) : "");
            }
        }

        [Browsable(false)]
		[XmlIgnore()]
		public override List<ITreeNodeItemAdapter> ITreeNodeItemAdapters 
        {
            get
            {
                if (this._cu != null)
                    return new List<ITreeNodeItemAdapter>(new ITreeNodeItemAdapter[] { this._cu });
                else return base.ITreeNodeItemAdapters;
            }
        }

        [Browsable(false)]
		[XmlIgnore()]
		public override string RowHeaderText 
        {
            get { return (this.ParentBus != null && this.ParentBus.ParentTopo != null) ? this.ParentBus.ParentTopo.Name : null; }
        }

        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(Slave).FullName);

        public override bool CanConnect(TopoElement el)
        {
            return false;   // Slave is a leaf (no subelements are allowed).
        }

        public override bool CanConnectType(string format)
        {
            return false;   // Slave is a leaf (no subelements are allowed).
        }
	
        #endregion

        #region Properties

        /// <summary>
        /// Address becomes read-only only on a slave under a subsystem-3 bus; the pattern matches
        /// any property name containing "Address".
        /// </summary>
        public virtual void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
        {
            if ((this.ParentBus != null)
                && (this.ParentBus.Subsystem == 3)
                && (Regex.IsMatch(attributes.Name, "(Address)")))
                attributes.IsReadOnly = true;
        }

        #endregion 
		private bool isCompNrUsed(System.Nullable<ushort> nr)
		{
			return ((nr != null) && (ListUsedCompNrs().Contains(nr.Value)));
		}

		/// <summary>
		/// Collects the DONr values of DO components that have a DOVar, in ascending order;
		/// getNextFreeDONr's gap search relies on this sort. Duplicates stay in the list.
		/// </summary>
		private List<ushort> listUsedDONrs()
		{
			List<ushort> usedDONrs = new List<ushort>();
			foreach (Component comp in GetComps())
			{
                if (comp is DOComp && (comp as DOComp).DOVar != null)
                {
                    if ((comp as DOComp).DOVar.DONr.HasValue)
                        usedDONrs.Add((comp as DOComp).DOVar.DONr.Value);
                }
			}
			usedDONrs.Sort();
			return usedDONrs;
		}

		/// <summary>
		/// Walks the sorted numbers from 2 upward and stops at the first gap; reaching 55 jumps to
		/// 61, and anything above 62 gives 0. E.g. used 2, 3, 5 gives 4, and used 2 .. 54 reaches
		/// 55, jumps to 61 and returns 61. An empty list gives 2, and zero entries are skipped.
		/// </summary>
		private ushort getNextFreeDONr()
		{
			List<ushort> usedDONrs = listUsedDONrs();
			ushort search = 2;
			for (int i = 0; i < usedDONrs.Count; i++)
			{
                if ((search != 0) && (search < usedDONrs[i])) 
                    break;
                else if (usedDONrs[i] != 0)
				    search = (ushort)(usedDONrs[i] + 1);
                if (search == 55)
                    search = 61;
                if (search > 62)
                    return 0;
			}
			return search;
		}

        #region ctors

        public Slave()
        { }

        public Slave(uint? address) : this()
        {
            this._address = address;
        }
        #endregion
    }
    #endregion

    #region Connection

    /// <summary>
    /// Base for a link slot on a Component that holds at most one child Component; subclasses
    /// define the connection type and the interface a child must implement.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(UpPropertiesTypeConverter))]
    public abstract class Connection : TopoElement, ISubCompElement, ISubSlaveElement, ISubBusElement,ISubTopoElement 
    {
        #region Spezifik

        protected Component _comp;

        [XmlIgnore()]
        [Browsable(false)]
        public abstract CONNECTIONTYPE Type { get; }
        [XmlIgnore()]
        [Browsable(false)]
        public abstract System.Type ConnectableType { get; }
	
        [Browsable(false)]
        [XmlIgnore()]
        public virtual Component Comp
        {
            get { return this._comp; }
            set
            {
                // Setting a child also sets its ParentConn back link; null only empties the slot.
                this._comp = value;
                if (_comp != null)
                    _comp.ParentConn = this;
            }
        }
        [Browsable(false)]
        [XmlIgnore()]
        public virtual uint Index
        {
            // Fixed at 0 with an ignored setter unless a subclass overrides it.
            get { return 0; }
            set { }
        }
        [XmlIgnore()]
        [Browsable(false)]
        public Component ParentComp {
            get { return this.ParentElement as Component; }
            set { this.ParentElement = value; }
        }

        [XmlIgnore()]
        [Browsable(false)]
        public Slave ParentSlave
        {
            // Each step returns null when its parent is missing, so these properties can be read
            // on detached connections.
            get { return (this.ParentComp == null) ? null : this.ParentComp.ParentSlave; }
        }

        [XmlIgnore()]
        [Browsable(false)]
        public Bus ParentBus
        {
            get { return (this.ParentSlave == null) ? null : this.ParentSlave.ParentBus; }
        }

        [XmlIgnore()]
        [Browsable(false)]
        public Topo ParentTopo
        {
            get { return (this.ParentBus == null) ? null : this.ParentBus.ParentTopo; }
        }

        public override void SetParents()
        {
            if (this.Comp != null)
            {
                this.Comp.ParentConn = this;
                this.Comp.SetParents();
            }
        }

        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> subElements = new List<TopoElement>();
            if (this._comp != null)
            {
                subElements.Add(this._comp);
                subElements.AddRange(this._comp.GetAllSubElements());
            }
            return subElements;
        }

        public override bool CanConnect(TopoElement el)
        {
            // Accepts only when the slot is empty and a topology is attached that is not a
            // reference in edit mode; el itself is not checked.
            return ((this.Comp == null) && (this.ParentTopo != null) && ((!this.ParentTopo.VarHandler.IsRef) || (!this.ParentTopo.VarHandler.EditMode)));
        }

        public override bool CanConnectType(string format)
        {
            // A filled slot, a null ConnectableType or a blocking topology gives false before the
            // format is looked at.
            if ((this.Comp != null) || (this.ConnectableType == null) 
                || (this.ParentTopo == null) || ((this.ParentTopo.VarHandler.IsRef) && (this.ParentTopo.VarHandler.EditMode)))
                return false;

            // The format name is resolved with Type.GetType, and it is accepted only if that type
            // implements an interface with ConnectableType's full name; a name that does not
            // resolve gives false.
            System.Type t = System.Type.GetType(format);
            return ((t != null) && (t.GetInterface(ConnectableType.FullName) != null));
        }
	
        #endregion 
        #region ctors

		
        #endregion
    }
    #endregion
}
