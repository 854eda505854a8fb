/*
 * Turns one drive object variable's axis assignment into a seven-column grid row. The columns are
 * image, variable name, axis ident, axis name, module type, a subclass column and drive ident.
 * Each getter builds a new array on every call, so subclasses take the base result and overwrite
 * single column indexes in place. The row, cell, style and combo arrays must keep the same length
 * and column order, or the grid cells shift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;

using UPRes;
using UPTX;
using UpControlLib;

namespace UPTData
{
    /// <summary>
    /// XmlInclude lists the concrete subclasses so that XmlSerializer can write and read them
    /// through this abstract base type.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{this.GetType()} {AxIdent}/{AxName} -> {NCDRV} -> {DOVar.Name}")]
    [XmlInclude(typeof(ADMCtrlEntry))]
    [XmlInclude(typeof(ADMEncEntry))]
    [XmlInclude(typeof(ADMNonAxEntry))]
    public abstract class ADMPreconfigBaseEntry : TopoObject, IDataGridViewRowAdapter
    {
        public ADMPreconfigBaseEntry(TopoDOVar var) { _var = var; }

        System.Nullable<uint> _axnr;
        public System.Nullable<uint> AxNr
        {
            get { return _axnr; }
            set { _axnr = value; }
        }
        /// <summary>
        /// Null when no axis number is set; otherwise, for example, AxNr 5 gives "AX5".
        /// </summary>
        public string AxIdent 
        { get { return (AxNr.HasValue) ? $"AX{AxNr}" : null; } 
        }

        string _axName;
        public virtual string AxName
        {
            get { return _axName; }
            set { _axName = value; }
        }

        /// <summary>
        /// With no axis number or name, the matching interpolation slot is empty, so the result can
        /// be just ":".
        /// </summary>
        public string AxIdentComplete { get { return $"{AxIdent}:{AxName}"; } }

        // ModType: alle Bits auf Null = Kontrollobjekt
        public virtual uint ModType { get { return 0; } set { } }


        public System.Nullable<uint> DRVNr { get; set; }
        /// <summary>
        /// Same pattern as AxIdent: DRVNr 3 gives "DR3", and null gives null.
        /// </summary>
        public string NCDRV { get { return (DRVNr.HasValue) ? $"DR{DRVNr}" : null; } }

        TopoDOVar _var;
        public TopoDOVar DOVar
        {
            get { return _var; }
            set { _var = value; }
        }

        [NonSerialized]
        List<string> _errorMsgs = new List<string>();
        /// <summary>
        /// The field is marked NonSerialized and can therefore be null after deserialization, so
        /// the getter recreates an empty list on demand instead of returning null.
        /// </summary>
        public List<string> ErrorMsgs { get => _errorMsgs ?? (_errorMsgs = new List<string>()); set => _errorMsgs = value; }


        public override void SetParents() { }

        #region IDataGridViewRowAdapter

        [Browsable(false)]
        [XmlIgnore]
        public VIEW_ITEM_SHAPE_MASKS SHAPE { get => VIEW_ITEM_SHAPE_MASKS.DEFAULT; set { } }
        [Browsable(false)]
        [XmlIgnore]
        public virtual Type[] CellTypes
        {
            get
            {
                // Column 0 holds an image and the other six hold text; subclasses replace index 4
                // with their own nullable enum type.
                return new Type[7]
                {
                    typeof(System.Drawing.Image),
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(string),
                    typeof(string)
                };
            }
        }
        [Browsable(false)]
        [XmlIgnore]
        public virtual object[] CellObjects
        {
            get
            {
                // Indexes 0 and 5 stay null here for subclasses or the grid to fill; the variable
                // name is read through DOVar, so DOVar must be set before the grid asks for cells.
                return new object[7]
                {
                    null,
                    DOVar.DOVarName,
                    this.AxIdent,
                    this.AxName,
                    this.ModType,
                    null,
                    this.NCDRV
                };
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public object[] CellTags
        {
            get
            {
                return null;
            }
        }


        [Browsable(false)]
        [XmlIgnore]
        public DataGridViewCellStyle RowDefaultCellStyle
        {
            get
            {
                DataGridViewCellStyle style = new DataGridViewCellStyle();
                return style;
            }
        }

        // One font serves every cell, so reading the styles creates no font handle.
        private static readonly Font _cellFont = new Font("Courier New", 9);

        [Browsable(false)]
        [XmlIgnore]
        public virtual DataGridViewCellStyle[] CellStyles
        {
            get
            {
                // Every column gets the shared font and gray selection, column 1 is drawn dimmer,
                // and column 5 gets a dark gray background.
                DataGridViewCellStyle[] styles = new DataGridViewCellStyle[7];
                for (int idx = 0; idx < styles.Length; idx++)
                {
                    styles[idx] = new DataGridViewCellStyle();
                    styles[idx].Font = _cellFont;
                    styles[idx].SelectionBackColor = Color.Gray;
                    styles[idx].ForeColor =
                        (idx == 1)
                        ? Color.FromArgb(96, 96, 96)
                        : SystemColors.WindowText;

                    if (idx == 5) styles[idx].BackColor = Color.DarkGray;
                }
                return styles;
            }
        }


        [Browsable(false)]
        [XmlIgnore]
        public string RowErrorText
        {
            get
            {
                // Joins the collected error messages with a dashed separator line between them;
                // with no messages the text is empty.
                StringBuilder sb = new StringBuilder();
                for (int idx = 0; idx < ErrorMsgs.Count; idx++)
                {
                    if (idx != 0) sb.Append("\n-----\n");
                    sb.Append(ErrorMsgs[idx]);
                }
                return sb.ToString();
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual int? RowDividerHeight { get => 0; }

        [Browsable(false)]
        [XmlIgnore]
        public virtual bool RowReadOnlyState
        {
            get { return false; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual bool[] CellReadOnlyStates
        {
            get
            {
                // Columns 0 and 1 (image and variable name) are fixed, and the rest start
                // editable; subclasses lock further columns.
                return new[]
                {
                    true,
                    true,
                    false,
                    false,
                    false,
                    false,
                    false
                };
            }
        }



        bool _rowvisible = true;
        [Browsable(false)]
        [XmlIgnore]
        public bool RowVisible
        {
            get { return _rowvisible; }
            set { _rowvisible = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public string RowHeaderText
        {
            get
            {
                return null;
            }
        }


        [Browsable(false)]
        [XmlIgnore]
        public string[] CellErrorTexts
        {
            get
            {
                return null;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual object[][] ComboCellsItems
        {
            get
            {
                // Only index 2 gets items here, and the other indexes stay null unless a subclass
                // fills them.
                object[][] ccis = new object[7][]; //{ null, null, index: 2=AX1 .. AX31, null, null, null, index: 6 = DR1 .. DR31 };
                
                SortedList<uint, string> axNrList = new SortedList<uint, string>();
                // The blank entry's key is uint.MaxValue, so the SortedList puts it last: the list
                // is AX1 to AX31 and then "", 32 items.
                axNrList.Add(uint.MaxValue, "");
                for (uint idx = 1; idx <= 31; idx++) { axNrList.Add(idx, $"AX{idx}"); }
                ccis[2] = new object[axNrList.Values.Count];
                for (int idx = 0; idx < axNrList.Values.Count; idx++)
                    ccis[2][idx] = axNrList.Values[idx];

                return ccis;
            }
        }
        [Browsable(false)]
        [XmlIgnore]
        public virtual DataGridViewComboBoxDisplayStyle[] ComboCellsDisplayStyle
        {
            get
            {
                // Only the axis ident (2) and module type (4) columns show combo boxes in the base
                // row.
                DataGridViewComboBoxDisplayStyle[] dcbds = new DataGridViewComboBoxDisplayStyle[7]
                {
                    DataGridViewComboBoxDisplayStyle.Nothing,
                    DataGridViewComboBoxDisplayStyle.Nothing,
                    DataGridViewComboBoxDisplayStyle.ComboBox,
                    DataGridViewComboBoxDisplayStyle.Nothing,
                    DataGridViewComboBoxDisplayStyle.ComboBox,
                    DataGridViewComboBoxDisplayStyle.Nothing,
                    DataGridViewComboBoxDisplayStyle.Nothing
                };

                return dcbds;
            }
        }

        #endregion IDataGridViewRowAdapter
    }
}
