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
	/// Encoder
	/// </summary>
	[Serializable()]
    [Editor(typeof(InternalComponentEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [XmlRoot("encoder")]
	public class EncoderComp : DOSubComp, IAnalogComp
	{
        /// <summary>
        /// Die Leistungsverbindung inclusive Zusatzdaten
        /// </summary>
        MechConn _mechConn;

        #region IComp Implementation

        /// <summary>
        /// Antriebsvariable
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        [UpChildsReadOnly(true)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        public override TopoDOVar DOVar
        {
            get
            {
                // In a motor-encoder device the encoder uses the motor's drive variable, so both
                // always show the same one.
                if ((Device is MotEnc) == true)
                    return ((Device as MotEnc).Mot).DOVar;

                return base.DOVar;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
		public override ushort ClassDeviceType
		{
			get { return (ushort)ComponentType.Encoder; }
		}

        [Browsable(false)]
        [XmlIgnore]
		public override string CompClass
		{
			get { return "Encoder"; }
		}

        /// <summary>
        /// Verlinkung zum zugehörigen Motor
        /// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public MotorComp Mot
		{
			// Mirrors MotorComp.Enc: the motor is read from the shared mechanical connection, so
			// setting either side replaces the other end.
			get { return MechConn.Comp as MotorComp; }
			set { MechConn.Comp = value; }
		}

        [Browsable(false)]
        [XmlIgnore]
        public MechConn MechConn
        {
            get
            {
                // Built lazily like the motor's connection, because the field is not written to
                // XML.
                if (_mechConn == null)
                {
                    _mechConn = new MechConn();
                    _mechConn.ParentComp = this;
                    _mechConn.Name = "mech";
                }
                return _mechConn;
            }
        }

        public override List<Connection> GetConnections()
        {
            List<Connection> cons = base.GetConnections();
            cons.Add(MechConn);
            return cons;
        }
        #endregion
 
        #region Subkomp
        public override string GetDefaultName() 
        {
            return "Enc";
        }

        /// <summary>
        /// Wenn der Motor auch am Motor hängt, sollte der Motor die Zeichnungvariable unabhängig von der toplogischen Struktur als Elternelement erhalten.
        /// Es hängen Verschiedene Komponenten am Antrieb. Als topologisches Elternelement dient allerdings immer nur der Antrieb. Als Geräteelternelement sollte der Motor gelten.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override TopoElement ParentElement
        {
            get
            {
                // In a motor-encoder device the motor is the parent, not the drive;
                // DOSubComp.DOVar then reads through this parent.
                if ((Device is MotEnc) == true)
                    return (Device as MotEnc).Mot;

                return base.ParentElement;
            }
            // Setting still goes to the base, so the getter may return a different element than
            // the one set.
            set { base.ParentElement = value; }
        }

        #region Topo2
        /// <summary>
        /// Gemäß der Syntax müssen die Gebervariablen als Objektklasse 3800 und die Nummer 4001 haben.
        /// Mehr Informationen: (Abschnitt 2) IM-TBU-2003.pdf
        /// </summary>
        [XmlIgnore]
        static public ushort[,] ValideTypeRanges
        {
            get {
                return new ushort[,]
				{
                    {3800, 3800}, 
                    {4001, 4001},
					{(ushort)ComponentType.Encoder, (ushort)ComponentType.Encoder}
				};
            }
        }



        #endregion

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get
            {
                string[] catClasses = { "CC_ENC" };
                return new CatInfo("GR_ENC", catClasses);
            }
        }
        #endregion

        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public EncoderComp()
		{
            // Unlike the motor, an encoder accepts both a drive variable and one without a base.
            _valideDOTypes.Add(DOTYPE.DrvVar);
            _valideDOTypes.Add(DOTYPE.DrvVarWoBase);
        }

        #region View2
        /// <summary>
        /// Standardsymbolschlüsselbezeichnung
        /// </summary>
        /// <returns></returns>
        public override string GetImageKey()
        {
            // Same rule as the motor: a multi-component device selects the internal symbol.
            if (this.Device is MultiCompDevice)
                return "ENCODERINT";
            return "ENCODER";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "E";
            }
        }

        #endregion

        /// <summary>
        /// Internes Format (Wird für den Klon benötigt)
        /// </summary>
        [XmlIgnore]
        static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(EncoderComp).FullName);
	}
}
