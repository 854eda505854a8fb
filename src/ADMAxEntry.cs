/*
 * Base for axis-bound rows. The row is editable unless the topology is read-only or in ADM mode
 * NONE. Those rows, and rows whose module type is zero, have every cell greyed out.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;

using UpControlLib;
using UPRes;
using UPTD;
using UPTX;
using UPDData;

namespace UPTData
{
  [Serializable]
  public abstract class ADMAxEntry : ADMBaseEntry
  {
    //---------------------------------------
    // Constructors
    //---------------------------------------
    public ADMAxEntry() {
    }

    public ADMAxEntry(ADMData dat)
      : this() {
      this.ParentObject = dat;
    }

    [Browsable(false)]
    [XmlIgnore]
    override public DataGridViewCellStyle[] CellStyles
    {
      get
      {
        // The base styles are new objects on each call, so recolouring them here changes only this
        // result.
        var stls = base.CellStyles;

        // ModType is a nullable uint, so a null type fails the zero test and keeps the base
        // colours. Clear sets the type to zero.
        if (this.ModType == 0 || this.ParentTopo.ReadOnly || this.ParentTopo.ADMMode == ADMMODE.NONE)
          //Admin oder AxDaten im Umbruch
          for (int i = 0; i < stls.Length; i++)
            stls[i].BackColor = UPTData.Properties.ADMSettings.Default.ColorInactive;

        return stls;
      }
    }

    public override bool RowReadOnlyState
    {
      get
      {
        return this.ParentTopo.ReadOnly || this.ParentTopo.ADMMode == ADMMODE.NONE;
      }
    }
  }
}
