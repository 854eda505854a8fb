// Stand-in for the view adapters of the maker's UpControlLib library: the interfaces through which
// a host's tree, list and grid controls read the library's objects, and the shape mask that tells
// those controls how to draw an item. The library implements the interfaces; nothing here draws.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UpControlLib
{
    /// <summary>
    /// Flags of an item's shape. A value type rather than an enum, because the library combines it
    /// with plain int constants (e.g. <c>_shapeMask &amp; 0x10</c>). Bit 0x10 selects the simple
    /// ("type") grid layout.
    /// </summary>
    [Serializable]
    public struct VIEW_ITEM_SHAPE_MASKS
    {
        private readonly int _value;

        private VIEW_ITEM_SHAPE_MASKS(int value)
        {
            _value = value;
        }

        public static readonly VIEW_ITEM_SHAPE_MASKS DEFAULT = 0;
        public static readonly VIEW_ITEM_SHAPE_MASKS NORMAL = 0;
        /// <summary>The item is hidden.</summary>
        public static readonly VIEW_ITEM_SHAPE_MASKS VIEW_ITEM_MASK_BLOCK_OFF = 0x0001;
        /// <summary>The item's own flags are OR-ed onto its parent's shape.</summary>
        public static readonly VIEW_ITEM_SHAPE_MASKS VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND = 0x0002;
        /// <summary>The item takes its parent's shape.</summary>
        public static readonly VIEW_ITEM_SHAPE_MASKS VIEW_ITEM_BACK_SHAPE_REF = 0x0004;
        /// <summary>Two bits: both set mark a container row (the short grid layout).</summary>
        public static readonly VIEW_ITEM_SHAPE_MASKS CONTAINER_VIEW_ITEM_MASK = 0x0300;

        public static implicit operator VIEW_ITEM_SHAPE_MASKS(int value)
        {
            return new VIEW_ITEM_SHAPE_MASKS(value);
        }

        public static explicit operator int(VIEW_ITEM_SHAPE_MASKS mask)
        {
            return mask._value;
        }

        public static VIEW_ITEM_SHAPE_MASKS operator &(VIEW_ITEM_SHAPE_MASKS a, VIEW_ITEM_SHAPE_MASKS b)
        {
            return new VIEW_ITEM_SHAPE_MASKS(a._value & b._value);
        }

        public static VIEW_ITEM_SHAPE_MASKS operator |(VIEW_ITEM_SHAPE_MASKS a, VIEW_ITEM_SHAPE_MASKS b)
        {
            return new VIEW_ITEM_SHAPE_MASKS(a._value | b._value);
        }

        public static VIEW_ITEM_SHAPE_MASKS operator ~(VIEW_ITEM_SHAPE_MASKS a)
        {
            return new VIEW_ITEM_SHAPE_MASKS(~a._value);
        }

        public static bool operator ==(VIEW_ITEM_SHAPE_MASKS a, VIEW_ITEM_SHAPE_MASKS b)
        {
            return a._value == b._value;
        }

        public static bool operator !=(VIEW_ITEM_SHAPE_MASKS a, VIEW_ITEM_SHAPE_MASKS b)
        {
            return a._value != b._value;
        }

        public override bool Equals(object obj)
        {
            return obj is VIEW_ITEM_SHAPE_MASKS && ((VIEW_ITEM_SHAPE_MASKS)obj)._value == _value;
        }

        public override int GetHashCode()
        {
            return _value;
        }
    }

    /// <summary>Shape flag of an item shown read-only.</summary>
    public static class UpShapeMask
    {
        public const int ReadOnly = 0x0040;
    }

    /// <summary>Shape flag of an item that is not uploaded.</summary>
    public static class SHAPECODE
    {
        public const int NOTUPLOADING = 0x0080;
    }

    public interface ITreeNodeItemAdapter
    {
        VIEW_ITEM_SHAPE_MASKS SHAPE { get; set; }
        bool NodeVisible { get; set; }
        string GetImageKey();
        string GetSelectedImageKey();
        string NodeText { get; }
        string NodeToolTip { get; }
        Color ForeColor { get; }
        Color BackColor { get; }
        FontStyle FontStyle { get; }
        List<ITreeNodeItemAdapter> ITreeNodeItemAdapters { get; }
        List<IListViewItemAdapter> IListViewItemAdapters { get; }
    }

    public interface IListViewItemAdapter
    {
        VIEW_ITEM_SHAPE_MASKS SHAPE { get; set; }
        string ItemGroup { get; }
        string ItemText { get; }
        string ItemToolTip { get; }
        string[] SubItemTexts { get; }
        bool ItemVisible { get; }
        Color ForeColor { get; }
        Color BackColor { get; }
        Font Font { get; }
        Color[] SubItemForeColors { get; }
        Color[] SubItemBackColors { get; }
        Font[] SubItemFonts { get; }
        bool UseItemStyleForSubItems { get; }
        string GetImageKey();
        string GetStateImageKey();
    }

    /// <summary>
    /// One grid row. Cells bind by position; a null array leaves the grid's defaults in place.
    /// </summary>
    public interface IDataGridViewRowAdapter
    {
        VIEW_ITEM_SHAPE_MASKS SHAPE { get; set; }
        Type[] CellTypes { get; }
        object[] CellObjects { get; }
        object[] CellTags { get; }
        DataGridViewCellStyle[] CellStyles { get; }
        DataGridViewCellStyle RowDefaultCellStyle { get; }
        bool RowReadOnlyState { get; }
        bool[] CellReadOnlyStates { get; }
        bool RowVisible { get; set; }
        string RowHeaderText { get; }
        object[][] ComboCellsItems { get; }
        string RowErrorText { get; }
        int? RowDividerHeight { get; }
        string[] CellErrorTexts { get; }
        DataGridViewComboBoxDisplayStyle[] ComboCellsDisplayStyle { get; }
    }
}
