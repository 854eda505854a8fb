/** @file */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using UPConfig;
using UPRes;
using UPTD.Extensions;
using UPTX;
using UpControlLib;
using UPDData.MessageHandler;
using UPDData.Extensions;

namespace UPTData
{
  [Serializable()]
  [TypeConverter(typeof(SiComponentTypeConverter))]
  [Editor(typeof(InternalComponentEditor), typeof(UITypeEditor))]
  [XmlRoot("hub_module")]
  public class HubModule : DOStateComp, ICliqComp
  {
    #region XMLINTERFACE
    /// <summary>
    /// Backing field for the second component number. Null means unassigned; the XML form writes it
    /// as 0, and the specified flag then leaves the attribute out.
    /// </summary>
    ushort? _compNr2 = null;

    [XmlIgnore()]
    [Browsable(false)]
    public override ushort?[] CompNrs
    {
      // Returns both numbers, so a consumer of the array sees a null entry for any number not yet
      // assigned.
      get {
        return new ushort?[] { CompNr, CompNr2 };
      }
    }

    [UpPropertyOrder(UpPropOrder.HubModule.CompNr2)]
    [XmlIgnore()]
    [TypeConverter(typeof(UpNullableConverter))]
    [UpPropertyAttributesProvider(nameof(DynamicPropertyAttributesProvider))]
    [Editor(typeof(NrEditor), typeof(UITypeEditor))]
    public ushort? CompNr2
    {
      get { return _compNr2; }
      set { _compNr2 = value; }
    }

    [Browsable(false)]
    [XmlAttribute("compnr2")]
    public virtual ushort CompNr2XML
    {
      // Maps null to 0 when writing and 0 back to null when reading, so a stored 0 never becomes a
      // real number. CompNr2XMLSpecified uses the same 0 test to drop the attribute.
      get { return (CompNr2 == null) ? (ushort)0 : CompNr2.Value; }
      set { CompNr2 = (value == 0) ? (ushort?)null : value; }
    }

    /// <summary>
    /// Optional
    /// </summary>
    [Browsable(false)]
    [XmlIgnore()]
    public bool CompNr2XMLSpecified { get { return CompNr2XML != 0; } set { } }

