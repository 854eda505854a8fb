/*
 * Wraps the Uz directory and file entries, and their root container, so a tree view and a list
 * view can display them through ITreeNodeItemAdapter and IListViewItemAdapter. UTZEntryFactory
 * hands these types to the base EntryFactory, so the containers and entries it builds through
 * these hooks carry the adapters. Each entry keeps two flag sets, one for the tree and one for the
 * list, and can combine them with its parent's tree flags. Visibility comes from the
 * VIEW_ITEM_MASK_BLOCK_OFF bits of that combined value, and every children list is rebuilt and
 * filtered on it at each call.
 */
using System.Collections.Generic;
using System.Drawing;

using UpControlLib;
using UzLib;
using System;
using UPRes;
using LVT = UpControlLib.VIEW_ITEM_SHAPE_MASKS;

namespace UPTData {
	/// <summary>
	/// Directory node that is shown in both views. Its children are its DirEntries and FileEntries,
	/// and each must be of this file's entry types.
	/// </summary>
	public class UTZDirEntry : Uz.DirEntry, ITreeNodeItemAdapter, IListViewItemAdapter {
		/// <summary>
		/// These four keys pick the closed or open image, for plain or reference directories. The
		/// fallbacks built from Name apply only if a key is set to null.
		/// </summary>
		public string ImageKey = "CLDIR";
		public string ImageKeyRef = "CLREFDIR";
		public string ImageKeySelected = "OPDIR";
		public string ImageKeyRefSelected = "OPREFDIR";

		/// <summary>
		/// Tree flags start at the enum default, while list flags start with
		/// VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND and so merge the parent's flags from the start.
		/// </summary>
		private LVT _ta_shape;
		private LVT _la_shape =  LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND;

		public int ImageIndexRef;
		public int SelectedImageIndexRef;

		public UTZDirEntry(string entryName) : base(entryName) {}

		/// <summary>
		/// Own flags decide how the parent counts. If they hold VIEW_ITEM_BACK_SHAPE_REF, the
		/// parent's shape replaces them outright. If they hold POSSIBLE_FRONTGROUND, the parent's
		/// shape is ORed in. With no parent adapter, the stored flags are returned unchanged.
		/// </summary>
		LVT ITreeNodeItemAdapter.SHAPE {
			get { 
				if (this.Parent is ITreeNodeItemAdapter) {
					//parent.shape
					if ((_ta_shape & LVT.VIEW_ITEM_BACK_SHAPE_REF) == LVT.VIEW_ITEM_BACK_SHAPE_REF)
						return (this.Parent as ITreeNodeItemAdapter).SHAPE;
					//親shapeとshape
					if ((_ta_shape & LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND) == LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND)
						return (this.Parent as ITreeNodeItemAdapter).SHAPE | _ta_shape;
				}
				//shape
				return _ta_shape;
			}
			set {
				_ta_shape = value;
			}
		}
		/// <summary>
		/// Hidden only when every BLOCK_OFF bit is set in the effective shape. The setter reads
		/// that effective shape and stores the result, which copies any merged parent bits into
		/// _ta_shape. A merging child whose parent is blocked still reads as hidden after
		/// NodeVisible = true.
		/// </summary>
		bool ITreeNodeItemAdapter.NodeVisible { 
			get { return (((ITreeNodeItemAdapter)this).SHAPE &  LVT.VIEW_ITEM_MASK_BLOCK_OFF) == LVT.VIEW_ITEM_MASK_BLOCK_OFF  ? false : true; }
			set { if (value) ((ITreeNodeItemAdapter)this).SHAPE = ((ITreeNodeItemAdapter)this).SHAPE &~ LVT.VIEW_ITEM_MASK_BLOCK_OFF; else ((ITreeNodeItemAdapter)this).SHAPE = ((ITreeNodeItemAdapter)this).SHAPE |  LVT.VIEW_ITEM_MASK_BLOCK_OFF; }
		}
		/// <summary>
		/// Reference state comes from IsRef here, whereas ForeColor below tests FullName.
		/// </summary>
		string ITreeNodeItemAdapter.GetImageKey() {
			if (IsRef) return ImageKeyRef ?? this.Name+"?LNK";
			return ImageKey ?? this.Name;
		}
		string ITreeNodeItemAdapter.GetSelectedImageKey() {
			if (IsRef) return ImageKeyRefSelected ?? this.Name+"?LNK";
			return ImageKeySelected ?? this.Name;
		}
		string ITreeNodeItemAdapter.NodeText {
			get { return this.Name; }
		}
		string ITreeNodeItemAdapter.NodeToolTip {
			get { return this.Name; }
		}
		/// <summary>
		/// Any entry with a non-null FullName is drawn in the reference color.
		/// </summary>
		Color ITreeNodeItemAdapter.ForeColor {
			get { Color fc = UPColors.Ok; if (FullName != null) fc = UPColors.Ref; return fc; }
		}
		Color ITreeNodeItemAdapter.BackColor {
			get { return Color.Transparent; }
		}
		FontStyle ITreeNodeItemAdapter.FontStyle {
			get { return FontStyle.Regular; }
		}
		/// <summary>
		/// Directories come before files, and hidden entries are skipped. The casts in each foreach
		/// throw InvalidCastException if a child is of another entry type.
		/// </summary>
		List<ITreeNodeItemAdapter> ITreeNodeItemAdapter.ITreeNodeItemAdapters {
			get {
				var children = new List<ITreeNodeItemAdapter>();
				//DIR
				foreach (UTZDirEntry de in this.DirEntries) 
					if (((ITreeNodeItemAdapter)de).NodeVisible) children.Add(de);
				//FILE
				foreach (UTZFileEntry fe in this.FileEntries) 
					if (((ITreeNodeItemAdapter)fe).NodeVisible) children.Add(fe);
				return children;
			}
		}
		/// <summary>
		/// Filters on list visibility, so one entry can show in the tree and not in the list, or
		/// the reverse.
		/// </summary>
		List<IListViewItemAdapter> ITreeNodeItemAdapter.IListViewItemAdapters {
			get {
				var children = new List<IListViewItemAdapter>();
				//DIR
				foreach (UTZDirEntry de in this.DirEntries) 
					if (((IListViewItemAdapter)de).ItemVisible) children.Add(de);
				//FILE
				foreach (UTZFileEntry fe in this.FileEntries) 
					if (((IListViewItemAdapter)fe).ItemVisible) children.Add(fe);
				return children;
			}
		}

