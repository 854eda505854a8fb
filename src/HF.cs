using System;
using System.ComponentModel;
using System.Windows.Forms;
using UPRes;
using UPTX;
using UPDD = UPDData.UPData.UPDeviceData;
using UpControlLib;
using System.Xml;
using System.Xml.Serialization;

namespace UPTData
{
    /// <summary>
    /// Hochfrequenzmotormodul (HF-HLM)
    /// </summary>
    [Serializable]
    [XmlRootAttribute("motor_module_hf")]
    [TypeConverter( typeof ( SiComponentTypeConverter ) )]
    [Editor( typeof ( InternalComponentEditor ), typeof ( System.Drawing.Design.UITypeEditor ) )]
    public class HFMotorModule : MotorModuleBase
    {
        /// <summary>
        /// Gerätetyp: Component.ClassDeviceType
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override ushort ClassDeviceType { get { return 3002; } }
        /// <summary>
        /// Kompoentklasse
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string CompClass { get { return "HF Motor Module"; } }

        /// <summary>
        /// Name für ObjectTreeBrowser
        /// </summary>
        /// <returns>Name</returns>
        public override string GetDefaultName()
        {
            // HF modules reuse motor-module device type 3002 and DO type 11, so the type ranges
            // are what tell them apart.
            return "HFM";
        }

        /// <summary>
        /// Die einzig zulässigen Typnummernbereiche (inklusive Enden) für die Baugruppen der 
        /// Klasse HFMotorModule
        /// </summary>
        [XmlIgnore]
        public static ushort[,] ValideTypeRanges
        {
            get
            {
                return new ushort[,]{
					{ 264, 264 },
					{ 3002, 3002 },
					};
            }
        }

        /// <summary>
        /// Liste der CatInfo-Instanzen
        /// </summary>
        [XmlIgnore]
		public static CatInfo SinamicsCatInfo
        {
            get
            {
                // (1) Kataloggruppe
                string catGroup = "GR_HFD";
                // (2) Kategorienamen
                string[] catClasses =
                {
            		"CC_HF_SMM_3DQ"
                };
                // (3) CatInfo

                return new CatInfo( catGroup, catClasses );
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public HFMotorModule()
            : this( 3 )
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="cliqCount">Anzahl der Cliqs (Default = 3)</param>
        public HFMotorModule( ushort cliqCount = 3 )
        {
            _valideDOTypes.Add( DOTYPE.MotorModule ); // 11
            // The stored cliq count is what CliqCount returns for this module.
            _compCliqCount = cliqCount;
        }
        /// <summary>
        /// Imagekeys für Bilder
        /// </summary>
        /// <returns>Imagekeys</returns>
        public override string GetImageKey()
        {
            return "HFMM";
        }
        /// <summary>
        /// Bezeichnung des Objektes
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get { return "HFM"; } }
        /// <summary>
        /// DataFormat
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat( typeof ( HFMotorModule ).FullName );
    }
    /// <summary>
    ///  Dämpfmodul für Hochfrequenzmotor
    /// </summary>
    [Serializable]
    [XmlRootAttribute("damping_module")]
    [TypeConverter( typeof ( SiComponentTypeConverter ) )]
    [Editor( typeof ( InternalComponentEditor ), typeof ( System.Drawing.Design.UITypeEditor ) )]
    public class DampingModule : DORefComp, ICliqComp
    {
        /// <summary>
        /// Gerätetyp: Component.ClassDeviceType
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override ushort ClassDeviceType { get { return 3009; } }
        /// <summary>
        /// Kompoentklasse
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string CompClass { get { return "Damping Module"; } }
        /// <summary>
        /// CliqPrefix: Für XML-Ausgabe, von IXMLSerializable
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string CliqPrefix { get { return "20"; } }
        /// <summary>
        /// Cliqcount
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override ushort CliqCount { get { return 3; } }
        /// <summary>
        /// Sinusfilter
        /// </summary>
        [Browsable(false), XmlElement( "sine_filter_module" )]
        public SineFilterModule SineFilter
        {
            // The sine filter is the component on the analog HF connector; setting it replaces
            // that component.
            get { return AnalogConn.Comp as SineFilterModule; }
            set { AnalogConn.Comp = value; }
        }
        private AnalogHFConn _analogConn;
        /// <summary>
        /// Analog HF-Verbindung
        /// </summary>
        [Browsable(false), XmlIgnore]
        public AnalogHFConn AnalogConn
        {
            get
            {
                if ( _analogConn == null )
                {
                    // The connector is created lazily with the fixed name X1, unlike the indexed
                    // motor connectors.
                    _analogConn = new AnalogHFConn();
                    _analogConn.ParentComp = this;
                    _analogConn.Name = "X1";
                }
                return _analogConn;
            }
        }
        /// <summary>
        /// Konenktoren
        /// </summary>
        /// <returns>Liste der Konenktoren</returns>
        public override System.Collections.Generic.List<Connection> GetConnections()
        {
            System.Collections.Generic.List<Connection> result = base.GetConnections();
            result.Add( AnalogConn );
            return result;
        }
        /// <summary>
        /// Name für das Component ObjectTreeBrowser
        /// </summary>
        /// <returns>default Name</returns>
        public override string GetDefaultName()
        {
            return "DM";
        }

