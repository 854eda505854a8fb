/** @file */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using UPTX;
using UPConfig;
using UPRes;
using UPDData.Extensions;

namespace UPTData
{
  [Serializable()]
  [TypeConverter(typeof(SiComponentTypeConverter))]
  [Editor(typeof(InternalComponentEditor), typeof(UITypeEditor))]
  [XmlRoot("terminal_module")]
  public class TerminalModule : DOStateComp, ICliqComp
  {
    #region XMLINTERFACE
    [Browsable(false)]
    [XmlIgnore()]
    public override ushort ClassDeviceType
    {
      get { return (ushort)DEVICETYPE.TM; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CompClass
    {
      get { return "Terminal Module"; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CliqPrefix
    {
      get { return "50"; }
    }

    /// <summary>
    /// Cliq count, 2 by default; the constructor sets it and CliqCount can overwrite it.
    /// </summary>
    private ushort _cliqCount = 2;

    /// <summary>
    /// TM 2-fibre, 3-fibre or 4-fibre?
    /// </summary>
    [Browsable(false)]
    [XmlIgnore()]
    public override ushort CliqCount
    {
      get { return _cliqCount; }
      set { _cliqCount = value; }
    }
    #endregion XMLINTERFACE

    #region FUNCTIONS
    public override string GetDefaultName()
    {
      return "TM";
    }
    #endregion FUNCTIONS

    #region DEFAULTS
    /// <summary>
    /// Pairs of type numbers for terminal modules, with the drawer type on its own row.
    /// </summary>
    [XmlIgnore()]
    public static ushort[,] ValideTypeRanges
    {
      get
      {
        return new ushort[2, 2] {
          { 768, 879 },   // physical
          { 3006, 3006 }  // drawer
        };
      }
    }

    [XmlIgnore()]
    public static CatInfo SinamicsCatInfo => new CatInfo("GR_SUP_SYS_COMP", new string[] { "CC_TM_2DQ" });
    #endregion DEFAULTS

    #region CONSTRUCTORS
    /// <summary>
    /// A call to new TerminalModule() binds to this parameterless overload, which forwards 2. The
    /// second constructor adds the DO types this module accepts and then stores the cliq count, so
    /// a count of 3 or 4 must be passed explicitly.
    /// </summary>
    public TerminalModule() : this(2) { }
    public TerminalModule(ushort cliqCount = 2)
    {
      // set valide do types
      _valideDOTypes.Add(DOTYPE.TM);
      _valideDOTypes.Add(DOTYPE.FREEIO);   // profidrive
      _valideDOTypes.Add(DOTYPE.BRAKE);    // profidrive
      _valideDOTypes.Add(DOTYPE.MOTCRTL);  // profidrive
      _valideDOTypes.Add(DOTYPE.STG);      // profidrive
      _valideDOTypes.Add(DOTYPE.CBP);      // profidrive
      _valideDOTypes.Add(DOTYPE.CTT);      // profidrive
      _cliqCount = cliqCount;
    }
    #endregion CONSTRUCTORS

    public override string GetImageKey()
    {
      return "TM";
    }

    #region Additional Interface
    /// <summary>
    /// A Windows Forms data format named after the full type name, fetched once when the class is
    /// first used.
    /// </summary>
    [XmlIgnore()]
    public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(TerminalModule).FullName);
    #endregion Additional Interface

    #region TOPOTREENODE PROPERTY CONTROL
    [Browsable(false)]
    [XmlIgnore()]
    public override string ObjectText
    {
      // Tree label, the same text as the default name.
      get { return "TM"; }
    }
    #endregion TOPOTREENODE PROPERTY CONTROL
  }
}
