/*
 * Adds the control-object column behavior to the preconfiguration row. The stored ModType is
 * exposed as a CTRLTYPE enum, the drive column becomes a combo box with an "auto" entry, and
 * column 5 is locked. It builds on the base arrays by editing single indexes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using UPRes;

namespace UPTData
{
    [Serializable]
    public class ADMPreconfigCtrlEntry : ADMPreconfigBaseEntry
	{
		public ADMPreconfigCtrlEntry(TopoDOVar var) : base(var) { }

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
			set { _modType=value; }
		}

		/// <summary>
		/// Casts the stored ModType both ways, so CtrlType and ModType are always the same value.
		/// </summary>
		public CTRLTYPE CtrlType
		{
            get { return (CTRLTYPE)ModType; }
			set { ModType=(uint)value; }
		}

        [Browsable(false)]
        [XmlIgnore]
        public override Type[] CellTypes
        {
            get
            {
                Type[] types = base.CellTypes;
                types[4] = typeof(CTRLTYPE?);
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
                objs[4] = CtrlType;
                // A missing drive number is shown as "auto", which matches the first item of the
                // drive combo list.
                objs[6] = NCDRV ?? "auto";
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
                    // Any error message colors the whole row in the error color; without errors
                    // only column 5 keeps the dark gray.
                    if(ErrorMsgs != null && ErrorMsgs.Count > 0)
                        styles[idx].BackColor = UPColors.Error;
                    else if (idx == 5)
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
                states[5] = true;
                return states;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override object[][] ComboCellsItems
        {
            get
            {
                object[][] ccis = base.ComboCellsItems;

                // Key 0 sorts first, so the list is "auto" followed by DR1 to DR31, 32 items.
                SortedList<uint, string> drList = new SortedList<uint, string>();
                drList.Add(0, "auto");
                for (uint idx = 1; idx <= 31; idx++) { drList.Add(idx, $"DR{idx}"); }
                ccis[6] = new object[drList.Values.Count];
                for (int idx = 0; idx < drList.Values.Count; idx++)
                    ccis[6][idx] = drList.Values[idx];

                CTRLTYPE[] ctrlTypes = (CTRLTYPE[])Enum.GetValues(typeof(CTRLTYPE));
                // The type column's items are every CTRLTYPE value, boxed as objects for the combo
                // cell.
                ccis[4] = ctrlTypes.Cast<object>().ToArray();

                return ccis;
            }
        }

        public override DataGridViewComboBoxDisplayStyle[] ComboCellsDisplayStyle
        {
            get
            {
                DataGridViewComboBoxDisplayStyle[] dcbds = base.ComboCellsDisplayStyle;
                dcbds[6] = DataGridViewComboBoxDisplayStyle.ComboBox;
                return dcbds;
            }
        }
    }
}
