/*
 * Supplies default tree-node display values for catalog UI elements, and subclasses override the
 * virtual members to give text, images and children. Display members carry XmlIgnore, so XML
 * serialization keeps Enabled and Visible, and Enabled also sets the text color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using UpControlLib;

namespace UPTData
{
	[Serializable]
	public abstract class SinCatalogUIElementBase : ITreeNodeItemAdapter
	{
		#region 属性
		/// <summary>
		/// Starts true, while Visible starts false.
		/// </summary>
		private bool _enabled = true;
		public bool Enabled { get => _enabled; set => _enabled = value; }

		private bool _visible;
		public bool Visible { get => _visible; set => _visible = value; }

		#endregion


		#region 构造函数

		protected SinCatalogUIElementBase()
		{
		}

		#endregion

		#region ITreeNodeItemAdapter 成员

		public virtual string GetImageKey()
		{
			return "UNKNOWN";
		}

		public virtual string GetSelectedImageKey()
		{
			// Selected nodes reuse the normal image unless overridden.
			return GetImageKey();
		}

		private VIEW_ITEM_SHAPE_MASKS _shapeMask;
		[XmlIgnore]
		public virtual VIEW_ITEM_SHAPE_MASKS SHAPE
		{
			get { return _shapeMask; }
			set { _shapeMask = value; }
		}

		[XmlIgnore]
		public virtual string NodeText { get { return null; } }

		[XmlIgnore]
		public virtual string NodeToolTip => NodeText;

		[XmlIgnore]
		public virtual Color ForeColor => Enabled ? Color.Black : Color.LightGray;

		[XmlIgnore]
		public virtual Color BackColor => Color.Empty;

		[XmlIgnore]
		public virtual System.Drawing.FontStyle FontStyle => FontStyle.Regular;

		[XmlIgnore]
		public virtual bool NodeVisible { get => true; set { } }

		[XmlIgnore]
		public virtual List<ITreeNodeItemAdapter> ITreeNodeItemAdapters => new List<ITreeNodeItemAdapter>();

		#region IListViewItemAdapter 成员
		[XmlIgnore]
		public virtual List<IListViewItemAdapter> IListViewItemAdapters => new List<IListViewItemAdapter>();
		#endregion
		#endregion
	}
}
