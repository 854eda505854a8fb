using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

using UPConfig;
using UPTD.UPRes;
using UPTX;
using UpControlLib;
using UPVerify;

using System.Windows.Forms;

namespace UPTData
{
    /// <summary>
    ///  Seriellfilter
    /// </summary>
    [Serializable()]
    [Editor(typeof(InternalComponentEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [XmlRoot("sine_filter_module")]
    public class SineFilterModule : DOSubComp, IMotorParentComp, IAnalogHFComp
    {
        //Leistungsbuchse
        private PowerConn _powerConn;

        #region IComp

        /// <summary>
        /// Sinamicsklassennummer gemäß SystemEinheitenMapping.xlsx
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override ushort ClassDeviceType
        {
            get { return (ushort)ComponentType.SineFilterModule; }
        }

        /// <summary>
        /// Textklassenbezeichnung
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override string CompClass
        {
            get { return "Choke Module"; }
        }

        #region IMotorParentComp 
        /// <summary>
        /// Der angehängte Motor als direktes Unterelement
        /// </summary>
        [Browsable(false)]
        [XmlElement("motor")]
        public MotorComp Mot
        {
            // The motor is the component on the X1 power connection; it is stored in XML as the
            // element "motor".
            get { return PowerConn.Comp as MotorComp; }
            set { PowerConn.Comp = value; }
        }

        /// <summary>
        /// Geberkomponente nach Motorkomponente
        /// </summary>
        [XmlElement("encoder")]
        [Browsable(false)]
        public EncoderComp Enc
        {
            // The encoder hangs off the motor, so without a motor there is no encoder to read and
            // setting one is silently dropped.
            get { return (Mot == null) ? null : Mot.Enc; }
            set { if (Mot != null) Mot.Enc = value; }
        }

        #endregion
        /// <summary>
        /// Die Leistungsverbindung inclusive Zusatzdaten
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public PowerConn PowerConn
        {
            get
            {
                // Created lazily so that setting Mot during XML loading finds a ready connection.
                if (_powerConn == null)
                {
                    _powerConn = new PowerConn();
                    _powerConn.ParentComp = this;
                    _powerConn.Name = "X1";
                }
                return _powerConn;
            }
        }

        public override List<Connection> GetConnections()
        {
            List<Connection> cons = base.GetConnections();
            cons.Add(PowerConn);
            return cons;
        }
        #endregion

        #region Subkomp
        /// <summary>
        /// Vorgegebener Defaultname
        /// </summary>
        public override string GetDefaultName() 
        {
            return "SineFilter";
        }

        /// <summary>
        /// Anschlußbezeichnung (Dient zur Unterscheidung ob in den Leistungsanschluß einer Seriellfilter (max 1 x) oder einen Sonstiger (max. 1x weiterer) angeschlossen wird.
        /// </summary>
        public override bool CanConnect(TopoElement el)
        {
            return PowerConn.CanConnect(el);
        }

        /// <summary>
        /// Anschlußbezeichnung (Dient zur Unterscheidung ob in den Leistungsanschluß einer Seriellfilter (max 1 x) oder einen Sonstiger (max. 1x weiterer) angeschlossen wird.
        /// </summary>
        public override bool CanConnectType(string format)
        {
            return PowerConn.CanConnectType(format);
        }

        #region Topo2
        /// <summary>
        /// Gemäß der Syntax müssen die Seriellfilter als Objektklasse 4011 und die Nummer 3040 haben.
        /// Mehr Informationen: (Abschnitt 2) IM-TBU-2003.pdf
        /// </summary>
        [XmlIgnore]
        static public ushort[,] ValideTypeRanges
        {
            get
            {
                // This table is ordered type first, then 3040; the summary's 4011 is not part of
                // it.
                return new ushort[,]
                {
                    {(ushort)ComponentType.SineFilterModule, (ushort)ComponentType.SineFilterModule}, 
                    {3040, 3040}
                };
            }
        }
        #endregion

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get
            {
                string[] catClasses = { "CC_HF_SFM" };
                return new CatInfo("GR_HFD", catClasses);
            }
        }
        #endregion

        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public SineFilterModule()
        {
            // Accepts a full drive variable, like the motor that hangs on it.
            _valideDOTypes.Add(DOTYPE.DrvVar);
        }

        #region View2
        /// <summary>
        /// Standardsymbolschlüsselbezeichnung
        /// </summary>
        public override string GetImageKey()
        {
            return "SFM";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "CM";
            }
        }
        #endregion

        # region comvergence
        /// <summary>
        /// Internes Format (Wird für den Klon benötigt) 
        /// </summary>
        [XmlIgnore]
        static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(SineFilterModule).FullName);
        # endregion
    }
}