		/// <summary>
		/// Even the list flags merge the parent's tree shape, so hiding a parent in the tree also
		/// hides merging children in the list.
		/// </summary>
		LVT IListViewItemAdapter.SHAPE {
			get { 
				if (this.Parent is ITreeNodeItemAdapter) {
					//parent.shape
					if ((_la_shape & LVT.VIEW_ITEM_BACK_SHAPE_REF) == LVT.VIEW_ITEM_BACK_SHAPE_REF)
						return (this.Parent as ITreeNodeItemAdapter).SHAPE;
					//親shapeとshape
					if ((_la_shape & LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND) == LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND)
						return (this.Parent as ITreeNodeItemAdapter).SHAPE | _la_shape;
				}
				//shape
				return _la_shape;
			}
			set {
				_la_shape = value;
			}
		}
		string IListViewItemAdapter.ItemGroup {
			get { return null; }
		}
		string IListViewItemAdapter.ItemText {
			get {return Name;}
		}
		string IListViewItemAdapter.ItemToolTip {
			get {return Name;}
		}
		/// <summary>
		/// Four columns match the file layout of base name, extension, size and last write. Only
		/// the first is filled for a directory.
		/// </summary>
		string[] IListViewItemAdapter.SubItemTexts { 
			get {return new string[]{Name, string.Empty, string.Empty,string.Empty};}
		}
		/// <summary>
		/// There is no setter, so list visibility changes only by writing the list SHAPE.
		/// </summary>
		bool IListViewItemAdapter.ItemVisible { 
			get { return (((IListViewItemAdapter)this).SHAPE &  LVT.VIEW_ITEM_MASK_BLOCK_OFF) == LVT.VIEW_ITEM_MASK_BLOCK_OFF  ? false : true;}
		}
		Color IListViewItemAdapter.ForeColor {
			get { return ((ITreeNodeItemAdapter)this).ForeColor;}
		}
		string IListViewItemAdapter.GetImageKey() { return ((ITreeNodeItemAdapter)this).GetImageKey(); }
		string IListViewItemAdapter.GetStateImageKey() { return null; }
		bool IListViewItemAdapter.UseItemStyleForSubItems {
			get { return true; }
		}
		Color IListViewItemAdapter.BackColor {get { return Color.Empty; }}
		Font IListViewItemAdapter.Font {get { return null; }}
		Color[] IListViewItemAdapter.SubItemForeColors {get { return null; }}
		Color[] IListViewItemAdapter.SubItemBackColors {get { return null; }}
		Font[] IListViewItemAdapter.SubItemFonts {get { return null; }}
	}

