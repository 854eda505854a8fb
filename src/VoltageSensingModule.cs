/** @file */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;
using UPTX;
using UPTData;
using UPConfig;
using UPRes;
using UPDData.Extensions;
using UpControlLib;

namespace UPTData
{
  [Serializable()]
  [TypeConverter(typeof(SiComponentTypeConverter))]
  [Editor(typeof(InternalComponentEditor), typeof(UITypeEditor))]
  [XmlRoot("voltage_sensing_module")]
  public class VoltageSensingModule : DORefComp, ICliqComp
  {
    #region DEFAULTS
    /// <summary>
    /// Pairs of type numbers for voltage sensing modules, with the drawer type on its own row.
    /// </summary>
    [XmlIgnore()]
    public static ushort[,] ValideTypeRanges
    {
      get
      {
        return new ushort[2, 2] {
          { 608, 639 },
          { 3005, 3005 } // drawer
        };
      }
    }

    [XmlIgnore()]
    public static CatInfo SinamicsCatInfo => new CatInfo("GR_SUP_SYS_COMP", new string[] { "CC_VSM_1DQ" });
    #endregion DEFAULTS

    #region XMLINTERFACE
    [Browsable(false)]
    [XmlIgnore()]
    public override ushort ClassDeviceType
    {
      get { return (ushort)DEVICETYPE.VSM; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CompClass
    {
      get { return "Voltage Sensing Module"; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CliqPrefix
    {
      get { return "50"; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override ushort CliqCount
    {
      // A single cliq.
      get { return 1; }
    }

    /// <summary>
    /// Redeclares the base property only to add a module-specific display name and the ordering and
    /// dynamic-attribute hooks. Get and set pass straight through to the base.
    /// </summary>
    [UpPropertyOrder(UpPropOrder.Component.CompState)]
    [UpPropertyAttributesProvider(nameof(DynamicPropertyAttributesProvider))]
    [XmlAttribute("compstate")]
    [DefaultValue(COMPSTATE.ACTIVE)]
    [DisplayName("CompStateVSM")]
    public override COMPSTATE CompState
    {
      get { return base.CompState; }
      set { base.CompState = value; }
    }
    #endregion XMLINTERFACE

    #region FUNCTIONS
    public override string GetDefaultName()
    {
      return "VSM";
    }
    #endregion

    #region CONSTRUCTORS
    /// <summary>
    /// Adds four DO types on top of those the base sets up.
    /// </summary>
    public VoltageSensingModule()
    {
      // set valide do types
      _valideDOTypes.Add(DOTYPE.VSUNIT);
      _valideDOTypes.Add(DOTYPE.ALIGNMENT);   //profidrive
      _valideDOTypes.Add(DOTYPE.FEINTERFACE); // profidrive
      _valideDOTypes.Add(DOTYPE.INFEED);      // profidrive
    }
    #endregion CONSTRUCTORS


    public override string GetImageKey()
    {
      return "VSM";
    }

    #region Additional Interface
    /// <summary>
    /// A Windows Forms data format named after the full type name, fetched once when the class is
    /// first used.
    /// </summary>
    [XmlIgnore()]
    public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(VoltageSensingModule).FullName);
    #endregion Additional Interface

    #region TOPOTREENODE PROPERTY CONTROL
    [Browsable(false)]
    [XmlIgnore()]
    public override string ObjectText
    {
      // Tree label, the same text as the default name and image key.
      get { return "VSM"; }
    }
    #endregion TOPOTREENODE PROPERTY CONTROL
  }
}
