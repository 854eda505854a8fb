/*
 * Row for a controller axis. The module type column shows the controller type as a CTRLTYPE value.
 * In edit mode the name, type, drive and drive object cells open for editing and get combo lists.
 * The drive list offers only drives not already held by another controller entry with a different
 * drive object. Clearing with delData also wipes the axis name and every axis data value.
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
  public class ADMCtrlEntry : ADMAxEntry
  {
    //---------------------------------------
    // Constructors
    //---------------------------------------
    public ADMCtrlEntry() {
    }

    public ADMCtrlEntry(ADMData dat)
      : base(dat) {
    }

    //---------------------------------------
    // Public properties
    //---------------------------------------
    [ReadOnly(false)]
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
      // The type number is stored in AxData.CtrlType; CtrlType converts it to and from CTRLTYPE.
      // Without AxData the setter does nothing.
      get { return this.AxData == null ? null : (uint?)this.AxData.CtrlType; }
      set { if (this.AxData != null) this.AxData.CtrlType = value.Value; }
    }

    [UpPropertyOrder(4)]
    [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
    public CTRLTYPE CtrlType
    {
      get { return (CTRLTYPE)this.ModType.Value; }
      set { this.ModType = (uint)value; }
    }

    //---------------------------------------
    // Public methods
    //---------------------------------------
    public override void Clear(bool delData) {
      base.Clear(delData);
      if (delData) {
        this.AxName = null;
        // Each data value is set to null and its Modified field to 0, after the base has dropped
        // the address-related parts.
        this.AxData.DataList.ForEach(dat => {
          dat.Value = null; dat.Modified = 0;
        });
      }
    }

    #region IDataGridViewRowAdapter
    [XmlIgnore]
    [Browsable(false)]
    override public Type[] CellTypes
    {
      get
      {
        var ret = base.CellTypes;
        // Column 3 takes the enum type so it matches the CTRLTYPE value that CellObjects puts
        // there.
        ret[3] = typeof(CTRLTYPE?);
        return ret;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    override public object[] CellObjects
    {
      get
      {
        var ret = base.CellObjects;
        if (this.AxData != null)
        {
          ret[3] = this.AxData == null ? null : (CTRLTYPE?)this.CtrlType;
        }
        return ret;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    override public DataGridViewCellStyle[] CellStyles
    {
      get
      {
        var stls = base.CellStyles;

        for (int i = 0; i < stls.Length; i++)
        {
          // Repeats the base error colour and greys rows with no axis, address or drive object
          // data, overriding the per-column colours the base chose.
          if (this.ErrorMsgs != null && this.ErrorMsgs.Count > 0)
            stls[i].BackColor = UPColors.Error;
          else if (this.AxData == null && this.AddrData == null && this.DOData == null)
            stls[i].BackColor = Color.DarkGray;

          // A mode of NONE counts as not editable; in edit mode the name, control type, drive and
          // drive object variable cells get normal text colour.
          if (!this.ParentTopo.ReadOnly && this.ParentTopo.ADMMode != ADMMODE.NONE)
          {
            if (i == 2 || i == 3 || i == 6 || i == 16)
            {
              stls[i].ForeColor = SystemColors.WindowText;
              stls[i].SelectionBackColor = Color.Empty;
            }
          }
        }
        return stls;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    override public bool[] CellReadOnlyStates
    {
      get
      {
        var ret = base.CellReadOnlyStates;

        if (!this.ParentTopo.ReadOnly && this.ParentTopo.ADMMode != ADMMODE.NONE)
        {
          ret[2] = ret[3] = false;
          // The drive cell opens only once the entry has DOData.
          ret[6] = this.DOData == null;
          ret[13] = ret[14] = ret[15] = ret[16] = false;
        }

        return ret;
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
          var sortlst = new SortedList<uint, string>();
          // Drive numbers run from 1 to the number of axis data records. A number is offered if no
          // controller entry with axis and address data holds it, if that entry has no drive
          // object, or if that entry shares this entry's drive object. Example: with three records
          // and DR2 held by an entry with another drive object, the list is DR1, DR3 and the empty
          // choice.
          for (uint i = 1; i <= this.ParentData.AxDats.Length; i++)
          {
            var ae = this.ParentData.ADMEntries.Find(ent=>ent is ADMCtrlEntry && ent.AxData != null && ent.AddrData!=null && ent.DRVNr==i);
            if (ae == null || ae.DOData == null || ae.DOData == this.DOData)
              sortlst.Add(i, string.Format("DR{0}", i));
          }
          // The uint.MaxValue key sorts the empty choice after every drive.
          sortlst.Add(uint.MaxValue, string.Empty);

          ret[6] = new object[sortlst.Values.Count];
          for (int i = 0; i < sortlst.Values.Count; i++)
            ret[6][i] = sortlst.Values[i];

          var ctypes = new List<object>();
          // Every CTRLTYPE value is offered for column 3, in Enum.GetValues order.
          foreach (object tp in Enum.GetValues(typeof(CTRLTYPE)))
          {
            ctypes.Add(tp);
          }

          ret[3] = ctypes.ToArray();
        }

        return ret;
      }
    }
    #endregion
  }
}
