/*
 * Describes a motor as a drive subcomponent that is paired with an encoder through a mechanical
 * connection named "mech", created on first access. Enc reads and writes the encoder held in that
 * connection. EncoderComp keeps a matching MechConn of its own, and when its device is a MotEnc it
 * takes this motor's DOVar and uses the motor as its parent element. GetConnections appends the
 * mechanical connection to the base list. The image key depends on whether the motor sits in a
 * MultiCompDevice.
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
	/// Motor
	/// </summary>
	[Serializable()]
    [Editor(typeof(InternalComponentEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [XmlRoot("motor")]
	public class MotorComp : DOSubComp, IPowerComp
	{
        /// <summary>
        /// Die Leistungsverbindung inclusive Zusatzdaten
        /// </summary>
        MechConn _mechConn;

        #region IComp Implementation

        [Browsable(false)]
        [XmlIgnore]
		public override ushort ClassDeviceType
		{
			get { return (ushort)ComponentType.Motor; }
		}

        [Browsable(false)]
        [XmlIgnore]
		public override string CompClass
		{
			get { return "Motor"; }
		}

		public override string GetDefaultName() 
		{
			return "Mot";
		}

        /// <summary>
        /// Verlinkung zum zugehörigen Encoder
        /// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public EncoderComp Enc
		{
			// Null when nothing is attached or the attached component is not an EncoderComp. Both
			// get and set go through MechConn, so either one creates the connection if needed.
			get { return MechConn.Comp as EncoderComp; }
			set { MechConn.Comp = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public MechConn MechConn
        {
            get
            {
                // The connection is created on first access with this motor as parent. Enc and
                // GetConnections therefore always share one instance per motor.
                if (_mechConn == null)
                {
                    _mechConn = new MechConn();
                    _mechConn.ParentComp = this;
                    _mechConn.Name = "mech";
                }
                return _mechConn;
            }
        }

        public override List<TopoElement> GetAllSubElements()
        {
            // Adds nothing to the base result; the encoder reached through MechConn is not listed
            // here.
            return base.GetAllSubElements();
        }


        public override List<Connection> GetConnections()
        {
            List<Connection> cons = base.GetConnections();
            // The mechanical connection is appended after the base connections, matching
            // EncoderComp's own GetConnections.
            cons.Add(MechConn);
            return cons;
        }

        #endregion
 
        #region Subkomp

        #region Topo2
        /// <summary>
        /// Gemäß der Syntax müssen die Antriebsvariablen als Objektklasse 3801 und die Nummer 4000 haben.
        /// Mehr Informationen: (Abschnitt 2) IM-TBU-2003.pdf
        /// </summary>
        [XmlIgnore]
        static public ushort[,] ValideTypeRanges
        {
            get
            {
                // A fresh array is built per read. Each row pairs a lower and an upper bound, and
                // equal bounds admit a single value.
                return new ushort[,]
                {
                    {3801, 3801}, 
                    {4000, 4000},
                    {(ushort)ComponentType.Motor, (ushort)ComponentType.Motor}
                };
            }
        }



        #endregion

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get
            {
                string[] catClasses = { "CC_MOT_NOENC" };
                return new CatInfo("GR_MOT", catClasses);
            }
        }

        #endregion
        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public MotorComp()
		{
            // Registers only DrvVar, whereas EncoderComp registers both DrvVar and DrvVarWoBase.
            _valideDOTypes.Add(DOTYPE.DrvVar);
        }

        #region View2
        /// <summary>
        /// Standardsymbolschlüsselbezeichnung
        /// </summary>
        /// <returns></returns>
        public override string GetImageKey()
        {
            // Uses the "MOTORINT" key when the motor belongs to a MultiCompDevice and "MOTOR"
            // otherwise, the same rule EncoderComp applies to its own keys.
            if (this.Device is MultiCompDevice)
                return "MOTORINT";
            return "MOTOR";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "M";
            }
        }
        #endregion

        /// <summary>
        /// Internes Format (Wird für den Klon benötigt)
        /// </summary>
        [XmlIgnore]
		static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(MotorComp).FullName);
    }
}
