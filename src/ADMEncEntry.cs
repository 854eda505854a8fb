/*
 * Row for one encoder of an axis. Idx selects the slot in the axis data's encoder type and encoder
 * input number arrays. The row replaces the axis ident with an encoder label and shows the encoder
 * type in column 3 and the input number in column 5. In edit mode those two columns and the
 * representation column open for editing, while the drive column never gets a combo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;

using UpControlLib;
using UPDData;
using UPRes;
using UPTD;
using UPTX;

namespace UPTData
{
  [Serializable]
  public class ADMEncEntry : ADMAxEntry
  {
    /// <summary>
    /// Index into AxData.EncTypes and AxData.EncInputNrs; it must lie inside those arrays.
    /// </summary>
    int _idx = 0;

    //---------------------------------------
    // Constructors
    //---------------------------------------
    public ADMEncEntry() {
    }

    public ADMEncEntry(ADMData dat)
      : base(dat) {
    }

    //---------------------------------------
    // Public properties
    //---------------------------------------
    [Browsable(false)]
    public string EncIdent
    {
      // The label counts from one: Idx 0 gives "  MS 1" and Idx 1 gives "  MS 2". The leading
      // spaces are part of the label.
      get { return string.Format("  MS {0}", this.Idx + 1); }
    }

    [ReadOnly(true)]
    [UpPropertyOrder(2)]
    [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
    public override string AxName
    {
      get { return base.AxName; }
      set { base.AxName = value; }
    }

    [Browsable(false)]
    public override uint? ModType
    {
      // Reads and writes this encoder's slot in AxData.EncTypes; EncType converts that number to
      // and from ENCTYPE.
      get { return this.AxData == null ? null : (uint?)this.AxData.EncTypes[this.Idx]; }
      set { if (this.AxData != null) this.AxData.EncTypes[this.Idx] = value.Value; }
    }

    [UpPropertyOrder(4)]
    [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
    public ENCTYPE EncType
    {
      get { return (ENCTYPE)this.ModType.Value; }
      set { this.ModType = (uint)value; }
    }

    [Browsable(false)]
    public uint? EncInputNr
    {
      get { return this.AxData == null ? null : (uint?)this.AxData.EncInputNrs[this.Idx]; }
      // Same slot rule as ModType, applied to AxData.EncInputNrs.
      set { if (this.AxData != null) this.AxData.EncInputNrs[this.Idx] = value.Value; }
    }

    [Browsable(false)]
    public int Idx
    {
      get { return this._idx; }
      set { this._idx = value; }
    }

    #region IDataGridViewRowAdapter

    [Browsable(false)]
    [XmlIgnore]
    override public Type[] CellTypes
    {
      get
      {
        var ret = base.CellTypes;
        ret[3] = typeof(ENCTYPE?);
        return ret;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    override public object[] CellObjects
    {
      get
      {
        var ret = base.CellObjects;

        if (this.AxData != null)
        {
          ret[1] = this.EncIdent;
          // Formatting turns a null AxName into an empty string.
          ret[2] = string.Format("{0}", AxName);
          ret[3] = this.AxData == null ? null : (ENCTYPE?)this.EncType;
          ret[5] = this.EncInputNr;
        }
        return ret;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    override public DataGridViewCellStyle[] CellStyles
    {
      get
      {
        var stls = base.CellStyles;
        for (int i = 0; i < stls.Length; i++)
        {
          if (this.ErrorMsgs != null && this.ErrorMsgs.Count > 0)
            stls[i].BackColor = UPColors.Error;
          // Unlike the controller row, rows without any data are not greyed here. In edit mode
          // only the type, input number and representation cells get normal text colour.
          if (!this.ParentTopo.ReadOnly && this.ParentTopo.ADMMode != ADMMODE.NONE)
          {
            switch (i)
            {
              case 3:
              case 5:
              case 16:
                stls[i].ForeColor = SystemColors.WindowText;
                stls[i].SelectionBackColor = Color.Empty;
                break;

              default:
                break;
            }
          }
        }

        return stls;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    override public bool[] CellReadOnlyStates
    {
      get
      {
        var ret = base.CellReadOnlyStates;

        if (!this.ParentTopo.ReadOnly && this.ParentTopo.ADMMode != ADMMODE.NONE)
        {
          ret[3] = ret[5] = ret[16] = false;
        }
        return ret;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    override public DataGridViewComboBoxDisplayStyle[] ComboCellsDisplayStyle
    {
      get
      {
        var styles = base.ComboCellsDisplayStyle;
        // The drive cell never shows a combo on an encoder row, whatever the base chose.
        styles[6] = DataGridViewComboBoxDisplayStyle.Nothing;
        return styles;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    override public object[][] ComboCellsItems
    {
      get
      {
        var ret = base.ComboCellsItems;
        if (this.ParentData != null)
        {
          var etypes = new List<object>();
          foreach (object tp in Enum.GetValues(typeof(ENCTYPE)))
          {
            etypes.Add(tp);
          }

          // Every ENCTYPE value is offered for column 3, in Enum.GetValues order.
          ret[3] = etypes.ToArray();
        }

        return ret;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    override public int? RowDividerHeight
    {
      // The second encoder row (Idx 1) gets a two-pixel divider, and all other rows get none.
      get { return this.Idx == 1 ? 2 : 0; }
    }
    #endregion
  }
}