	/// <summary>
	/// File leaf. It has no children in either view and always uses the same image.
	/// </summary>
	public class UTZFileEntry : Uz.FileEntry, IListViewItemAdapter, ITreeNodeItemAdapter {
		/// <summary>
		/// Both flag sets merge the parent's flags by default. A new file is therefore hidden
		/// whenever its parent's shape carries BLOCK_OFF.
		/// </summary>
		private LVT _ta_shape = LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND;
		private LVT _la_shape = LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND;

		public UTZFileEntry(string srcfile) : base(srcfile) {}

		LVT ITreeNodeItemAdapter.SHAPE { 
			get {
				if (this.Parent is ITreeNodeItemAdapter) {
					//parent.shape
					if ((_ta_shape & LVT.VIEW_ITEM_BACK_SHAPE_REF) == LVT.VIEW_ITEM_BACK_SHAPE_REF)
						return (this.Parent as ITreeNodeItemAdapter).SHAPE;
					//親shapeとshape
					if ((_ta_shape & LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND) == LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND)
						return (this.Parent as ITreeNodeItemAdapter).SHAPE | _ta_shape;
				}
				//shape
				return _ta_shape;
			}
			set { _ta_shape = value; }
		}
		string ITreeNodeItemAdapter.NodeText {
			get {return Name;}
		}
		string ITreeNodeItemAdapter.NodeToolTip {
			get {return Name;}
		}
		bool ITreeNodeItemAdapter.NodeVisible { 
			get { return (((ITreeNodeItemAdapter)this).SHAPE &  LVT.VIEW_ITEM_MASK_BLOCK_OFF) == LVT.VIEW_ITEM_MASK_BLOCK_OFF  ? false : true; }
			set { if (value) ((ITreeNodeItemAdapter)this).SHAPE = ((ITreeNodeItemAdapter)this).SHAPE &~ LVT.VIEW_ITEM_MASK_BLOCK_OFF; else ((ITreeNodeItemAdapter)this).SHAPE = ((ITreeNodeItemAdapter)this).SHAPE |  LVT.VIEW_ITEM_MASK_BLOCK_OFF; }
		}
		string ITreeNodeItemAdapter.GetImageKey() {return "JOBREF";}
		string ITreeNodeItemAdapter.GetSelectedImageKey() {return "JOBREF";}
		Color ITreeNodeItemAdapter.ForeColor { get { return UPColors.Ok; }}
		Color ITreeNodeItemAdapter.BackColor { get {return Color.Transparent; }}
		FontStyle ITreeNodeItemAdapter.FontStyle {get { return FontStyle.Regular; }}
		/// <summary>
		/// New empty lists on each call, so callers may change them freely.
		/// </summary>
		List<ITreeNodeItemAdapter> ITreeNodeItemAdapter.ITreeNodeItemAdapters {
			get { return new List<ITreeNodeItemAdapter>();}
		}
		List<IListViewItemAdapter> ITreeNodeItemAdapter.IListViewItemAdapters {
			get { return new List<IListViewItemAdapter>();}
		}

		LVT IListViewItemAdapter.SHAPE {
			get { 
				if (this.Parent is ITreeNodeItemAdapter) {
					//parent.shape
					if ((_la_shape & LVT.VIEW_ITEM_BACK_SHAPE_REF) == LVT.VIEW_ITEM_BACK_SHAPE_REF)
						return (this.Parent as ITreeNodeItemAdapter).SHAPE;
					//親shapeとshape
					if ((_la_shape & LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND) == LVT.VIEW_ITEM_SHAPE_POSSIBLE_FRONTGROUND)
						return (this.Parent as ITreeNodeItemAdapter).SHAPE | _la_shape;
				}
				//shape
				return _la_shape;
			}
			set {
			 _la_shape = value;
			}
		}
		string IListViewItemAdapter.ItemGroup {
			get { return null; }
		}
		string IListViewItemAdapter.GetImageKey() { return ((ITreeNodeItemAdapter)this).GetImageKey(); }
		string IListViewItemAdapter.GetStateImageKey() { return null; }
		bool IListViewItemAdapter.ItemVisible {
			get { return (((IListViewItemAdapter)this).SHAPE &  LVT.VIEW_ITEM_MASK_BLOCK_OFF) == LVT.VIEW_ITEM_MASK_BLOCK_OFF  ? false : true;}
		}
		string IListViewItemAdapter.ItemText {
			get {return Name;}
		}
		/// <summary>
		/// For references, the tooltip shows the full path with the volume label instead of the
		/// bare name.
		/// </summary>
		string IListViewItemAdapter.ItemToolTip {
			get {
				var tip = Name;
				if (IsRef) tip = FullNameWithVolumeLabel;
				return tip;
			}
		}
		/// <summary>
		/// The extension is removed from the end of the name by an escaped, end-anchored pattern.
		/// For "report.txt" the pattern is "\.txt$", giving "report" and "txt". With no extension
		/// the pattern is just "$", so the name stays whole and the extension column is empty. The
		/// last column uses the "g" format.
		/// </summary>
		string[] IListViewItemAdapter.SubItemTexts { 
			get {
				return new string[]{System.Text.RegularExpressions.Regex.Replace(Name, string.Format("{0}$", System.Text.RegularExpressions.Regex.Escape(System.IO.Path.GetExtension(Name))),""), System.IO.Path.GetExtension(Name).Replace(".",""), USize.ToString(), LWrite.ToString("g")};
			}
		}
		Color IListViewItemAdapter.ForeColor {
			get { return ((ITreeNodeItemAdapter)this).ForeColor;}
		}
		bool IListViewItemAdapter.UseItemStyleForSubItems {
			get { return true; }
		}
		Color IListViewItemAdapter.BackColor {get { return Color.Empty; }}
		Font IListViewItemAdapter.Font {get { return null; }}
		Color[] IListViewItemAdapter.SubItemForeColors {get { return null; }}
		Color[] IListViewItemAdapter.SubItemBackColors {get { return null; }}
		Font[] IListViewItemAdapter.SubItemFonts {get { return null; }}
	}

