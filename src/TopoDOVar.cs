using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using UpControlLib;
using UPDData;
using UPRes;
using UPVerify;
using UPTX;
using System.Linq.Expressions;

namespace UPTData
{
	/// <summary>
	/// DO-Variable mit Zusatzfunktionen
	/// </summary>
	[Serializable]
	[XmlRoot("dovar")]
	[Editor(typeof(DOVarEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(DOVarTypeConverter))]
	[UpGlobalizedType("DOVar")]
	[DebuggerDisplay("{this.GetType()} Name={Name}")]
	public class TopoDOVar : UPTX.DOVar, IDataGridViewRowAdapter
	{
		public TopoDOVar ()
		{
			// The preconfiguration always has three entries: one control entry and encoder entries
			// 0 and 1. Callers index and iterate this array without null checks.
			_admPreconfig = new ADMPreconfigBaseEntry[3];
			_admPreconfig[0] = new ADMPreconfigCtrlEntry(this);
			_admPreconfig[1] = new ADMPreconfigEncEntry(this, 0);
			_admPreconfig[2] = new ADMPreconfigEncEntry(this, 1);
		}

		public class DynPropsEventArgs : EventArgs
		{
			public UpPropertyAttributes attributes;

			public DynPropsEventArgs(UpPropertyAttributes attr)
			{
				this.attributes = attr;
			}
		}

		public delegate void DynPropsEventHandler(object sender, DynPropsEventArgs e);

		/// <summary>
		/// Dient zur dynamische Änderung der Attribute in diese Klasse
		/// </summary>
		[Description("Tritt auf, wenn die Attribute für diese Eigenschaft dynamisch geändert werden")]
		[field: NonSerialized]
		public event DynPropsEventHandler DynProps;
		protected virtual void OnDynProps(DynPropsEventArgs e)
		{
			if (DynProps != null)
				DynProps(this, e);
		}

		/// <summary>
		/// Aktueller Path des übergeordneten Strukturknotens (Singleton-DO: Name von Struktur-DO, Multiple-Do: Name von DO-Element [(Element-Idx+1)])
		/// </summary>
		private string _dataPathAbs;

		private bool _isRefVarWithoutBase = false;
		private string _arcExtension = null;

		[Serializable]
		public class ADMPreparetion
		{
			public int AxNr { get; set; }
			public string AxName { get; set; }
			public int DrNr { get; set; }
		}

		/// <summary>
		/// Handy-Statusfeld
		/// </summary>
		private string[] _admrepresentationDisplay = null;

		private DOSTATE _doState = DOSTATE.ACTIVE;

		[NonSerialized]
		private List<DOCompBase> _linkedComps = new List<DOCompBase>();

		private List<Component> _projectedComps = new List<Component>();

		private ADMPreconfigBaseEntry[] _admPreconfig = null;

		/// <summary>
		/// Name der DO-Variablen.
		/// Aufgrund von Namesbeschränkunge in versch. DO-Dateien kann es zu Redundanzen kommen. Bei ProjektDO bei einigen Formaten schon direkt,
		/// bei Libraries erst bei abschließender Auswertung aller Libraries.
		/// Darstellungsname, wird mit speziellen Methoden innerhalb der DO festgelegt
		/// </summary>
		[XmlIgnore]
		public override string Name {
			get { return base.Name; }
			set 
			{ 
				base.Name = value;
				updateADMRepresentationDisplay();
			}
		}

		/// <summary>
		/// Variable eines DOs
		/// </summary>
		[XmlAttribute("var")]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		[UpPropertyOrder(0)]
		public override string DOVarName {
			get { return Name; }
			set { Name = value; }
		}

		/// <summary>
		/// DO-Typ, der von der übergeordneten DO-Struktur abhängt.
		/// </summary>
		[XmlIgnore]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		[UpPropertyOrder(2)]
		[ReadOnly(true)]
		public override DOTYPE DOType {
			get { return base.DOType; }
			set { base.DOType = value; }
		}

		/// <summary>
		/// DO-Nummer ist optional und wird aufgrund der Instanzenverwaltungen verborgen
		/// </summary>
		[XmlIgnore]
		[UpPropertyOrder(3)]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		public override ushort? DONr {
			get { return base.DONr; }
			set 
			{ 
				base.DONr = value;
				updateADMRepresentationDisplay();
			}
		}

		/// <summary>
		/// Ändert einen DO- und DO-Var-Namen auf einen neuen Namen. Falls es Daten-DOver gibt, dann werden zusätzlich diese hier umbenannt
		/// </summary>
		/// <param name="name">String</param>
		public override void Rename(string name)
		{		
			// The data file is renamed before base.Rename. The new path keeps the directory and
			// extension of the old file, so "dir/A.xml" renamed to B becomes "dir/B.xml".
			// DataPathAbs is updated even when the file does not exist, and File.Move throws if
			// the target already exists.
			if (ParentLib != null && DataPathAbs != null)
			{
				// falls Daten gibt, muss die XML-Datei umbenannt werden.
				string file = DataPathAbs;
				string pathnew = Path.Combine(Path.GetDirectoryName(file), name + Path.GetExtension(file));
				if (File.Exists(file))
					File.Move(file, pathnew);
				DataPathAbs = pathnew;
			}
			base.Rename(name);
		}

		/// <summary>
		/// DO-Display-Name ist optional und wird aufgrund der Instanzenverwaltungen verborgen
		/// </summary>
		[XmlAttribute("name")]
		[UpPropertyOrder(4)]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		public override string DOName {
			get { return base.DOName; }
			set 
			{ 
				base.DOName = value;
				updateADMRepresentationDisplay();
			}
		}

		/// <summary>
		/// DO-Zustand
		/// </summary>
		[XmlAttribute("state")]
		[UpPropertyOrder(5)]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		[DefaultValue(DOSTATE.ACTIVE)]
		public virtual DOSTATE DOState
		{
			get { return _doState; }
			set { _doState = value; }
		}

		/// <summary>
		/// The list keeps only entries whose names start with p or r followed by digits.
		/// </summary>
		private DataList _dataList = new DataList(@"^(p|r)[0-9]+.*", string.Empty);
		/// <summary>
		/// DO-Daten
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public DataList DataList 
		{
			get{ return _dataList; }
			set { _dataList = value; }
		}

		/// <summary>
		/// DO-Display-Text ist optional und wird aufgrund der Instanzenverwaltungen verborgen
		/// </summary>
		[XmlAttribute("desc")]
		[UpPropertyOrder(7)]
		[Browsable(true)]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		public override string DODesc {
			get { return base.DODesc; }
			set { base.DODesc = value; }
		}

		/// <summary>
		/// Listet alle DO-Daten auf, falls die bezogene XML-Datei existent ist.
		/// </summary>
		[XmlIgnore]
		[UpPropertyOrder(8)]
		[Browsable(false)]
		[TypeConverter(typeof(UPYesNoBoolConverter))]
		[UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
		public bool HasData 
		{
			// This is true only when at least one entry has a value and is not default, and a data
			// path is set. The list alone is not enough.
			get { return _dataList?.Count(dat => dat.Value != null && !dat.Default) > 0 && DataPathAbs != null; } 
		}

		/// <summary>
		/// Aktueller Path des übergeordneten Strukturknotens (Singleton-DO: Name von Struktur-DO, Multiple-Do: Name von DO-Element [(Element-Idx+1)])
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public string DataPathAbs
		{
			get { return _dataPathAbs; }
			set { _dataPathAbs = value; }
		}

		/// <summary>
		/// DO-Lib, wo diese DO enthalten ist
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public TopoDOVarLib ParentLib {
			get { return ParentObject as TopoDOVarLib; } 
			set { ParentObject = value; }
		}

		/// <summary>
		/// Gibt an, ob es einen Konstrukt für eine DO-Var ohne ein dazugehöriges DO-Element vorhanden ist
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public bool IsVarWithoutBase {
			get { return _isRefVarWithoutBase; }
			set 
			{
				_isRefVarWithoutBase = value;
				if (value)
				{
					// A variable without a base keeps only its name. All DO fields and the data
					// are dropped, so HasData becomes false.
					_doname = null;
					_donr = null;
					_doDesc = null;
					_doType = default(DOTYPE);
					_dataList.Clear();
				}
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public string ArcExtension {
			get { return _arcExtension; }
			set { _arcExtension = value; }
		}

		[XmlIgnore]
		[Browsable(false)]
		public bool IsArcVar {
			get { return _arcExtension != null;  }
		}

		/// <summary>
		/// Enthält das bzw. die zugehörige Komponente des DO
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public List<DOCompBase> LinkedComps
		{
			// The field is not serialized, so after deserialization it is null. Here it is
			// recreated lazily.
			get { return _linkedComps ?? (_linkedComps = new List<DOCompBase>()); }
		}

		/// <summary>
		/// Enthält die in dem Projet eingefügten zugehörigen Komponenten des DO
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public List<Component> ProjectedComps
		{
			get { return _projectedComps ?? (_projectedComps = new List<Component>()); }
		}

		/// <summary>
		/// Liefert die mit dem DO verbundene Komponenten.
		/// Rückgabewert: Liste mit einem Verweis auf die mit dem DO verbundene Comp
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public List<Component> AllComps
		{
			get
			{
				List<Component> comps = new List<Component>();
				foreach (DOCompBase cmp in LinkedComps)
				{
					// Entries are checked before adding, so a component reachable from several
					// linked components or projected components is listed once.
					if (!comps.Contains(cmp))
					{
						comps.Add(cmp);
					}
					getAllDOSubComps(cmp, comps);
				}
				foreach (Component cmp in ProjectedComps)
				{
					if (!comps.Contains(cmp))
					{
						comps.Add(cmp);
					}
				}
				return comps;
			}
		}

		/// <summary>
		/// Liefert alle im Projekt eingesetzten DO-Komponenten vom angegebenen Typ die noch nicht verknüpft sind.
		/// </summary>
		/// <param name="compType">DOComponente-Typ</param>
		/// <returns>Gibt eine Liste mit allen nicht verknüpfter Komponente zurück</returns>
		public List<Component> GetUnusedProjectedComps(Type compType)
		{
			List<Component> comps = new List<Component>();
			// Without a parent library nothing counts as used, so every projected component of the
			// requested exact type is returned. Subtypes are not matched.
			List<Component> usedcomps = ParentLib != null ? ParentLib.ParentHandler.ParentTopo.GetComps() : new ComponentList();
			foreach (Component cmp in ProjectedComps)
			{
				if (!usedcomps.Contains(cmp) && cmp.GetType() == compType)
				{
					comps.Add(cmp);
				}
			}
			return comps;
		}

		/// <summary>
		/// Hilfsmethode für den rekursiven Zugriff der untergeordneten Komponenten des übergebenen Component. 
		/// </summary>
		/// <param name="comp">Übergeordnete Component. Rückgabe der Comp's erfolgt mittels Rückgabeparameter comps.</param>
		/// <param name="comps">Enthält die gefundenen untergeordneten Comp's</param>
		public void getAllDOSubComps(Component comp, List<Component> comps)
		{
			// Already collected components are not descended into again, which stops the recursion
			// on cyclic connections.
			comp.GetNonCliQConnections().ForEach(con =>
			{
				if (con.Comp != null && !comps.Contains(con.Comp))
				{
					comps.Add(con.Comp);
					getAllDOSubComps(con.Comp, comps);
				}
			});
		}

		/// <summary>
		/// Liefert die Darstellungsname zur Handy-Tabelle
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string[] AdmRepresentationDisplayString
		{
			get { return _admrepresentationDisplay; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public ADMPreconfigBaseEntry[] ADMPreconfig
		{
			get { return _admPreconfig; }
		}

		public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(TopoDOVar).FullName);


		/// <summary>
		/// Tiefenkopie des Exemplars
		/// </summary>
		/// <returns>DOVar</returns>
		public TopoDOVar Clone()
		{
			TopoDOVar res = base.Clone() as TopoDOVar;
			// The clone starts with no projected components, so they stay owned by the original.
			res._projectedComps = new List<Component>();
			return res;
		}

		/// <summary>
		/// Vergleicht zwei Exemplare miteinander nach Namen, Nummer, Beschreibung
		/// </summary>
		/// <param name="dovar"></param>
		/// <returns></returns>
		public bool PropsEquals(TopoDOVar dovar, bool checkData)
		{
			// This flag is true when some data entry has the same Nr and Idx in both lists but a
			// different Value, and such a difference makes the method return false.
			bool dataDiffers = checkData && _dataList != null && dovar.DataList != null
				&& _dataList.Exists(d => dovar.DataList.Exists(d2 => d2.Nr == d.Nr && d2.Idx == d.Idx && d2.Value != d.Value));

			return base.PropsEquals(dovar) && !dataDiffers;
		}

		/// <summary>
		/// Aktualisiert dieses Exemplar
		/// </summary>
		/// <param name="dovar">Zu aktualisierendes Exemplar</param>
		/// <returns>True falls Aktualisiert wurde; False falls keine Aktualisierung erforderlich war</returns>
		public override bool Update(UPTX.DOVar dovar)
		{
			if (dovar != null)
			{
				// The casts to TopoDOVar assume the argument is a TopoDOVar. Any other DOVar makes
				// the cast null and throws here.
				bool isModified = !NameEquals(dovar) || !PropsEquals(dovar) || _isRefVarWithoutBase != (dovar as TopoDOVar).IsVarWithoutBase;
				if (isModified)
				{
					Name = dovar.Name;
					DONr = dovar.DONr;
					DOName = dovar.DOName;
					DODesc = dovar.DODesc;
					DOType = dovar.DOType;
					// The data list is cleared only when the source has no data. Otherwise the
					// local entries are kept as they are, because data values are not copied.
					if (!(dovar as TopoDOVar).HasData && _dataList != null) _dataList.Clear();
					// This is set after the other fields, because setting it to true wipes the
					// name, number, description, type and data list just assigned.
					IsVarWithoutBase = (dovar as TopoDOVar).IsVarWithoutBase;
					SetModified();
				}
				return isModified;
			}

			return false;
		}

		/// <summary>
		/// Prüft diese DO auf Konsistenz
		/// </summary>
		/// <returns>Liste der gefundenen Prüfergebnisse</returns>
		public override List<VerifyResult> Verify()
		{
			List<VerifyResult> res = base.Verify();
			if ((ParentLib?.ParentHandler?.ParentTopo != null ? ParentLib.ParentHandler.ParentTopo.Mode : (TOPOMODE)0) != (TOPOMODE)0)
			{
				if (DOType != DOTYPE.NONE)
				{
					if (DOType < DOTYPE.DRVDEV_CU_CTRL)
					{
						// Types below DRVDEV_CU_CTRL must have number 1, except NONE and the enum
						// default. A null number fails this test too, because null != 1.
						if (DOType != default(DOTYPE) && DONr != 1)
						{
							res.Add(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DONR,
								StringsUPT.VerifyDONrMsg, StringsUPT.VerifyDONrForCUInfo, this));
						}
					}
					else
					{
						// Outside OLD mode every type from DRVDEV_CU_CTRL up needs a number in
						// 2..54, or exactly 61 or 62. For example 55 and 60 are rejected, and so
						// is null.
						if (DONr == null || (DONr < 2 || DONr > 54) && DONr != 61 && DONr != 62)
						{
							res.Add(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DONR,
								StringsUPT.VerifyDONrMsg, StringsUPT.VerifyDONrRangeInfo, this));
						}
					}
				}
			}
			else // OLD
			{
				// check exception for CU to allow nr 1> in old mode
				if (DOType != DOTYPE.NONE && DONr != null)
				{			
					// In OLD mode 1 is also accepted and a missing number is not checked. The
					// allowed values are 1..54, 61 and 62.
					if ((DONr < 1 || DONr > 54) && DONr != 61 && DONr != 62)
						res.Add(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DONR,
							StringsUPT.VerifyDONrMsg, StringsUPT.VerifyDONrRangeOldInfo, this));
				}
			}

			return res;
		}

		/// <summary>
		/// Dynamische Handhabung von Eigenschaften, falls verschiedene Eigenschaften wegfallen oder wieder eingeblendet werden
		/// falls spezielle Bedingungen für die Eigenschaften bestehen.
		/// </summary>
		/// <param name="attributes">UpPropertyAttributes</param>
		public virtual void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
		{
			// in a Var -> make fields invisible
			if (IsVarWithoutBase)
			{
				attributes.IsBrowsable = false;
			}

			// in a Ref -> make fields readonly 
			if ((ParentLib != null && (ParentLib.ParentHandler.IsRef || ParentLib.ParentHandler.ParentTopo == null || ParentLib.ParentHandler.ParentTopo.ReadOnly))
				|| (DOType == DOTYPE.MASTER || DOType == DOTYPE.IOMODUL || DOType == DOTYPE.ENCODER || DOType == DOTYPE.NONE) && Regex.IsMatch(attributes.Name, "(DONr)"))
			{
				attributes.IsReadOnly = true;
			}		
			else if(attributes.Name.Equals(PropertyHandler.GetPropertyName<DOSTATE>(() => DOState)) && !isTypeWithDoState(DOType))
			{
				attributes.IsReadOnly = true;
			}

			// Subscribers run after the defaults are applied, so they can override them.
			OnDynProps(new DynPropsEventArgs(attributes));
		}

		public override void SetModified()
		{
			base.SetModified();
			// diese dovar an allen verknüpften comps modified setzen
			LinkedComps.ForEach(comp => comp.NotifySubChange(this, this));
		}

		public override void ResetModified()
		{
			// Linked components are notified only when this object was actually modified.
			// Projected components and preconfiguration entries are always reset.
			if (_modified)
			{
				base.ResetModified();
				LinkedComps.ForEach(comp => comp.NotifySubChange(this, this));
			}
			// nicht verknüpfte done ohne comp
			ProjectedComps.ForEach(c => c.ResetModified());
			Array.ForEach(ADMPreconfig, entry => entry.ResetModified());
		}

		public override void SetParents()
		{
			base.SetParents();
			Array.ForEach(ADMPreconfig, ent => { ent.ParentObject = this; ent.SetParents(); });
		}

		public void GenerateDefaultPsFile(string newPath)
		{
			using (FileStream fs = File.Create(newPath))
			{
				// The writer is not disposed. Flush pushes the header into the file before the
				// using block closes the stream.
				StreamWriter writer = new StreamWriter(fs);
				writer.WriteLine("[SINUMERIK_HEADER]");
				writer.WriteLine();
				writer.WriteLine("[SINAMICS_HEADER]");
				writer.WriteLine();
				writer.WriteLine("[PARAMETER]");
				writer.Flush();
			}
		}

		/// <summary>
		/// Ueberprueft ob der eingegebene Name für eine Component gueltig ist. 
		/// </summary>
		/// <param name="name">Component-Name</param>
		/// <returns>TRUE wenn der Name fuer eine Component gueltig ist.</returns>
		public bool ValidateCompName(string name)
		{
			// A warning is shown and false is returned when a projected component already has this
			// name. The comparison is case-sensitive.
			if (ProjectedComps.Any(c => c.Name == name))
			{
				_msg.WarningHandler(StringsUPT.CompExistsInProjektetCompsFormat(name, Name));
			}
			else
				return true;

			return false;
		}

		public override bool IsSubModified()
		{
			return ProjectedComps.Any(c => c.Modified) || ADMPreconfig.Any(entry => entry.Modified);
		}

		private void updateADMRepresentationDisplay()
		{
			// This is rebuilt whenever the name, number or display name changes. A null DONr gives
			// an empty string here.
			_admrepresentationDisplay = new string[]
			{
			Name,
			DONr.ToString(), 
			DOName
			};
		}

		private bool isTypeWithDoState(DOTYPE type)
		{
			return type >= DOTYPE.DRVDEV_CU_CTRL;
		}

		#region IDataGridViewRowAdapter

		[XmlIgnore]
		[Browsable(false)]
		public override Type[] CellTypes
		{
			get
			{
				// The order must match CellObjects and the ColIndex values used below.
				return new Type[]
				{
					typeof(Image), 
					typeof(string), 
					typeof(DOTYPE),
					typeof(ushort?),
					typeof(string),
					typeof(DOSTATE?),
					typeof(string),
					typeof(bool),
					typeof(Image)
				};
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override object[] CellObjects
		{
			get 
			{
				return new object[] 
				{
					HasData? Images.DOAX : Images.DOWITHOUTDATA, 
					Name,
					DOType, 
					DONr, 
					DOName, 
					isTypeWithDoState(DOType) ? DOState : null as DOSTATE?, 
					DODesc,
					LinkedComps != null && LinkedComps.Count > 0,
					ADMPreconfig.Any(ent => ent.AxNr != null) ? Images.ADMPRECONF : null
				}; 			
			}
		}

		/// <summary>
		/// Außenfarbe der Zellen der DataGridView, falls Zellen readonly sind
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public override DataGridViewCellStyle[] CellStyles
		{
			get 
			{
				DataGridViewCellStyle[] styles = base.CellStyles;
				// esm ref is always read only.
				bool isEsmRefReadonly = ParentLib != null && ParentLib.ParentHandler != null && ((ParentLib.ParentHandler.IsRef && !ParentLib.ParentHandler.RefLoader.EditMode)
					|| (ParentLib.ParentHandler.ParentTopo != null && ParentLib.ParentHandler.ParentTopo.ReadOnly)); // falls Projectversion irgendeine Referenz hat readonly

				for (int i = 0; i < styles.Length; i++)
				{
					styles[i].BackColor = isEsmRefReadonly ? UPColors.BackReadOnly : UPColors.BackNormal;
				}
				if (!isEsmRefReadonly)
				{
					// The number cell is shown as read-only for NONE, and for MASTER, ENCODER and
					// IOMODUL only when their number is 1. This differs from the attribute rule,
					// which locks those types regardless of the number.
					styles[(int)ColIndex.DONr].BackColor = DOType == DOTYPE.NONE || (DOType == DOTYPE.MASTER || DOType == DOTYPE.ENCODER || DOType == DOTYPE.IOMODUL) && DONr == 1 ? 
					UPColors.BackReadOnly : UPColors.BackNormal;
					styles[(int)ColIndex.DOState].BackColor = !isTypeWithDoState(DOType) ? UPColors.BackReadOnly : UPColors.BackNormal;
				}
				styles[(int)ColIndex.Connected].BackColor = UPColors.BackReadOnly;

				if (!isEsmRefReadonly)
				{
					// The type cannot be changed once data or components are attached.
					styles[(int)ColIndex.DOModule].BackColor = HasData || AllComps.Count > 0 ? UPColors.BackReadOnly : UPColors.BackNormal;
				}

				return styles; 
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override bool[] CellReadOnlyStates
		{
			get
			{
				bool[] states = base.CellReadOnlyStates;
				states[(int)ColIndex.DOModule] = HasData || AllComps.Count > 0;
				states[(int)ColIndex.DOState] = !isTypeWithDoState(DOType);
				return states;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public override object[][] ComboCellsItems
		{
			get 
			{
				object[][] cbItems = base.ComboCellsItems;

				List<object> items = new List<object>();
				foreach (object eType in Enum.GetValues(typeof(DOSTATE)))
				{
					items.Add((DOSTATE)eType);
				}
				// Every DOSTATE value is offered, in enum declaration order.
				cbItems[(int)ColIndex.DOState] = items.ToArray();

				return cbItems;
			}
		}

		#endregion
	}
}
