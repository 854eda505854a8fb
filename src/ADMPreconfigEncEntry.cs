/*
 * Shows one encoder input of a drive object variable as a grid row. Column 5 becomes the "MS"
 * selector driven by Idx, and columns 3 and 6 are locked and grayed. The module type column offers
 * ENCTYPE values. Rows for input numbers above zero get a divider line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;

using UpControlLib;
using UPRes;

namespace UPTData
{
    [Serializable]
    public class ADMPreconfigEncEntry : ADMPreconfigBaseEntry
    {
        /// <summary>
        /// EncInputNr and Idx both start at the input number, so input 1 shows as MS2 until Idx is
        /// changed.
        /// </summary>
        public ADMPreconfigEncEntry(TopoDOVar var, uint inputnr) : base(var)
        {
            _encInputNr = inputnr;
            _idx = inputnr;
        }

        public override string AxName
        {
            get { return base.AxName; }
            set { base.AxName = value; }
        }

        uint _modType;
        [Browsable(false)]
        public override uint ModType
        {
            get { return _modType; }
            set { _modType = value; }
        }

        public ENCTYPE EncType
        {
            // ModType stores the encoder type as a number, and this property casts it to and from
            // ENCTYPE.
            get { return (ENCTYPE)ModType; }
            set { ModType = (uint)value; }
        }

        uint _encInputNr = 1;
        public uint EncInputNr
        {
            get { return _encInputNr; }
            set { _encInputNr = value; }
        }

        uint _idx = 0;
        public uint Idx
        {
            get { return _idx; }
            set { _idx = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override Type[] CellTypes
        {
            get
            {
                Type[] types = base.CellTypes;
                types[4] = typeof(ENCTYPE?);
                return types;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override object[] CellObjects
        {
            get
            {
                object[] objs = base.CellObjects;
                // Column 1 appends " => Geber" and the input number, for example "X => Geber 1".
                // This uses DOVar.Name directly, so DOVar must not be null.
                objs[1] = DOVar.Name + $" => Geber {EncInputNr}";
                objs[2] = AxIdent;
                objs[3] = $"{AxName}";
                objs[4] = EncType;
                // The display is one-based: Idx 0 gives "MS1" and Idx 1 gives "MS2".
                objs[5] = $"MS{Idx + 1}";
                return objs;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override System.Windows.Forms.DataGridViewCellStyle[] CellStyles
        {
            get
            {
                DataGridViewCellStyle[] styles = base.CellStyles;
                for (int idx = 0; idx < styles.Length; idx++)
                {
                    // An error colors every cell; otherwise the locked columns 3 and 6 are grayed.
                    if (ErrorMsgs != null && ErrorMsgs.Count > 0)
                        styles[idx].BackColor = UPColors.Error;
                    else if (idx == 6 || idx == 3)
                        styles[idx].BackColor = System.Drawing.Color.DarkGray;
                }
                return styles;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool[] CellReadOnlyStates
        {
            get
            {
                bool[] states = base.CellReadOnlyStates;
                // The axis name and drive columns are locked because an encoder row does not edit
                // them.
                states[6] = states[3] = true;
                return states;
            }
        }
        [Browsable(false)]
        [XmlIgnore]
        public override DataGridViewComboBoxDisplayStyle[] ComboCellsDisplayStyle
        {
            get
            {
                DataGridViewComboBoxDisplayStyle[] dcbds = base.ComboCellsDisplayStyle;
                dcbds[5] = DataGridViewComboBoxDisplayStyle.ComboBox;
                return dcbds;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override object[][] ComboCellsItems
        {
            get
            {
                object[][] ccis = base.ComboCellsItems;
                SortedList<uint, string> msList = new SortedList<uint, string>();
                // Only MS1 and MS2 are offered, which matches Idx values 0 and 1 through the Idx +
                // 1 display.
                for (uint idx = 1; idx <= 2; idx++) { msList.Add(idx, $"MS{idx}"); }
                ccis[5] = new object[msList.Values.Count];
                for (int idx = 0; idx < msList.Values.Count; idx++)
                    ccis[5][idx] = msList.Values[idx];

                ENCTYPE[] encTypes = (ENCTYPE[])Enum.GetValues(typeof(ENCTYPE));
                ccis[4] = encTypes.Cast<object>().ToArray();

                return ccis;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override int? RowDividerHeight { get => EncInputNr > 0 ? 2 : 0; }

    }
}
