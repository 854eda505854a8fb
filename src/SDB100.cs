/*
 * Describes, as plain classes for System.Xml.Serialization.XmlSerializer, a nested configuration
 * tree that can be read from and written to XML. An NCU object holds one PLC, NCK, CP and HMI
 * object plus a list of BUS objects. Each BUS holds SlaveOrDevice entries, each of those holds DO
 * entries, and each DO holds Telegramm entries, while PLC and CP hold SubSlot lists and SubSlot
 * holds Port lists. Apart from constructors that create empty lists and sub-objects, the classes
 * only store values through get/set properties and never validate or link data, so the serializer
 * attributes alone decide the XML shape. An optional value-typed member is paired with an
 * XmlIgnore'd bool named after it plus "Specified", which the serializer reads when writing and
 * sets when reading.
 */
namespace UPTData
{
	/// <summary>
	/// Acts only as an enclosing scope for the nested data classes and has no members of its own.
	/// Each nested class is public and has a parameterless constructor, explicit or implicit, which
	/// XmlSerializer needs in order to create instances while reading.
	/// </summary>
	public class SDB100
	{
		/// <summary>
		/// Supplies four string attributes that every derived class inherits, so each node in the
		/// tree can carry AUTName, Name, MLFB and USRComment. Because these are reference-typed, no
		/// Specified flag is needed: a null value writes no attribute, and a missing attribute
		/// leaves the property null after reading.
		/// </summary>
		public class Base
		{
			private string aUTNameField;
			private string nameField;
			private string mLFBField;
			private string uSRCommentField;
			/// <summary>
			/// Written as an attribute on whatever element the derived object becomes, never as a
			/// child element. The stored text is passed through unchanged, and an empty string
			/// still writes an empty attribute, unlike null.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("AUTName")]
			public string AUTName
			{
				get
				{
					return this.aUTNameField;
				}
				set
				{
					this.aUTNameField = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("Name")]
			public string Name
			{
				get
				{
					return this.nameField;
				}
				set
				{
					this.nameField = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("MLFB")]
			public string MLFB
			{
				get
				{
					return this.mLFBField;
				}
				set
				{
					this.mLFBField = value;
				}
			}
			/// <summary>
			/// Like the other three Base attributes, this is not trimmed or checked for length, so
			/// any text survives a write-read round trip as XML escaping allows.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("USRComment")]
			public string USRComment
			{
				get
				{
					return this.uSRCommentField;
				}
				set
				{
					this.uSRCommentField = value;
				}
			}
		}

		/// <summary>
		/// Adds seven numeric address attributes on top of Base, each paired with a Specified flag.
		/// Port, SubSlot, Slot and SlaveOrDeviceDOTelegramm derive from it, so the same attribute
		/// names appear on all four element kinds.
		/// </summary>
		public class BaseIO : Base
		{
			/// <summary>
			/// Every flag starts false, so a freshly built object writes none of the seven numeric
			/// attributes. Assigning a value through its setter does not touch the matching flag;
			/// callers must set both, or the value is silently left out of the output.
			/// </summary>
			private bool inAddrFieldSpecified;
			private bool inAddrRangeFieldSpecified;
			private bool outAddrFieldSpecified;
			private bool outAddrRangeFieldSpecified;
			private bool iOTypeFieldSpecified;
			private bool inTPAFieldSpecified;
			private bool outTPAFieldSpecified;
			private int inAddrField;
			private int inAddrRangeField;
			private int outAddrField;
			private int outAddrRangeField;
			private int iOTypeField;
			private uint inTPAField;
			private uint outTPAField;
			/// <summary>
			/// Written as the InAddr attribute only while InAddrSpecified is true. For example,
			/// with InAddr = 256 and the flag false, no InAddr attribute appears; once the flag is
			/// true, InAddr="256" is written. On reading, a present attribute sets both the value
			/// and the flag.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("InAddr")]
			public int InAddr
			{
				get
				{
					return this.inAddrField;
				}
				set
				{
					this.inAddrField = value;
				}
			}
			/// <summary>
			/// XmlIgnore keeps the flag itself from being written as an attribute, while the
			/// serializer still recognises the name-plus-Specified pattern and uses it to decide
			/// whether InAddr is emitted. A maintainer renaming InAddr must rename this property to
			/// match, or the pairing is lost.
			/// </summary>
			[System.Xml.Serialization.XmlIgnore()]
			public bool InAddrSpecified
			{
				get
				{
					return this.inAddrFieldSpecified;
				}
				set
				{
					this.inAddrFieldSpecified = value;
				}
			}
			/// <summary>
			/// Plain int with no range check; negative or zero values are stored and written as
			/// given when the flag is set.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("InAddrRange")]
			public int InAddrRange
			{
				get
				{
					return this.inAddrRangeField;
				}
				set
				{
					this.inAddrRangeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InAddrRangeSpecified
			{
				get
				{
					return this.inAddrRangeFieldSpecified;
				}
				set
				{
					this.inAddrRangeFieldSpecified = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("OutAddr")]
			public int OutAddr
			{
				get
				{
					return this.outAddrField;
				}
				set
				{
					this.outAddrField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutAddrSpecified
			{
				get
				{
					return this.outAddrFieldSpecified;
				}
				set
				{
					this.outAddrFieldSpecified = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("OutAddrRange")]
			public int OutAddrRange
			{
				get
				{
					return this.outAddrRangeField;
				}
				set
				{
					this.outAddrRangeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutAddrRangeSpecified
			{
				get
				{
					return this.outAddrRangeFieldSpecified;
				}
				set
				{
					this.outAddrRangeFieldSpecified = value;
				}
			}
			/// <summary>
			/// Stored as a raw int; nothing here maps it to named cases, so any integer text in the
			/// attribute is accepted on reading.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("IOType")]
			public int IOType
			{
				get
				{
					return this.iOTypeField;
				}
				set
				{
					this.iOTypeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool IOTypeSpecified
			{
				get
				{
					return this.iOTypeFieldSpecified;
				}
				set
				{
					this.iOTypeFieldSpecified = value;
				}
			}
			/// <summary>
			/// Unsigned, so on reading a negative number in the InTPA attribute cannot be parsed
			/// and deserialization of the document fails rather than storing a value.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("InTPA")]
			public uint InTPA
			{
				get
				{
					return this.inTPAField;
				}
				set
				{
					this.inTPAField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InTPASpecified
			{
				get
				{
					return this.inTPAFieldSpecified;
				}
				set
				{
					this.inTPAFieldSpecified = value;
				}
			}
			/// <summary>
			/// Same pattern as InTPA: unsigned, optional, and only written while OutTPASpecified is
			/// true.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("OutTPA")]
			public uint OutTPA
			{
				get
				{
					return this.outTPAField;
				}
				set
				{
					this.outTPAField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutTPASpecified
			{
				get
				{
					return this.outTPAFieldSpecified;
				}
				set
				{
					this.outTPAFieldSpecified = value;
				}
			}
		}

		/// <summary>
		/// Extends the shared address attributes with three members that carry no XmlAttribute
		/// marker, so they are written as child elements instead. Because SlotNo and PortNumber are
		/// value types without a Specified flag, they are always written, as 0 when never assigned.
		/// </summary>
		public class Port : BaseIO
		{
			private int slotNoField;
			private string portNameField;
			private int portNumberField;
			public int SlotNo
			{
				get
				{
					return this.slotNoField;
				}
				set
				{
					this.slotNoField = value;
				}
			}
			/// <summary>
			/// A null PortName writes no PortName child element, while an empty string writes an
			/// empty one.
			/// </summary>
			public string PortName
			{
				get
				{
					return this.portNameField;
				}
				set
				{
					this.portNameField = value;
				}
			}
			public int PortNumber
			{
				get
				{
					return this.portNumberField;
				}
				set
				{
					this.portNumberField = value;
				}
			}
		}

		/// <summary>
		/// Combines the shared address attributes with a nested Port list and a set of mostly
		/// optional network and F* values that, lacking XmlAttribute, are written as child elements
		/// in the order the properties are declared.
		/// </summary>
		public class SubSlot : BaseIO
		{
			/// <summary>
			/// All eight flags start false, so on a new SubSlot the optional booleans, the short
			/// address and the four uint values are left out of the output until their flags are
			/// set.
			/// </summary>
			private bool interfaceFieldSpecified;
			private bool pbMpiAddressFieldSpecified;
			private bool usedRouterFieldSpecified;
			private bool iPViaOtherPathFieldSpecified;
			private bool fSourceAddressFieldSpecified;
			private bool fDestinationAddressFieldSpecified;
			private bool fTimeoutFieldSpecified;
			private bool f_IO_DBFieldSpecified;
			/// <summary>
			/// Creating the list here means a new SubSlot can take Port.Add calls without a null
			/// check; the public setter can still replace it with another list or with null.
			/// </summary>
			public SubSlot()
			{
				this.portField = new System.Collections.Generic.List<Port>();
			}
			private System.Collections.Generic.List<Port> portField;
			private int subSlotNoField;
			private string subSlotIdentField;
			private string subSlotLabelField;
			private bool interfaceField;
			private string subNetNameField;
			private short pbMpiAddressField;
			private string ipAddressField;
			private string ipSubnetMaskField;
			private bool usedRouterField;
			private string ipRouterField;
			private bool iPViaOtherPathField;
			private uint fSourceAddressField;
			private uint fDestinationAddressField;
			private uint fTimeoutField;
			private uint f_IO_DBField;
			/// <summary>
			/// XmlElement("Port") makes each list entry a repeated Port element directly inside the
			/// SubSlot element, with no wrapper. An empty list therefore writes nothing, and on
			/// reading every Port child found is collected into this list.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Port")]
			public System.Collections.Generic.List<Port> Port
			{
				get
				{
					return this.portField;
				}
				set
				{
					this.portField = value;
				}
			}
			/// <summary>
			/// Always written as a child element, since an int without a Specified flag cannot be
			/// left out; an unset value appears as 0.
			/// </summary>
			public int SubSlotNo
			{
				get
				{
					return this.subSlotNoField;
				}
				set
				{
					this.subSlotNoField = value;
				}
			}
			/// <summary>
			/// Reference-typed, so null means the element is omitted entirely; no flag is involved.
			/// </summary>
			public string SubSlotIdent
			{
				get
				{
					return this.subSlotIdentField;
				}
				set
				{
					this.subSlotIdentField = value;
				}
			}
			public string SubSlotLabel
			{
				get
				{
					return this.subSlotLabelField;
				}
				set
				{
					this.subSlotLabelField = value;
				}
			}
			/// <summary>
			/// A bool that is optional in the XML: false with InterfaceSpecified false writes
			/// nothing, while false with the flag true writes an explicit false element. This lets
			/// readers tell an absent value from an explicit false.
			/// </summary>
			public bool Interface
			{
				get
				{
					return this.interfaceField;
				}
				set
				{
					this.interfaceField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InterfaceSpecified
			{
				get
				{
					return this.interfaceFieldSpecified;
				}
				set
				{
					this.interfaceFieldSpecified = value;
				}
			}
			public string SubNetName
			{
				get
				{
					return this.subNetNameField;
				}
				set
				{
					this.subNetNameField = value;
				}
			}
			/// <summary>
			/// Held as a short, so the XML text must parse within -32768 to 32767; a larger number
			/// makes reading fail rather than being clamped.
			/// </summary>
			public short PbMpiAddress
			{
				get
				{
					return this.pbMpiAddressField;
				}
				set
				{
					this.pbMpiAddressField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool PbMpiAddressSpecified
			{
				get
				{
					return this.pbMpiAddressFieldSpecified;
				}
				set
				{
					this.pbMpiAddressFieldSpecified = value;
				}
			}
			/// <summary>
			/// The IP values are kept as free text; nothing here checks that they form a valid
			/// address or that the mask matches it.
			/// </summary>
			public string IpAddress
			{
				get
				{
					return this.ipAddressField;
				}
				set
				{
					this.ipAddressField = value;
				}
			}
			public string IpSubnetMask
			{
				get
				{
					return this.ipSubnetMaskField;
				}
				set
				{
					this.ipSubnetMaskField = value;
				}
			}
			/// <summary>
			/// Same optional-bool pattern as Interface; the IpRouter text next to it is written
			/// independently of this flag whenever it is non-null.
			/// </summary>
			public bool UsedRouter
			{
				get
				{
					return this.usedRouterField;
				}
				set
				{
					this.usedRouterField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool UsedRouterSpecified
			{
				get
				{
					return this.usedRouterFieldSpecified;
				}
				set
				{
					this.usedRouterFieldSpecified = value;
				}
			}
			public string IpRouter
			{
				get
				{
					return this.ipRouterField;
				}
				set
				{
					this.ipRouterField = value;
				}
			}
			public bool IPViaOtherPath
			{
				get
				{
					return this.iPViaOtherPathField;
				}
				set
				{
					this.iPViaOtherPathField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool IPViaOtherPathSpecified
			{
				get
				{
					return this.iPViaOtherPathFieldSpecified;
				}
				set
				{
					this.iPViaOtherPathFieldSpecified = value;
				}
			}
			/// <summary>
			/// Written here as a child element, whereas SlaveOrDeviceDOTelegramm declares a
			/// property of the same name as an attribute; code moving values between the two types
			/// must not assume the same XML form.
			/// </summary>
			public uint FSourceAddress
			{
				get
				{
					return this.fSourceAddressField;
				}
				set
				{
					this.fSourceAddressField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FSourceAddressSpecified
			{
				get
				{
					return this.fSourceAddressFieldSpecified;
				}
				set
				{
					this.fSourceAddressFieldSpecified = value;
				}
			}
			public uint FDestinationAddress
			{
				get
				{
					return this.fDestinationAddressField;
				}
				set
				{
					this.fDestinationAddressField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FDestinationAddressSpecified
			{
				get
				{
					return this.fDestinationAddressFieldSpecified;
				}
				set
				{
					this.fDestinationAddressFieldSpecified = value;
				}
			}
			public uint FTimeout
			{
				get
				{
					return this.fTimeoutField;
				}
				set
				{
					this.fTimeoutField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FTimeoutSpecified
			{
				get
				{
					return this.fTimeoutFieldSpecified;
				}
				set
				{
					this.fTimeoutFieldSpecified = value;
				}
			}
			/// <summary>
			/// The last optional uint of the group; like the other three, it needs F_IO_DBSpecified
			/// set to appear in the output.
			/// </summary>
			public uint F_IO_DB
			{
				get
				{
					return this.f_IO_DBField;
				}
				set
				{
					this.f_IO_DBField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool F_IO_DBSpecified
			{
				get
				{
					return this.f_IO_DBFieldSpecified;
				}
				set
				{
					this.f_IO_DBFieldSpecified = value;
				}
			}
		}

		/// <summary>
		/// Carries the same network and F* members as SubSlot but adds four channel counts, a slot
		/// number and both a SubSlot and a Port list. Its list properties have no XmlElement
		/// marker, so unlike SubSlot and PLC they are written wrapped.
		/// </summary>
		public class Slot : BaseIO
		{
			/// <summary>
			/// Twelve flags, all false on construction, cover the four channel counts and the eight
			/// optional values shared with SubSlot.
			/// </summary>
			private bool countInChannelsDigitalFieldSpecified;
			private bool countOutChannelsDigitalFieldSpecified;
			private bool countInChannelsAnalogFieldSpecified;
			private bool countOutChannelsAnalogFieldSpecified;
			private bool interfaceFieldSpecified;
			private bool pbMpiAddressFieldSpecified;
			private bool usedRouterFieldSpecified;
			private bool iPViaOtherPathFieldSpecified;
			private bool fSourceAddressFieldSpecified;
			private bool fDestinationAddressFieldSpecified;
			private bool fTimeoutFieldSpecified;
			private bool f_IO_DBFieldSpecified;
			/// <summary>
			/// Creates both lists so that a new Slot always has non-null, empty SubSlot and Port
			/// collections.
			/// </summary>
			public Slot()
			{
				this.portField = new System.Collections.Generic.List<Port>();
				this.subSlotField = new System.Collections.Generic.List<SubSlot>();
			}
			private System.Collections.Generic.List<SubSlot> subSlotField;
			private System.Collections.Generic.List<Port> portField;
			private int slotNoField;
			private int countInChannelsDigitalField;
			private int countOutChannelsDigitalField;
			private int countInChannelsAnalogField;
			private int countOutChannelsAnalogField;
			private bool interfaceField;
			private string slotIdentField;
			private string slotLabelField;
			private short pbMpiAddressField;
			private string ipAddressField;
			private string ipSubnetMaskField;
			private bool usedRouterField;
			private string ipRouterField;
			private bool iPViaOtherPathField;
			private uint fSourceAddressField;
			private uint fDestinationAddressField;
			private uint fTimeoutField;
			private uint f_IO_DBField;
			/// <summary>
			/// Without XmlElement, the serializer writes a container element named SubSlot holding
			/// one child per entry, so the XML nests one level deeper than PLC.SubSlot. A non-null
			/// empty list still writes the empty container, while null writes none.
			/// </summary>
			public System.Collections.Generic.List<SubSlot> SubSlot
			{
				get
				{
					return this.subSlotField;
				}
				set
				{
					this.subSlotField = value;
				}
			}
			/// <summary>
			/// Wrapped in the same way as SubSlot above, so Port entries sit inside a Port
			/// container element rather than directly under Slot.
			/// </summary>
			public System.Collections.Generic.List<Port> Port
			{
				get
				{
					return this.portField;
				}
				set
				{
					this.portField = value;
				}
			}
			/// <summary>
			/// Always written, as 0 when never assigned, because it has no Specified flag.
			/// </summary>
			public int SlotNo
			{
				get
				{
					return this.slotNoField;
				}
				set
				{
					this.slotNoField = value;
				}
			}
			/// <summary>
			/// Each of the four channel counts is an optional int: for example,
			/// CountInChannelsDigital = 16 is written only once CountInChannelsDigitalSpecified is
			/// true, and reading a document that lacks the element leaves the count 0 and the flag
			/// false.
			/// </summary>
			public int CountInChannelsDigital
			{
				get
				{
					return this.countInChannelsDigitalField;
				}
				set
				{
					this.countInChannelsDigitalField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool CountInChannelsDigitalSpecified
			{
				get
				{
					return this.countInChannelsDigitalFieldSpecified;
				}
				set
				{
					this.countInChannelsDigitalFieldSpecified = value;
				}
			}
			public int CountOutChannelsDigital
			{
				get
				{
					return this.countOutChannelsDigitalField;
				}
				set
				{
					this.countOutChannelsDigitalField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool CountOutChannelsDigitalSpecified
			{
				get
				{
					return this.countOutChannelsDigitalFieldSpecified;
				}
				set
				{
					this.countOutChannelsDigitalFieldSpecified = value;
				}
			}
			public int CountInChannelsAnalog
			{
				get
				{
					return this.countInChannelsAnalogField;
				}
				set
				{
					this.countInChannelsAnalogField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool CountInChannelsAnalogSpecified
			{
				get
				{
					return this.countInChannelsAnalogFieldSpecified;
				}
				set
				{
					this.countInChannelsAnalogFieldSpecified = value;
				}
			}
			public int CountOutChannelsAnalog
			{
				get
				{
					return this.countOutChannelsAnalogField;
				}
				set
				{
					this.countOutChannelsAnalogField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool CountOutChannelsAnalogSpecified
			{
				get
				{
					return this.countOutChannelsAnalogFieldSpecified;
				}
				set
				{
					this.countOutChannelsAnalogFieldSpecified = value;
				}
			}
			public bool Interface
			{
				get
				{
					return this.interfaceField;
				}
				set
				{
					this.interfaceField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InterfaceSpecified
			{
				get
				{
					return this.interfaceFieldSpecified;
				}
				set
				{
					this.interfaceFieldSpecified = value;
				}
			}
			/// <summary>
			/// SlotIdent and SlotLabel are free text written as child elements when non-null;
			/// nothing ties them to SlotNo.
			/// </summary>
			public string SlotIdent
			{
				get
				{
					return this.slotIdentField;
				}
				set
				{
					this.slotIdentField = value;
				}
			}
			public string SlotLabel
			{
				get
				{
					return this.slotLabelField;
				}
				set
				{
					this.slotLabelField = value;
				}
			}
			/// <summary>
			/// Same short range as on SubSlot: the XML value must fit in -32768 to 32767 or reading
			/// fails.
			/// </summary>
			public short PbMpiAddress
			{
				get
				{
					return this.pbMpiAddressField;
				}
				set
				{
					this.pbMpiAddressField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool PbMpiAddressSpecified
			{
				get
				{
					return this.pbMpiAddressFieldSpecified;
				}
				set
				{
					this.pbMpiAddressFieldSpecified = value;
				}
			}
			public string IpAddress
			{
				get
				{
					return this.ipAddressField;
				}
				set
				{
					this.ipAddressField = value;
				}
			}
			public string IpSubnetMask
			{
				get
				{
					return this.ipSubnetMaskField;
				}
				set
				{
					this.ipSubnetMaskField = value;
				}
			}
			public bool UsedRouter
			{
				get
				{
					return this.usedRouterField;
				}
				set
				{
					this.usedRouterField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool UsedRouterSpecified
			{
				get
				{
					return this.usedRouterFieldSpecified;
				}
				set
				{
					this.usedRouterFieldSpecified = value;
				}
			}
			public string IpRouter
			{
				get
				{
					return this.ipRouterField;
				}
				set
				{
					this.ipRouterField = value;
				}
			}
			public bool IPViaOtherPath
			{
				get
				{
					return this.iPViaOtherPathField;
				}
				set
				{
					this.iPViaOtherPathField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool IPViaOtherPathSpecified
			{
				get
				{
					return this.iPViaOtherPathFieldSpecified;
				}
				set
				{
					this.iPViaOtherPathFieldSpecified = value;
				}
			}
			public uint FSourceAddress
			{
				get
				{
					return this.fSourceAddressField;
				}
				set
				{
					this.fSourceAddressField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FSourceAddressSpecified
			{
				get
				{
					return this.fSourceAddressFieldSpecified;
				}
				set
				{
					this.fSourceAddressFieldSpecified = value;
				}
			}
			public uint FDestinationAddress
			{
				get
				{
					return this.fDestinationAddressField;
				}
				set
				{
					this.fDestinationAddressField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FDestinationAddressSpecified
			{
				get
				{
					return this.fDestinationAddressFieldSpecified;
				}
				set
				{
					this.fDestinationAddressFieldSpecified = value;
				}
			}
			public uint FTimeout
			{
				get
				{
					return this.fTimeoutField;
				}
				set
				{
					this.fTimeoutField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FTimeoutSpecified
			{
				get
				{
					return this.fTimeoutFieldSpecified;
				}
				set
				{
					this.fTimeoutFieldSpecified = value;
				}
			}
			public uint F_IO_DB
			{
				get
				{
					return this.f_IO_DBField;
				}
				set
				{
					this.f_IO_DBField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool F_IO_DBSpecified
			{
				get
				{
					return this.f_IO_DBFieldSpecified;
				}
				set
				{
					this.f_IO_DBFieldSpecified = value;
				}
			}
		}

		/// <summary>
		/// Derives from Base rather than BaseIO, so it carries no address attributes of its own;
		/// address data for its parts sits on the Telegramm entries beneath the DO list.
		/// </summary>
		public class SlaveOrDevice : Base
		{
			/// <summary>
			/// Only SlaveAdr and PNDeviceNumber are value-typed attributes and so need flags; the
			/// string attributes use null for absence.
			/// </summary>
			private bool slaveAdrFieldSpecified;
			private bool pNDeviceNumberFieldSpecified;
			/// <summary>
			/// Starts with an empty DO list so entries can be added immediately after construction.
			/// </summary>
			public SlaveOrDevice()
			{
				this.itemsField = new System.Collections.Generic.List<SlaveOrDeviceDO>();
			}
			private System.Collections.Generic.List<SlaveOrDeviceDO> itemsField;
			private string vendorField;
			private string gsdFileField;
			private sbyte slaveAdrField;
			private string pNDeviceNameField;
			private int pNDeviceNumberField;
			private string pNOIdentNoField;
			private string slaveFamilyField;
			/// <summary>
			/// XmlElement("DO") writes each entry as a repeated DO element directly under this
			/// element, with no wrapper, and an empty list writes nothing.
			/// </summary>
			[System.Xml.Serialization.XmlElement("DO")]
			public System.Collections.Generic.List<SlaveOrDeviceDO> DO
			{
				get
				{
					return this.itemsField;
				}
				set
				{
					this.itemsField = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("Vendor")]
			public string Vendor
			{
				get
				{
					return this.vendorField;
				}
				set
				{
					this.vendorField = value;
				}
			}
			/// <summary>
			/// The only scalar here without XmlAttribute, so it becomes a GsdFile child element
			/// while the neighbouring values become attributes.
			/// </summary>
			public string GsdFile
			{
				get
				{
					return this.gsdFileField;
				}
				set
				{
					this.gsdFileField = value;
				}
			}
			/// <summary>
			/// Stored as sbyte, so the attribute text must lie in -128 to 127: "126" reads fine,
			/// while "200" cannot be parsed and makes deserialization fail.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("SlaveAdr")]
			public sbyte SlaveAdr
			{
				get
				{
					return this.slaveAdrField;
				}
				set
				{
					this.slaveAdrField = value;
				}
			}
			/// <summary>
			/// Left false on a new object, so SlaveAdr, which defaults to 0, is not written until
			/// this flag is set.
			/// </summary>
			[System.Xml.Serialization.XmlIgnore()]
			public bool SlaveAdrSpecified
			{
				get
				{
					return this.slaveAdrFieldSpecified;
				}
				set
				{
					this.slaveAdrFieldSpecified = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("PNDeviceName")]
			public string PNDeviceName
			{
				get
				{
					return this.pNDeviceNameField;
				}
				set
				{
					this.pNDeviceNameField = value;
				}
			}
			/// <summary>
			/// Optional int attribute; PNDeviceName and PNOIdentNo beside it are strings and are
			/// written whenever they are non-null, independent of this flag.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("PNDeviceNumber")]
			public int PNDeviceNumber
			{
				get
				{
					return this.pNDeviceNumberField;
				}
				set
				{
					this.pNDeviceNumberField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool PNDeviceNumberSpecified
			{
				get
				{
					return this.pNDeviceNumberFieldSpecified;
				}
				set
				{
					this.pNDeviceNumberFieldSpecified = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("PNOIdentNo")]
			public string PNOIdentNo
			{
				get
				{
					return this.pNOIdentNoField;
				}
				set
				{
					this.pNOIdentNoField = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("SlaveFamily")]
			public string SlaveFamily
			{
				get
				{
					return this.slaveFamilyField;
				}
				set
				{
					this.slaveFamilyField = value;
				}
			}
		}

		/// <summary>
		/// Not derived from Base, so it has only its own Name and SlotNo attributes and the
		/// Telegramm list; its Name is a separate attribute and not the inherited one.
		/// </summary>
		public class SlaveOrDeviceDO
		{
			private bool slotNoFieldSpecified;
			/// <summary>
			/// Initialises the Telegramm list so that a new DO entry never holds a null list unless
			/// a caller assigns one.
			/// </summary>
			public SlaveOrDeviceDO()
			{
				this.telegrammField = new System.Collections.Generic.List<SlaveOrDeviceDOTelegramm>();
			}
			private System.Collections.Generic.List<SlaveOrDeviceDOTelegramm> telegrammField;
			private string nameField;
			private int slotNoField;
			/// <summary>
			/// Each entry is written as a repeated Telegramm element directly under the DO element,
			/// with no wrapper.
			/// </summary>
			[System.Xml.Serialization.XmlElement("Telegramm")]
			public System.Collections.Generic.List<SlaveOrDeviceDOTelegramm> Telegramm
			{
				get
				{
					return this.telegrammField;
				}
				set
				{
					this.telegrammField = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("Name")]
			public string Name
			{
				get
				{
					return this.nameField;
				}
				set
				{
					this.nameField = value;
				}
			}
			/// <summary>
			/// Optional int attribute: SlotNo = 3 is written as SlotNo="3" only while
			/// SlotNoSpecified is true.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("SlotNo")]
			public int SlotNo
			{
				get
				{
					return this.slotNoField;
				}
				set
				{
					this.slotNoField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool SlotNoSpecified
			{
				get
				{
					return this.slotNoFieldSpecified;
				}
				set
				{
					this.slotNoFieldSpecified = value;
				}
			}
		}

		/// <summary>
		/// Inherits the seven BaseIO address attributes and adds F* values, drive data and a
		/// subslot number, all as attributes, so a Telegramm element carries no child elements of
		/// its own.
		/// </summary>
		public class SlaveOrDeviceDOTelegramm : BaseIO
		{
			/// <summary>
			/// Six flags, one for each value-typed attribute declared here; Drive_ID is a string
			/// and needs none.
			/// </summary>
			private bool fSourceAddressFieldSpecified;
			private bool fDestinationAddressFieldSpecified;
			private bool fTimeoutFieldSpecified;
			private bool f_IO_DBFieldSpecified;
			private bool driveTelTypeFieldSpecified;
			private bool subSlotNoFieldSpecified;
			private uint fSourceAddressField;
			private uint fDestinationAddressField;
			private uint fTimeoutField;
			private uint f_IO_DBField;
			private int driveTelTypeField;
			private string drive_IDField;
			private int subSlotNoField;
			/// <summary>
			/// Attribute form of a value that SubSlot and Slot write as a child element. It is
			/// unsigned, so negative text fails to parse on reading.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("FSourceAddress")]
			public uint FSourceAddress
			{
				get
				{
					return this.fSourceAddressField;
				}
				set
				{
					this.fSourceAddressField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FSourceAddressSpecified
			{
				get
				{
					return this.fSourceAddressFieldSpecified;
				}
				set
				{
					this.fSourceAddressFieldSpecified = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("FDestinationAddress")]
			public uint FDestinationAddress
			{
				get
				{
					return this.fDestinationAddressField;
				}
				set
				{
					this.fDestinationAddressField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FDestinationAddressSpecified
			{
				get
				{
					return this.fDestinationAddressFieldSpecified;
				}
				set
				{
					this.fDestinationAddressFieldSpecified = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("FTimeout")]
			public uint FTimeout
			{
				get
				{
					return this.fTimeoutField;
				}
				set
				{
					this.fTimeoutField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool FTimeoutSpecified
			{
				get
				{
					return this.fTimeoutFieldSpecified;
				}
				set
				{
					this.fTimeoutFieldSpecified = value;
				}
			}
			[System.Xml.Serialization.XmlAttribute("F_IO_DB")]
			public uint F_IO_DB
			{
				get
				{
					return this.f_IO_DBField;
				}
				set
				{
					this.f_IO_DBField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool F_IO_DBSpecified
			{
				get
				{
					return this.f_IO_DBFieldSpecified;
				}
				set
				{
					this.f_IO_DBFieldSpecified = value;
				}
			}
			/// <summary>
			/// Raw int with no mapping to named cases; written only while DriveTelTypeSpecified is
			/// true.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("DriveTelType")]
			public int DriveTelType
			{
				get
				{
					return this.driveTelTypeField;
				}
				set
				{
					this.driveTelTypeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool DriveTelTypeSpecified
			{
				get
				{
					return this.driveTelTypeFieldSpecified;
				}
				set
				{
					this.driveTelTypeFieldSpecified = value;
				}
			}
			/// <summary>
			/// Null writes no Drive_ID attribute and an absent attribute reads back as null; there
			/// is no flag.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("Drive_ID")]
			public string Drive_ID
			{
				get
				{
					return this.drive_IDField;
				}
				set
				{
					this.drive_IDField = value;
				}
			}
			/// <summary>
			/// Optional int attribute; nothing checks it against the SubSlotNo values of any
			/// SubSlot object.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("SubSlotNo")]
			public int SubSlotNo
			{
				get
				{
					return this.subSlotNoField;
				}
				set
				{
					this.subSlotNoField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool SubSlotNoSpecified
			{
				get
				{
					return this.subSlotNoFieldSpecified;
				}
				set
				{
					this.subSlotNoFieldSpecified = value;
				}
			}
		}

		/// <summary>
		/// Holds a flat SubSlot list plus six scalar values written as child elements; the five
		/// numeric ones have no Specified flags, so they are always written, as 0 when never
		/// assigned.
		/// </summary>
		public class PLC : Base
		{
			/// <summary>
			/// Creates the SubSlot list so that the PLC object an NCU constructs is ready to take
			/// entries.
			/// </summary>
			public PLC()
			{
				this.subSlotField = new System.Collections.Generic.List<SubSlot>();
			}
			private System.Collections.Generic.List<SubSlot> subSlotField;
			private int slotNoField;
			private uint processImageLengthOutField;
			private uint processImageLengthInField;
			private long maxLogAdrOutField;
			private long maxLogAdrInField;
			private string firmwareVersionField;
			/// <summary>
			/// XmlElement("SubSlot") writes each entry as a repeated SubSlot element directly under
			/// PLC, unlike the wrapped lists on Slot and CP.
			/// </summary>
			[System.Xml.Serialization.XmlElement("SubSlot")]
			public System.Collections.Generic.List<SubSlot> SubSlot
			{
				get
				{
					return this.subSlotField;
				}
				set
				{
					this.subSlotField = value;
				}
			}
			public int SlotNo
			{
				get
				{
					return this.slotNoField;
				}
				set
				{
					this.slotNoField = value;
				}
			}
			/// <summary>
			/// Unsigned 32-bit lengths, so on reading a negative number fails to parse.
			/// </summary>
			public uint ProcessImageLengthOut
			{
				get
				{
					return this.processImageLengthOutField;
				}
				set
				{
					this.processImageLengthOutField = value;
				}
			}
			public uint ProcessImageLengthIn
			{
				get
				{
					return this.processImageLengthInField;
				}
				set
				{
					this.processImageLengthInField = value;
				}
			}
			/// <summary>
			/// The two maximum address values are 64-bit longs, unlike the int addresses in BaseIO,
			/// so they accept values beyond the int range.
			/// </summary>
			public long MaxLogAdrOut
			{
				get
				{
					return this.maxLogAdrOutField;
				}
				set
				{
					this.maxLogAdrOutField = value;
				}
			}
			public long MaxLogAdrIn
			{
				get
				{
					return this.maxLogAdrInField;
				}
				set
				{
					this.maxLogAdrInField = value;
				}
			}
			/// <summary>
			/// Version text is stored as given; nothing parses or compares it.
			/// </summary>
			public string FirmwareVersion
			{
				get
				{
					return this.firmwareVersionField;
				}
				set
				{
					this.firmwareVersionField = value;
				}
			}
		}

		/// <summary>
		/// Repeats the seven BaseIO address values and flags but derives from Base, and without
		/// XmlAttribute markers it writes them as child elements rather than attributes. Code that
		/// accepts a BaseIO cannot take an NCK object.
		/// </summary>
		public class NCK : Base
		{
			private bool inAddrFieldSpecified;
			private bool inAddrRangeFieldSpecified;
			private bool outAddrFieldSpecified;
			private bool outAddrRangeFieldSpecified;
			private bool iOTypeFieldSpecified;
			private bool inTPAFieldSpecified;
			private bool outTPAFieldSpecified;
			private int inAddrField;
			private int inAddrRangeField;
			private int outAddrField;
			private int outAddrRangeField;
			private int iOTypeField;
			private uint inTPAField;
			private uint outTPAField;
			private int slotNoField;
			/// <summary>
			/// Written as an InAddr child element only while InAddrSpecified is true; the same
			/// applies to the other six address values here.
			/// </summary>
			public int InAddr
			{
				get
				{
					return this.inAddrField;
				}
				set
				{
					this.inAddrField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InAddrSpecified
			{
				get
				{
					return this.inAddrFieldSpecified;
				}
				set
				{
					this.inAddrFieldSpecified = value;
				}
			}
			public int InAddrRange
			{
				get
				{
					return this.inAddrRangeField;
				}
				set
				{
					this.inAddrRangeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InAddrRangeSpecified
			{
				get
				{
					return this.inAddrRangeFieldSpecified;
				}
				set
				{
					this.inAddrRangeFieldSpecified = value;
				}
			}
			public int OutAddr
			{
				get
				{
					return this.outAddrField;
				}
				set
				{
					this.outAddrField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutAddrSpecified
			{
				get
				{
					return this.outAddrFieldSpecified;
				}
				set
				{
					this.outAddrFieldSpecified = value;
				}
			}
			public int OutAddrRange
			{
				get
				{
					return this.outAddrRangeField;
				}
				set
				{
					this.outAddrRangeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutAddrRangeSpecified
			{
				get
				{
					return this.outAddrRangeFieldSpecified;
				}
				set
				{
					this.outAddrRangeFieldSpecified = value;
				}
			}
			public int IOType
			{
				get
				{
					return this.iOTypeField;
				}
				set
				{
					this.iOTypeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool IOTypeSpecified
			{
				get
				{
					return this.iOTypeFieldSpecified;
				}
				set
				{
					this.iOTypeFieldSpecified = value;
				}
			}
			public uint InTPA
			{
				get
				{
					return this.inTPAField;
				}
				set
				{
					this.inTPAField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InTPASpecified
			{
				get
				{
					return this.inTPAFieldSpecified;
				}
				set
				{
					this.inTPAFieldSpecified = value;
				}
			}
			public uint OutTPA
			{
				get
				{
					return this.outTPAField;
				}
				set
				{
					this.outTPAField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutTPASpecified
			{
				get
				{
					return this.outTPAFieldSpecified;
				}
				set
				{
					this.outTPAFieldSpecified = value;
				}
			}
			/// <summary>
			/// Always written as a child element, because no Specified flag exists for it.
			/// </summary>
			public int SlotNo
			{
				get
				{
					return this.slotNoField;
				}
				set
				{
					this.slotNoField = value;
				}
			}
		}

		/// <summary>
		/// Has the same members and XML shape as NCK: Base attributes, seven optional address
		/// values written as child elements and an always-written SlotNo.
		/// </summary>
		public class HMI : Base
		{
			private bool inAddrFieldSpecified;
			private bool inAddrRangeFieldSpecified;
			private bool outAddrFieldSpecified;
			private bool outAddrRangeFieldSpecified;
			private bool iOTypeFieldSpecified;
			private bool inTPAFieldSpecified;
			private bool outTPAFieldSpecified;
			private int inAddrField;
			private int inAddrRangeField;
			private int outAddrField;
			private int outAddrRangeField;
			private int iOTypeField;
			private uint inTPAField;
			private uint outTPAField;
			/// <summary>
			/// As in NCK, this is the only value-typed field without a matching Specified flag.
			/// </summary>
			private int slotNoField;
			public int InAddr
			{
				get
				{
					return this.inAddrField;
				}
				set
				{
					this.inAddrField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InAddrSpecified
			{
				get
				{
					return this.inAddrFieldSpecified;
				}
				set
				{
					this.inAddrFieldSpecified = value;
				}
			}
			public int InAddrRange
			{
				get
				{
					return this.inAddrRangeField;
				}
				set
				{
					this.inAddrRangeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InAddrRangeSpecified
			{
				get
				{
					return this.inAddrRangeFieldSpecified;
				}
				set
				{
					this.inAddrRangeFieldSpecified = value;
				}
			}
			public int OutAddr
			{
				get
				{
					return this.outAddrField;
				}
				set
				{
					this.outAddrField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutAddrSpecified
			{
				get
				{
					return this.outAddrFieldSpecified;
				}
				set
				{
					this.outAddrFieldSpecified = value;
				}
			}
			public int OutAddrRange
			{
				get
				{
					return this.outAddrRangeField;
				}
				set
				{
					this.outAddrRangeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutAddrRangeSpecified
			{
				get
				{
					return this.outAddrRangeFieldSpecified;
				}
				set
				{
					this.outAddrRangeFieldSpecified = value;
				}
			}
			public int IOType
			{
				get
				{
					return this.iOTypeField;
				}
				set
				{
					this.iOTypeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool IOTypeSpecified
			{
				get
				{
					return this.iOTypeFieldSpecified;
				}
				set
				{
					this.iOTypeFieldSpecified = value;
				}
			}
			public uint InTPA
			{
				get
				{
					return this.inTPAField;
				}
				set
				{
					this.inTPAField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InTPASpecified
			{
				get
				{
					return this.inTPAFieldSpecified;
				}
				set
				{
					this.inTPAFieldSpecified = value;
				}
			}
			public uint OutTPA
			{
				get
				{
					return this.outTPAField;
				}
				set
				{
					this.outTPAField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutTPASpecified
			{
				get
				{
					return this.outTPAFieldSpecified;
				}
				set
				{
					this.outTPAFieldSpecified = value;
				}
			}
			public int SlotNo
			{
				get
				{
					return this.slotNoField;
				}
				set
				{
					this.slotNoField = value;
				}
			}
		}

		/// <summary>
		/// Top-level aggregate of the tree: one PLC, NCK, CP and HMI sub-object, a flat list of BUS
		/// entries and a version number, each written as a child element beneath the Base
		/// attributes.
		/// </summary>
		public class NCU : Base
		{
			private int xMLVersionField;
			/// <summary>
			/// Builds every sub-object and the BUS list up front, so a new NCU can be filled in
			/// directly. Serialising it untouched still writes PLC, NCK, CP and HMI elements, each
			/// holding only its always-written members such as SlotNo set to 0.
			/// </summary>
			public NCU()
			{
				this.pLCField = new PLC();
				this.nCKField = new NCK();
				this.cPField = new CP();
				this.hMIField = new HMI();
				this.bUSField = new System.Collections.Generic.List<BUS>();
			}
			private PLC pLCField;
			private NCK nCKField;
			private CP cPField;
			private HMI hMIField;
			private System.Collections.Generic.List<BUS> bUSField;
			/// <summary>
			/// Writes a PLC child element whenever the reference is non-null; assigning null
			/// through this setter removes that element from the output, and the same holds for
			/// NCK, CP and HMI.
			/// </summary>
			public PLC PLC
			{
				get
				{
					return this.pLCField;
				}
				set
				{
					this.pLCField = value;
				}
			}
			public NCK NCK
			{
				get
				{
					return this.nCKField;
				}
				set
				{
					this.nCKField = value;
				}
			}
			public CP CP
			{
				get
				{
					return this.cPField;
				}
				set
				{
					this.cPField = value;
				}
			}
			public HMI HMI
			{
				get
				{
					return this.hMIField;
				}
				set
				{
					this.hMIField = value;
				}
			}
			/// <summary>
			/// Each BUS entry becomes a repeated BUS element directly under the NCU element, with
			/// no wrapper.
			/// </summary>
			[System.Xml.Serialization.XmlElement("BUS")]
			public System.Collections.Generic.List<BUS> BUS
			{
				get
				{
					return this.bUSField;
				}
				set
				{
					this.bUSField = value;
				}
			}
			/// <summary>
			/// A plain int with no Specified flag, so XMLVersion is always written and reads back
			/// as 0 when the element is missing.
			/// </summary>
			public int XMLVersion
			{
				get
				{
					return this.xMLVersionField;
				}
				set
				{
					this.xMLVersionField = value;
				}
			}
		}

		/// <summary>
		/// Combines the NCK-style address values, written as optional child elements, with a
		/// SubSlot list; in that it resembles PLC, but its list is written differently.
		/// </summary>
		public class CP : Base
		{
			private bool inAddrFieldSpecified;
			private bool inAddrRangeFieldSpecified;
			private bool outAddrFieldSpecified;
			private bool outAddrRangeFieldSpecified;
			private bool iOTypeFieldSpecified;
			private bool inTPAFieldSpecified;
			private bool outTPAFieldSpecified;
			/// <summary>
			/// Starts with an empty SubSlot list, so the CP object an NCU constructs can take
			/// entries at once.
			/// </summary>
			public CP()
			{
				this.subSlotField = new System.Collections.Generic.List<SubSlot>();
			}
			private System.Collections.Generic.List<SubSlot> subSlotField;
			private int inAddrField;
			private int inAddrRangeField;
			private int outAddrField;
			private int outAddrRangeField;
			private int iOTypeField;
			private uint inTPAField;
			private uint outTPAField;
			private int slotNoField;
			/// <summary>
			/// Lacking XmlElement, this list is written inside a SubSlot container element, one
			/// nesting level deeper than PLC.SubSlot, and an empty list still writes the empty
			/// container.
			/// </summary>
			public System.Collections.Generic.List<SubSlot> SubSlot
			{
				get
				{
					return this.subSlotField;
				}
				set
				{
					this.subSlotField = value;
				}
			}
			public int InAddr
			{
				get
				{
					return this.inAddrField;
				}
				set
				{
					this.inAddrField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InAddrSpecified
			{
				get
				{
					return this.inAddrFieldSpecified;
				}
				set
				{
					this.inAddrFieldSpecified = value;
				}
			}
			public int InAddrRange
			{
				get
				{
					return this.inAddrRangeField;
				}
				set
				{
					this.inAddrRangeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InAddrRangeSpecified
			{
				get
				{
					return this.inAddrRangeFieldSpecified;
				}
				set
				{
					this.inAddrRangeFieldSpecified = value;
				}
			}
			public int OutAddr
			{
				get
				{
					return this.outAddrField;
				}
				set
				{
					this.outAddrField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutAddrSpecified
			{
				get
				{
					return this.outAddrFieldSpecified;
				}
				set
				{
					this.outAddrFieldSpecified = value;
				}
			}
			public int OutAddrRange
			{
				get
				{
					return this.outAddrRangeField;
				}
				set
				{
					this.outAddrRangeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutAddrRangeSpecified
			{
				get
				{
					return this.outAddrRangeFieldSpecified;
				}
				set
				{
					this.outAddrRangeFieldSpecified = value;
				}
			}
			public int IOType
			{
				get
				{
					return this.iOTypeField;
				}
				set
				{
					this.iOTypeField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool IOTypeSpecified
			{
				get
				{
					return this.iOTypeFieldSpecified;
				}
				set
				{
					this.iOTypeFieldSpecified = value;
				}
			}
			public uint InTPA
			{
				get
				{
					return this.inTPAField;
				}
				set
				{
					this.inTPAField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool InTPASpecified
			{
				get
				{
					return this.inTPAFieldSpecified;
				}
				set
				{
					this.inTPAFieldSpecified = value;
				}
			}
			public uint OutTPA
			{
				get
				{
					return this.outTPAField;
				}
				set
				{
					this.outTPAField = value;
				}
			}
			[System.Xml.Serialization.XmlIgnore()]
			public bool OutTPASpecified
			{
				get
				{
					return this.outTPAFieldSpecified;
				}
				set
				{
					this.outTPAFieldSpecified = value;
				}
			}
			public int SlotNo
			{
				get
				{
					return this.slotNoField;
				}
				set
				{
					this.slotNoField = value;
				}
			}
		}

		/// <summary>
		/// Groups SlaveOrDevice entries under a BUS element that also carries an Ident attribute
		/// beside the inherited Base attributes.
		/// </summary>
		public class BUS : Base
		{
			/// <summary>
			/// Ensures the SlaveOrDevice list exists, so entries can be added to a new BUS without
			/// a null check.
			/// </summary>
			public BUS()
			{
				this.slaveOrDeviceField = new System.Collections.Generic.List<SlaveOrDevice>();
			}
			private System.Collections.Generic.List<SlaveOrDevice> slaveOrDeviceField;
			private string identField;
			/// <summary>
			/// XmlElement writes each entry as a repeated SlaveOrDevice element directly under BUS;
			/// on reading, all such children are gathered into this list.
			/// </summary>
			[System.Xml.Serialization.XmlElement("SlaveOrDevice")]
			public System.Collections.Generic.List<SlaveOrDevice> SlaveOrDevice
			{
				get
				{
					return this.slaveOrDeviceField;
				}
				set
				{
					this.slaveOrDeviceField = value;
				}
			}
			/// <summary>
			/// A null Ident writes no attribute; nothing checks that Ident values are unique across
			/// the BUS list.
			/// </summary>
			[System.Xml.Serialization.XmlAttribute("Ident")]
			public string Ident
			{
				get
				{
					return this.identField;
				}
				set
				{
					this.identField = value;
				}
			}
		}
	}
}
