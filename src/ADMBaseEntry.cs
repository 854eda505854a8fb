/*
 * Adapts one ADM entry to a DataGridView row and to a property grid. An entry bundles up to four
 * optional data parts: axis, drive address, drive object and hardware. The properties read through
 * these parts and give null where a part is absent. Address values come from the drive address
 * part first and the hardware part second. The row members build new 17-column arrays on each
 * call, with the same column indices across types, values, styles, read-only flags and combo
 * items. Subclasses take the base array and change single columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using UPDData;
using UPRes;
using UPTX;
using UPTD;
using UpControlLib;

namespace UPTData
{
  [Serializable]
  [TypeConverter(typeof(ADMEntryTypeConverter))]
  [Editor(typeof(ADMEntryEditor), typeof(System.Drawing.Design.UITypeEditor))]
  [UpGlobalizedType("ADM")]
  [DebuggerDisplay("{this.GetType()} {AxIdent}/{AxName} -> {NCDRV} -> {DOVar.Name}")]
  [XmlInclude(typeof(ADMCtrlEntry))]
  [XmlInclude(typeof(ADMEncEntry))]
  [XmlInclude(typeof(ADMNonAxEntry))]

  public abstract class ADMBaseEntry : ADMObject, IDataGridViewRowAdapter
  {
    /// <summary>
    /// Optional data parts. Any of them may be null, and the getters below check them before use.
    /// </summary>
    AxData _axData;
    AddrData _addrData;
    DOData _doData;
    HWData _hwData;
    /// <summary>
    /// This field is not serialized, so after binary deserialization it can be null. The ErrorMsgs
    /// getter recreates it.
    /// </summary>
    [NonSerialized] List<string> _errorMsgs = new List<string>();
    bool _rowvisible = true;
    ADMENTRYSTATE _state;

    //---------------------------------------
    // Constructors
    //---------------------------------------
    public ADMBaseEntry() {
    }

    public ADMBaseEntry(ADMData dat)
      : this() {
      this.ParentObject = dat;
    }

    //---------------------------------------
    // Public properties
    //---------------------------------------
    [Browsable(false)]
    public AxData AxData
    {
      get { return _axData; }
      set { _axData = value; }
    }

    [Browsable(false)]
    public AddrData AddrData
    {
      get { return _addrData; }
      set { _addrData = value; }
    }

    [Browsable(false)]
    public DOData DOData
    {
      get { return _doData; }
      set { _doData = value; }
    }

    [Browsable(false)]
    public HWData HWData
    {
      get { return _hwData; }
      set { _hwData = value; }
    }

    [Browsable(false)]
    [XmlIgnore]
    public ADMData ParentData
    {
      get { return this.ParentObject as ADMData; }
    }

    [Browsable(false)]
    [XmlIgnore]
    public Topo ParentTopo
    {
      get { return ParentData.ParentTopo; }
    }

    [Browsable(false)]
    public uint? AxNr
    {
      get { return this.AxData != null ? (uint?)this.AxData.AxNr : null; }
    }

    [ReadOnly(true)]
    [UpPropertyOrder(1)]
    public string AxIdent
    {
      // Example: AxNr 3 gives "AX3". Without AxData the result is null.
      get { return !AxNr.HasValue ? null : string.Format("AX{0}", AxNr); }
    }

    [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
    [UpPropertyOrder(2)]
    public virtual string AxName
    {
      // An empty name is reported as null, and IsDefault relies on that.
      get { return this.AxData == null || String.IsNullOrEmpty(this.AxData.AxName) ? null : this.AxData.AxName; }
      set {
        // Without AxData the new name is dropped.
        if (this.AxData != null)
          this.AxData.AxName = value;
      }
    }

    [Browsable(false)]
    public string AxIdentComplete
    {
      // Null parts format as empty text, so an entry without axis data yields ":".
      get { return string.Format("{0}:{1}", AxIdent, AxName); }
    }

    [Browsable(false)]
    public virtual uint? ModType
    {
      // The base has no module type and ignores assigned values. The axis subclasses map it to
      // their controller or encoder type.
      get { return null; }
      set { }
    }

    [Browsable(false)]
    public uint? DRVNr
    {
      get { return this.AddrData != null ? (uint?)this.AddrData.Nr : null; }
      // Assigning null stores drive number 0.
      set { if (this.AddrData != null) this.AddrData.Nr = value ?? 0; }
    }

    [ReadOnly(true)]
    [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
    [UpPropertyOrder(3)]
    public string NCDRV
    {
      // Example: drive number 2 gives "DR2".
      get { return !DRVNr.HasValue ? null : string.Format("DR{0}", DRVNr); }
    }

    [Browsable(false)]
    public uint? TelegramType
    {
      get
      {
        // The value comes from the drive address part when present, else from the hardware part,
        // else null. IOAddress and SafetyAddress use the same order.
        return
          this.AddrData != null ? (uint?)this.AddrData.TelegramType :
          this.HWData != null ? (uint?)this.HWData.TelegramType :
          null;
      }
    }

    [Browsable(false)]
    public uint? IOAddress
    {
      get
      {
        return
          this.AddrData != null ? (uint?)this.AddrData.IOAddr :
          this.HWData != null ? (uint?)this.HWData.IOAddr :
          null;
      }
    }

    [Browsable(false)]
    public uint? SafetyAddress
    {
      get
      {
        return
          this.AddrData != null ? (uint?)this.AddrData.SafetyAddr :
          this.HWData != null ? (uint?)this.HWData.SafetyAddr :
          null;
      }
    }

    [Browsable(false)]
    public uint? Bus
    {
      get
      {
        // The drive object part wins over the hardware part even when its value is 0, and 0 shows
        // as null. For example, DOData.Bus 0 with HWData.Bus 5 gives null. Slave and Slot follow
        // the same rule.
        return
          this.DOData != null ? (this.DOData.Bus == 0 ? null : (uint?)this.DOData.Bus) :
          this.HWData != null ? (this.HWData.Bus == 0 ? null : (uint?)this.HWData.Bus) :
          null;
      }
    }

    [Browsable(false)]
    public uint? Slave
    {
      get
      {
        return
          this.DOData != null ? (this.DOData.Slave == 0 ? null : (uint?)this.DOData.Slave) :
          this.HWData != null ? (this.HWData.Slave == 0 ? null : (uint?)this.HWData.Slave) :
          null;
      }
    }

    [Browsable(false)]
    public uint? Slot
    {
      get
      {
        return
          this.DOData != null ? (this.DOData.Slot == 0 ? null : (uint?)this.DOData.Slot) :
          this.HWData != null ? (this.HWData.Slot == 0 ? null : (uint?)this.HWData.Slot) :
          null;
      }
    }

    [Browsable(false)]
    public TopoDOVar DOVar
    {
      get { return this.DOData == null ? null : this.DOData.DOVar; }
      set { if (this.DOData != null) this.DOData.DOVar = value; }
    }

    [XmlIgnore]
    [Browsable(false)]
    [UpPropertyOrder(10)]
    [TypeConverter(typeof(UPYesNoBoolConverter))]
    public bool HasData
    {
      get { return this.AxData != null && this.AxData.DataList != null && this.AxData.HasData; }
    }

    [Browsable(false)]
    [XmlIgnore]
    public List<string> ErrorMsgs
    {
      // The list is recreated when the field is null, so callers can always add messages.
      get { return (_errorMsgs ?? (_errorMsgs = new List<string>())); }
      set { _errorMsgs = value; }
    }

    [Browsable(false)]
    [XmlIgnore]
    public ADMENTRYSTATE State
    {
      get { return _state; }
      set { _state = value; }
    }

    [Browsable(false)]
    [XmlIgnore]
    public bool IsDefault
    {
      // True only when there is no axis name (or no axis data) and none of the drive object,
      // address and hardware parts is set. An entry with a name is never default.
      get { return this.AxData == null || this.AxName == null ? (this.DOData == null && this.AddrData == null && this.HWData == null) : false; }
    }

    //---------------------------------------
    // Public methods
    //---------------------------------------
    public override void SetParents() {
    }

    /// <summary>
    /// The base drops the drive object, hardware and address parts whatever delData is. ModType is
    /// set through the virtual property, so axis subclasses write 0 into their own type slot.
    /// </summary>
    public virtual void Clear(bool delData) {
      this.DOData = null;
      this.HWData = null;
      this.AddrData = null;
      this.ModType = 0;
    }

    public virtual void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes) {
      // Called by name from the UpPropertyAttributesProvider attributes. It locks the property
      // when there is no topology or the topology is read-only.
      if (this.ParentTopo == null || this.ParentTopo.ReadOnly)
        attributes.IsReadOnly = true;
    }

    #region IDataGridViewRowAdapter

    [Browsable(false)]
    [XmlIgnore]
    public VIEW_ITEM_SHAPE_MASKS SHAPE
    {
      get { return VIEW_ITEM_SHAPE_MASKS.NORMAL; }
      set { }
    }

    [Browsable(false)]
    [XmlIgnore]
    virtual public Type[] CellTypes
    {
      get
      {
        // Column layout shared by every row array: 0 image, 1 axis ident, 2 name, 3 module type, 6
        // drive, 7-9 telegram type plus IO and safety address, 10-12 bus, slave and slot, 13-16
        // drive object variable name, number, name and representation.
        return new Type[] {
          typeof(Image), //image
          typeof(String), //AxIdent
          typeof(string), //AxName
          typeof(String), //ModType
          typeof(uint?),
          typeof(uint?),
          typeof(String),
          typeof(uint?),
          typeof(uint?),
          typeof(uint?),
          typeof(uint?),
          typeof(uint?),
          typeof(uint?),
          typeof(String),
          typeof(String),
          typeof(uint?),
          typeof(string[])
        };
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    virtual public object[] CellObjects
    {
      get
      {
        // Columns 0, 4 and 5 stay empty in the base; the encoder row fills column 5. Telegram type
        // and the two addresses are shown only when the topology is read-only.
        return new object[] {
        /*0*/null,
        /*1*/AxIdent,
        /*2*/AxName,
        /*3*/ModType,
        /*4*/null,
        /*5*/null,
        /*6*/NCDRV,
        /*7*/ParentTopo.ReadOnly ? TelegramType : null,
        /*8*/ParentTopo.ReadOnly ? IOAddress : null,
        /*9*/ParentTopo.ReadOnly ? SafetyAddress : null,
        /*10*/Bus,
        /*11*/Slave,
        /*12*/Slot,
        /*13*/DOVar == null ? null : DOVar.DOVarName,
        /*14*/DOVar == null ? null : this.DOVar.DONr,
        /*15*/DOVar == null ? null : this.DOVar.DOName,
        /*16*/DOVar == null ? null : this.DOVar.AdmRepresentationDisplayString,
        };
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public Object[] CellTags
    {
      get { return null; }
    }

    [Browsable(false)]
    [XmlIgnore]
    public DataGridViewCellStyle RowDefaultCellStyle
    {
      get
      {
        // Rows with no axis, address or drive object data get a dark grey default background.
        // Hardware data alone does not count.
        var df = new DataGridViewCellStyle();

        if (this.AxData==null && this.AddrData == null && this.DOData == null)
          df.BackColor = Color.DarkGray;

        return df;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    virtual public DataGridViewCellStyle[] CellStyles
    {
      get
      {
        // Each cell gets its own style object, so subclasses can change single cells.
        var stls = new DataGridViewCellStyle[17];
        for (int i = 0; i < stls.Length; i++)
        {
          stls[i] = new DataGridViewCellStyle();
          stls[i].Font = new Font("Courier New", 9f);
          stls[i].SelectionBackColor = Color.Gray;
          stls[i].ForeColor = Color.FromArgb(96, 96, 96);

          // The error colour wins over the column colours. Column 0 fails the i>0 test, so it
          // takes the address colour along with columns 6 to 9.
          if (this.ErrorMsgs != null && this.ErrorMsgs.Count > 0)
            stls[i].BackColor = UPColors.Error;
          else if (i>0 && i < 6) //AX
            stls[i].BackColor = AxData == null ? Color.DarkGray : UPTData.Properties.ADMSettings.Default.ColorAX;
          else if (i < 10) //DRV Adresses
            stls[i].BackColor = this.AddrData != null ? UPTData.Properties.ADMSettings.Default.ColorAddress : this.HWData != null ? UPTData.Properties.ADMSettings.Default.ColorHW : Color.DarkGray;
          else //DO Adresses
            stls[i].BackColor = this.AddrData == null && this.DOData == null ? Color.DarkGray : UPTData.Properties.ADMSettings.Default.ColorDO;
        }
        return stls;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    virtual public bool RowReadOnlyState
    {
      get
      {
        // Base rows are always read-only. ADMAxEntry relaxes this for editable topologies.
        return true;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    virtual public bool[] CellReadOnlyStates
    {
      get
      {
        // All 17 cells start locked, and subclasses unlock single columns in edit mode.
        var states = new Boolean[17];
        for (int i = 0; i < states.Length; i++)
          states[i] = true;
        return states; //no cell editing

      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public bool RowVisible
    {
      get { return this._rowvisible; }
      set { this._rowvisible = value; }
    }

    [Browsable(false)]
    [XmlIgnore]
    public string RowHeaderText
    {
      get { return null; }
    }

    [Browsable(false)]
    [XmlIgnore]
    virtual public object[][] ComboCellsItems
    {
      get
      {
        // Here only column 16 gets items, and only when there is a parent. Other columns stay null
        // unless a subclass fills them.
        var ret = new object[17][];
        if (this.ParentData!=null)
        {
          // Collects the representation of each distinct non-archive drive object variable, keyed
          // and so sorted by variable name. The first occurrence of a name wins.
          var items=new object[this.ParentData.DODats.Count + 1];
          var sortlst = new SortedList<string, object[]>();
          for (int i = 0; i < this.ParentData.DODats.Count; i++)
          {
            var doData = this.ParentData.DODats[i];

            if (doData != null && doData.DOVar != null && !doData.DOVar.IsArcVar && !sortlst.ContainsKey(doData.DOVar.DOVarName))
              sortlst.Add(doData.DOVar.DOVarName, doData.DOVar.AdmRepresentationDisplayString);
          }
          for (int i = 0; i < sortlst.Values.Count; i++)
            items[i] = sortlst.Values[i];

          // The last slot holds a one-element array with an empty string, which gives an empty
          // choice at the end.
          items[items.Length-1] = new string[] { string.Empty};
          ret[16] = items;
        }
        return ret;
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    virtual public DataGridViewComboBoxDisplayStyle[] ComboCellsDisplayStyle
    {
      get
      {
        var styles = new DataGridViewComboBoxDisplayStyle[17];
        // Combos appear only when the topology is neither read-only nor in ADM mode NONE. The
        // module type and drive combos also need both axis and drive object data; the
        // representation combo needs only axis data.
        var editable = !(ParentTopo.ReadOnly || this.ParentTopo.ADMMode == ADMMODE.NONE);

        styles[3] = this.AxData != null && this.DOData != null && editable ? DataGridViewComboBoxDisplayStyle.ComboBox : DataGridViewComboBoxDisplayStyle.Nothing;
        styles[16] = this.AxData != null && editable ? DataGridViewComboBoxDisplayStyle.ComboBox : DataGridViewComboBoxDisplayStyle.Nothing;
        styles[6] = this.DOData != null && this.AxData != null && editable ? DataGridViewComboBoxDisplayStyle.ComboBox : DataGridViewComboBoxDisplayStyle.Nothing;
        return styles;

      }
    }

    [Browsable(false)]
    [XmlIgnore]
    public string RowErrorText
    {
      get
      {
        StringBuilder ret = new StringBuilder();
        // Messages are joined with a separator line, and an empty list gives an empty string.
        for (int i = 0; i < ErrorMsgs.Count; i++)
        {
          if (i != 0)
            ret.Append("\n-----\n");  //Trenner zwischen At
          ret.Append(ErrorMsgs[i]);
        }
        return ret.ToString();
      }
    }

    [Browsable(false)]
    [XmlIgnore]
    virtual public int? RowDividerHeight
    {
      // Subclasses override this; the encoder row uses it for a divider.
      get { return 0; }   //entspricaht DefaultValue, int hier zum überschreiben
    }

    [Browsable(false)]
    [XmlIgnore]
    public string[] CellErrorTexts
    {
      get { return null; }
    }

    #endregion

  }
}
