/*
 * Defines the component classes for a control unit, a line module and motor modules. Each concrete
 * class fixes its class device type, its accepted type-number ranges, its catalog group, its image
 * key and the DO types it allows. The line and motor modules expose an editable component state
 * and write it into the table row built by their base class. The InternalComp shape bit decides
 * whether that row is the 9-column type row or the 22-column component row. Motor modules also
 * carry an ADM control entry, which fills columns 14 to 21 and whose grid visibility depends on
 * the topology's ADM mode. A MotorModule reaches its motor and encoder through a power connection
 * created on first use, and CorrectGroupIndex renumbers it within its device by walking cliq links
 * up or down to a LineModule.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using UpControlLib;
using System.Xml;
using System.Xml.Serialization;
using UPDD = UPDData.UPData.UPDeviceData;
using UPRes;
using UPTX;

namespace UPTData
{
    /// <summary>
    /// Sinamics NX-CU (Gr cCU130, cCU330)
    /// </summary>
    [Serializable]
    [XmlRootAttribute("control_unit_nx")]
    [TypeConverter( typeof ( SiComponentTypeConverter ) )]
    [Editor( typeof ( InternalComponentEditor ), typeof ( System.Drawing.Design.UITypeEditor ) )]
    public class NXModule : ControlUnit
    {
        /// <summary>
        /// Kompoentklasse
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string CompClass { get { return "NX"; } }

        /// <summary>
        /// Gerätetyp: Component.ClassDeviceType
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override ushort ClassDeviceType { get { return 3001; } }

        /// <summary>
        /// Cliqcount
        /// </summary>
        public override ushort CliqCount
        {
            // The NX control unit reports a fixed four cliq ports, unlike MotorModule, whose count
            // comes from its constructor argument.
            get { return 4; }
        }

        /// <summary>
        /// Die einzig zulässigen Typnummernbereiche (inklusive Enden) für die Baugruppen der 
        /// Klasse NXModule
        /// </summary>
        [XmlIgnore]
        public static ushort[,] ValideTypeRanges
        { get { return new ushort[,] {
			{ 20, 21 }, 
			{ 23, 24 }
			}; } }

        /// <summary>
        /// Liste der CatInfo-Instanzen
        /// </summary>
        [XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            // Builds a new CatInfo on every read from the catalog group and its single catalog
            // class name.
            get
            {
                // (1) Kataloggruppe
                string catGroup = "GR_SINUMERIK_NX";
                // (2) Kategorienamen
                string[] catClasses =
                {
                    // 4-Cliq
                    "CC_CU_EXT_4DQ",
                };
                // (3) CatInfo
                return new CatInfo( catGroup, catClasses );
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NXModule()
        {
            // Runs after the ControlUnit base constructor, so the NX DO type is appended to
            // _valideDOTypes and any entries already there stay.
            _valideDOTypes.Add( DOTYPE.ControlUnitNX ); // 4
        }

        /// <summary>
        /// Bild zum Objekt
        /// </summary>
        /// <returns>Imagekey</returns>
        public override string GetImageKey()
        {
            return "NX";
        }
        /// <summary>
        /// Bezeichnung des Objektes
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get { return "NX"; } }

        /// <summary>
        /// GetFormat registers the name if it is not yet known, so each class here gets its own
        /// data format keyed by its full type name.
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat( typeof ( NXModule ).FullName );
    }
    /// <summary>
    /// Linemodul
    /// </summary>
    [Serializable]
    [XmlRootAttribute("line_module")]
    [TypeConverter( typeof ( SiComponentTypeConverter ) )]
    [Editor( typeof ( InternalComponentEditor ), typeof ( System.Drawing.Design.UITypeEditor ) )]
    public class LineModule : DOStateComp, ICompStateComp, ICliqComp
    {
        /// <summary>
        /// Status der Baugruppe
        /// </summary>
        [UpPropertyOrderAttribute( 20 )]
        [XmlAttribute( "compstate" )]
        [DefaultValue( COMPSTATE.ACTIVE )]
        [DisplayName( "CompStateLM" )]
        [UpPropertyAttributesProvider( "DynamicPropertyAttributesProvider" )]
        public COMPSTATE CompState { get { return _compState; } set { _compState = value; } }
        /// <summary>
        /// A new LineModule starts ACTIVE, matching the DefaultValue attribute, so XML
        /// serialization leaves out the compstate attribute while the state stays ACTIVE.
        /// </summary>
        COMPSTATE _compState = COMPSTATE.ACTIVE;

        /// <summary>
        /// Gerätetyp: Component.ClassDeviceType
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override ushort ClassDeviceType { get { return 3003; } }
        /// <summary>
        /// Kompoentklasse
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string CompClass { get { return "Line Module"; } }
        /// <summary>
        /// Die einzig zulässigen Typnummernbereiche (inklusive Enden) für die Baugruppen der Klasse 
        /// LineModule
        /// </summary>
        [XmlIgnore]
        public static ushort[,] ValideTypeRanges
        {
            get
            {
                // Each row is an inclusive range, and the array is built again on each get.
                // Single-value rows such as {342, 342} admit just that number. 342 and 344 are
                // exactly the numbers that MotorModule's ranges skip inside 256 to 367, and 368 to
                // 511 go on here.
                return new ushort[,]{
					{ 368, 511 },
                    { 342, 342 },
					{ 344, 344 },
                    { 3003, 3003 },
                };
            }
        }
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
        /// Liste der CatInfo-Instanzen
        /// </summary>
        [XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            get
            {
                // (1) Kataloggruppe
                string catGroup = "GR_LM";
                // (2) Kategorienamen
                string[] catClasses =
                {
                    // X200
            		"CC_LM_3DQ_X200",
                    // X400
            		"CC_LM_3DQ_X400",
                    // externes
            		"CC_EXT_LM_3DQ_X200",
            		"CC_EXT_LM_3DQ_X400"
                };
                // (3) CatInfo
                return new CatInfo( catGroup, catClasses );
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public LineModule()
        {
            // A LineModule accepts any of these four DO types, including the small internal
            // supply.
            _valideDOTypes.Add( DOTYPE.LineModule );            // 3003
            _valideDOTypes.Add( DOTYPE.LineModuleSupplySmall ); // 10
            _valideDOTypes.Add( DOTYPE.LineModuleSupplySmallInternal ); // 30
            _valideDOTypes.Add( DOTYPE.LineModuleRegenerative ); // 20
        }
        public override string GetDefaultName()
        {
            // The default tree name is the same string as ObjectText and the image key used
            // outside a MultiCompDevice.
            return "LM";
        }
        public override void CopyProps( Component comp )
        {
            // A null source is ignored entirely, including the base copy.
            if ( comp != null )
            {
                base.CopyProps( comp );
                // The source is expected to implement ICompStateComp, because the result of the
                // as-cast is used without a null check.
                CompState = ( comp as ICompStateComp ).CompState;
            }
        }
        /// <summary>
        /// Imagekeys für Bilder
        /// </summary>
        /// <returns>Imagekey</returns>
        public override string GetImageKey()
        {
            // Eine interne LM
            if ( Device is MultiCompDevice )
                return "LMINT";
            // Reached for a module that is not in a MultiCompDevice, and also when Device is null,
            // since "is" yields false for null.
            return "LM";
        }
        /// <summary>
        /// Bezeichnung des Objektes
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get { return "LM"; } }
        /// <summary>
        ///  DataFormat
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat( typeof ( LineModule ).FullName );
        /// <summary>
        /// Inhalt Tabelle
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override object[] CellObjects
        {
            get
            {
                // Starts from the base row and overwrites only the state cell. With InternalComp
                // set, CompState goes into column 5 of the 9-column type row; otherwise it goes
                // into column 7 of the 22-column component row.
                object[] result = base.CellObjects;
                // The mask keeps only the InternalComp bit, so other shape bits do not change
                // which row layout is used.
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) == Device.SHPATTR.InternalComp )
                    result[(int)CELLSTY.COMPSTATE] = CompState;
                else
                    result[(int)CELLS.COMPSTATE] = CompState;

                // Returns the array the base produced, changed in place.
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
                // Gives the state cell the normal background in either layout, to go with
                // CellReadOnlyStates, which clears that cell's read-only flag.
                DataGridViewCellStyle[] result = base.CellStyles;
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) == Device.SHPATTR.InternalComp )
                {
                    if ( result != null && result.Length >= 5 )
                        result[(int)CELLSTY.COMPSTATE].BackColor = UPColors.BackNormal;
                }
                else
                {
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
                // Makes the state cell writable, at column 5 of the type row or column 7 of the
                // component row. Every other cell keeps the flag the base set.
                bool[] result = base.CellReadOnlyStates;
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) == Device.SHPATTR.InternalComp )
                {
                    if ( result != null && result.Length >= 5 )
                        result[(int)CELLSTY.COMPSTATE] = false;
                }
                else
                {
                    if ( result != null && result.Length >= 7 )
                        result[(int)CELLS.COMPSTATE] = false;
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Motor Module
    /// </summary>
    [Serializable]
    public abstract class MotorModuleBase : DOStateComp, ICompStateComp, IADMComp, IDOVarComp, ICliqComp
    {
        /// <summary>
        /// Status der Baugruppe
        /// </summary>
        [UpPropertyOrderAttribute( 20 )]
        [XmlAttribute( "compstate" )]
        [DefaultValue( COMPSTATE.ACTIVE )]
        [DisplayName( "CompStateMM" )]
        [UpPropertyAttributesProvider( "DynamicPropertyAttributesProvider" )]
        public COMPSTATE CompState { get { return _compState; } set { _compState = value; } }
        /// <summary>
        /// Starts ACTIVE, in line with the DefaultValue attribute, so ACTIVE is not written to XML.
        /// </summary>
        COMPSTATE _compState = COMPSTATE.ACTIVE;
        /// <summary>
        /// DO-Variante
        /// </summary>
        [UpPropertyOrderAttribute( 30 )]
        [UpChildsReadOnly( false )]
        [UpPropertyAttributesProvider( "DynamicPropertyAttributesProvider" )]
        [UpCategoryOrderAttribute(3)]
		[XmlIgnore]
        public override TopoDOVar DOVar { get { return base.DOVar; } set { base.DOVar = value;} }
		/// <summary>
		/// CliqPrefix: Für XML-Ausgabe, von IXMLSerializable
		/// </summary>
		[Browsable(false), XmlIgnore]
		public override string CliqPrefix { get { return "20"; } }
		/// <summary>
		/// Cliqcount
		/// </summary>
		[Browsable(false), XmlIgnore]
		public override ushort CliqCount { get { return _compCliqCount; } }

        #region IADMComponent

        /// <summary>
        /// One field backs both ADMEntry and ADMCtrlEntry, so they always read the same object.
        /// Setting ADMEntry to an ADMBaseEntry that is not an ADMCtrlEntry stores null.
        /// </summary>
        ADMCtrlEntry _ADMCtrlEntry;

        /// <summary>
        /// ADM-Eintrag
        /// </summary>
        [Browsable(false), XmlIgnore]
        public ADMBaseEntry ADMEntry { get { return _ADMCtrlEntry; } set { _ADMCtrlEntry = value as ADMCtrlEntry; } }
        /// <summary>
        /// ADM-Regelungseintrag
        /// </summary>
        [UpPropertyOrderAttribute( 40 )]
        [UpCategoryOrderAttribute(4)]
        [UpPropertyAttributesProvider( "DynamicPropertyAttributesProvider" )]
        [XmlIgnore]
        public ADMCtrlEntry ADMCtrlEntry { get { return _ADMCtrlEntry; } set { _ADMCtrlEntry = value; } }


        #endregion

        /// <summary>
        /// Only subclasses construct this class. They set _compCliqCount, which CliqCount returns,
        /// as MotorModule does from its constructor argument.
        /// </summary>
        protected MotorModuleBase()
        {
        }


        /// <summary>
        /// Same rule as LineModule.CopyProps: a null source is ignored, and a non-null source must
        /// implement ICompStateComp.
        /// </summary>
        public override void CopyProps( Component comp )
        {
            if ( comp != null )
            {
                base.CopyProps( comp );
                CompState = ( comp as ICompStateComp ).CompState;
            }
        }

        /// <summary>
        /// Dynamische Attribute der Eigenschaften
        /// </summary>
        /// <param name="attributes">Attribute</param>
        public override void DynamicPropertyAttributesProvider( UpPropertyAttributes attributes )
        {
            // The base rules run first. The checks below only ever hide or lock the ADM entry and
            // never undo what the base set.
            base.DynamicPropertyAttributesProvider( attributes );

            // Only the ADMCtrlEntry property is adjusted; every other property keeps what the base
            // provider gave it.
            if ( attributes.Name.Equals( PropertyHandler.GetPropertyName<ADMCtrlEntry>( () => this.ADMCtrlEntry ) ) )
            {
                // Without an ADM mode the ADM entry is hidden from the property grid.
                if ( this.ParentTopo != null && this.ParentTopo.ADMMode == ADMMODE.NONE )
                    attributes.IsBrowsable = false;
                // Without a DOVar the entry is shown but locked. This check also runs when
                // ParentTopo is null and the ADM-mode check above was skipped.
                if ( this.DOVar == null )
                    attributes.IsReadOnly = true;
            }
        }
        /// <summary>
        /// Inhalt Tabelle
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override object[] CellObjects
        {
            get
            {
                // Component-row columns 14 to 21 take, in order, the entry's AxIdent, AxName,
                // CtrlType, NCDRV, TelegramType, IOAddress, SafetyAddress and Slot. With no entry
                // all eight are null. The type row gets only the state.
                object[] result = base.CellObjects;
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) == Device.SHPATTR.InternalComp )
                    result[(int)CELLSTY.COMPSTATE] = CompState;
                else
                {
                    result[(int)CELLS.COMPSTATE] = CompState;
                    result[14] = ADMCtrlEntry != null ? ADMCtrlEntry.AxIdent : null;
                    result[15] = ADMCtrlEntry != null ? ADMCtrlEntry.AxName : null;
                    // CtrlType is cast to uint? so that null is a valid value for the other branch
                    // of the conditional.
                    result[16] = ADMCtrlEntry != null ? (uint?)ADMCtrlEntry.CtrlType : null;
                    result[17] = ADMCtrlEntry != null ? ADMCtrlEntry.NCDRV : null;
                    result[18] = ADMCtrlEntry != null ? ADMCtrlEntry.TelegramType : null;
                    result[19] = ADMCtrlEntry != null ? ADMCtrlEntry.IOAddress : null;
                    result[20] = ADMCtrlEntry != null ? ADMCtrlEntry.SafetyAddress : null;
                    result[21] = ADMCtrlEntry != null ? ADMCtrlEntry.Slot : null;
                }

                return result;
            }
        }
        /// <summary>
        /// Style Inhalt Tabelle
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override DataGridViewCellStyle[] CellStyles
        {
            get
            {
                // In the type-row layout the state cell is shaded read-only when the topology is
                // ReadOnly. It is also shaded when the topology sits in a library whose VarHandler
                // is a reference not in edit mode. Example: ParentLib set, IsRef true and EditMode
                // false give readOnly true.
                DataGridViewCellStyle[] result = base.CellStyles;
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) == Device.SHPATTR.InternalComp )
                {
                    bool readOnly = ( ParentTopo != null && 
                        ( ( ParentTopo.ParentLib != null && ParentTopo.VarHandler != null && ParentTopo.VarHandler.IsRef && !ParentTopo.VarHandler.RefLoader.EditMode ) || ParentTopo.ReadOnly ) );

                    // A second condition: a parent TopoDOVar whose library handler is a reference
                    // outside edit mode also makes the cell read-only, even when the topology
                    // checks gave false.
                    if ( ( ParentObject as TopoDOVar ) != null && ( ParentObject as TopoDOVar ).ParentLib.ParentHandler.IsRef && !( ParentObject as TopoDOVar ).ParentLib.ParentHandler.RefLoader.EditMode )
                        readOnly = true;

                    if ( result != null && result.Length >= 5 )
                        result[(int)CELLSTY.COMPSTATE].BackColor = readOnly ? UPColors.BackReadOnly : UPColors.BackNormal;
                }
                else
                {
                    // In the component-row layout the state cell always gets the normal
                    // background; the read-only shading above applies to the type row only.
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
                // Unlike the background, the state cell's read-only flag is cleared in both
                // layouts, whatever the reference or edit mode.
                bool[] result = base.CellReadOnlyStates;
                if ( ( _shapeMask & Device.SHPATTR.InternalComp ) == Device.SHPATTR.InternalComp )
                {
                    if ( result != null && result.Length >= 5 )
                        result[(int)CELLSTY.COMPSTATE] = false;
                }
                else
                {
                    if ( result != null && result.Length >= 7 )
                        result[(int)CELLS.COMPSTATE] = false;
                }

                return result;
            }
        }
    }

    /// <summary>
    /// Motor Module
    /// </summary>
    [Serializable]
    [XmlRootAttribute( "motor_module" )]
    [TypeConverter( typeof ( SiComponentTypeConverter ) )]
    [Editor( typeof ( InternalComponentEditor ), typeof ( System.Drawing.Design.UITypeEditor ) )]
    public class MotorModule : MotorModuleBase, IMotorParentComp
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
        public override string CompClass { get { return "Motor Module"; } }
        /// <summary>
        /// Motor
        /// </summary>
        [Browsable(false), XmlElement( "motor" )]
        public MotorComp Mot
        {
            // The motor is stored as PowerConn's component. Reading casts it, so a component there
            // that is not a MotorComp reads as null, and reading also creates PowerConn if needed.
            get { return PowerConn.Comp as MotorComp; }
            set { PowerConn.Comp = value; }
        }
        /// <summary>
        /// Encoder
        /// </summary>
        [Browsable(false), XmlElement( "encoder" )]
        public EncoderComp Enc
        {
            // The encoder belongs to the motor. Without a motor the getter returns null and the
            // setter drops the value.
            get { return ( Mot == null ) ? null : Mot.Enc; }
            set { if ( Mot != null ) Mot.Enc = value; }
        }
        /// <summary>
        /// Created on first access, not in the constructor. Its name is taken from Index at that
        /// moment, so later Index changes do not rename it.
        /// </summary>
        private PowerConn _powerConn;
        /// <summary>
        /// Powerconn
        /// </summary>
        [Browsable(false), XmlIgnore]
        public PowerConn PowerConn
        {
            get
            {
                if ( _powerConn == null )
                {
                    _powerConn = new PowerConn();
                    // The back link lets the connection reach this module.
                    _powerConn.ParentComp = this;
                    // Index 0 maps to 1. Example: Index 0 gives "X1" and Index 2 gives "X2".
                    _powerConn.Name = string.Format( "X{0}", ( Index > 0 ? Index : 1 ) );
                }
                return _powerConn;
            }
        }
        /// <summary>
        /// Konenktoren
        /// </summary>
        /// <returns>Liste der Konenktoren</returns>
        public override System.Collections.Generic.List<Connection> GetConnections()
        {
            // Returns the base connections with the power connection appended last; calling this
            // also creates PowerConn if it does not exist yet.
            System.Collections.Generic.List<Connection> result = base.GetConnections();
            result.Add( PowerConn );
            return result;
        }
        /// <summary>
        /// Korrektur des Index für Ringkonfiguration
        /// </summary>
        public override void CorrectGroupIndex()
        {
            // Only modules with a DeviceName are renumbered, and ParentTopo must then be set,
            // because it is used to list the device's internal components. With fewer than two
            // such components, Index is left as it is.
            if ( DeviceName != null )
            {
                ComponentList modulesOnSlave = ParentTopo.GetInternalCompsOfDevice( DeviceName );

                // Die einfache Logik geht davon aus, dass das erste LM auf einem Slave immer den Index
                // 1 bekommt, weiter LMs auf dem Slave werden entsprechend den Gruppenindex 2 bis n 
                // bekommen. Aus diesem Grund ist auch nur der Pfad zum gemeinsamen LM (bis zum LM nach
                // oben durchsuchen relevant.
                if ( modulesOnSlave.Count > 2 ) // 2 LM oder ein LM plus eine MM
                {
                    Component currentParentComp = ParentComp;
                    // Upward search: count the steps taken while parents share this DeviceName,
                    // and use the count only if the first parent outside that run is a LineModule.
                    // Example: MM, then a parent MM on the same device, then an LM with another
                    // name stops after one step, giving Index 1.
                    int index = 0;

                    while ( currentParentComp != null && currentParentComp.DeviceName == DeviceName )
                    {
                        currentParentComp = currentParentComp.ParentComp;
                        index++;
                    }

                    if ( currentParentComp is LineModule )
                    {
                        Index = (ushort)index;

                        return; // Fertig, weil LM einfach gefunden
                    }
                    else
                    {   // Index zählung muss durchgeführt werden, da wir im Ring eventuell modifziert haben
                        // Downward search: from this module, at each step follow the first cliq
                        // whose component shares the DeviceName, counting steps until a LineModule
                        // is reached.
                        Component currentChild = this;
                        int indexMM = 0;

                        while ( currentChild != null && !( currentChild is LineModule ) ) // Suche vom MM aus direkt nach dessen Kinderabfolge
                        {
                            // Suche das Kind im gleichen Antriebsgruppensystem
                            bool slaveFound = false;
                            foreach ( Cliq cliq in currentChild.Cliqs )
                            {
                                if ( cliq.Comp != null && cliq.Comp.DeviceName == DeviceName )
                                {
                                    currentChild = cliq.Comp;
                                    indexMM++;
                                    slaveFound = true;
                                    break; // Weiter im Hauptloop suchen
                                }
                            }

                            // With no matching child the walk ends with null and Index stays
                            // unchanged. Example: MM to MM to LM, all on this device, reaches the
                            // LM in two steps, giving Index 2.
                            if ( !slaveFound ) // Falls die Abwärtssuche nicht ergab
                            {
                                currentChild = null;
                            }
                        }

                        if ( currentChild is LineModule )
                        {
                            Index = (ushort)indexMM;

                            return; // Fertig, weil LM gefunden
                        }
                    }
                }
                else if ( modulesOnSlave.Count == 2 ) // Ein zweiter Motor (an einem MM / HFMM / HLAMM im Ring)
                {
                    // Sicht parent to down, denn ein Motor kann nicht im Ring zweimal konfiguriert sein
                    // Anderenfalls ist die Abwärtssicht wichtig
                    if ( ( ParentComp is MotorModule && ParentComp.DeviceName == DeviceName && ( GetUpLinkIndex() == 0 ) ) ||
                         ( Cliqs[0].Comp is MotorModule && Cliqs[0].Comp.DeviceName == DeviceName ) )
                    {
                        // Index 2 applies when the parent is a MotorModule on the same device and
                        // GetUpLinkIndex() returns 0, or when the component on the first cliq is
                        // such a MotorModule.
                        Index = 2;

                        return; // Fertig
                    }

                    // Every other two-component case gets Index 1.
                    Index = 1;
                }
            }
        }
        /// <summary>
        /// Name für das Component ObjectTreeBrowser
        /// </summary>
        /// <returns>default Name</returns>
        public override string GetDefaultName()
        {
            return "MM";
        }
        /// <summary>
        /// Verbinden ?
        /// </summary>
        /// <param name="el">Element zum Verbinden</param>
        /// <returns>Flag</returns>
        public override bool CanConnect( TopoElement el )
        {
            // Both conditions must hold: the power connection accepts the element, and the parent
            // slave reports no MMSMI connection for this module's DOVar. ParentSlave is
            // dereferenced, so it must be set.
            return PowerConn.CanConnect( el ) && ParentSlave.GetMMSMIConnection( DOVar ) == null;
        }
        /// <summary>
        /// Verbinden ?
        /// </summary>
        /// <param name="format">DataFormat</param>
        /// <returns>Flag</returns>
        public override bool CanConnectType( string format )
        {
            // The same rule as CanConnect, checked against a data format name instead of an
            // element.
            return PowerConn.CanConnectType( format ) && ParentSlave.GetMMSMIConnection( DOVar ) == null;
        }

        /// <summary>
        /// Die einzig zulässigen Typnummernbereiche (inklusive Enden) für die Baugruppen der
        /// Klasse MotorModule
        /// </summary>
        [XmlIgnore]
        public static ushort[,] ValideTypeRanges
        {
            get
            {
                // Inclusive ranges. 264 is in neither this list nor LineModule's. 342 and 344 are
                // skipped here because LineModule lists them.
                return new ushort[,]{
					{ 256, 263 },
					{ 265, 341 },
					{ 343, 343 },
					{ 345, 367 },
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
                string catGroup = "GR_MM";
                // (2) Kategorienamen
                string[] catClasses =
                {
                    // X200
            		"CC_SMM_3DQ_X200",
                    // X400
            		"CC_SMM_3DQ_X400"
                };
                // (3) CatInfo

                return new CatInfo( catGroup, catClasses );
            }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public MotorModule()
            : this( 3 )
        {
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="cliqCount">Anzahl der Cliqs (Default = 3)</param>
        public MotorModule( ushort cliqCount = 3 )
        {
            // Reached directly or through the parameterless constructor, which forwards 3.
            // Overload resolution picks that constructor for new MotorModule(), and XmlSerializer
            // needs it.
            _valideDOTypes.Add( DOTYPE.MotorModule ); // 11
            
			// The count is stored as given and becomes MotorModuleBase.CliqCount.
			_compCliqCount = cliqCount;
        }
        /// <summary>
        /// Imagekeys für Bilder
        /// </summary>
        /// <returns>Imagekey</returns>
        public override string GetImageKey()
        {
            // Same rule as LineModule: MMINT inside a MultiCompDevice, otherwise MM.
            if ( Device is MultiCompDevice )
                return "MMINT";
            return "MM";
        }
        /// <summary>
        /// Bezeichnung des Objektes
        /// </summary>
        [Browsable(false), XmlIgnore]
        public override string ObjectText { get { return "MM"; } }
        /// <summary>
        /// DataFormat
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat( typeof ( MotorModule ).FullName );
    }
}
