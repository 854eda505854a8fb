/*
 * Describes a hydraulic valve subcomponent whose one connection of its own is a power connection
 * named "X1", created on first access. The attached HLAActComp cylinder is stored as that
 * connection's Comp and is serialized as the "actuator" element through the Actuator property.
 * Connection checks are handed entirely to the power connection, and GetConnections appends it to
 * the base list. The class also supplies class number and text, default name, image key, short
 * label, type-number pairs and catalog data.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UPTX;
using UPVerify;
using UPConfig;
using System.ComponentModel;
using UpControlLib;
using System.Windows.Forms;

namespace UPTData
{
	/// <summary>
	/// HLA Ventil
	/// </summary>
	[Serializable()]
    [Editor(typeof(InternalComponentEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [XmlRoot("valve")]
	public class HLAValveComp : DOSubComp, IAnalogHLAComp
	{
        /// <summary>
        /// Die Leistungsverbindung inclusive Zusatzdaten
        /// </summary>
        PowerHLAConn _powerConn;

        #region IComp

        [Browsable(false)]
        [XmlIgnore]
		public override ushort ClassDeviceType
		{
			get { return (ushort)ComponentType.HLAValve; }
		}

        [Browsable(false)]
        [XmlIgnore]
		public override string CompClass
		{
			get { return "HLA Valve"; }
		}

        /// <summary>
        /// Verlinkung zur zugehörigen Anktuatorvariable
        /// </summary>
        [Browsable(false)]
		[XmlElement("actuator")]
		public HLAActComp Actuator
		{
			// Reads null when the connection holds nothing or something that is not an HLAActComp.
			// The setter goes through PowerConn, so assigning an actuator, also during
			// deserialization, creates the connection first.
			get { return PowerConn.Comp as HLAActComp; }
            set{PowerConn.Comp = value;}
        }


        [Browsable(false)]
        [XmlIgnore]
        public PowerHLAConn PowerConn
        {
            get
            {
                // The connection is created on first access rather than in the constructor, with
                // this valve as parent. Actuator, GetConnections, CanConnect and CanConnectType
                // therefore all work on the same instance.
                if (_powerConn == null)
                {
                    _powerConn = new PowerHLAConn();
                    _powerConn.ParentComp = this;
                    _powerConn.Name = "X1";
                }
                return _powerConn;
            }
        }

        #endregion
 
        #region Subkomp
        public override string GetDefaultName() 
        {
			return "HLA_Valve";
        }

        public override List<Connection> GetConnections()
        {
            List<Connection> cons = base.GetConnections();
            // Appended after whatever the base returns, so the power connection is the last entry.
            cons.Add(PowerConn);
            return cons;
        }

        public override bool CanConnect(TopoElement el)
        {
            // The answer comes solely from the power connection; base.CanConnect is not consulted.
            return PowerConn.CanConnect (el);
        }

        public override bool CanConnectType(string format)
        {
            // Likewise decided solely by the power connection for a clipboard format name, without
            // the base check.
            return PowerConn.CanConnectType(format);
        }

        #region Topo2
        /// <summary>
        /// Gemäß der Syntax müssen die Hydraulikventilvariablen als Objektklasse 4013 und die Nummer 3072 haben.
        /// Mehr Informationen: (Abschnitt 2) IM-TBU-2003.pdf
        /// </summary>
        [XmlIgnore]
        static public ushort[,] ValideTypeRanges
        {
            get
            {
                // A fresh array is built per read. Each row pairs a lower and an upper bound, and
                // equal bounds admit one value.
                return new ushort[,]
                    {
                        {4013, 4013},
                        {(ushort)ComponentType.HLAValve, (ushort)ComponentType.HLAValve}
                    };
            }
        }



        #endregion

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get
            {
                string[] catClasses = { "CC_HLA_VAL" };
                return new CatInfo("GR_HLA", catClasses);
            }
        }

        #endregion
        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public HLAValveComp()
		{
			// Only DrvVarWoBase is registered, matching HLAActComp.
			_valideDOTypes.Add (DOTYPE.DrvVarWoBase);
        }

        #region View2
        /// <summary>
        /// Standardsymbolschlüsselbezeichnung
        /// </summary>
        public override string GetImageKey()
		{
			return "HLAVALVE";
		}

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "V";
            }
        }
        #endregion

        /// <summary>
        /// Internes Format (Wird für den Klon benötigt)
        /// </summary>
        [XmlIgnore]
		static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(HLAValveComp).FullName);
    }
}
