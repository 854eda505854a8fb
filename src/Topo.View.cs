/*
 * Part of the Topo class: private passes that tidy the loaded topology, plus the view layer that
 * shows it in tree, list and grid controls. deleteExtraMotors, extendDOVarRefs, extendDOProps and
 * generateDevices walk every bus and slave, or every linked variable, and change components and
 * variables in place. The grid members switch between two layouts: a five-column editable row when
 * the parent project has a UI that is not in compare mode, and a compare row otherwise. CellTypes,
 * CellObjects, CellStyles, CellReadOnlyStates and ComboCellsItems line up by column index, so a
 * change to one column must be made in all of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using UpControlLib;
using UPDData;
using UPRes;
using UPTX;

namespace UPTData
{
	public partial class Topo: TopoContainerElement, IListViewItemAdapter, IDataGridViewRowAdapter
	{
		#region Properties
		/// <summary>
		/// System.Version compares each part as a number, so "5.10" has minor 10 and "4.92" has
		/// minor 92; Vers51 therefore sorts after 5.9 and is not equal to 5.1.
		/// </summary>
		private static System.Version Vers26 = new System.Version("2.6");
		private static System.Version Vers27 = new System.Version("2.7");
		private static System.Version Vers44 = new System.Version("4.4");
		private static System.Version Vers45 = new System.Version("4.5");
		private static System.Version Vers46 = new System.Version("4.6");
		private static System.Version Vers47 = new System.Version("4.7");
		private static System.Version Vers48 = new System.Version("4.8");
		private static System.Version Vers492 = new System.Version("4.92");
		private static System.Version Vers51 = new System.Version("5.10");
		private static System.Version Vers52 = new System.Version("5.20");
		
		private void deleteExtraMotors()
		{
			foreach(Bus bus in Busses)
				foreach(Slave slave in bus.Slaves)
				{
					// The component list is fetched once per slave and reused by all three passes;
					// FindAll builds a separate list, so detaching inside ForEach does not change
					// the list being iterated.
					ComponentList comps = slave.GetComps();
					// First pass: a motor under a MotorModule that has a DOVar is detached when
					// the same slave has a SMWithEncDevice motor bound to that DOVar on SM number
					// 1.
					comps.FindAll(comp => comp is MotorComp && comp.ParentComp is MotorModule && (comp.ParentComp as MotorModule).DOVar != null).ForEach(comp => 
							{
								if (comps.Exists(c => c is MotorComp && c.Device is SMWithEncDevice && (c.Device as SMWithEncDevice).DOVar == (comp.ParentComp as MotorModule).DOVar && (c.Device as SMWithEncDevice).SM != null && (c.Device as SMWithEncDevice).SM.SmNr == 1))
									comp.ParentConn.Comp = null;
							});
					// Second pass matches by CompNr instead: a module motor with CompNr 3 is
					// detached if a SMWithEncDevice motor with CompNr 3 exists on the slave.
					comps.FindAll(comp => comp is MotorComp && comp.ParentComp is MotorModule && comp.CompNr.HasValue).ForEach(comp => 
							{
								if (comps.Exists(c => c is MotorComp && c.Device is SMWithEncDevice && c.CompNr == comp.CompNr))
									comp.ParentConn.Comp = null;
							});
					// Third pass detaches every motor hanging off an encoder unless its device is
					// a SMWithEncDevice.
					comps.FindAll(comp => comp is MotorComp && comp.ParentComp is EncoderComp && !(comp.Device is SMWithEncDevice)).ForEach(comp => 
							{
								comp.ParentConn.Comp = null;
							});
				}
		}

		private void extendDOVarRefs()
		{
			DOVarList vars = GetLinkedVars();
			DOVarList extendedVars = new DOVarList();
			foreach (TopoDOVar var in vars)
				foreach(DOCompBase comp in var.LinkedComps)
					if (comp is DOComp)
					{
						TopoDOVar duplicatedVar;
						// The break statements end the inner loop, so each variable is judged
						// once, at its first DOComp. A same-named variable with different
						// properties is still added, so the list can hold two entries with one
						// name.
						if ((duplicatedVar = extendedVars.GetVarByVarName(var.Name) as TopoDOVar) != null
							&& var.PropsEquals(duplicatedVar, false))
							break;
						
						extendedVars.Add(var);
						break;
					}

			foreach (Component comp in GetComps())
				if (comp is DORefComp && (comp as DORefComp).DOVar != null)
				{
					TopoDOVar extendedVar;
					// A DORefComp is re-pointed to whichever entry GetVarByVarName returns for its
					// name; one whose name is not in the list keeps its current variable.
					if ((extendedVar = extendedVars.GetVarByVarName((comp as DORefComp).DOVar.Name) as TopoDOVar) != null)
						(comp as DORefComp).DOVar = extendedVar;
				}
		}
		
		/// <summary>
		/// Only variables still typed UNKNOWN change; each takes the PreferedDOType of its first
		/// linked DOComp, and one with no DOComp stays UNKNOWN.
		/// </summary>
		private void extendDOProps()
		{
			foreach (TopoDOVar var in GetLinkedVars())
				if (var.DOType == DOTYPE.UNKNOWN)
					foreach(DOCompBase comp in var.LinkedComps)
						if (comp is DOComp)
						{
							var.DOType = comp.PreferedDOType;
							break;
						}
		}
		
		private void generateDevices()
		{
			foreach (Bus bus in Busses)
				foreach (Slave slave in bus.Slaves)
				{
					// ToArray takes a snapshot of the names before Device.Create runs on the
					// groups.
					string[] deviceNames = slave.GetDeviceNames().ToArray();
					foreach (string deviceName in deviceNames)
					{
						ComponentList comps = slave.GetInternalCompsOfDevice(deviceName);
						if (comps.Count > 0)
						{
							// The loop always breaks, so only the first encoder counts; its motor
							// joins the group if it is set and not already present.
							foreach (Component encoder in comps.FindAll(c => c is EncoderComp))
							{
								MotorComp motor  = (encoder as EncoderComp).Mot;
								if (motor == null || comps.Contains(motor))
									break;
								comps.Add(motor);
								break;
							}
							Device.Create(comps);
						}
					}
					// Components without a device name each get a one-component device. This must
					// run before the next line clears every DeviceName, or every component would
					// match this filter.
					slave.GetComps().FindAll(c => c.DeviceName == null).ForEach(c =>
						{
							Device.Create(new ComponentList{c});
						});
					slave.GetComps().ForEach(comp => comp.DeviceName = null);
				}
		}
		#endregion
		
		#region TopoElement override
		/// <summary>
		/// The same key selects the icon from Images.ResourceManager for the first grid cell.
		/// </summary>
		public override string GetImageKey()
		{
			return "TOPOLOGY";
		}

		public override string NodeText{	get {return ItemText;}}
		public override string NodeToolTip{	get {return Name;}}
		public override List<ITreeNodeItemAdapter> ITreeNodeItemAdapters
		{
			get
			{
				// The busses are copied, so callers get a separate list of the child nodes.
				return new List<ITreeNodeItemAdapter>(_busses.ToArray());
			}
		}
		/// <summary>
		/// A topology named A shows as "A*" when it or any sub-element is modified.
		/// </summary>
		public override string ItemText{	get {return Name + (Modified || IsSubModified() ? "*" : string.Empty);}}
		public override string[] SubItemTexts {get {return new string[]{ItemText, _lastchange};}}
		public override string ItemGroup	{get {return null;}}
		public override string ItemToolTip	{get {return Name;}}
		public override bool ItemVisible{get {return true;}}

		// IDataGridViewRowAdapter
		[XmlIgnore]
		Type[] IDataGridViewRowAdapter.CellTypes
		{
			get
			{
				// Normal layout: icon, name, mode, version, last change. The version cell is
				// USTVERS only for UST and UTZVERS for every other mode.
				return 
					ParentProject != null && ParentProject.UI != null && !ParentProject.UI.CompareMode ?
					new Type[]{typeof(Image), typeof(string), typeof(TOPOMODE), Mode == TOPOMODE.UST ? typeof(USTVERS) : typeof(UTZVERS), typeof(string)}
					: base.CellTypes;
			}
		}
		[XmlIgnore]
		object[] IDataGridViewRowAdapter.CellObjects
		{
			get
			{
				// The compare row has three values: the icon, a null second cell and the name in
				// the third.
				return 
					ParentProject != null && ParentProject.UI != null && !ParentProject.UI.CompareMode ?
					new object[]{Images.ResourceManager.GetObject(GetImageKey()) as Image, NodeText, Mode, Mode == TOPOMODE.UST ? (object)USTVersion : (object)UTZVersion, LastChange}
					: new object[]{Images.ResourceManager.GetObject(GetImageKey()) as Image, null, NodeText};
			}
		}
		[XmlIgnore]
		DataGridViewCellStyle IDataGridViewRowAdapter.RowDefaultCellStyle
		{ 
			get 
			{
				DataGridViewCellStyle style = base.RowDefaultCellStyle;
				// && binds tighter than ||, so this style also applies in compare mode whenever
				// the NOTUPLOADING bit is set in _shapeMask.
				if (ParentProject != null && ParentProject.UI != null && !ParentProject.UI.CompareMode || (_shapeMask & SHAPECODE.NOTUPLOADING) == SHAPECODE.NOTUPLOADING)
				{
					style.Font = new Font("Arial", 9);
					style.BackColor = UPColors.BackNormal;
				}
				return style;
			}
		}
		[Browsable(false), XmlIgnore]
		public override DataGridViewCellStyle[] CellStyles
		{ 
			get 
			{
				DataGridViewCellStyle[] styles = base.CellStyles;
				if (ParentProject != null && ParentProject.UI != null && !ParentProject.UI.CompareMode || (_shapeMask & SHAPECODE.NOTUPLOADING) == SHAPECODE.NOTUPLOADING)
				{
					for(int i = 0; i < styles.Length; i++)
					{
						styles[i] = new DataGridViewCellStyle();
						styles[i].Font = new Font("Arial", 9);
						// Column 3 is the version cell; it is greyed when no slave on any bus has
						// a Cu, matching its read-only flag below.
						if (i == 3)
						{
							if (!Busses.Any(b => b.Slaves.Any(s => s.Cu != null)))
							{
								styles[i].BackColor = UPColors.BackReadOnly;
								continue;
							}
						}
						styles[i].BackColor = UPColors.BackNormal;
					}
				}
				else
					for(int i = 0; i < styles.Length; i++)
					{
						styles[i] = new DataGridViewCellStyle();
						styles[i].Font = new Font("Courier New", 9);
						// In the compare layout only column 2 gets the editable colour, and only
						// when the topology is not ReadOnly, matching index 2 of the compare
						// read-only array.
						if (i == 2 && !ReadOnly)
							styles[i].BackColor = UPColors.BackNormal;
						else
							styles[i].BackColor = UPColors.BackReadOnly;
					}
				return styles;
			}
		}
		
		[XmlIgnore]
		public override bool[] CellReadOnlyStates
		{ 
			get 
			{
				// Normal layout: the version cell locks when no slave has a Cu, and last change is
				// always locked. Compare layout: only column 2 can be edited, and only when
				// ReadOnly is false.
				return ParentProject != null && ParentProject.UI != null && !ParentProject.UI.CompareMode ? 
									new bool[]{false, false, false, !Busses.Any(b => b.Slaves.Any(s => s.Cu != null)), true}
									:new bool[]{true, true, ReadOnly, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true};
			}
		}
		[XmlIgnore]
		bool IDataGridViewRowAdapter.RowReadOnlyState
		{ 
			get
			{
				return false;
			}
		}
		[XmlIgnore]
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
		[XmlIgnore]
		string IDataGridViewRowAdapter.RowHeaderText
		{ 
			get 
			{
				// The name goes into the row header only outside the normal layout, since the
				// normal layout shows it in column 1.
				return ParentProject != null && ParentProject.UI != null && !ParentProject.UI.CompareMode ? null : Name;
			} 
		}
		[XmlIgnore]
		object[][] IDataGridViewRowAdapter.ComboCellsItems
		{ 
			get 
			{
				// Null is returned only when a UI exists and is in compare mode; without a project
				// or UI the items are still built.
				if (ParentProject != null && ParentProject.UI != null && ParentProject.UI.CompareMode)
					return null;
				
				List<object> modeItems = new List<object>();
				List<object> versionItems = new List<object>();
				foreach (object val in Enum.GetValues(typeof(TOPOMODE)))
					modeItems.Add((TOPOMODE)val);
				// UTZ and NC share the UTZVERS list with UNKNOWN left out so it cannot be picked;
				// every other mode offers all USTVERS values.
				if (Mode == TOPOMODE.UTZ || Mode == TOPOMODE.NC)
				{
					foreach (object val in Enum.GetValues(typeof(UTZVERS)))
						if ((UTZVERS)val != UTZVERS.UNKNOWN)
							versionItems.Add((UTZVERS)val);
				}
				else
				{
					foreach (object val in Enum.GetValues(typeof(USTVERS)))
						versionItems.Add((USTVERS)val);
				}

				// Positions follow the columns: the mode choices go at index 2 and the version
				// choices at index 3.
				return new object[][]{null, null, modeItems.ToArray(), versionItems.ToArray(), null};
			}
		}
		#endregion
	}
}