	/// <summary>
	/// Overrides the base factory's creation hooks so directories, files and containers come out as
	/// this file's adapter types.
	/// </summary>
	public class UTZEntryFactory : EntryFactory {
		public static UTZEntryFactory Instance {get { return Singleton<UTZEntryFactory>.Instance; }}
		protected override IEntriesContainer<P> createEntriesContainer<P>(string workingDir, P parent) {
			return new UPTZEntriesContainer<P>(workingDir, parent);
		}
		protected override Uz.Entry createDirEntry(string path) {
			return new UTZDirEntry(path);
		}
		protected override Uz.Entry createFileEntry(string path) {
			return new UTZFileEntry(path);
		}
	}

	/// <summary>
	/// Root of the tree. The getters are virtual so subclasses can change how the root looks.
	/// </summary>
	[Serializable]
	public class UPTZEntriesContainer<P> : EntriesContainer<P>, ITreeNodeItemAdapter where P : class, IEntriesContainerParent {
		/// <summary>
		/// Returns null when there is no Container, or when the container's parent does not
		/// implement IUPTProject.
		/// </summary>
		public IUPTProject UPT {
			get {
				if (base.Container == null) return null;
				return Container.ContainerParent as IUPTProject;
			}
		}
		protected internal UPTZEntriesContainer(string workingDir, P parent) : base(workingDir, parent) {}

		/// <summary>
		/// The root never carries flags and always reports visible, so merging children always end
		/// up with just their own flags at the top. The setters ignore writes.
		/// </summary>
		public virtual LVT SHAPE { get { return default(LVT); } set {} }
		public virtual string NodeText { get { return Name; } }
		public virtual string NodeToolTip {get { return Name; } }
		public virtual bool NodeVisible { get { return true; } set {} }
		public virtual string GetImageKey() { return "CLDIR";}
		public virtual string GetSelectedImageKey() { return "OPDIR";}
		public virtual Color ForeColor { get { return UPColors.Ok;}}
		public virtual Color BackColor { get { return UPColors.BackNormal;}}
		public virtual FontStyle FontStyle { get { return FontStyle.Regular;}}
		/// <summary>
		/// Only directories appear under the root in the tree. Files at the root level show only in
		/// the list.
		/// </summary>
		public virtual List<ITreeNodeItemAdapter> ITreeNodeItemAdapters {
			get {
				var children = new List<ITreeNodeItemAdapter>();
				foreach (ITreeNodeItemAdapter de in this.DirEntries) 
					if (de.NodeVisible) children.Add(de);
				return children;
			}
		}
		/// <summary>
		/// Directories come first, then files, each filtered by list visibility.
		/// </summary>
		public virtual List<IListViewItemAdapter> IListViewItemAdapters {
			get {
				var children = new List<IListViewItemAdapter>();
				foreach (IListViewItemAdapter de in this.DirEntries) 
					if (de.ItemVisible) children.Add(de);
				foreach (IListViewItemAdapter fe in this.FileEntries) 
					if (fe.ItemVisible) children.Add(fe);
				return children;
			}
		}
	}
}