        /// <summary>
        /// Verbinden ?
        /// </summary>
        /// <param name="el">Element zum Verbinden</param>
        /// <returns>Flag</returns>
        public override bool CanConnect( TopoElement el )
        {
            return ( AnalogConn.CanConnect( el ) );
        }
        /// <summary>
        /// Verbinden mit Filter ?
        /// </summary>
        /// <param name="format">DataFormat</param>
        /// <returns>Flag</returns>
        public override bool CanConnectType( string format )
        {
            return ( AnalogConn.CanConnectType( format ) );
        }

        /// <summary>
        /// Die einzig zulässigen Typnummernbereiche (inklusive Enden) für die Baugruppen der 
        /// Klasse DampingModule
        /// </summary>
        [XmlIgnore]
        public static ushort[,] ValideTypeRanges
        {
            get
            {
                return new ushort[,]{
					{ 1010, 1010 },
					{ 3009, 3009 },
					};
            }
        }

        /// <summary>
        /// Liste der CatInfo-Instanzen
        /// </summary>
        [XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            get
            {
                // (1) Kataloggruppe
                string catGroup = "GR_HFD";
                // (2) Kategorienamen
                string[] catClasses =
                {
            		"CC_HF_DM_3DQ"
                };
                // (3) CatInfo


                return new CatInfo( catGroup, catClasses );
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DampingModule()
        {
            // The damping module also registers DO type 11, the same as motor modules.
            _valideDOTypes.Add( DOTYPE.MotorModule ); // 11
        }
        /// <summary>
        /// Imagekeys für Bilder
        /// </summary>
        /// <returns>Imagekeys</returns>
        public override string GetImageKey()
        {
            return "HFDM";
        }
        /// <summary>
        /// Bezeichnung des Objektes
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get { return "DM"; } }
        /// <summary>
        /// Inhalt Tabelle
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override object[] CellObjects
        {
            get
            {
                object[] result = base.CellObjects;
                // Only the external layout shows the state, in column 7; internal rows keep the
                // base cells.
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) != Device.SHPATTR.InternalComp )
                    result[(int)CELLS.COMPSTATE] = CompState;
                return result;
            }
        }
        /// <summary>
        ///  Style Inhalt Tabelle
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override DataGridViewCellStyle[] CellStyles
        {
            get
            {
                DataGridViewCellStyle[] result = base.CellStyles;
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) != Device.SHPATTR.InternalComp )
                {
                    // The check of at least 8 makes writing to index 7 in range.
                    if ( result != null && result.Length >= 8 )
                        result[(int)CELLS.COMPSTATE].BackColor = UPColors.BackNormal;
                }
                return result;
            }
        }
        /// <summary>
        ///  ReadOnly / Writable Inhalt Tabelle
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override bool[] CellReadOnlyStates
        {
            get
            {
                bool[] result = base.CellReadOnlyStates;
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) != Device.SHPATTR.InternalComp )
                {
                    if ( result != null && result.Length >= 8 )
                        result[(int)CELLS.COMPSTATE] = false;
                }
                return result;
            }
        }
        /// <summary>
        /// DataFormat
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat( typeof ( DampingModule ).FullName );
    }
}
