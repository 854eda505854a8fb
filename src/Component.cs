/*
 * Defines the abstract base for hardware components in a drive topology: it holds identity data
 * (numbers, type, product code, names) and a list of cliq ports that link the component to its
 * neighbours. The constructor creates an empty cliq list, Init fills it up to CliqCount entries,
 * and CorrectCliqs later repairs gaps, surplus entries and the uplink flag. Nullable numbers are
 * also exposed as plain XML attributes, where 0 means absent and the paired Specified properties
 * leave the attribute out. GenerateCompNr, GenerateDOProps and CorrectCompName assign numbers,
 * drive-object data and unique names using the owning slave and topology. The remaining members
 * give tree, list and grid views their text, colours and per-cell layouts.
 */
namespace UPTData
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;
	using UPTX;
	using UpControlLib;
	using UPRes;
	using UPVerify;
	using System.Reflection;
	using System.Drawing.Design;
	
	/// <summary>
	/// Base class for Components.
	/// Provides the basic important members.
	/// </summary>
	/// <seealso cref="Name" />
	/// <seealso cref="CompNr" />
	/// <seealso cref="CompType" />
	/// <seealso cref="BMK" />
	/// <seealso cref="Desc" />
	/// <seealso cref="Mlfb" />
	/// <seealso cref="OemId" />
	/// <seealso cref="CliqCount" />
	/// <seealso cref="Index" />
	/// <seealso cref="IsCompWithoutBase" />
	[Serializable]
	[XmlInclude(typeof(ControlUnit))]
	[XmlInclude(typeof(NCUModule))]
	[XmlInclude(typeof(PPUModule))]
	[XmlInclude(typeof(CUModule))]
	[XmlInclude(typeof(NXModule))]
	[XmlInclude(typeof(LineModule))]
	[XmlInclude(typeof(MotorModule))]
	[XmlInclude(typeof(HFMotorModule))]
	[XmlInclude(typeof(HLAMotorModule))]
	[XmlInclude(typeof(SensorModule))]
	[XmlInclude(typeof(VoltageSensingModule))]
	[XmlInclude(typeof(MotorComp))]
	[XmlInclude(typeof(EncoderComp))]
	[XmlInclude(typeof(HLAValveComp))]
	[XmlInclude(typeof(HLAActComp))]
	[XmlInclude(typeof(HubModule))]
	[XmlInclude(typeof(TerminalModule))]
	[XmlInclude(typeof(TBComp))]
	[XmlInclude(typeof(DampingModule))]
	[XmlInclude(typeof(SineFilterModule))]
	[XmlInclude(typeof(DMM))]
	[XmlRoot("comp")]
	[TypeConverter(typeof(SiComponentTypeConverter))]
	[Editor(typeof(InternalComponentEditor), typeof(UITypeEditor))]
	public abstract class Component : CompDevBase, IListViewItemAdapter
	{
		#region constructors
		/// <summary>
		/// Creates the cliq list up front so that Init, CorrectCliqs and the lookup methods have a
		/// list to work on before any XML or UI data is assigned.
		/// </summary>
		public Component()
		{
			this._cliqs = new CliqList();
			// The list is given this component as its owner. Cliqs added to it later still get
			// their own ParentComp through the Cliqs setter.
			this._cliqs.ParentComp = this;
		}
		#endregion

		#region private fields
		private ushort? _compNr;
		private ushort? _comptype;
		private string _mlfb;
		private string _mlfbInternal;
		private string _hwSerialNr;
		private string _nodeIDSerialNr;
		private short? _oemId;
		private string _bmk;
		private string _deviceName;
		[NonSerialized]
		private List<string> _errorMsgs = new List<string>();
		private ushort _index;
		private CliqList _cliqs;
		private Device _device;
		private bool _itemVisible = true;
		private int _wiringOrderIdx;
		/// <summary>
		/// Number of cliq ports this component type provides. Init creates this many, and
		/// CorrectCliqs uses it as the minimum list length.
		/// </summary>
		protected ushort _compCliqCount;
		[NonSerialized]
		private bool _blink;
		/// <summary>
		/// true when the component is created without base
		/// </summary>
		private bool _compWithoutBase;
		#endregion

		#region public properties

		#region comp/si attribute - properties

		/// <summary>
		/// Returns every component number this component holds, in order. GenerateCompNr walks this
		/// array and treats index 0 as CompNr. Subclasses with more numbers override it to return
		/// more entries.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public virtual ushort?[] CompNrs
		{
			get { return new ushort?[] { CompNr }; }
		}

		[XmlIgnore, UpCategoryOrder(3), UpPropertyOrder(3)]
		[field:NonSerialized]
		[TypeConverter(typeof(UpNullableConverter))]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		[Editor(typeof(NrEditor), typeof(UITypeEditor))]
		public virtual ushort? CompNr
		{
			get { return this._compNr; }
			set { this._compNr = value; }
		}

		/// <remarks/>
		[XmlAttribute("compnr")]
		[Browsable(false)]
		public virtual ushort CompNrXML
		{
			get { return this._compNr.HasValue ? this._compNr.Value : (ushort)0; }
			set { this._compNr = value == 0 ? (ushort?)null : value; }
		}

		/// <summary>
		/// XmlSerializer reads this to decide whether to write compnr: the attribute is left out
		/// when the number is 0 or null. The setter is empty, so deserialization changes nothing
		/// through it.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public bool CompNrXMLSpecified
		{
			get { return this.CompNrXML != 0; }
			set { }
		}

		/// <summary>
		/// Display class text that subclasses override. It also serves as the default name stem,
		/// the list item group and the combo entry for DO components.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public virtual string CompClass
		{
			get { return "unknown Comp"; }
		}

		[XmlIgnore, Browsable(false)]
		public virtual ushort ClassDeviceType
		{
			get { return 0; }
		}

		/// <summary>
		/// Name is shown in the property grid as CompName. DynamicPropertyAttributesProvider can
		/// make it read-only at run time.
		/// </summary>
		[XmlAttribute("name"), Browsable(true), DisplayName("CompName")]
		[UpPropertyOrder(1), UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		/// <summary>
		/// Type of the component, according to the axis slave.<br/>
		/// Tag: 0x04
		/// </summary>
		[XmlIgnore, Browsable(false)]
		[field:NonSerialized]
		public virtual ushort? CompType
		{
			get { return this._comptype; }
			set { this._comptype = value; }
		}

		/// <summary>
		/// Product model or type of the product for this component.<br/>
		/// tag: 0x03
		/// </summary>
		[XmlAttribute("mlfb"), Browsable(false)]
		[TypeConverter(typeof(StrConverter))]
		[field:NonSerialized]
		public override string Mlfb
		{
			get { return this._mlfb; }
			set { this._mlfb = value; }
		}

		[XmlIgnore, Browsable(false)]
		[field:NonSerialized]
		public virtual string MlfbInternal
		{
			get { return this._mlfbInternal; }
			set { this._mlfbInternal = value; }
		}

        [XmlIgnore, Browsable(false)]
        [UpPropertyOrder(27), UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [field: NonSerialized]
        public virtual string HWSerialNr
		{
			get { return this._hwSerialNr; }
			set { this._hwSerialNr = value; }
		}

		[XmlIgnore, Browsable(false)]
		[field:NonSerialized]
		public virtual string NodeIDSerialNr
		{
			get { return this._nodeIDSerialNr; }
			set { this._nodeIDSerialNr = value; }
		}

		/// <summary>
		/// Internal specification of the modification status of a component<br/>
		/// Tag: 0x0B
		/// </summary>
		[XmlIgnore, UpPropertyOrder(28)]
		[field:NonSerialized]
		[TypeConverter(typeof(UpNullableConverter))]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		public virtual short? OemId
		{
			get { return this._oemId; }
			set { this._oemId = value; }
		}

		/// <remarks/>
		[XmlAttribute("oemid")]
		[Browsable(false)]
		public virtual short OemIdXML
		{
			get { return this._oemId.HasValue ? this._oemId.Value : (short)0; }
			set { this._oemId = value == 0 ? (short?)null : value; }
		}

		/// <remarks/>
		[XmlIgnore, Browsable(false)]
		public bool OemIdXMLSpecified
		{
			get { return this.OemIdXML != 0; }
			set { }
		}

        /// <summary>
        /// Functional designation according to IEC 81346-1 and DIN EN 12405-2.<br/>
        /// Tag: 0x07
        /// </summary>
        [XmlAttribute("rds"), Browsable(false)]
        [field: NonSerialized]
        public virtual string BMK
		{
			get { return this._bmk; }
			set { this._bmk = value; }
		}

        /// <summary>
		/// Descriptive identifier of a component.<br/>
		/// Tag: 0x0F
		/// Max. length: 150
		/// </summary>
		[UpPropertyOrder(30), DisplayName("CompDesc")]
        [XmlAttribute("desc"), UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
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
		/// Logical assembly of a component.<br/>
		/// Tag: 0x37<br/>
		/// Data type: TVStr, max. length 70<br/>
		/// </summary>
		[XmlAttribute("group"), Browsable(false)]
		[field:NonSerialized]
		public virtual string DeviceName
        {
			get { return this._device == null ? this._deviceName : this._device.Name; }
			set { this._deviceName = value; }
		}

		/// <summary>
		/// Index for components with several nodes<br/>
		/// Tag: 0x40<br/>
		/// Data type: UINT8<br/>
		/// </summary>
		[XmlAttribute("index"), Browsable(false)]
		public ushort Index
		{
			get { return this._index; }
			set { this._index = value; }
		}

		/// <remarks/>
		[XmlIgnore, Browsable(false)]
		public bool IndexSpecified
		{
			// The index attribute is written only when it is non-zero. CorrectGroupIndex resets it
			// to 0, which removes it from the XML.
			get { return this._index != 0; }
			set { }
		}

		#endregion

		#region properties not attributed and visible

		/// <summary>
		/// Information about the different cliqs and the connected channels.
		/// </summary>
		[XmlElement("cliq"), Browsable(false)]
		public virtual CliqList Cliqs
		{
			get
			{
				return this._cliqs;
			}
			// Every assigned list, and each cliq in it, is pointed back at this component, so code
			// that follows ParentComp from a cliq reaches the right owner. Assigning null skips
			// this, and members that use Cliqs without a null check then fail.
			set
			{
				this._cliqs = value;
				
				if(this._cliqs != null)
				{
					this._cliqs.ParentComp = this;
					this._cliqs.ForEach(delegate(Cliq cliq){ cliq.ParentComp = this; });
				}
			}
		}

		[XmlIgnore, Browsable(false)]
		public virtual string CliqPrefix
		{
			get { return "?0"; }
		}

		[XmlIgnore, Browsable(false)]
		public virtual string CliqSuffix
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// reference to device, that contains this component.
		/// </summary>
		[XmlIgnore, Browsable(false)]
		public Device Device
		{
			get
			{
				return this._device;
			}
			set
			{
				this._device = value;
			}
		}

        [XmlIgnore, Browsable(false)]
        public List<String> ErrorMsgs
        {
			// Lazily re-creates the list when the non-serialized field is null, so callers can add
			// messages without checking.
			get { return this._errorMsgs ?? (this._errorMsgs = new List<string>()); }
            set { this._errorMsgs = value; }
        }

        [XmlIgnore, Browsable(false)]
		public int WiringOrderIndex
		{
			get { return this._wiringOrderIdx; }
			set { this._wiringOrderIdx = value; }
		}

        [XmlIgnore, Browsable(false)]
        [field: NonSerialized]
        public virtual ushort CliqCount
        {
            get { return this._compCliqCount; }
            set { this._compCliqCount = value; }
        }

        /// <summary>
        /// Runtime-only flag, excluded from both XML and binary serialization.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool Blink
        {
            get { return this._blink; }
            set { this._blink = value; }
        }

        [XmlIgnore, Browsable(false)]
        public bool IsCompWithoutBase
        {
            get { return this._compWithoutBase; }
            set { this._compWithoutBase = value; }
        }

        #endregion
        #endregion

        #region copy
        /// <summary>
        /// Returns null if the base clone is not a Component.
        /// </summary>
        public Component Clone()
        {
            return base.Clone() as Component;
        }
        #endregion

        #region initialization
        /// <summary>
        /// Adds CliqCount new cliqs with indices 0 to CliqCount-1. Cliq 0 is marked as uplink
        /// unless this is a MainControlUnit, which has no upstream port. CliqCount must be set
        /// before this runs, and calling Init twice appends a second set.
        /// </summary>
        public override void Init()
        {
            for(uint i=0; i<this.CliqCount; i++)
            {
                bool uplink = (i==0) && !(this is MainControlUnit);
                this._cliqs.Add(new Cliq(i, uplink));
            }            
        }
        #endregion

        #region name generation

        /// <summary>
        /// Example: a CompClass of "unknown Comp" gives "unknown_Comp". CorrectCompName adds "_01"
        /// to it when the name is null.
        /// </summary>
        public override string GetDefaultName()
        {
            return this.CompClass.Replace(" ", "_");
		}

        #endregion

        #region parent reference management
        /// <summary>
        /// Each connection is re-parented to this component first and then told to fix its own
        /// children, so parent links are repaired down the whole subtree.
        /// </summary>
        public override void SetParents()
		{
            this.GetConnections().ForEach(delegate(Connection conn) { conn.ParentComp = this; conn.SetParents(); });
		}
		#endregion

        #region sub element management
        /// <summary>
        /// Collects the tree depth-first: each non-null connection is followed directly by all of
        /// its own sub-elements.
        /// </summary>
        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> result = new List<TopoElement>();

            foreach(Connection conn in this.GetConnections())
            {
                if(conn != null)
                {
                    result.Add(conn);
                    result.AddRange(conn.GetAllSubElements());
                }
            }

            return result;
        }
        #endregion

        #region referencing, locating and reducing
        /// <summary>
        /// The base version returns a new list holding only the cliqs, so callers may change it
        /// freely. Subclasses with other connection kinds override it to add them.
        /// </summary>
        public virtual List<Connection> GetConnections()
        {
            List<Connection> result = new List<Connection>();
            result.AddRange(this.Cliqs);            

            return result;
		}

        public virtual List<Connection> GetNonCliQConnections()
        {
            return this.GetConnections().FindAll(delegate(Connection conn) { return !(conn is Cliq); });
        }

        /// <summary>
        /// Returns 0 both when cliq 0 is the uplink and when there is no uplink. CorrectCliqs
        /// relies on this to treat a missing uplink as cliq 0.
        /// </summary>
        public uint GetUpLinkIndex()
        {
            Cliq cliq = this.GetUpLink();
            return (cliq == null) ? 0 : cliq.Index;
        }

		public Cliq GetUpLink()
		{
			return this.Cliqs.Find(delegate(Cliq cliq){return cliq.Uplink;} );
		}

        /// <summary>
        /// Sets Uplink only on cliqs whose Index equals uplinkidx and clears it on all others. If
        /// no index matches, no cliq remains an uplink.
        /// </summary>
        public virtual void SetUpLinkIndex(uint uplinkidx)
		{
			this.Cliqs.ForEach(delegate(Cliq cliq) { cliq.Uplink = (cliq.Index == uplinkidx); });
		}

		/// <summary>
		/// Brings the cliq list into a consistent shape. It sorts the list, drops surplus empty
		/// cliqs at the end, inserts placeholder cliqs for missing indices, and then settles the
		/// uplink flag.
		/// </summary>
		public virtual void CorrectCliqs()
		{
			int maxCliqCount = this.CliqCount;
			this.Cliqs.Sort();
			
			// remove bad cliqs, not exisiting for this module or empty dummys
			while(this.Cliqs.Count > this.CliqCount && this.Cliqs[this.Cliqs.Count-1].Comp == null)
			{
				this.Cliqs.RemoveAt(this.Cliqs.Count-1);
			}

			// Each pass overwrites maxCliqCount, so the value that survives is the larger of
			// CliqCount and the last cliq's Index+1 in sorted order. Example: CliqCount 4 with a
			// last cliq of index 5 gives 6.
			foreach(Cliq cliq in this.Cliqs)
			{
				maxCliqCount = Math.Max((int)this.CliqCount, (int)cliq.Index+1);
			}

			// Inserts a placeholder for every index below maxCliqCount that BinarySearch does not
			// find. The complement of a negative search result is the insertion point, which keeps
			// the list sorted. Example: with indices 0, 1 and 3 present and a maximum of 4, index
			// 2 is inserted at position 2.
			while(this.Cliqs.Count < maxCliqCount)
			{
				for(uint i=0; i<maxCliqCount; i++)
				{
					Cliq dummy = new Cliq(i);
					int idx = this.Cliqs.BinarySearch(dummy);
					dummy.Uplink = false;
					if(idx<0)
					{						
						this.Cliqs.Insert(~idx, dummy);						
					}
				}
			}

			// With uplink index 0, which also covers the case of no uplink, cliq 0 of a
			// non-MainControlUnit is forced to be the uplink. Otherwise the flag is cleared on
			// every cliq that has a component or lies at another index, so the only uplink left is
			// an empty cliq at the current uplink index.
			uint uplinkindex = this.GetUpLinkIndex();
			foreach(Cliq cliq in this.Cliqs)
			{
				if(!(this is MainControlUnit) && uplinkindex == 0 && cliq.Index == 0)
				{
					cliq.Uplink = true;
				}
				else if(cliq.Comp != null || cliq.Index != uplinkindex)
				{
					cliq.Uplink = false;
				}
			}
		}

		public virtual void CorrectGroupIndex()
		{
			this.Index = 0;
		}
		#endregion

		#region name and nr fix
		/// <summary>
		/// Makes Name unique within compList and, when fromArc is true, converts names to the
		/// pattern stem_line_address_number. When fromArc is true, ParentBus and ParentSlave must
		/// be set, since their subsystem and address are read here; a missing value counts as 0.
		/// </summary>
		public void CorrectCompName(List<Component> compList, bool fromArc = false)
		{
            if (fromArc && Name != null)
            {
                uint line = (uint)(ParentBus.Subsystem.HasValue ? (int)ParentBus.Subsystem.Value : 0);
                uint addr = (uint)(ParentSlave.Address.HasValue ? (int)ParentSlave.Address.Value : 0);
                // First check: does the name already end in _line_address_number for this very bus
                // line and slave address?
                Regex r = new Regex(String.Format(@"(^.*)(_{0})_({1})_([0-9]+$)", line, addr), RegexOptions.IgnoreCase | RegexOptions.Compiled);                    

                if (r.Match(Name).Success)
                {
                    //already Arc component name
                }
                else
                {
                    // Second check: does the name end in three numeric groups for some other line
                    // and address? Such names are left unchanged.
                    r = new Regex(String.Format(@"(^.*)(_[0-9]+)_([0-9]+)_([0-9]+$)"), RegexOptions.IgnoreCase | RegexOptions.Compiled);                        
                    if (r.Match(Name).Success)
                    {
                        //Arc component name from another drive
                    }
                    else
                    {
                        r = new Regex(String.Format(@"(^.*)_(?<nr>[0-9]+$)"), RegexOptions.IgnoreCase | RegexOptions.Compiled);
                        Match m;
                        if ((m = r.Match(Name)).Success)
                        {
                            //only convert if CompNr fits for non ArcNaming Conform names eg. PPU_01
                            if (uint.TryParse(m.Groups["nr"].Value, out uint nr) && nr == CompNr)
                            {
                                Name = r.Replace(Name, String.Format(@"{0}_{1}_{2}_{3}", "$1", line, addr, "$2"));
                                SetModified();
                            }
                        }
                    }
                }

            }
			if(this.Name == null)
			{
				this.Name = string.Format("{0}_01", this.GetDefaultName());
                SetModified();
            }

            string name = this.Name;
			int suffixNr = 1;
            // A trailing _NN of two or more digits is cut off to get the stem, so renumbering
            // replaces the old suffix instead of stacking a new one. Example: "Motor_01" gives the
            // stem "Motor", while "Motor_1" keeps the full name as its stem.
            string pattern = @"(?<name>.*)_(?<num>[0-9]{2,})$";
            Match res = Regex.Match(this.Name, pattern);
            if (res.Success)
            {                
                name = res.Groups["name"].Value;
                
            }
			// Tries stem_01, stem_02 and so on until no other component in compList has the same
			// name. The comparison is case-sensitive here. Example: if "Motor_01" is taken, the
			// loop first tries "Motor_01", which still clashes, and then settles on "Motor_02".
			while(compList.Any(c => c != this && c.Name == this.Name) && suffixNr < int.MaxValue)
			{                
				this.Name = name + string.Format("_{0:00}", suffixNr++);
                SetModified();
			}
		}
        #endregion

        #region creation methods
        /// <summary>
        /// A compType of null or 0 falls back to classType. The chosen number is mapped to a
        /// concrete class by its type ranges and then built with cliqCount.
        /// </summary>
        public static Component CreateInstaceOfCompType(ushort? classType, ushort? compType, ushort cliqCount)
        {
            return Component.CreateInstance(getDeviceTypeOfCompType((compType == null || compType == 0) ? classType : compType), cliqCount);
        }

        /// <summary>
        /// The Component base type, which getDeviceTypeOfCompType returns when no range matches,
        /// produces an UnidentifiedComp. A null type returns null.
        /// </summary>
        public static Component CreateInstance(Type t, ushort cliqCount)
        {
            if(t != null && t.Equals(typeof(UPTData.Component)))
            {
                return new UnidentifiedComp();
            }
            else if(t != null)
            {
                // Four types take a cliq count in their constructor; NCU and CU convert it to
                // their CLIQ_COUNT enum. With cliqCount 0, or for any other type, the
                // parameterless constructor is used, and null is returned if the type has none.
                if(cliqCount > 0u)
                {
                    if(t.Equals(typeof(NCUModule))) return t.GetConstructor(new Type[] { typeof(NCUModule.CLIQ_COUNT) }).Invoke(new object[] { (NCUModule.CLIQ_COUNT)cliqCount}) as Component;
                    if(t.Equals(typeof(CUModule))) return t.GetConstructor(new Type[] { typeof(CUModule.CLIQ_COUNT) }).Invoke(new object[] { (CUModule.CLIQ_COUNT)cliqCount }) as Component;
                    if(t.Equals(typeof(TerminalModule))) return t.GetConstructor(new Type[] { typeof(ushort) }).Invoke(new object[] { cliqCount }) as Component;
                    if(t.Equals(typeof(MotorModule))) return t.GetConstructor(new Type[] { typeof(ushort) }).Invoke(new object[] { cliqCount }) as Component;
                }           

                ConstructorInfo constr = t.GetConstructor(Type.EmptyTypes);
                if(constr != null) return constr.Invoke(null) as Component;
                else return null;
            }
            else
            {
                return null;
            }
        }
		#endregion

		#region public static methods
		/// <summary>
		/// Accepts names of 1 to 50 characters. Names that are too long or empty produce a warning
		/// through the message handler and return false.
		/// </summary>
		public bool IsValideName(string name)
		{
			if(name != null && name.Length > 0)
			{
				if(name.Length > 50)
				{
					this._msg.WarningHandler(StringsUPT.CompNameMaxFormat(name));
				}
				else
				{
					return true;
				}
			}
			else
			{
                this._msg.WarningHandler(StringsUPT.CompNameMin);
			}
			return false;
		}

		public virtual bool HasErrors()
		{
			return this._errorMsgs != null && this._errorMsgs.Count > 0;
		}

		public virtual bool NameEquals(Component si)
		{
			// Compares names ignoring case. A null si is never equal.
			return si != null && string.Compare(this.Name, si.Name, true) == 0;
		}

		/// <summary>
		/// Ignores case. A null Name and a null name count as equal.
		/// </summary>
		public virtual bool NameEquals(string name)
		{
			return string.Compare(this.Name, name, true) == 0;
		}

        /// <summary>
        /// In some components we have references to other devices eg. HLAMortorModule to HLAValveComp.
        /// Thoses References should only be saved, if referenced component stems from different Upload,
        /// eg. the Referenced device is from a HLA but it was mistakenly not uploaded.
        /// Therefore the connection to the device is removed and replaced by the DeviceName in attribute group
        /// </summary>
        public virtual void Reduce()
        {
            // Cuts the link on every connection whose component belongs to another device, or on
            // every connected link at all when this component has no Device. That component's
            // DeviceName remains as the only reference.
            this.GetConnections().FindAll(delegate(Connection conn) { return conn.Comp != null && (this.Device == null || (this.Device != conn.Comp.Device)); })
                .ForEach(delegate(Connection conn) { conn.Comp = null; });
        }
        #endregion

        #region network related        

        public virtual void ClearCompNrs()
        {
            this.CompNr = null;
        }

        /// <summary>
        /// Sets the CompNr(s) to the next free number on the UPT-master-object if not specified yet.
        /// </summary>
        public void GenerateCompNr(bool force)
        {
            ushort startNr = 2;
            if (force)
            {
                this.ClearCompNrs();
            }           

            if (this.ParentSlave != null)
            {
                bool modified = false;
                // A ControlUnit always receives number 1, and a CuLink its own default number.
                // Only the remaining component kinds search for free numbers.
                if (this is ControlUnit)
                {
                    if (this.CompNr != 1)
                    {
                        this.CompNr = 1;
                        modified = true;
                    }
                }
                else if(this is CuLink)
                {
                    this.CompNr = (this as CuLink).GetDefaultCompNr();
                    modified = true;
                }
                else
                {
                    for (int i = 0; i < this.CompNrs.Length; i++)
                    {
                        // An existing non-zero number is kept as long as at most one component on
                        // the slave uses it. Only duplicates, null or 0 get a new number.
                        if (this.CompNrs[i] != null && this.CompNrs[i] != 0)
                        {
                            // do not add new comp if we only have a wrong CompNr, but only if it already exists once this arc, for PPU aux Channels 2 - n
                            if (ParentSlave.GetComps().GetComps(CompNrs[i]).Count <= 1)
                                continue;
                        }
                        // startNr is advanced to each number found, so when a component needs
                        // several numbers the later lookups start from the previous one instead of
                        // from 2 again.
                        ushort compNr = this.ParentSlave.GetNextFreeCompNr(startNr);
                        startNr = compNr;
                        if (this.CompNrs[i] == null || compNr != this.CompNrs[i])
                        {
                            // Index 0 writes CompNr. Any higher index writes CompNr2, and only on
                            // a HubModule.
                            if (i == 0)
                            {
                                this.CompNr = compNr;
                            }
                            else if (this is HubModule)
                            {
                                (this as HubModule).CompNr2  = compNr;
                            }
                            modified = true;
                        }
                    }
                }
                if (modified) this.SetModified();
            }
        }
        #endregion

        #region DO Generation
        /// <summary>
        /// With force set, any existing DO variable is dropped so that type, number and name are
        /// rebuilt from scratch.
        /// </summary>
        public void GenerateDOProps(bool force)
        {
            if(this is DOCompBase & force)
            {
                (this as DOCompBase).DOVar = null;
            }

            // A DO component on a slave gets its existing DO variable completed, or a new one. A
            // ControlUnit's DO number is always 1, and other components take the slave's next free
            // DO number.
            if((this is DOComp) && (this.ParentSlave != null))
            {
                DOComp doComp = this as DOComp;
                TopoDOVar doVar = (doComp.DOVar != null) ? doComp.DOVar : new TopoDOVar();
                ushort nextFreeNr = (this is ControlUnit) ? (ushort)1 : this.ParentSlave.GetNextFreeDONr();

                if(doVar.DOType == 0)
                {
                    doVar.DOType = doComp.PreferedDOType;
                    // In UTZ mode with a UTZ27 control unit, 16-bit DO types are swapped for
                    // supported ones: unsigned 16 becomes unsigned 8, and signed 16 becomes signed
                    // 32.
                    if (this.ParentTopo != null && this.ParentTopo.Mode == TOPOMODE.UTZ && this.ParentSlave.Cu.UTZVersion == UTZVERS.UTZ27)
                    {
                        if (doVar.DOType == UPTX.DOTYPE.DRIVLIB_DOBJ_TYPE_U16) doVar.DOType = UPTX.DOTYPE.DRIVLIB_DOBJ_TYPE_U8;
                        if (doVar.DOType == UPTX.DOTYPE.DRIVLIB_DOBJ_TYPE_S16) doVar.DOType = UPTX.DOTYPE.DRIVLIB_DOBJ_TYPE_S32;
                    }
                }

                // CuLink DO variables get no DO number, and their name is built from the link
                // address instead.
                if(!doVar.DONr.HasValue && !(doComp is CuLink))
                {
                    doVar.DONr = nextFreeNr;
                }

                if(doVar.DOName == null)
                {
                    if(doComp is CuLink)
                    {
                        // Example: subsystem 1, slave address 3 and link address 7 give
                        // "LINK_1_3_TO_1_7".
                        doVar.DOName = string.Format("LINK_{0}_{1}_TO_{2}_{3}", this.ParentBus.Subsystem, this.ParentSlave.Address, this.ParentBus.Subsystem, (doComp as CuLink).Address);
                    }
                    else
                    {
                        // Example: subsystem 1, slave address 3 and DO number 4 give "DO_1_3_4".
                        doVar.DOName = string.Format("DO_{0}_{1}_{2}", this.ParentBus.Subsystem, this.ParentSlave.Address, doVar.DONr);
                    }
                }
                
                // Only a changed DO variable is registered with the variable handler, assigned,
                // and, when it has no data and the handler is not a reference, filled with default
                // data for this slave.
                if(!doVar.Equals(doComp.DOVar))
                {
					if(this.ParentTopo.DataPathAbs != null)
					{
						// add DO with min/max to Var File
						this.ParentTopo.VarHandler.AddVar(doVar);
					}

                    doComp.DOVar = doVar;

                    if(this.ParentTopo != null && !doVar.HasData && !this.ParentTopo.VarHandler.IsRef)
                    {
                        this.ParentTopo.LoadDefaultDOData(doVar, this.ParentSlave);
                    }
                }

                this.SetModified();
            }

            // The topology-wide variables, ADM entries and NC DO data are refreshed on every call,
            // including for components that are not DO components.
            this.ParentTopo.UpdateVars();
            this.ParentTopo.UpdateADM();
            this.ParentTopo.UpdateNCDO();
        }
        #endregion

        #region ui

        /// <summary>
        /// The base version returns the component itself. Subclasses can return a different object
        /// for the Arc view.
        /// </summary>
        public virtual Component ConvertToArcRepresentation()
        {
            return this;
        }
        #endregion

        #region can methods
        public override bool CanConnect(TopoElement el)
        {
            return false;
        }
        public override bool CanConnectType(string format)
        {
            return false;
        }
        #endregion
        /// <summary>
        /// Copies only Name, CompNr, Desc and BMK. Numbers other than CompNr, the cliqs and the
        /// device link are not copied.
        /// </summary>
        public virtual void CopyProps(Component comp)
        {
            this.Name = comp.Name;
            this.CompNr = comp.CompNr;
            this.Desc = comp.Desc;
            this.BMK = comp.BMK;
        }
        #region dynamic generated prop attributes
        /// <summary>
        /// Called by the property grid for each property that names this method in its attribute.
        /// The regexes are not anchored, so any property whose name contains CompNr, CompState or
        /// DOState is affected.
        /// </summary>
        public virtual void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
        {
            if(Regex.IsMatch(attributes.Name, "(CompNr|CompNr2|CompState|DOState)"))
            {
                // Number and state properties are shown only inside a topology that is not in UST
                // mode or that uses the Arc format.
                attributes.IsBrowsable = this.ParentTopo != null && ((this.ParentTopo.Mode != TOPOMODE.UST || this.ParentTopo.ArcFormat));
            }

            // Without a topology, in a read-only topology, or when the variables come from a UVDX
            // reference, everything except the DO, ADM and UTZ version properties becomes
            // read-only, including child properties.
            if(this.ParentTopo == null || this.ParentTopo.ReadOnly || (this.ParentTopo.VarHandler.IsRef && this.ParentTopo.VarHandler.IsUVDXRef))
            {
                if(!Regex.IsMatch(attributes.Name, "(DOVar|DOState|ADMCtrlEntry|ADMEncEntry|UTZVersion)"))
                {
                    attributes.IsReadOnly = true; attributes.ChildsReadOnly = true;
                }
            }
            // call the event to let other add other props that are specific for the proptype used in GUI
            this.OnDynProps(new TopoElement.DynPropsEventArgs(attributes));
        }
        #endregion

        #region tree node and list view item
        [XmlIgnore, Browsable(false)]
        public override string NodeText
        {
            get
            {
                // A trailing " *" marks unsaved changes.
                string name = this._modified ? this.Name + " *" : this.Name;
                if(this.ParentConn is Cliq)
                {
                    // A component behind a cliq that shares its device name with its parent
                    // component is shown as internal.
                    if(this.DeviceName != null && this.ParentComp != null && this.ParentComp.DeviceName == this.DeviceName)
                    {
                        return string.Format("[internal]   {0} ({1})", this.Name, this.CompClass);
                    }
                    Cliq uplink = this.GetUpLink();
                    // Replaces everything from the first ']' of the parent connection's text with
                    // the port label. Example: parent text "[X101] free", prefix "1", uplink
                    // display index 0 and name "M_01" give "[X101-X10]   M_01 (class)".
                    return string.Format("{0} ({1})", Regex.Replace(this.ParentConn.NodeText, @"\].*", string.Format("-X{0}{1}{2}]   {3}", this.CliqPrefix, uplink != null ? uplink.GetDisplayIndex() : 0, this.CliqSuffix, name)), this.CompClass);
                }
                if(this is NXModule)
                {
                    // The slave address minus 10 gives the port number on the first slave's
                    // control unit. Example: address 15 gives 5.
                    return string.Format("[X{0}{1}-X{2}{3}]  {4} ({5})", this.ParentBus.Slaves[0].Cu.CliqPrefix, this.ParentSlave.Address - 10u, this.CliqPrefix, this.GetUpLinkIndex(), name, this.CompClass);
                }
                return (this.DeviceName != null && this.ParentComp != null && this.ParentComp.DeviceName == this.DeviceName ? "[internal]   " : string.Empty) + string.Format("{0} ({1})", name, this.CompClass);
            }
        }

        [XmlIgnore, Browsable(false)]
        public override string NodeToolTip
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Joins all error messages with a dashed separator line. With no errors the result
                // is an empty string.
                for(int i = 0; i < this.ErrorMsgs.Count; i++)
                {
                    if(i != 0)
                    {
                        sb.Append("\n-----\n");
                    }
                    sb.Append(this.ErrorMsgs[i]);
                }
                return sb.ToString();
            }
        }

        [XmlIgnore, Browsable(false)]
        public override List<ITreeNodeItemAdapter> ITreeNodeItemAdapters
        {
            get
            {
                // Builds the child nodes in reverse cliq order. An uplink cliq is shown only when
                // there is no Device or this component is the device's uplink component. An
                // occupied cliq shows its component instead of the port.
                List<ITreeNodeItemAdapter> result = new List<ITreeNodeItemAdapter>();
                if(this.Cliqs != null)
                {
                    foreach(Cliq cliq in Enumerable.Reverse(this.Cliqs))
                    {
                        if(!cliq.Uplink || this.Device == null || this.Equals(this.Device.GetUplinkComp()))
                        {
                            if(cliq.Comp != null)
                            {
                                result.Add(cliq.Comp);
                            }
                            else
                            {
                                result.Add(cliq);
                            }
                        }
                    }
                }
                // Components on connections other than cliqs are added after all cliq children.
                result.AddRange(this.GetConnections().FindAll(delegate(Connection conn) { return !(conn is Cliq) && conn.Comp != null; })
                    .ConvertAll(delegate(Connection conn) { return conn.Comp; }));
                return result;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override Color ForeColor
        {
            get { return this.HasErrors() ? UPColors.Error : base.ForeColor; }
        }

        [XmlIgnore, Browsable(false)]
        public override Color BackColor
        {
            get
            {
                // Components whose component state or DO state is not active are shown greyed out.
                if((this is ICompStateComp && (this as ICompStateComp).CompState != COMPSTATE.ACTIVE) || (this is IDOStateComp && (this as IDOStateComp).DOState != DOSTATE.ACTIVE))
                {
                    return Color.LightGray;
                }
                return base.BackColor;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override string ItemGroup
        {
            get { return this.CompClass; }
        }

        [XmlIgnore, Browsable(false)]
        public override string ItemText
        {
            get
            {
                if(string.IsNullOrEmpty(this.Name))
                {
                    return "?";
                }
                return this._modified ? this.Name + " *" : this.Name;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override string[] SubItemTexts
        {
            // Column texts: item text, class and the topology name, which is null when there is no
            // topology.
            get { return new string[] { this.ItemText, this.CompClass, this.ParentTopo != null ? this.ParentTopo.Name : null }; }
        }

        [XmlIgnore, Browsable(false)]
        public override string ItemToolTip
        {
            get { return null; }
        }

        [XmlIgnore, Browsable(false)]
        public override bool ItemVisible
        {
            get { return this._itemVisible; }
            set { this._itemVisible = value; }
        }

        [XmlIgnore, Browsable(false)]
        public override object[] CellObjects
        {
            get
            {
                // The TYPE shape mask selects a nine-column layout with device image, component
                // image, class, name, number and description. Without it, a longer layout with
                // product code and OEM id is used. CellStyles and CellReadOnlyStates follow the
                // same two layouts column by column.
                if((this._shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    string deviceImageKey = this.Device != null ? this.Device.GetImageKey() : null;
                    return new object[] { deviceImageKey != null ? Images.ResourceManager.GetObject(deviceImageKey) as Image : null, Images.ResourceManager.GetObject(this.GetImageKey()) as Image, this.CompClass, this.Name, this.CompNr, null, null, this.Desc, this.ParentTopo != null };
                }
                return new object[] { Images.ResourceManager.GetObject(this.GetImageKey()) as Image, this.CompClass, this.Name, this._mlfb, this._oemId, this.CompNr, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
            }
        }

        [XmlIgnore, Browsable(false)]
        public override DataGridViewCellStyle RowDefaultCellStyle
        {
            // Supplies the base style only while the row is read-only, and null otherwise.
            get { return this.RowReadOnlyState ? base.RowDefaultCellStyle : null; }
        }

        [XmlIgnore, Browsable(false)]
        public override DataGridViewCellStyle[] CellStyles
        {
            get
            {
                DataGridViewCellStyle[] styles = base.CellStyles;
                if((this._shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    // In the TYPE layout, the row turns grey when it comes from a reference
                    // library that is not in edit mode, or from a read-only topology.
                    bool readOnly = this.ParentTopo != null && ((this.ParentTopo.ParentLib != null && this.ParentTopo.VarHandler != null && this.ParentTopo.VarHandler.IsRef && !this.ParentTopo.VarHandler.RefLoader.EditMode) || this.ParentTopo.ReadOnly);
                    if(this.ParentObject is TopoDOVar && (this.ParentObject as TopoDOVar).ParentLib.ParentHandler.IsRef && !(this.ParentObject as TopoDOVar).ParentLib.ParentHandler.RefLoader.EditMode)
                    {
                        readOnly = true;
                    }
                    for(int i = 0; i < styles.Length; i++)
                    {
                        styles[i] = new DataGridViewCellStyle();
                        styles[i].Font = new Font("Arial", 9f);
                        // Example: if the row is not read-only, columns 3, 4 and 7 stay editable
                        // in colour, which matches the false entries of CellReadOnlyStates.
                        styles[i].BackColor = (readOnly || i <= 2 || i == 5 || i == 6 || i >= 8) ? UPColors.BackReadOnly : UPColors.BackNormal;
                    }
                }
                else
                {
                    for(int i = 0; i < styles.Length; i++)
                    {
                        styles[i] = new DataGridViewCellStyle();
                        styles[i].Font = new Font("Courier New", 9f);
                        // Example: in the longer layout, columns 2 to 5 and 7 use the normal
                        // background and all others the read-only one.
                        if(i >= 2 && i < 8 && i != 6)
                        {
                            styles[i].BackColor = UPColors.BackNormal;
                        }
                        else
                        {
                            styles[i].BackColor = UPColors.BackReadOnly;
                        }
                    }
                }
                return styles;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override bool RowReadOnlyState
        {
            // A row is read-only only when the bus's topology is read-only. With no bus or no
            // topology, it is editable.
            get { return this.ParentBus != null && this.ParentBus.ParentTopo != null && this.ParentBus.ParentTopo.ReadOnly; }
        }

        [XmlIgnore, Browsable(false)]
        public override bool[] CellReadOnlyStates
        {
            get
            {
                if(this.RowReadOnlyState)
                {
                    return base.CellReadOnlyStates;
                }
                if((this._shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    // Editable columns for the TYPE layout: 3, 4 and 7.
                    return new bool[] { true, true, true, false, false, true, true, false, true };
                }
                // Editable columns for the longer layout: 2 to 5 and 7.
                return new bool[] { true, true, false, false, false, false, true, false, true, true, true, true, true, true, true, true, true, true, true, true, true };
            }
        }

        [XmlIgnore, Browsable(false)]
        public override object[][] ComboCellsItems
        {
            get
            {
                List<object> items = new List<object>();
                if((this._shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    // Column 2 offers a combo list that holds only the class text, and only for DO
                    // variable components. Every other component gets an empty list there.
                    if(this is IDOVarComp)
                    {
                        items.Add(this.CompClass);
                    }
                    return new object[][] { null, null, items.ToArray(), null, null, null, null };
                }
                return base.ComboCellsItems;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override string RowHeaderText
        {
            get
            {
                // Outside the TYPE layout, the row header shows the name of the topology the
                // component belongs to.
                if((this._shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE && this.ParentBus != null && this.ParentBus.ParentTopo != null)
                {
                    return this.ParentBus.ParentTopo.Name;
                }
                return base.RowHeaderText;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override string ObjectToolTip
        {
            get
            {
                string tip = string.Format("{0} ({1})", this.Name, this.CompClass);
                // Adds the DO variable's ADM representation and, when present, the full axis
                // identity. Error messages are appended after a blank line.
                if(this is IDOVarComp && (this as IDOVarComp).DOVar != null)
                {
                    tip += string.Format("\r\n{0}: {1}", TopoElementStrings.DOVarDisplayName, string.Join(" | ", (this as IDOVarComp).DOVar.AdmRepresentationDisplayString));
                    if(this is IADMComp && (this as IADMComp).ADMEntry != null)
                    {
                        tip += string.Format("\r\n{0}: {1}", ADMStrings.AxIdentDisplayName, (this as IADMComp).ADMEntry.AxIdentComplete);
                    }
                }
                if(this.HasErrors())
                {
                    tip += string.Format("\r\n\r\n{0}", this.NodeToolTip);
                }
                return tip;
            }
        }

        [XmlIgnore, Browsable(false)]
        public override string ObjectText
        {
            get { return "?"; }
        }

        /// <summary>
        /// Clipboard and drag format registered under the full type name of Component.
        /// </summary>
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(Component).FullName);
        #endregion

        #region private methods
        /// <summary>
        /// Scans the executing assembly for concrete Component subclasses that are not Devices and
        /// reads each one's static ValideTypeRanges. The first class whose ranges contain the type
        /// wins, in the order GetTypes returns them. If none matches, typeof(Component) is
        /// returned, which CreateInstance turns into an UnidentifiedComp.
        /// </summary>
        private static Type getDeviceTypeOfCompType(ushort? type)
        {
            Type result = typeof(Component);

            foreach(Type item in Assembly.GetExecutingAssembly().GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(Component)) && !t.IsSubclassOf(typeof(Device))))
            {
                PropertyInfo pi = item.GetProperty("ValideTypeRanges");

                if(pi != null && ValidateTypeToRange(type, (ushort[,])pi.GetValue(null)))
                {
                    result = item;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Each row of ranges is an inclusive lower and upper bound. Example: with rows {100,199}
        /// and {300,300}, type 300 matches the second row and returns true. A null type fails every
        /// comparison and returns false.
        /// </summary>
        public static bool ValidateTypeToRange(ushort? type, ushort[,] ranges)
        {
            for(int i = 0; i < ranges.GetLength(0); i++)
            {
                if(type >= ranges[i, 0] && type <= ranges[i, 1]) return true;               
            }
            return false;
        }

        private static Type getDeviceTypeOfSinCatInfo(string catClass, string catGroup)
        {
            string[] catInfo = new string[] { catClass, catGroup };

            return typeof(Component);
        }

        private static bool validateCatInfo(string[] catInfotoCheck, string[] catInfoOfType)
        {
            return false;
        } 
        #endregion
    }
}