    [Browsable(false)]
    [XmlIgnore()]
    public override ushort ClassDeviceType
    {
      get { return (ushort)DEVICETYPE.HUB; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CompClass
    {
      get { return "Hub Module"; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override ushort CliqCount
    {
      // Six cliqs on the hub; ConvertToArcRepresentation and Create index positions 0 to 5
      // directly.
      get { return 6; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CliqPrefix
    {
      get { return "50"; }
    }
    #endregion XMLINTERFACE

    #region FUNCTIONS
    public override string GetDefaultName()
    {
      return "DMC";
    }

    public override void ClearCompNrs()
    {
      // Clears the base numbers first, then the second number, which only this class holds.
      base.ClearCompNrs();
      CompNr2 = null;
    }

    /// <summary>
    /// Splits the hub into two HubPart objects with four cliqs each. The hub's own Cliq objects go
    /// into the parts by reference, so the renumbering loops below also change the Index of the
    /// hub's entries. For example, hub Cliqs[5] ends up with Index 2 in part 1, and hub Cliqs[2]
    /// ends up with Index 3 in part 2. Create maps these positions back.
    /// </summary>
    public override Component ConvertToArcRepresentation()
    {
      HubPart[] parts = GetHubParts();
      HubPart part1 = parts[0];
      HubPart part2 = parts[1];
      uint upIndex = GetUpLinkIndex();

      // part 1
      part1.Cliqs.Add(Cliqs[0]);      // cliq 0 of comp1, cliq 0 of comp2
      part1.Cliqs.Add(Cliqs[1]);      // cliq 1 of comp1, cliq 1 of comp2
      part1.Cliqs.Add(Cliqs[5]);      // cliq 2 of comp1, cliq 5 of comp2
      part1.Cliqs.Add(new Cliq(3)); // cliq 3 to switch pin

      // Renumbers in list order, so each cliq's Index equals its position 0 to 3 within the part.
      for (int i = 0; i < part1.Cliqs.Count; i++)
        part1.Cliqs[i].Index = (uint)i;

      // part 2
      part2.Cliqs.Add(new Cliq(0));      // um DQ code in GetDQCode() zu provozieren
      part2.Cliqs.Add(Cliqs[4]);      // cliq 4 of comp2, cliq 4 of comp1
      part2.Cliqs.Add(Cliqs[3]);      // cliq 3 of comp2, cliq 3 of comp1
      part2.Cliqs.Add(Cliqs[2]);      // cliq 2 of comp2, cliq 2 of comp1

      for (int i = 0; i < part2.Cliqs.Count; i++)
        part2.Cliqs[i].Index = (uint)i;

      // An uplink index of 2, 3 or 4 names a cliq that now sits in part 2, so part 2 becomes the
      // linked part and part 1 hangs off part 2's cliq 0. Any other value, including 0, 1 and 5,
      // keeps part 1 as the linked part, with part 2 hanging off part 1's cliq 3.
      if (upIndex >= 2 && upIndex <= 4)
      {
        // change upIndex for part 1
        part1.SetUpLinkIndex(3);
        part2.Cliqs[0].Comp = part1;
        // The hub's parent connection now points at the returned part instead of at this hub.
        ParentConn.Comp = part2;
        return part2;
      }
      else
      {
        part2.SetUpLinkIndex(0);
        part1.Cliqs[3].Comp = part2;
        ParentConn.Comp = part1;
        return part1;
      }
    }

    /// <summary>
    /// Copies the hub's name, Mlfb, OemId, BMK and Device into both parts. Part 1 takes CompNr and
    /// Index 1; part 2 takes CompNr2 and Index 2.
    /// </summary>
    public HubPart[] GetHubParts()
    {
      HubPart part1 = new HubPart();
      HubPart part2 = new HubPart();
      part1.Name = part2.Name = Name;
      // Limits part 2's name before the suffix is added. A 50-character name is cut to 43
      // characters and becomes 49 with "_Part2". A 44-character name is not cut and becomes 50.
      if (part2.Name.Length > 44)
        part2.Name = part2.Name.Remove(43);
      part2.Name += "_Part2";
      part1.Mlfb = part2.Mlfb = Mlfb;
      part1.OemId = part2.OemId = OemId;
      part1.BMK = part2.BMK = BMK;
      part1.CompNr = CompNr;
      part1.Index = 1;
      part1.Device = Device;
      part2.CompNr = CompNr2;
      part2.Index = 2;
      part2.Device = Device;

      return new HubPart[] { part1, part2 };
    }

    /// <summary>
    /// Lists the cliqs in the order 0, 1, 5, 4, 3, 2, the same order the parts receive them in
    /// ConvertToArcRepresentation. A missing index gets a new empty Cliq so positions stay fixed. A
    /// null or empty Cliqs list gives an empty result.
    /// </summary>
    public override List<Connection> GetConnections()
    {
      List<Connection> conns = new List<Connection>();
      // 888 cliq0, 889 cliq1, 890 cliq2, 891 cliq3, 892 cliq4, 893 cliq5
      if (Cliqs != null && Cliqs.Count > 0)
      {
        conns.Add(Cliqs.Find((c) => c.Index == 0) ?? new Cliq());
        conns.Add(Cliqs.Find((c) => c.Index == 1) ?? new Cliq());
        conns.Add(Cliqs.Find((c) => c.Index == 5) ?? new Cliq());
        conns.Add(Cliqs.Find((c) => c.Index == 4) ?? new Cliq());
        conns.Add(Cliqs.Find((c) => c.Index == 3) ?? new Cliq());
        conns.Add(Cliqs.Find((c) => c.Index == 2) ?? new Cliq());
      }
      return conns;
    }

    public override void CopyProps(Component comp)
    {
      // Null is ignored; otherwise comp is read as a HubModule to copy its second number.
      if (comp == null) return;
      base.CopyProps(comp);
      CompNr2 = (comp as HubModule).CompNr2;
    }
    #endregion FUNCTIONS

    #region DEFAULTS
    [XmlIgnore()]
    public static CatInfo SinamicsCatInfo => new CatInfo("GR_SUP_SYS_COMP", new string[] { "CC_HUB_6DQ" });
    #endregion DEFAULTS

    #region STATIC FUNCTIONS
    /// <summary>
    /// Rebuilds a hub from the parts made by ConvertToArcRepresentation. If any element is not a
    /// HubPart, the result is null. An empty list passes the All check and yields a freshly
    /// initialized hub.
    /// </summary>
    public static HubModule Create(List<Component> compList)
    {
      HubModule hub = null;
      if (compList.All((c) => c is HubPart))
      {
        hub = new HubModule();
        hub.Init();
        foreach (Component comp in compList)
        {
          if (hub != null && comp is HubPart)
          {
            // Part 1's first three cliqs go to hub positions 0, 1 and 5 (i = 2 maps to 5). The
            // loop stops before the part's last cliq, the link cliq added during the split. The
            // writes need at least six entries in hub.Cliqs.
            if (comp.Index == 1)
            {
              for (int i = 0; i < comp.Cliqs.Count - 1; i++)
              {
                int index = (i == 2) ? 5 : i;
                hub.Cliqs[index] = comp.Cliqs[i];
                hub.Cliqs[index].Index = (uint)index;
              }
              hub.Name = comp.Name;
              hub.Mlfb = comp.Mlfb;
              hub.MlfbInternal = comp.MlfbInternal;
              hub.NodeIDSerialNr = comp.NodeIDSerialNr;
              hub.HWSerialNr = comp.HWSerialNr;
              hub.CompNr = comp.CompNr;
              hub.DeviceName = comp.DeviceName;
            }
            else if (comp.Index == 2)
            {
              // Part 2 is read backwards down to position 1, skipping its cliq 0, with index = 5 -
              // i: i = 3 gives 2, i = 2 gives 3, and i = 1 gives 4.
              for (int i = comp.Cliqs.Count - 1; i > 0; i--)
              {
                int index = 5 - i;
                hub.Cliqs[index] = comp.Cliqs[i];
                hub.Cliqs[index].Index = (uint)index;
              }
              // The part's own CompNr becomes the hub's second number, the reverse of GetHubParts.
              hub.CompNr2 = comp.CompNr;
            }
          }
        }
        hub.SetParents();
      }
      return hub;
    }
    #endregion STATIC FUNCTIONS

    #region CONSTRUCTORS
    public HubModule()
    {
      _valideDOTypes.Add(DOTYPE.HUB);      // profidrive
    }
    #endregion CONSTRUCTORS

    public override string GetImageKey()
    {
      return "HUB";
    }

    #region Additional Interface
    [XmlIgnore()]
    public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(HubModule).FullName);
    #endregion Additional Interface

    #region TOPOTREENODE PROPERTY CONTROL
    [Browsable(false)]
    [XmlIgnore()]
    public override object[] CellObjects
    {
      get
      {
        object[] celObjs = base.CellObjects;
        // When the TYPE bits are not all set in the shape mask, the second number gets its own
        // column 6. Otherwise both numbers share column 4; for example, CompNr 3 with no CompNr2
        // shows as "3/".
        if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE) // complex shape
          celObjs[6] = CompNr2;
        else
        {
          celObjs[4] = $"{CompNr}/{CompNr2}";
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
        // Only the complex layout has the separate column 6, so only that layout styles it.
        if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE) // complex shape
          cellStyles[6].BackColor = UPRes.UPColors.BackNormal;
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
        // Makes column 6 editable so the second number can be entered in the grid.
        if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE) // complex shape
          rStates[6] = false;
        return rStates;
      }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string ObjectText
    {
      get { return "HUB"; }
    }
    #endregion TOPOTREENODE PROPERTY CONTROL
  }

  /// <summary>
  /// Part of a virtual HubModule component (used for ArC representation) 
  /// used for ArC representation, topology checking by ArC
  /// </summary>
  [Serializable()]
  public class HubPart : Component
  {
    [Browsable(false)]
    [XmlIgnore()]
    public override ushort ClassDeviceType
    {
      get { return (ushort)DEVICETYPE.HUB; }
    }

    /// <summary>
    /// Pairs of type numbers for hub parts, one row for physical types and one for the drawer type.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore()]
    public static ushort[,] ValideTypeRanges
    {
      get
      {
        return new ushort[2, 2] {
          { 896, 911 },   // physical
          { 3007, 3007 }  // drawer
        };
      }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override ushort CliqCount
    {
      // Four cliqs, matching the four each part receives in ConvertToArcRepresentation.
      get { return 4; }
    }

    [Browsable(false)]
    [XmlIgnore()]
    public override string CliqPrefix
    {
      get { return "50"; }
    }

    public override void CorrectGroupIndex()
    {
      // Index stays unchanged when DeviceName is null. It becomes 2 when this part hangs off a
      // same-device HubPart through a parent connection with index 3, or when its cliq 0 leads to
      // a same-device HubPart; these are the two wirings ConvertToArcRepresentation builds.
      // Otherwise it becomes 1.
      if (DeviceName != null)
      {
        if ((ParentComp is HubPart && DeviceName == ParentComp.DeviceName && ParentConn.Index == 3) ||
             (Cliqs[0].Comp is HubPart && DeviceName == Cliqs[0].Comp.DeviceName))
        {
          Index = 2;
          return;
        }
        Index = 1;
      }
    }

    [XmlIgnore()]
    public static CatInfo SinamicsCatInfo => new CatInfo("GR_SUP_SYS_COMP", new string[] { "CC_HUB_6DQ" });
  }
}
