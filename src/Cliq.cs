/*
 * Models a numbered socket on a parent component that can hold one attached component. It is
 * serialized as a "cliq" element with "index" and "uplink" attributes and a nested, type-tagged
 * component element. Its visible identifier joins the parent's prefix and suffix around a display
 * index. That display index is remapped from the stored index by GetDisplayIndex, depending on the
 * device kind and the parent's own index. An uplink socket refuses new connections in CanConnect
 * and CanConnectType, and it gets its own image key, a gray colour and a different tree label. The
 * static Format registers a data format under the class's full name.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;

using UzLib.Lib;

using UpControlLib;

using UPConfig;

namespace UPTData
{
	/// <summary>
	///  Our Cliq connection-object
	///	 Represents a Cliq-connection between two Components.
	/// </summary>
	[ Serializable(), TypeConverter(typeof(UpPropertiesTypeConverter)), XmlRoot("cliq")]
	public class Cliq : Connection, IComparable
	{
        /// <summary>
        /// Index as stored and serialized. The number shown to users can differ; see
        /// GetDisplayIndex.
        /// </summary>
        private uint _index;
        /// <summary>
        /// When true, both connection checks refuse, and the socket is labelled and coloured as an
        /// uplink.
        /// </summary>
        private bool _uplink;

        #region properties
        [Browsable(false), XmlIgnore]
        public override CONNECTIONTYPE Type
        {
            get { return CONNECTIONTYPE.DQ; }
        }
        [Browsable(false), XmlAttribute("index")]
        public override uint Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }

        [DisplayName("Identifier"), Browsable(true), ReadOnly(true), UpPropertyOrderAttribute(0), XmlIgnore]
        public override string Name
        {
            get
            {
                // With no parent, the prefix "00" and an empty suffix are used; for example,
                // stored index 3 gives "X003".
                string prefix = (ParentComp != null) ? ParentComp.CliqPrefix : "00";
                string suffix = (ParentComp != null) ? ParentComp.CliqSuffix : string.Empty;

                return string.Format("X{0}{1}{2}", prefix, GetDisplayIndex(), suffix);
            }
        }

        /// <summary>
        /// Because DefaultValue is false, XmlSerializer writes the attribute only for uplink
        /// sockets.
        /// </summary>
        [ReadOnly(true), UpPropertyOrderAttribute(1), XmlAttribute("uplink"), 
            TypeConverter(typeof(UPYesNoBoolConverter)), DefaultValue(false)]
        public bool Uplink
        {
            get { return _uplink; }
            set { _uplink = value; }
        }

        /// <summary>
        /// The XmlElement entries map each listed concrete component class to its own element name,
        /// so the polymorphic Comp can be written and read back. XmlSerializer cannot write a
        /// component of a class not listed here.
        /// </summary>
        [Browsable(false), XmlElement("control_unit", typeof(ControlUnit))]
        [XmlElement("line_module", typeof(LineModule))]
		[XmlElement("motor_module", typeof(MotorModule))]
		[XmlElement("sensor_module", typeof(SensorModule))]
        [XmlElement("voltage_sensing_module", typeof(VoltageSensingModule))]
        [XmlElement("cu_link", typeof(CuLink))]
		[XmlElement("hub_module", typeof(HubModule))]
		[XmlElement("terminal_module", typeof(TerminalModule))]
        [XmlElement("motor_module_hf", typeof(HFMotorModule))]
        [XmlElement("damping_module", typeof(DampingModule))]
        [XmlElement("motor_module_hla", typeof(HLAMotorModule))]
        public Component CompXML
        {
            get { return this.Comp; }
            set { this.Comp = value; }
        }

        [Browsable(false), XmlIgnore]
        /// <summary>
        /// Cliqs can only take Components with a 'ICliqComp'-interface
        /// </summary>
        override public Type ConnectableType
        {
            get { return typeof(ICliqComp); }
        }
        #endregion

        /// <summary>
        /// Checks if the passed element can be connected to us.
        /// </summary>
        /// <param name="el"></param>
        /// <returns></returns>
        override public bool CanConnect(TopoElement el)
        {
            // For a Device, the component returned by GetUplinkComp is tested in its place.
            el = (el is Device) ? (el as Device).GetUplinkComp() : el;
            // Beyond the base check and a non-uplink socket, the element must be null, or an
            // ICliqComp that is not a MainControlUnit. An NXModule is accepted only when the
            // parent is a MainControlUnit; for example, an NXModule offered to a socket on a
            // MotorModule is refused.
            return base.CanConnect(el) && !Uplink
                && ((el == null)
                    || ((el is ICliqComp) && !(el is MainControlUnit) && !(el is NXModule && !(ParentComp is MainControlUnit))));
        }
        /// <summary>
        /// Checks if we can make a connect to a toposlement as passed by its type-'string' (fullName).
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public override bool CanConnectType(string format)
        {
            bool result = base.CanConnectType(format) && !Uplink;
            // Type.GetType returns null for a name it cannot resolve, which is refused just below.
            Type compType = System.Type.GetType(format);
            if (compType == null)
                return false;

            // An NXModule type name is refused unless the parent is an NCUModule or a PPUModule.
            if (!(ParentComp is NCUModule || ParentComp is PPUModule) && compType.Equals(typeof(NXModule)))
                return false;

            // Only the direct base type is compared, so a class two levels below MainControlUnit
            // is not refused by this test.
            return result && compType != null && !compType.BaseType.Equals(typeof(MainControlUnit));
        }

        #region methods
        /// <summary>
        /// Get the index to be displayed (DQ 1 for internal cliq 1 on HPU and PPU shown DQ 5.)
        /// </summary>
        /// <returns></returns>
        public uint GetDisplayIndex()
        {
            // The stored index is shown unchanged unless one of the device and parent cases below
            // matches.
            uint displayIndex = this._index;
            if (this.ParentComp != null && this.ParentComp.Device != null)
            {
                Device device = this.ParentComp.Device;
                Component parentComp = this.ParentComp;
                if (device is DMM || device is HLA)
                {
                    // On DMM or HLA devices, socket 2 of the parent with index 2 is shown as 3.
                    if (parentComp.Index == 2 && this._index == 2)
                        displayIndex = this._index + 1;
                }
                else if (device is CombiDevice)
                {
                    switch (parentComp.Index)
                    {
                        case 1:
                            // Parent index 1 on a combi device shifts every socket down by one;
                            // for example, stored 2 is shown as 1.
                            displayIndex = this._index - 1;
                            break;
                        case 3:
                            // Parent index 3: socket 1 becomes 5 only on a COMBI3, and socket 2
                            // becomes 3 on any combi device.
                            if (this._index == 1 && device is COMBI3)
                            {
                                displayIndex = 5;
                            }
                            else if (this._index == 2)
                            {
                                displayIndex = 3;
                            }
                            break;
                        case 4:
                            // Parent index 4: socket 1 is shown as 5 and socket 2 as 4.
                            if (this._index == 1)
                            {
                                displayIndex = 5;
                            }
                            else if (this._index == 2)
                            {
                                displayIndex = 4;
                            }
                            break;
                    }
                }
            }

            return displayIndex;
        }
        #endregion

        #region constructors

        public Cliq() : base()
        {
            this._index = 0;
        }
        /// <summary>
        /// Chains to the default constructor, then overwrites the index.
        /// </summary>
        public Cliq(uint index) : this()
        {
            this._index = index;
        }
        public Cliq(uint index, bool uplink) : this(index)
        {
            this._uplink = uplink;
        }
        #endregion

        #region implementations

        public override string GetImageKey()
        {
            // Uplink sockets use a separate image key in the tree.
            return Uplink ? "CLIQ_INTERNAL" : "CLIQ";
        }

        [Browsable(false), XmlIgnore]
		public override string NodeText
		{
			get 
			{
                if (ParentComp != null)
                    if (ParentComp.Device != null)
                    {
                        Device device = ParentComp.Device;
                        Component comp = ParentComp;
                        // On a DMM, socket 1 of parent index 1 and socket 0 of parent index 2 get
                        // a fixed placeholder label. This check comes before the uplink test, so
                        // it wins over it.
                        if (device is DMM)
                        {
                            if( comp.Index == 1)
                            {
                                if(_index == 1)
                                {
                                    return "[internal]   ???";
                                }
                            }
                            else if (comp.Index == 2)
                            {
                                if(_index == 0)
                                {
                                    return "[internal]   ???";
                                }
                            }
                        }
                    }
                if (_uplink)
                {
                    // Under an NXModule, the label uses the CliqPrefix of the first slave's Cu and
                    // the slave address minus 10; for example, address 13 gives the digit 3.
                    if (ParentComp is NXModule)
                    {
                        return string.Format("[{0}-X{1}{2}] Uplink", Name, ParentBus.Slaves[0].Cu.CliqPrefix, ParentSlave.Address - 10);
                    }
                    else if (ParentComp != null)
                    {
                        // Otherwise the label names the connection that holds the parent
                        // component.
                        return string.Format("[{0}-{1}] Uplink", Name, ParentComp.ParentConn.Name);
                    }
                    else
                        return null;

                }
				// Ordinary sockets show only their identifier in brackets.
				return string.Format("[{0}]   ", Name);
			}
		}

		[Browsable(false), XmlIgnore]
        public override Color ForeColor
        {
            get
            {
                Color c = base.ForeColor;
                // Uplink sockets are drawn gray; all others keep the base colour.
                if (_uplink)
                {
                    c = Color.Gray;
                }
                return c;
            }
        }

        [Browsable(false), XmlIgnore]
        public override List<ITreeNodeItemAdapter> ITreeNodeItemAdapters
        {
            get
            {
                // An attached component becomes the sole child node; with none attached, the base
                // list is used.
                return _comp != null ? new List<ITreeNodeItemAdapter>( new ITreeNodeItemAdapter[] { _comp }) : base.ITreeNodeItemAdapters;
            }
        }

        [Browsable(false), XmlIgnore]
		public override string ObjectText
		{
			get { return Name; }
		}

        [Browsable(false), XmlIgnore]
        public override string RowHeaderText
        {
            // Yields null if either the bus or its topology is missing.
            get { return ParentBus != null ? ParentBus.ParentTopo != null ? ParentBus.ParentTopo.Name : null : null; }
        }

        #endregion

        public int CompareTo(object other)
        {
            // The uint indices are subtracted before the cast, so a smaller index wraps around and
            // becomes negative again: 2 - 5 wraps to 4294967293, and the cast gives -3. The
            // argument must be a Cliq.
            return (int)(this.Index - (other as Cliq).Index);
        }

        /// <summary>
        /// Registered once per process under the class's full name, and available to code that
        /// exchanges Cliq objects as data.
        /// </summary>
        public static readonly System.Windows.Forms.DataFormats.Format Format = System.Windows.Forms.DataFormats.GetFormat(typeof(Cliq).FullName);
    }
}
