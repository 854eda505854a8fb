using System;
using System.ComponentModel;
using System.Windows.Forms;
using UPDD = UPDData.UPData.UPDeviceData;
using UPRes;
using UPTX;
using UpControlLib;
using System.Xml;
using System.Xml.Serialization;

namespace UPTData
{
    /// <summary>
    /// Ventilmodul Motorversorgung im Schaltschrank (HLA-HLM)
    /// </summary>
    [Serializable]
    [XmlRootAttribute("motor_module_hla")]
    [TypeConverter( typeof ( SiComponentTypeConverter ) )]
    [Editor( typeof ( InternalComponentEditor ), typeof ( System.Drawing.Design.UITypeEditor ) )]
    public class HLAMotorModule : MotorModuleBase
    {
        /// <summary>
        /// Cliqcount (immer 4)
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override ushort CliqCount { get { return 4; } }
        /// <summary>
        /// Die einzig zulässigen Typnummernbereiche (inklusive Enden) für die Baugruppen der 
        /// Klasse HLAMotorModule
        /// </summary>
        [XmlIgnore]
        public static ushort[,] ValideTypeRanges
        {
            get
            {
                return new ushort[,]{
					{ 1020, 1020 },
					{ 3010, 3010 },
				};
            }
        }

        /// <summary>
        /// Gerätetyp: Component.ClassDeviceType
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override ushort ClassDeviceType { get { return 3010; } }
        /// <summary>
        /// Kompoentklasse
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string CompClass { get { return "HLA Motor Module"; } }
        /// <summary>
        /// Ventil
        /// </summary>
        [Browsable(false), XmlElement( "valve" )]
        public HLAValveComp Valve
        {
            get { return AnalogConn.Comp as HLAValveComp; }
            set { AnalogConn.Comp = value; }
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
                string catGroup = "GR_ENABLE";
                // (2) Kategorienamen
                string[] catClasses =
                {
            		"CC_HLA_SMM_4DQ"
                };
                // (3) CatInfo

                return new CatInfo( catGroup, catClasses );
            }
        }

        private AnalogHLAConn _analogConn;
        /// <summary>
        /// Analog HLA-Anschluss
        /// </summary>
        [Browsable(false), XmlIgnore]
        public AnalogHLAConn AnalogConn
        {
            get
            {
                if ( _analogConn == null )
                {
                    _analogConn = new AnalogHLAConn();
                    _analogConn.ParentComp = this;
                    // The connector name is fixed from the index at first access; index 0 gives
                    // X1.
                    _analogConn.Name = string.Format( "X{0}", ( Index > 0 ? Index : 1 ) );
                }
                return _analogConn;
            }
        }
        /// <summary>
        /// Name für das Component ObjectTreeBrowser
        /// </summary>
        /// <returns>default Name</returns>
        public override string GetDefaultName()
        {
            return "HLA_MM";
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
        /// Korrektur des Index für Ringkonfiguration
        /// </summary>
        public override void CorrectGroupIndex()
        {
            // The base correction runs first, and its result is then always overwritten with 1 or
            // 2 whenever the device name is set.
            base.CorrectGroupIndex();

            if ( DeviceName != null )
            {
                // Sicht parent to down, denn ein Motor kann nicht im Ring zweimal konfiguriert sein
                // Anderenfalls ist die Abwärtssicht wichtig
                if ( ( ParentComp is HLAMotorModule && ParentComp.DeviceName == DeviceName && ( GetUpLinkIndex() == 0 ) ) ||
                     ( Cliqs[0].Comp is HLAMotorModule && Cliqs[0].Comp.DeviceName == DeviceName ) )
                {
                    Index = 2;

                    return; // Fertig
                }

                Index = 1;
            }
        }
        /// <summary>
        /// Verbinden ?
        /// </summary>
        /// <param name="el">Element zum Verbinden</param>
        /// <returns>Flag</returns>
        public override bool CanConnect( TopoElement el )
        {
            // Connection checks go only to the analog valve connector, not to a motor power
            // connector.
            return ( AnalogConn.CanConnect( el ) );
        }
        /// <summary>
        /// Verbinden ?
        /// </summary>
        /// <param name="format">DataFormat</param>
        /// <returns>Flag</returns>
        public override bool CanConnectType( string format )
        {
            return ( AnalogConn.CanConnectType( format ) );
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        public HLAMotorModule()
        {
            // Only the valve-cabinet motor module DO type is accepted, not the plain motor module
            // type.
            _valideDOTypes.Add( DOTYPE.MotorModuleValvesCabinetInBook ); // 70
        }
        /// <summary>
        /// Imagekeys für Bilder
        /// </summary>
        /// <returns>Imagekeys</returns>
        public override string GetImageKey()
        {
            return "HLAMM";
        }
        /// <summary>
        /// Bezeichnung des Objektes
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get { return "HLA"; } }
        /// <summary>
        /// DataFormat
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat( typeof ( HLAMotorModule ).FullName );
    }
}
