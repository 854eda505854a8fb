/*
 * Defines seven kinds of connection on top of Connection. Each one reports a fixed CONNECTIONTYPE
 * and names the interface that an attached element must implement. Six of them tighten CanConnect:
 * the base check must pass, and the element must be null or implement that interface. MechConn
 * names no interface and leaves the decision wholly to the base check. The type-describing
 * properties are hidden from the property grid and from XML, since each class fixes their values.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

using UzLib.Lib;

using UpControlLib;

namespace UPTData
{
	/// <summary>
	/// Analog-Verbindung
	/// verbindet ein Analog-Element (Analog-Modul, Aktor ...)
	/// </summary>
	[Serializable(), TypeConverter(typeof(UpPropertiesTypeConverter))]
	public class AnalogConn : Connection
	{
        /// <summary>
        /// The value is fixed by the class, so it is neither shown in the property grid nor written
        /// to XML.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override CONNECTIONTYPE Type
        {
            get { return CONNECTIONTYPE.ANALOG; }
        }

        /// <summary>
        /// Names the interface an element needs before this connection accepts it.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override Type ConnectableType
        {
            get { return typeof(IAnalogComp); }
        }

        override public bool CanConnect(TopoElement el)
        {
            // A null element passes the interface test, so the base check alone decides for null.
            // A non-null element must pass both tests: one that is not an IAnalogComp is refused
            // even if the base check accepts it.
            return base.CanConnect(el) && (el == null || el is IAnalogComp);
        }

    }

	/// <summary>
	/// Analog-Verbindung
	/// verbindet ein analoges HLA-Element (Analog-Modul, Aktor ...)
	/// </summary>
	[ Serializable(), TypeConverter(typeof(UpPropertiesTypeConverter)) ]
	public class AnalogHLAConn : Connection
	{
        [Browsable(false), XmlIgnore]
        public override CONNECTIONTYPE Type
        {
			get { return CONNECTIONTYPE.ANALOG_HLA; }
		}

        [Browsable(false), XmlIgnore]
        public override Type ConnectableType
		{
            get { return typeof(IAnalogHLAComp); }
		}

		/// <summary>
		/// Same rule as AnalogConn, but the element must be an IAnalogHLAComp.
		/// </summary>
		public override bool CanConnect(TopoElement comp)
		{
			return base.CanConnect(comp) && (comp == null || comp is IAnalogHLAComp);
		}
	}

	/// <summary>
	/// Analog-Verbindung
	/// verbindet ein analoges HF-Element (Analog-Modul, Aktor ...)
	/// </summary>
	[ Serializable(), TypeConverter(typeof(UpPropertiesTypeConverter)) ]
	public class AnalogHFConn : Connection
	{
        [Browsable(false), XmlIgnore]
        public override CONNECTIONTYPE Type
        {
			get { return CONNECTIONTYPE.ANALOG_HF; }
		}

        [Browsable(false), XmlIgnore]
        public override Type ConnectableType
		{
            get { return typeof(IAnalogHFComp); }
		}

		/// <summary>
		/// Same rule, requiring an IAnalogHFComp.
		/// </summary>
		public override bool CanConnect(TopoElement comp)
		{
			return base.CanConnect(comp) && (comp == null || comp is IAnalogHFComp);
		}
	}

	/// <summary>
	/// Stromverbindung - 3 pallel geschaltete Stromkanäle
	/// verbindet eine Stromquelle mit einem stromführenden Element
	/// </summary>
	[ Serializable(), TypeConverter(typeof(UpPropertiesTypeConverter)) ]
	public class PowerConn : Connection
	{
        [Browsable(false), XmlIgnore]
        public override CONNECTIONTYPE Type
        {
            get { return CONNECTIONTYPE.POWER; }
        }

        [Browsable(false), XmlIgnore]
        public override Type ConnectableType
		{
			get { return typeof(IPowerComp); }
		}

		/// <summary>
		/// Same rule, requiring an IPowerComp, so only such elements (or null) are accepted.
		/// </summary>
		public override bool CanConnect(TopoElement comp)
		{
			return base.CanConnect(comp) && (comp == null || comp is IPowerComp);
		}
	}

	/// <summary>
	/// Stromverbindung - 3 pallel geschaltete Stromkanäle
	/// verbindet ein stromführendes HLA-Element
	/// </summary>
	[ Serializable(), TypeConverter(typeof(UpPropertiesTypeConverter)) ]
	public class PowerHLAConn : Connection
	{
        [Browsable(false), XmlIgnore]
        public override CONNECTIONTYPE Type
        {
			get { return CONNECTIONTYPE.POWER_HLA; }
		}

        [Browsable(false), XmlIgnore]
        public override Type ConnectableType
        {
            get { return typeof(IPowerHLAComp); }
        }


        /// <summary>
        /// Same rule, requiring an IPowerHLAComp.
        /// </summary>
        public override bool CanConnect(TopoElement comp)
		{
            return base.CanConnect(comp) && (comp == null || comp is IPowerHLAComp);
        }
	}
	/// <summary>
	/// Options-Verbindung
	/// verbindet ein Options-Element
	/// </summary>
	[ Serializable(), TypeConverter(typeof(UpPropertiesTypeConverter)) ]
	public class OptionConn : Connection
	{
        [Browsable(false), XmlIgnore]
        public override CONNECTIONTYPE Type
        {
			get { return CONNECTIONTYPE.OPTION; }
		}

        [Browsable(false), XmlIgnore]
        public override Type ConnectableType
		{
			get { return typeof(IOptionComp); }
		}

		/// <summary>
		/// Same rule, requiring an IOptionComp.
		/// </summary>
		public override bool CanConnect(TopoElement comp)
		{
			return base.CanConnect(comp) && (comp == null || comp is IOptionComp);
		}
	}

	/// <summary>
	/// mechanische Verbindung - Arbeitskanal
	/// verbindet einen Aktor mit einem HLA/NHLA-Element
	/// </summary>
	[ Serializable(), TypeConverter(typeof(UpPropertiesTypeConverter)) ]
	public class MechConn : Connection
	{
        [Browsable(false), XmlIgnore]
        public override CONNECTIONTYPE Type
        {
            get { return CONNECTIONTYPE.MECHANISCH; }
        }

        /// <summary>
        /// Returns null, so no interface is imposed on elements of a mechanical connection.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override Type ConnectableType
        {
            get { return null; }
        }

        /// <summary>
        /// Adds no type test of its own; only the base rules apply.
        /// </summary>
        public override bool CanConnect(TopoElement comp)
        {
            return base.CanConnect(comp);
        }
    }
}
