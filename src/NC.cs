using System;
using System.ComponentModel;
using System.Windows.Forms;
using UPDD = UPDData.UPData.UPDeviceData;
using UPRes;
using UPTX;
using UpControlLib;
using System.Xml.Serialization;

namespace UPTData
{
    /// <summary>
    /// Sinamics NCU (Gr cCU120, cCU320)
    /// </summary>
    [Serializable]
    [XmlRootAttribute("control_unit_ncu")]
    [TypeConverter( typeof ( SiComponentTypeConverter ) )]
    [Editor( typeof ( InternalComponentEditor ), typeof ( System.Drawing.Design.UITypeEditor ) )]
    public class NCUModule : MainControlUnitWithOptionSlot
    {
        /// <summary>
        /// Kompoentklasse
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string CompClass { get { return "NCU"; } }

        /// <summary>
        /// Korrektur der Cliqs
        /// </summary>
        public override void CorrectCliqs()
        {
            // Falls NCU nur mit 4 Cliqs ausgestattet ist
            if ( Cliqs.Count <= 4 )
                _cliqCount = (ushort)CLIQ_COUNT.FOUR;
            else
                _cliqCount = (ushort)CLIQ_COUNT.SIX;
            // The count is chosen before the base correction runs, so the base works against 4 or
            // 6 ports: a unit with up to 4 cliqs is treated as 4-port, anything above as 6-port.
            base.CorrectCliqs();
        }

        /// <summary>
        /// Anzahl der Cliq-Anschlüsse
        /// </summary>
        public enum CLIQ_COUNT {FOUR = 4, SIX = 6};

        /// <summary>
        /// Die einzig zulässigen Typnummernbereiche (inklusive Enden) für die Baugruppen der 
        /// Klasse NCUModule
        /// </summary>
        [XmlIgnore]
        public static ushort[,] ValideTypeRanges
        { get { return new ushort[,] {
			{ 31, 31 }, 
			{ 41, 69 }, 
			{ 100, 102 }
			}; } }

        /// <summary>
        /// Liste der CatInfo-Instanzen
        /// </summary>
        [XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            // A new CatInfo and new arrays are built on every read, so callers cannot alter a
            // shared catalog list.
            get
            {
                // (1) Kataloggruppe
                string catGroup = "GR_SINUMERIK_NCU_I";
                // (2) Kategorienamen
                string[] catClasses =
                {
                    // 4-Cliq
                    "CC_CU_INT_4DQ",
                    // 6-Cliq
                    "CC_CU_INT_6DQ"
                };
                // (3) CatInfo
                return new CatInfo( catGroup, catClasses );
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NCUModule()
            : this( CLIQ_COUNT.SIX )
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="cliqCount">Anzahl der Cliqs</param>
        public NCUModule( CLIQ_COUNT cliqCount )
        {
            // The master-control DO type is the only one this unit accepts; other DO types are
            // rejected by the base checks.
            _valideDOTypes.Add( DOTYPE.MasterControlUnit ); // 3
            // The enum value is stored directly as the port count, so FOUR gives 4 and SIX gives
            // 6.
            _cliqCount = (ushort)cliqCount;
        }

        /// <summary>
        /// Imagekeys für Bilder
        /// </summary>
        public override string GetImageKey()
        {
            // NCU and PPU share the same image key, so both draw with the same picture.
            return "NC";
        }
        /// <summary>
        /// Bezeichnung des Objektes
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get { return "NCU"; } }

        /// <summary>
        /// Clipboard and drag-and-drop format named after the full type name; it is registered once
        /// per type at class load.
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat( typeof ( NCUModule ).FullName );
    }


    /// <summary>
    /// PPU 828x
    /// </summary>
    [Serializable]
    [XmlRootAttribute("control_unit_ncu_828")]
    [TypeConverter( typeof ( SiComponentTypeConverter ) )]
    [Editor( typeof ( InternalComponentEditor ), typeof ( System.Drawing.Design.UITypeEditor ) )]
    public class PPUModule : MainControlUnit
    {
        /// <summary>
        /// Kompoentklasse
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string CompClass { get { return "PPU"; } }

        /// <summary>
        /// Korrektur der Cliqs
        /// </summary>
        public override void CorrectCliqs()
        {
            // The PPU port count is fixed at 3 by the constructor, so no recount happens before
            // the base correction.
            base.CorrectCliqs();
        }
        /// <summary>
        /// Die einzig zulässigen Typnummernbereiche (inklusive Enden) für die Baugruppen der 
        /// Klasse PPUModule
        /// </summary>
        [XmlIgnore]
        public static ushort[,] ValideTypeRanges
        { get { return new ushort[,] {
            { 32, 32 },
            { 104, 104 },
        }; } }

        /// <summary>
        /// Liste der CatInfo-Instanzen
        /// </summary>
        [XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            get
            {
                // (1) Kataloggruppe
                string catGroup = "GR_SINUMERIK_NCU_I";
                // (2) Kategorienamen
                string[] catClasses =
                {
                    // 3-Cliq
                    "CC_PPU_3DQ",
                };
                // (3) CatInfo
                return new CatInfo( catGroup, catClasses );
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public PPUModule()    // 3 Cliqs für PPU
        {
            // The count is set before any cliq work, so the base correction sees 3 ports.
            _cliqCount = 3;
            _valideDOTypes.Add( DOTYPE.MasterControlUnit ); // 3
        }

        /// <summary>
        /// Imagekeys für Bilder
        /// </summary>
        public override string GetImageKey()
        {
            return "NC";
        }
        /// <summary>
        /// Bezeichnung des Objektes
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get { return "PPU"; } }

        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat( typeof ( PPUModule ).FullName );
    }
}
