/*
 * Holds one comparison result (severity level, short and long text, two topology elements and two
 * property strings) and shows it as a grid row through explicit IDataGridViewRowAdapter members.
 * CellObjects builds a five-column row from the fields and picks a severity image from Level. Most
 * other adapter members return fixed values such as null, false or true, and both setters ignore
 * what they are given.
 */
using System;
using System.Windows.Forms;
using UpControlLib;

using UPRes;

namespace UPTData
{

    public class CompareMsg : IDataGridViewRowAdapter
    {
        #region Fields (4)

        public string LongDesc;
        /// <summary>
        /// Filled by the constructor as left element, right element, left property, right property;
        /// CellObjects reads positions 2 and 3.
        /// </summary>
        public object[] Args;
        public COMPARE_LEVEL Level;
        public string ShortDesc;

        #endregion Fields

        #region Constructors (1)

        public CompareMsg(COMPARE_LEVEL level, string msg, string info, 
            string propL, string propR, TopoElement elL, TopoElement elR)
        {
            this.Level = level;
            this.ShortDesc = msg;
            this.LongDesc = info;
            // The order matters: CellObjects shows Args[2] and Args[3] as the property columns, so
            // swapping these entries changes which values appear. An array shorter than four
            // entries assigned later would make CellObjects throw.
            this.Args = new object[] { elL, elR, propL, propR };
        }

        #endregion Constructors

        #region Properties (15)

        /// <summary>
        /// The getter always returns DEFAULT and the setter discards its value, so the shape can't
        /// be changed through the interface.
        /// </summary>
        VIEW_ITEM_SHAPE_MASKS IDataGridViewRowAdapter.SHAPE
        {
            get
            {
                return VIEW_ITEM_SHAPE_MASKS.DEFAULT;
            }
            set
            {
            }
        }

        Type[] IDataGridViewRowAdapter.CellTypes
        {
            get { return null; }
        }

        object[] IDataGridViewRowAdapter.CellObjects
        {
            get
            {
                // Columns are image, short text, long text, left property, right property.
                var columns = new object[5];
                columns[0] = null;
                columns[1] = this.ShortDesc;
                columns[2] = this.LongDesc;
                columns[3] = this.Args[2];
                columns[4] = this.Args[3];

                // A level not listed here falls to default and leaves column 0 null, so that row
                // gets no image.
                switch (Level)
                {
                    case COMPARE_LEVEL.INFO:
                        columns[0] = Images.INFO;
                        break;
                    case COMPARE_LEVEL.ERROR:
                        columns[0] = Images.ERROR;
                        break;
                    case COMPARE_LEVEL.WARNING:
                        columns[0] = Images.WARNING;
                        break;
                    case COMPARE_LEVEL.GROUP_ERROR:
                        columns[0] = Images.VF_GROUP_ERROR;
                        break;
                    case COMPARE_LEVEL.GROUP_WARN:
                        columns[0] = Images.VF_GROUP_WARN;
                        break;
                    case COMPARE_LEVEL.GROUP_OK:
                        columns[0] = Images.VF_GROUP_OK;
                        break;
                    default:
                        break;
                }
                return columns;
            }
        }

        object[] IDataGridViewRowAdapter.CellTags
        {
            get { return null; }
        }

        DataGridViewCellStyle[] IDataGridViewRowAdapter.CellStyles
        {
            get { return null;  }
        }

        DataGridViewCellStyle IDataGridViewRowAdapter.RowDefaultCellStyle
        {
            get { return null; }
        }

        bool IDataGridViewRowAdapter.RowReadOnlyState
        {
            get { return false; }
        }

        bool[] IDataGridViewRowAdapter.CellReadOnlyStates
        {
            get { return null; }
        }

        /// <summary>
        /// The setter discards its value, so the row always reports itself as visible.
        /// </summary>
        bool IDataGridViewRowAdapter.RowVisible
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        string IDataGridViewRowAdapter.RowHeaderText
        {
            get { return null; }
        }

        object[][] IDataGridViewRowAdapter.ComboCellsItems
        {
            get { return null; }
        }

        string IDataGridViewRowAdapter.RowErrorText
        {
            get { return null; }
        }

        Nullable<int> IDataGridViewRowAdapter.RowDividerHeight
        {
            get { return null; }
        }

        string[] IDataGridViewRowAdapter.CellErrorTexts
        {
            get { return null; }
        }

        DataGridViewComboBoxDisplayStyle[] IDataGridViewRowAdapter.ComboCellsDisplayStyle
        {
            get { return null; }
        }

        #endregion Properties
    }
}
