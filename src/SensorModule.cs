/** @file */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using UPConfig;
using UPDData.MessageHandler;
using UPRes;
using UPTX;
using UpControlLib;
using UPDData.UX.ValueElement;
using UPDData.Extensions;

namespace UPTData
{
  [Serializable()]
  [TypeConverter(typeof(SiComponentTypeConverter))]
  [Editor(typeof(InternalComponentEditor), typeof(UITypeEditor))]
  [XmlRoot("sensor_module")]
  public partial class SensorModule : DORefComp, ISmNrComp, IADMComp, IDOVarComp, ICliqComp
  {
    #region DEFAULTS
    /// <summary>
    /// Pairs of type numbers for sensor modules, with the drawer type on its own row.
    /// </summary>
    [XmlIgnore()]
    public static ushort[,] ValideTypeRanges
    {
      get
      {
        return new ushort[2, 2] {
          { 512, 607 },
          { 3004, 3004 } // drawer
        };
      }
    }

    [XmlIgnore()]
    public static CatInfo SinamicsCatInfo => new CatInfo("GR_SM", new string[] { "CC_SMC_1DQ", "CC_SMC_2DQ", "CC_SME_1DQ", "CC_SME12X_1DQ" });
    #endregion DEFAULTS

    #region XMLINTERFACE
    [Browsable(false)]
    [XmlIgnore()]
    public override ushort ClassDeviceType
    {
      get { return (ushort)DEVICETYPE.SM; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CompClass
    {
      get { return "Sensor Module"; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CliqPrefix
    {
      get { return "50"; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CliqSuffix
    {
      get
      {
        // Empty unless a hardware serial number is set and CompType equals SMI25. In that case the
        // suffix is "\2" when the serial contains "=", and "\1" otherwise.
        string suffix = string.Empty;
        if (!string.IsNullOrEmpty(HWSerialNr))
        {
          if (CompType.HasValue && CompType.Value == (ushort)DEVICETYPE.SMI25)
            suffix = HWSerialNr.Contains("=") ? "\\2" : "\\1";
        }
        return suffix;
      }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override ushort CliqCount
    {
      get { return 1; }
    }

    /// <summary>
    /// Null means no SM number; the XML form writes it as 0 and reads 0 back as null.
    /// </summary>
    private ushort? _smNr = null;

    [XmlIgnore()]
    [UpPropertyOrder(UpPropOrder.SensorModule.SmNr)]
    [UpPropertyAttributesProvider(nameof(DynamicPropertyAttributesProvider))]
    [TypeConverter(typeof(UpNullableConverter))]
    [Editor(typeof(NrEditor), typeof(UITypeEditor))]
    public ushort? SmNr
    {
      get { return _smNr; }
      set
      {
        _smNr = value;
      }
    }

    [Browsable(false)]
    [XmlAttribute("sm")]
    public virtual ushort SmNrXML
    {
      // Maps null to 0 and 0 to null, and SmNrXMLSpecified leaves out the attribute for 0, so only
      // nonzero numbers are written.
      get { return _smNr == null ? (ushort)0 : _smNr.Value; }
      set
      {
        _smNr = value == 0 ? (ushort?)null : value;
      }
    }
    /// <summary>
    /// Optional
    /// </summary>
    [Browsable(false)]
    [XmlIgnore()]
    public bool SmNrXMLSpecified { get { return SmNrXML != 0; } set { } }

    /// <summary>
    /// Redeclares the base property only to add a sensor-specific display name and the ordering and
    /// dynamic-attribute hooks. Get and set pass straight through to the base.
    /// </summary>
    [UpPropertyOrder(UpPropOrder.Component.CompState)]
    [UpPropertyAttributesProvider(nameof(DynamicPropertyAttributesProvider))]
    [XmlAttribute("compstate")]
    [DefaultValue(COMPSTATE.ACTIVE)]
    [DisplayName("CompStateSM")]
    public override COMPSTATE CompState
    {
      get 
      { 
        return base.CompState; 
      }
      set 
      { 
        base.CompState = value; 
      }
    }

    /// <summary>
    /// Created on first access through AnalogConn, so Enc, Mot, GetConnections and CanConnect
    /// always find a connector.
    /// </summary>
    private AnalogConn _analogConn;

    /// <summary>
    /// new connector implementation
    /// </summary> 
    [Browsable(false)]
    [XmlElement("encoder")]
    public EncoderComp Enc
    {
      // The encoder is whatever component the analog connector holds; a component of another type
      // reads as null.
      get { return AnalogConn.Comp as EncoderComp; }
      set { AnalogConn.Comp = value; }
    }

    /// <summary>
    /// new connector implementation
    /// </summary> 
    [Browsable(false)]
    [XmlIgnore()]
    public AnalogConn AnalogConn
    {
      get
      {
        if (_analogConn == null)
        {
          _analogConn = new AnalogConn();
          _analogConn.ParentComp = this;
          _analogConn.Name = "X520";
        }
        return _analogConn;
      }
    }

    [Browsable(false)]
    [XmlElement("motor")]
    public MotorComp Mot
    {
      // Read and written through the encoder. With no encoder attached, the getter gives null and
      // a value that is set is not kept.
      get { return Enc == null ? null : Enc.Mot; }
      set { if (Enc != null) Enc.Mot = value; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public ADMBaseEntry ADMEntry
    {
      // Shares its backing field with ADMEncEntry; a value that is not an ADMEncEntry is stored as
      // null.
      get { return _ADMEncEntry; }
      set { _ADMEncEntry = value as ADMEncEntry; }
    }

    // ---------------------------------
    // Start: private properties
    // ---------------------------------
    //
    private ADMEncEntry _ADMEncEntry;
    //
    // ---------------------------------
    // Ende: private properties
    // ---------------------------------

    [UpPropertyAttributesProvider(nameof(DynamicPropertyAttributesProvider))]
    [UpCategoryOrder(UpCategOrder.Ax)]
    [UpPropertyOrder(UpPropOrder.Ax.StandardAxisStructure)]
    [XmlIgnore()]
    public ADMEncEntry ADMEncEntry
    {
      get { return _ADMEncEntry; }
      set { _ADMEncEntry = value; }
    }
    #endregion XMLINTERFACE

    #region FUNCTIONS
    public bool IsValideSmNr(ushort? smNr)
    {
      // Null is accepted. A number outside 1 to 2, for example 3, warns and returns false. So does
      // a number already used by another SensorModule among the parent slave's DO comps for the
      // same DOVar. That duplicate check is skipped when DOVar or ParentSlave is null.
      if (smNr != null && (smNr < 1 || smNr > 2))
      {
        _msg.WarningHandler(UPRes.Strings.OutOfRangeFormat(1, 2));
        return false;
      }
      if (DOVar != null && ParentSlave != null && smNr != null && ParentSlave.GetDOComps(DOVar).Exists((comp) => comp is SensorModule && (comp as SensorModule).SmNr == smNr && !comp.Equals(this)))
      {
        _msg.WarningHandler(StringsUPT.SmNrExistsFormat(DOVar.Name, smNr));
        return false;
      }
      return true;
    }

    public override List<Connection> GetConnections()
    {
      List<Connection> conns = base.GetConnections();

      // Appends the analog connector after the base connections, so it is always the last entry.
      conns.Add(this.AnalogConn);

      return conns;
    }

    public override string GetDefaultName()
    {
      return "SM";
    }

    public override void CorrectGroupIndex()
    {
      // Runs after the base correction and acts only when DeviceName is set. A module on a
      // same-device HLAMotorModule gets Index 1, or Index 2 when that motor module itself sits on
      // another same-device HLAMotorModule. Every other case gets 0.
      base.CorrectGroupIndex();

      if (this.DeviceName != null)
      {
        // Spezial-Behandlung für SMC20 am MotorModule
        if (this.ParentComp is HLAMotorModule && this.DeviceName == this.ParentComp.DeviceName)
        {
          Index = 1;

          // MM in MM 
          if (this.ParentComp.ParentComp is HLAMotorModule && this.ParentComp.DeviceName == this.ParentComp.ParentComp.DeviceName)
            Index = 2;
          return;
        }
        Index = 0;
      }
    }
    #endregion

    #region CONNECTOR FUNCTIONS
    public override bool CanConnect(TopoElement el)
    {
      // Connection checks are delegated entirely to the analog connector.
      return this.AnalogConn.CanConnect(el);
    }
    
    public override bool CanConnectType(string format)
    {
      return this.AnalogConn.CanConnectType(format);
    }

    public override void CopyProps(Component comp)
    {
      // Null is ignored; otherwise comp is read as a SensorModule to copy its SM number.
      if (comp == null) return;
      base.CopyProps(comp);
      SmNr = (comp as SensorModule).SmNr;
    }
    #endregion CONNECTOR FUNCTIONS

    #region PROPERTIES CONTROL
    public override void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
    {
      // SmNr stays read-only until a DOVar is assigned, because uniqueness is checked per DOVar.
      // ADMEncEntry is hidden when there is no parent topology or its ADM mode is NONE, and it is
      // read-only without a DOVar.
      base.DynamicPropertyAttributesProvider(attributes);

      // SMNr
      if (attributes.Name.Equals(PropertyHandler.GetPropertyName(() => SmNr)))
      {
        if (DOVar == null)
          attributes.IsReadOnly = true;
      }
      
      // ADMEncEntry Transitional! just prepared for possible extensions
      if (attributes.Name.Equals(PropertyHandler.GetPropertyName(() => ADMEncEntry)))
      {
        if (ParentTopo == null || ParentTopo.ADMMode == ADMMODE.NONE)
          attributes.IsBrowsable = false;
        if (DOVar == null)
          attributes.IsReadOnly = true;
      }
    }
    #endregion PROPERTIES CONTROL

    #region CONSTRUCTORS
    public SensorModule()
    {
      // set valide do types
      _valideDOTypes.Add(DOTYPE.DGPERIF);   // pDrive
      _valideDOTypes.Add(DOTYPE.FM_SUP);     // iSLC
    }
    #endregion CONSTRUCTORS

    public override string GetImageKey()
    {
      // A device that is a MultiCompDevice gets the "SMINT" image key.
      if (!(Device is MultiCompDevice))
        return "SM";
      else
        return "SMINT";
    }
  
    #region Additional Interface
    [XmlIgnore()]
    public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(SensorModule).FullName);
    #endregion Additional Interface

    #region TOPOTREENODE PROPERTY CONTROL
    [Browsable(false)]
    [XmlIgnore()]
    public override string ObjectText
    {
      get
      {
        // SMI is tested before DQE, so a device of both types shows "SMI".
        if (Device is SMI)
          return "SMI";
        if (Device is DQE)
          return "DQe";
        return "SM";
      }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override object[] CellObjects
    {
      get
      {
        object[] celObjs = base.CellObjects;

        // The simple layout shows only the SM number, in column 6. The complex layout puts it in
        // column 13 and fills columns 14 to 21 from the ADM entry. Those columns are all null when
        // there is no entry, and EncType is converted to uint.
        if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE) // simple shape
        {
          celObjs[6 ] = SmNr;          
        }
        else
        {
          celObjs[13] = SmNr;
          celObjs[14] = (ADMEncEntry == null ? null : ADMEncEntry.AxIdent) as object;
          celObjs[15] = (ADMEncEntry == null ? null : ADMEncEntry.AxName) as object;
          celObjs[16] = (ADMEncEntry == null ? (uint?)null : (uint)ADMEncEntry.EncType) as object;
          celObjs[17] = (ADMEncEntry == null ? null : ADMEncEntry.NCDRV) as object;
          celObjs[18] = (ADMEncEntry == null ? null : ADMEncEntry.TelegramType) as object;
          celObjs[19] = (ADMEncEntry == null ? null : ADMEncEntry.IOAddress) as object;
          celObjs[20] = (ADMEncEntry == null ? null : ADMEncEntry.SafetyAddress) as object;
          celObjs[21] = (ADMEncEntry == null ? null : ADMEncEntry.Slot) as object;
        }
        return celObjs;
      }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override DataGridViewCellStyle[] CellStyles
    {
      get
      {
        DataGridViewCellStyle[] cellStyles = base.CellStyles;
        if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE) // simple shape
        {
          // The SM number cell is greyed when the topology is read-only, or its library's variant
          // handler is a reference not in edit mode. It is also greyed when the parent TopoDOVar's
          // library handler is such a reference. The length checks skip styling when the base
          // array is too short.
          bool isReadOnly = (ParentTopo != null && ((ParentTopo.ParentLib != null && ParentTopo.VarHandler != null && ParentTopo.VarHandler.IsRef && !ParentTopo.VarHandler.RefLoader.EditMode) || ParentTopo.ReadOnly));
          if (ParentObject is TopoDOVar && (ParentObject as TopoDOVar).ParentLib.ParentHandler.IsRef && !(ParentObject as TopoDOVar).ParentLib.ParentHandler.RefLoader.EditMode)
            isReadOnly = true;
          if (cellStyles != null && cellStyles.Length > 6)
            cellStyles[6].BackColor = isReadOnly ? UPRes.UPColors.BackReadOnly : UPRes.UPColors.BackNormal;
        }
        else
        {
          if (cellStyles != null && cellStyles.Length > 13)
            cellStyles[13].BackColor = UPRes.UPColors.BackNormal;
        }
        return cellStyles;
      }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override bool[] CellReadOnlyStates
    {
      get
      {
        bool[] rStates = base.CellReadOnlyStates;
        // Makes the SM number column editable, column 6 or 13 depending on the layout, when the
        // array is long enough.
        if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE) // simple shape
        {
          if (rStates != null && rStates.Length > 6) rStates[6] = false;
        }
        else
        {
          if (rStates != null && rStates.Length > 13) rStates[13] = false;
        }
        return rStates;
      }
    }
    #endregion TOPOTREENODE PROPERTY CONTROL
  }
}
