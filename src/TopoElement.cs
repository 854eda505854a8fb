/*
 * Defines the shared base for topology elements and three derived bases. TopoElement builds every
 * component query on GetComps, which joins the element itself (if it is a Component) with the
 * Components among GetAllSubElements. The name, index, device, archive-entry and DO-variable
 * lookups all filter that list. It also supplies default display data for tree, list and grid
 * adapters, where the grid column count (9 or 22) follows the container bits in _shapeMask set
 * through SHAPE. CompDevBase finds its ancestors by walking the ParentElement chain from
 * connection to component, slave, bus and topology, recomputing the chain on every read.
 * TopoContainerElement adds a device-name filter over GetComps.
 */
using UPRes;
using UPTX;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using UpControlLib;

namespace UPTData
{
    /// <summary>
    /// Basisklasse für alle Topologieelemente
    /// </summary>
    [Serializable]
    [UpGlobalizedType("TopoElement")]
    public abstract class TopoElement : TopoObject, ITreeNodeItemAdapter, IListViewItemAdapter, IDataGridViewRowAdapter
    {
        /// <summary>
        /// Carries the attribute object to DynProps handlers; the constructor stores the reference
        /// exactly as passed.
        /// </summary>
        public class DynPropsEventArgs : EventArgs
        {
            public UpControlLib.UpPropertyAttributes attributes;
            public DynPropsEventArgs(UpPropertyAttributes attr) { attributes = attr; }
        }
        /// <summary>
        /// Methode zum Aufruf bei dynamischer Änderung der Eigenschaften-Attribute 
        /// </summary>
        public delegate void DynPropsEventHandler(object sender, DynPropsEventArgs e);
        // private member's
        /// <summary>
        /// formatdefintion für TopoElement 
        /// </summary>
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(TopoElement).FullName);
        /// <summary>
        /// haupt-eigenschaften-attribute
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        DynPropsEventHandler _dynProps;
        /// <summary>
        /// shape-id's 
        /// </summary>
        [NonSerialized]
        protected VIEW_ITEM_SHAPE_MASKS _shapeMask;
        /// <summary>
        /// Each concrete element decides which data format names it accepts for connecting;
        /// DummyElement refuses every format.
        /// </summary>
        public abstract bool CanConnectType(string format);
        /// <summary>
        /// Instance counterpart of CanConnectType; DummyElement answers false for any element.
        /// </summary>
        public abstract bool CanConnect(TopoElement el);
        /// <summary>
        /// Tritt auf, wenn die Attribute für diese Eigenschaft dynamisch geändert werden
        /// </summary>
        [Description("Tritt auf, wenn die Attribute für diese Eigenschaft dynamisch geändert werden")]
        public event DynPropsEventHandler DynProps
        {
            // Synchronized makes add and remove lock on the instance, because delegate += and -=
            // are read-modify-write and concurrent subscriptions could otherwise lose a handler.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { _dynProps += value; }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { _dynProps -= value; }
        }
        /// <summary>
        /// With no subscribers _dynProps is null, so the check keeps the raise from throwing;
        /// subclasses can override to intercept or extend the notification.
        /// </summary>
        protected virtual void OnDynProps(DynPropsEventArgs e)
        {
            if (_dynProps is not null)
                _dynProps(this, e);
        }
        /// <summary>
        /// Typed view of ParentObject: reads give null when the parent is missing or is not a
        /// TopoElement, and the setter stores the value directly, including null.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public virtual TopoElement ParentElement
        {
            get { return (ParentObject as TopoElement); }
            set { ParentObject = value; }
        }
        /// <summary>
        /// Overridden only to attach attributes that hide the name from the property grid and XML;
        /// storage stays in the base class.
        /// </summary>
        [UpControlLib.UpPropertyOrder(1), Browsable(false), XmlIgnore]
        public override string Name
        {
            get => base.Name;
            set => base.Name = value;
        }
        /// <summary>
        /// Hides the base Clone and casts its result, so the return is null if the base clone is
        /// not a TopoElement.
        /// </summary>
        public new TopoElement Clone()
        {
            return base.Clone() as TopoElement;
        }
        /// <summary>
        /// A Topo returns itself, an ISubTopoElement defers to its ParentTopo, and every other
        /// element yields null.
        /// </summary>
        public virtual Topo GetTopo()
        {
            if (this is Topo)
                return this as Topo;
            else if (this is ISubTopoElement)
                return (this as ISubTopoElement).ParentTopo;
            else
                return null;
        }
        /// <summary>
        /// Same pattern as GetTopo: a Slave is its own slave, an ISubSlaveElement asks ParentSlave,
        /// anything else gives null.
        /// </summary>
        public virtual Slave GetSlave()
        {
            if (this is Slave)
                return this as Slave;
            else if (this is ISubSlaveElement)
                return (this as ISubSlaveElement).ParentSlave;
            else
                return null;
        }
        /// <summary>
        /// Leaf default: a new empty list on each call, so for elements that do not override it
        /// GetComps holds at most the element itself and ContainsSubElement is always false.
        /// </summary>
        public virtual List<TopoElement> GetAllSubElements()
        {
            return new List<TopoElement>();
        }
        /// <summary>
        /// Rebuilds the full sub-element list on each call and compares through List.Contains,
        /// which uses Equals.
        /// </summary>
        public bool ContainsSubElement(TopoElement el)
        {
            return GetAllSubElements().Contains(el);
        }
        /// <summary>
        /// liefert alle Komponenten
        /// </summary>
        public ComponentList GetComps()
        {
            // The element itself goes first when it is a Component, followed by matching
            // sub-elements in their original order; for a component with a connection and two
            // sub-components the result holds three entries, the element itself and then the two
            // sub-components.
            ComponentList list = new ComponentList();

            // ist es eine Komponente?
            if (this is Component)
                list.Add(this as Component);

            // liste der subelemente
            list.AddRange(
                GetAllSubElements().FindAll(
                    delegate(TopoElement el)
                    {
                        // Filters out connections and other non-component sub-elements before the
                        // conversion.
                        return (el is Component);
                    }).ConvertAll<Component>(
                    delegate(TopoElement comp)
                    {
                        // The cast cannot yield null here because FindAll has already kept only
                        // Components.
                        return comp as Component;
                    }));

            return list;
        }
        /// <summary>
        /// liefert alle Komponenten
        /// </summary>
        /// <param name="si">SI-Index</param>
        /// <param name="equality">Vergleichsmethode</param>
        public virtual ComponentList GetComps(Component si, COMPEQUALKIND equality)
        {
            // The comparison rule selected by equality is applied by ComponentList.GetComps over
            // the whole component set.
            return GetComps().GetComps(si, equality);
        }
        /// <summary>
        /// liefert die Komponente identifiziert durch den Namen
        /// </summary>
        /// <param name="name">Name der Komponente</param>
        public Component GetComp(string name)
        {
            // ContainsComp(string) relies on this returning null when no component has the name.
            return GetComps().GetComp(name);
        }
        /// <summary>
        /// ob Element diese Komponente enthält
        /// </summary>
        /// <param name="si">Komponente</param>
        public bool ContainsComp(Component si)
        {
            // Builds the component list afresh and tests membership with Contains.
            return GetComps().Contains(si);
        }
        /// <summary>
        /// ob Element diesen Baustein enthält
        /// </summary>
        /// <param name="device">Baustein</param>
        public bool ContainsDevice(Device device)
        {
            // Device membership goes through GetDevices, which collects the devices of all
            // components.
            return GetDevices().Contains(device);
        }
        /// <summary>
        /// ob das Element die Komponente identifiziert durch den Namen enthält
        /// </summary>
        /// <param name="name">Name</param>
        public bool ContainsComp(string name)
        {
            // True exactly when the name lookup finds a component.
            return (GetComp(name) != null);
        }
        /// <summary>
        /// ob das Element die Komponente identifiziert durch den Index enthält
        /// </summary>
        /// <param name="si">Index</param>
        /// <param name="equality">Vergleichsmethode</param>
        public bool ContainsComp(Component si, COMPEQUALKIND equality)
        {
            // True when at least one component matches under the chosen equality kind.
            return GetComps(si, equality).Count > 0;
        }
        /// <summary>
        /// liefert eine Liste aller verknüpften Variablen
        /// </summary>
        public DOVarList GetLinkedVars()
        {
            // Collects linked variables from every component, including the element itself when it
            // is a component.
            return GetComps().GetLinkedVars();
        }
        /// <summary>
        /// A null entry short-circuits to an empty list; otherwise components whose archive entry
        /// Equals the given one are kept.
        /// </summary>
        public List<Component> GetADMComps(ADMBaseEntry entry)
        {
            if (entry is not null)
            {
                return GetComps().FindAll(
                    delegate(Component comp)
                    {
                        // The ADMEntry null check precedes Equals so components without an entry
                        // are skipped instead of throwing.
                        return comp is IADMComp && (comp as IADMComp).ADMEntry is not null && (comp as IADMComp).ADMEntry.Equals(entry);
                    });
            }
            return new List<Component>();
        }
        /// <summary>
        /// liefert Liste der Componenten mit DO-Stellen auf eine bestimmte Variable
        /// </summary>
        /// <param name="var">Variable</param>
        public List<Component> GetDOComps(TopoDOVar var)
        {
            // Passing null as type disables the type filter, so every DO component on the variable
            // qualifies.
            return GetDOComps(var, null);
        }
        /// <summary>
        /// liefert Liste der Komponenten mit DO-Stellen auf eine bestimmte Variable
        /// </summary>
        /// <param name="var">Variable</param>
        /// <param name="type">Variablentyp</param>
        public List<Component> GetDOComps(TopoDOVar var, Type type)
        {
            // A null variable gives an empty list without searching.
            if (var is not null)
            {
                return GetComps().FindAll(
                    delegate(Component comp)
                    {
                        // Variables match by Name, not by reference, and the type test is exact
                        // GetType equality, so a subclass of type does not match.
                        return comp is DOCompBase && 
                               (comp as DOCompBase).DOVar is not null &&
                               (comp as DOCompBase).DOVar.Name == var.Name &&
                               (type == null || type.Equals(comp.GetType()));
                    });
            }
            return new List<Component>();
        }
        /// <summary>
        /// Liste der zugehörigen ICD-Komponenten
        /// </summary>
        /// <param name="var">Variable</param>
        public List<Component> GetIDOComps(TopoDOVar var)
        {
            // The matching rule depends on the component's own variable: when its IsArcVar is set,
            // DONr is compared with the given variable, otherwise Name.
            if (var is not null)
            {
                return GetComps().FindAll(
                    delegate(Component comp)
                    {
                        if (comp is IDOVarComp && (comp as IDOVarComp).DOVar is not null)
                        {
                            if ((comp as IDOVarComp).DOVar.IsArcVar && (comp as IDOVarComp).DOVar.DONr == var.DONr)
                                return true;
                            else if (!(comp as IDOVarComp).DOVar.IsArcVar && (comp as IDOVarComp).DOVar.Name == var.Name)
                                return true;
                        }
                        // Components without IDOVarComp or without a variable, and variables that
                        // fail both rules, fall through to false.
                        return false;
                    });
            }
            return new List<Component>();
        }
        /// <summary>
        /// liefert die DO-Komponenten und DO-Referenz-Komponenten
        /// </summary>
        /// <returns>Variable zu Componenten</returns>
        public Dictionary<TopoDOVar, ComponentList> GetDOs()
        {
            // Two passes are needed: DOComps create the keys first, then DORefComps join only keys
            // that already exist. Components [DORefComp on A, DOComp on A, DORefComp on B] give
            // {A: [DOComp, DORefComp]}; B is dropped because it has no DOComp.
            Dictionary<TopoDOVar, ComponentList> dict = new Dictionary<TopoDOVar, ComponentList>();

            ComponentList comps = GetComps();

            // zunaechst DO-Kompos auflisten
            foreach (Component comp in comps)
            {
                // Keys are TopoDOVar instances, so matching follows that type's equality, unlike
                // GetDOComps which compares names.
                if (comp is DOComp doComp && doComp.DOVar is not null)
                {
                    // falls Variable noch nicht enthalten, neu zufuegen
                    if (!dict.ContainsKey(doComp.DOVar))
                        dict.Add(doComp.DOVar, new ComponentList());
                    dict[doComp.DOVar].Add(doComp);
                }
            }
            // dann DORef-Kompos auflisten
            foreach (Component comp in comps)
            {
                // The ContainsKey test drops references to variables that have no DO component in
                // this element.
                if (comp is DORefComp doRefComp && doRefComp.DOVar is not null && dict.ContainsKey(doRefComp.DOVar))
                    dict[doRefComp.DOVar].Add(doRefComp);
            }
            return dict;
        }
        /// <summary>
        /// Liste der Gerätenamen zurückgeben
        /// </summary>
        public List<string> GetDeviceNames()
        {
            // Distinct device names in first-seen order; null names are skipped, and the Contains
            // check makes the loop quadratic in the component count.
            List<string> names = new List<string>();
            foreach (Component comp in GetComps())
            {
                if (comp.DeviceName is not null && !names.Contains(comp.DeviceName))
                    names.Add(comp.DeviceName);
            }
            return names;
        }
        /// <summary>
        /// liefert Liste der Bausteine
        /// </summary>
        public List<Device> GetDevices()
        {
            // Delegates collection to ComponentList.GetDevices over this element's components.
            return GetComps().GetDevices();
        }
        /// <summary>
        /// liefert Baustein mit einem bestimmten Namen
        /// </summary>
        /// <param name="name">Name des Bausteins</param>
        public Device GetDevice(string name)
        {
            // Returns the first device whose name equals the argument (ordinal, case-sensitive); a
            // null argument or no match yields null.
            foreach (Device dev in GetComps().GetDevices())
            {
                if (dev.Name.Equals(name))
                    return dev;
            }
            return null;
        }
        [Browsable(false), XmlIgnore]
        public virtual string ItemGroup
        {
            // Default null; subclasses override to supply a group.
            get { return null; }
        }
        #region ITreeNodeItemAdapter & IListViewItemAdapter-Member's
        /// <summary>
        /// Display defaults: each of these returns null until a subclass overrides it with real
        /// content.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public virtual string ItemText
        {
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual string[] SubItemTexts
        {
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual string ItemToolTip
        {
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual bool ItemVisible
        {
            // Defaults to false and the setter discards assignments, so list visibility only
            // changes in subclasses that override both.
            get { return false; }
            set { }
        }
        [Browsable(false), XmlIgnore]
        public virtual bool UseItemStyleForSubItems
        {
            // True by default, so sub-items take the item's style unless a subclass overrides it.
            get { return true; }
        }
        [Browsable(false), XmlIgnore]
        public virtual Font Font
        {
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual Color[] SubItemForeColors
        {
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual Color[] SubItemBackColors
        {
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual Font[] SubItemFonts
        {
            get { return null; }
        }
        /// <summary>
        /// Not virtual, so every element reports a null state image key.
        /// </summary>
        [Browsable(false)]
        public string GetStateImageKey()
        {
            return null;
        }
        /// <summary>
        /// The "UNKNOWN" key also feeds GetSelectedImageKey and the image cell of CellObjects
        /// unless overridden.
        /// </summary>
        public virtual string GetImageKey()
        {
            return "UNKNOWN";
        }
        public virtual string GetSelectedImageKey()
        {
            // Selected and normal images are the same unless a subclass overrides this.
            return GetImageKey();
        }
        [Browsable(false), XmlIgnore]
        public virtual VIEW_ITEM_SHAPE_MASKS SHAPE
        {
            // _shapeMask is NonSerialized, so after binary deserialization it holds its default
            // value until SHAPE is set again; CellTypes, CellStyles, CellReadOnlyStates,
            // ComboCellsItems and RowDefaultCellStyle all depend on it.
            get { return _shapeMask; }
            set { _shapeMask = value; }
        }
        [Browsable(false), XmlIgnore]
        public virtual string NodeText
        {
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual string NodeToolTip
        {
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual Color ForeColor
        {
            // Black foreground by default; BackColor below is Color.Empty.
            get { return Color.Black; }
        }
        [Browsable(false), XmlIgnore]
        public virtual Color BackColor
        {
            get { return Color.Empty; }
        }
        [Browsable(false), XmlIgnore]
        public virtual FontStyle FontStyle
        {
            get { return FontStyle.Regular; }
        }
        [Browsable(false), XmlIgnore]
        public virtual bool NodeVisible
        {
            // Defaults to true and ignores assignments unless overridden.
            get { return true; }
            set { }
        }
        [Browsable(false), XmlIgnore]
        public virtual List<ITreeNodeItemAdapter> ITreeNodeItemAdapters
        {
            // A new empty list is returned on each read, so adding to it has no lasting effect.
            get { return new List<ITreeNodeItemAdapter>(); }
        }
        [Browsable(false), XmlIgnore]
        public virtual List<IListViewItemAdapter> IListViewItemAdapters
        {
            // Same as ITreeNodeItemAdapters: a fresh empty list on every read.
            get { return new List<IListViewItemAdapter>(); }
        }
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get => NodeText; }
        [Browsable(false), XmlIgnore]
        public override string ObjectToolTip { get => null; }
        #endregion // ITreeNodeItemAdapter-Member's
        #region IDataGridViewRowAdapter-Member's
        [Browsable(false), XmlIgnore]
        public virtual Type[] CellTypes
        {
            get 
            {
                // Local aliases for the recurring cell types; typeof(uint?) used below is the same
                // type as cellUInt32.
                Type cellString = typeof(string);
                Type cellUInt16 = typeof(ushort?);
                Type cellUInt32 = typeof(uint?);

                // The container layout needs every bit of CONTAINER_VIEW_ITEM_MASK set, not just
                // one; changing either column list means changing the 9/22 counts in CellStyles,
                // CellReadOnlyStates and ComboCellsItems to match.
                if ((_shapeMask & VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK) == VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK)
                {
                    return new Type[]
                    {
                        typeof(Image),
                        typeof(Image), 
                        cellString, 
                        cellString,
                        cellString,
                        typeof(COMPSTATE), 
                        cellUInt16,
                        cellString,
                        typeof(bool)
                    };
                }
                else
                {
                    return new Type[]
                    {
                        typeof(Image),
                        cellString, 
                        cellString,
                        cellString,
                        typeof(uint?),
                        cellUInt16, 
                        cellUInt16,
                        typeof(COMPSTATE), 
                        typeof(DOSTATE),
                        cellString,
                        typeof(DOTYPE), 
                        cellUInt16, 
                        cellString,
                        cellUInt16,
                        cellString,
                        cellString,
                        cellUInt32,
                        cellString,
                        cellUInt32,
                        cellUInt32,
                        cellUInt32,
                        cellUInt32 
                    };
                }
            }
        }
        [Browsable(false), XmlIgnore]
        public virtual object[] CellObjects
        {
            // Supplies only the first cell, the image looked up from resources by GetImageKey; the
            // as cast gives null if the resource is missing or is not an Image.
            get { return new object[] { Images.ResourceManager.GetObject(GetImageKey()) as Image }; }
        }
        /// <summary>
        /// Explicit implementation, so the tags are reachable only through the interface and are
        /// always null.
        /// </summary>
        object[] IDataGridViewRowAdapter.CellTags { get => null; }
        [Browsable(false), XmlIgnore]
        public virtual DataGridViewCellStyle[] CellStyles
        {
            // Array elements are null references, one per column of CellTypes, until a subclass
            // fills them.
            get { return new DataGridViewCellStyle[((_shapeMask & VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK) == VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK) ? 9 : 22]; }
        }
        /// <summary>
        /// Shared static fonts: Arial for container rows and monospaced Courier New for the others.
        /// </summary>
        private static readonly Font _fontContainer = new Font("Arial", 9), _fontRow = new Font("Courier New", 9);
        [Browsable(false), XmlIgnore]
        public virtual DataGridViewCellStyle RowDefaultCellStyle
        {
            get 
            {
                // A new style object is created on every read, so callers can change it without
                // affecting other rows.
                DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
                // The row style and font depend on the same container mask test used for the
                // column layout. Both fonts are shared, so a read of this property creates none.
                if ((_shapeMask & VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK) == VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK)
                {
                    cellStyle.Font = _fontContainer;
                    cellStyle.BackColor = UPColors.BackNormal;
                }
                else
                {
                    cellStyle.BackColor = UPColors.BackReadOnly;
                    cellStyle.Font = _fontRow;
                }
                return cellStyle; 
            }
        }
        /// <summary>
        /// Rows are read-only by default.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public virtual bool RowReadOnlyState
        {
            get { return true; }
        }
        /// <summary>
        /// The bool array starts all false, so individual cells are not marked read-only even
        /// though RowReadOnlyState is true.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public virtual bool[] CellReadOnlyStates
        {
            // One entry per column of CellTypes: 9 for container rows and 22 otherwise.
            get { return new bool[((_shapeMask & VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK) == VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK) ? 9 : 22]; }
        }
        [Browsable(false), XmlIgnore]
        public virtual bool RowVisible
        {
            // True by default and assignments are discarded unless overridden.
            get { return true; }
            set { }
        }
        [Browsable(false), XmlIgnore]
        public virtual string RowHeaderText
        {
            // Default null; subclasses override to supply a header text.
            get { return null; }
        }
        [Browsable(false), XmlIgnore]
        public virtual object[][] ComboCellsItems
        {
            // The lengths are 9 for container rows and 22 otherwise, one per column of CellTypes.
            // All inner arrays start as null.
            get { return new object[((_shapeMask & VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK) == VIEW_ITEM_SHAPE_MASKS.CONTAINER_VIEW_ITEM_MASK) ? 9 : 22][]; }
        }
        /// <summary>
        /// Explicit implementations: no row error, no divider height, no cell errors and no combo
        /// display styles unless a type reimplements the interface.
        /// </summary>
        [Browsable(false), XmlIgnore]
        string IDataGridViewRowAdapter.RowErrorText { get => null; }
        [Browsable(false), XmlIgnore]
        int? IDataGridViewRowAdapter.RowDividerHeight { get => null; }
        [Browsable(false), XmlIgnore]
        string[] IDataGridViewRowAdapter.CellErrorTexts { get => null; }
        DataGridViewComboBoxDisplayStyle[] IDataGridViewRowAdapter.ComboCellsDisplayStyle { get => null; }
        #endregion // IDataGridViewRowAdapter-Member's
    }

    /// <summary>
    /// Basisklasse für alle Topologi-Elemente, die als Geräte- und als Subslave-Element verwendet werden
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(UpPropertiesTypeConverter))]
    public abstract class CompDevBase : TopoElement, ISubSlaveElement
    {
        // private member's
        string _desc;

        /// <summary>
        /// Bestellnummer des Gerätes
        /// </summary>
		[XmlIgnore, Browsable(false)]
        public abstract string Mlfb { get; set; }
        /// <summary>
        /// Initialisierung der Arc.W-Technologie-Dateinamen
        /// </summary>
        public abstract void Init();
        /// <summary>
        /// Each concrete device type supplies its own default name.
        /// </summary>
        public abstract string GetDefaultName();
        /// <summary>
        /// Beschreibung des Gerätes (frei)
        /// </summary>
		[UpControlLib.UpPropertyOrder(30), XmlAttribute("desc")]
        public virtual string Desc
        {
            // Plain backing field, written to XML as the "desc" attribute.
            get { return _desc; }
            set { _desc = value; }
        }
        /// <summary>
        /// Referenz zum übergeordneten Komponentenelement 
        /// </summary>
		[XmlIgnore, Browsable(false)]
        public Connection ParentConn 
        {
            // Null when the parent is not a Connection.
            get { return ParentElement as Connection; }
            set { ParentElement = value; }
        }
        /// <summary>
        /// Referenz zum übergeordneten Komponentenelement 
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Component ParentComp 
        {
            get 
            { 
                // When the element hangs under a connection, the connection's component is the
                // parent component; otherwise the direct parent is tried as a Component. The
                // setter replaces ParentElement outright, detaching from any connection.
                if (ParentConn is not null) 
                    return ParentConn.ParentComp; 

                return ParentElement as Component; 
            }
            set { ParentElement = value; }
        }
        /// <summary>
        /// Referenz zum übergeordneten Slave-Component-Element 
        /// </summary>
		[XmlIgnore, Browsable(false)]
        public Slave ParentSlave 
        {
            get 
            { 
                // Under a component the slave comes from that component; otherwise the direct
                // parent is tried as a Slave.
                if (ParentComp is not null) 
                    return ParentComp.ParentSlave; 

                return ParentElement as Slave; 
            }
            set { ParentElement = value; }
        }
        /// <summary>
        /// Referenz zum übergeordneten Bus-Element 
        /// </summary>
		[XmlIgnore, Browsable(false)]
        public Bus ParentBus 
        {
            get 
            {
                // Any break in the chain yields null. For connection, component, slave and bus
                // above the element, this read walks all of them.
                if (ParentSlave is null)
                    return null;
                return ParentSlave.ParentBus; 
            }
        }
        /// <summary>
        /// Referenz zur Topologie 
        /// </summary>
		[XmlIgnore, Browsable(false)]
        public Topo ParentTopo 
        {
            get
            {
                // Resolves through ParentBus, so a missing bus or slave gives a null topology.
                if (ParentBus is null)
                    return null;
                return ParentBus.ParentTopo;
            }
        }
        public bool IsValideMlfb(string mlfb)
        {
            // Null is accepted and lengths up to 50 inclusive pass; a 51-character value fails and
            // triggers the warning. Mlfb itself is not changed here.
            bool valid = mlfb is null || mlfb.Length <= 50;
            if (!valid)
                _msg.WarningHandler(StringsUPT.VerifyMlfbInvalideInfo);
            return valid;
        }
    }
    /// <summary>
    /// Concrete element with no sub-elements that refuses every connection.
    /// </summary>
    [Serializable]
    public class DummyElement : TopoElement
    {
        public override bool CanConnectType(string format)
        {
            return false;
        }
        public override bool CanConnect(TopoElement el)
        {
            return false;
        }
        /// <summary>
        /// Nothing below this element needs its parent reference set.
        /// </summary>
        public override void SetParents()
        {
        }
    }
    /// <summary>
    /// Basisklasse für alle Topologieelemente, die andere Elemente beinhalten(Bus,Slave,Komponente) 
    /// </summary>
    [Serializable]
    public abstract class TopoContainerElement : TopoElement
    {
        /// <summary>
        /// formatdefintion für TopoContainerElement 
        /// </summary>
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(TopoContainerElement).FullName);

        /// <summary>
        /// Each container type implements DO property generation; force is passed through to that
        /// implementation.
        /// </summary>
        public abstract void GenerateDOProps(bool force);

        /// <summary>
        /// Liste aller Konfigurations-Komponenten den Bausteins
        /// Note: Nur die Komponenten von einem einzelnen Bus
        /// </summary>
        /// <param name="deviceName">Name des Bausteins</param>
        /// <returns>Liste der Komponenten</returns>
        public ComponentList GetInternalCompsOfDevice(string deviceName)
        {
            // A null or empty device name makes the predicate false for every component, so the
            // result is empty; otherwise names must match exactly.
            ComponentList compList = new ComponentList();
            compList.AddRange(GetComps().FindAll(delegate(Component comp) { return !string.IsNullOrEmpty(deviceName) && comp.DeviceName == deviceName; }));
            return compList;
        }
    }
}
