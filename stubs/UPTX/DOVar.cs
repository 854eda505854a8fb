// Stand-in for UPTX.DOVar and UPTX.DOVarList of the maker's model-base library UPTX: a drive-object
// variable (variable name, DO type, number, name, description) with its table-row presentation,
// and the list that holds such variables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using UpControlLib;
using UPVerify;

namespace UPTX
{
    /// <summary>
    /// Drive-object variable. Its name is the TopoObject name. In XML the DO type and the DO number
    /// are written by this class as "dotype" and "donr"; the subclass maps the other attributes.
    /// </summary>
    [Serializable]
    public abstract class DOVar : TopoObject, IDataGridViewRowAdapter
    {
        /// <summary>
        /// Columns of the variable table.
        /// </summary>
        public enum ColIndex
        {
            Image,
            Name,
            DOModule,
            DONr,
            DOName,
            DOState,
            DODesc,
            Connected,
            ADM,
        }

        private static readonly int ColCount = Enum.GetValues(typeof(ColIndex)).Length;

        protected string _doname;
        protected ushort? _donr;
        protected string _doDesc;
        protected DOTYPE _doType;
        private List<string> _lastNames = new List<string>();
        [NonSerialized]
        private ArrayList _linkedComps;
        [NonSerialized]
        private VIEW_ITEM_SHAPE_MASKS _shapeMask;

        protected DOVar()
        {
        }

        [XmlIgnore]
        public virtual string DOVarName
        {
            get { return Name; }
            set { Name = value; }
        }

        [XmlIgnore]
        public virtual DOTYPE DOType
        {
            get { return _doType; }
            set { _doType = value; }
        }

        [XmlIgnore]
        public virtual ushort? DONr
        {
            get { return _donr; }
            set { _donr = value; }
        }

        [XmlIgnore]
        public virtual string DOName
        {
            get { return _doname; }
            set { _doname = value; }
        }

        [XmlIgnore]
        public virtual string DODesc
        {
            get { return _doDesc; }
            set { _doDesc = value; }
        }

        /// <summary>
        /// The DO type as its number, for files.
        /// </summary>
        [XmlAttribute("dotype"), Browsable(false)]
        public uint DOTypeXML
        {
            get { return (uint)DOType; }
            set { DOType = (DOTYPE)value; }
        }

        /// <summary>
        /// The DO number for the project file; left out when there is none.
        /// </summary>
        [XmlAttribute("donr"), Browsable(false)]
        public ushort DONrXML
        {
            get { return DONr ?? 0; }
            set { DONr = value; }
        }

        [XmlIgnore, Browsable(false)]
        public bool DONrXMLSpecified
        {
            get { return DONr.HasValue; }
            set { }
        }

        /// <summary>
        /// Former names, the most recent first.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public List<string> LastNames
        {
            get { return _lastNames ?? (_lastNames = new List<string>()); }
        }

        [XmlIgnore, Browsable(false)]
        public DOVarLib ParentLib
        {
            get { return ParentObject as DOVarLib; }
            set { ParentObject = value; }
        }

        /// <summary>
        /// The components linked to this variable. A subclass that keeps its own typed list under
        /// the same name hides this property; that list is returned here, so both views are one
        /// list.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public IList LinkedComps
        {
            get
            {
                for (Type t = GetType(); t != typeof(DOVar); t = t.BaseType)
                {
                    PropertyInfo prop = t.GetProperty("LinkedComps", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (prop != null && typeof(IList).IsAssignableFrom(prop.PropertyType))
                        return (IList)prop.GetValue(this, null);
                }
                return _linkedComps ?? (_linkedComps = new ArrayList());
            }
        }

        public override void Rename(string name)
        {
            if (Name != null && Name != name)
            {
                LastNames.Remove(Name);
                LastNames.Insert(0, Name);
            }
            base.Rename(name);
        }

        public bool NameEquals(DOVar dovar)
        {
            return dovar != null && string.Equals(Name, dovar.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Compares DO type, number, DO name and description, and with checkName also the variable
        /// name.
        /// </summary>
        public virtual bool PropsEquals(DOVar dovar, bool checkName = true)
        {
            if (dovar == null)
                return false;
            return (!checkName || NameEquals(dovar))
                && DOType == dovar.DOType
                && DONr == dovar.DONr
                && DOName == dovar.DOName
                && DODesc == dovar.DODesc;
        }

        /// <summary>
        /// Takes over the properties of dovar; true if anything changed.
        /// </summary>
        public abstract bool Update(DOVar dovar);

        /// <summary>
        /// Checks of the variable; the base has none and returns an empty list to add to.
        /// </summary>
        public virtual List<VerifyResult> Verify()
        {
            return new List<VerifyResult>();
        }

        /// <summary>
        /// Files written by older versions may carry the DO type by name; such "dotype" attributes
        /// are rewritten as numbers (an unknown name becomes 0, i.e. UNKNOWN) so that the document
        /// can be deserialised.
        /// </summary>
        public static void ConvertDOType(XmlDocument doc)
        {
            if (doc == null)
                return;
            foreach (XmlAttribute attr in doc.SelectNodes("//@dotype"))
            {
                uint nr;
                if (uint.TryParse(attr.Value, out nr))
                    continue;
                DOTYPE type;
                if (!Enum.TryParse(attr.Value.Trim(), true, out type))
                    type = DOTYPE.UNKNOWN;
                attr.Value = ((uint)type).ToString();
            }
        }

        #region IDataGridViewRowAdapter

        [XmlIgnore, Browsable(false)]
        public virtual VIEW_ITEM_SHAPE_MASKS SHAPE
        {
            get { return _shapeMask; }
            set { _shapeMask = value; }
        }

        [XmlIgnore, Browsable(false)]
        public abstract Type[] CellTypes { get; }

        [XmlIgnore, Browsable(false)]
        public abstract object[] CellObjects { get; }

        [XmlIgnore, Browsable(false)]
        public object[] CellTags
        {
            get { return null; }
        }

        /// <summary>
        /// One new style per column.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public virtual DataGridViewCellStyle[] CellStyles
        {
            get
            {
                DataGridViewCellStyle[] styles = new DataGridViewCellStyle[ColCount];
                for (int i = 0; i < styles.Length; i++)
                    styles[i] = new DataGridViewCellStyle();
                return styles;
            }
        }

        [XmlIgnore, Browsable(false)]
        public DataGridViewCellStyle RowDefaultCellStyle
        {
            get { return null; }
        }

        /// <summary>
        /// The row of a referenced library is read-only unless the reference is in edit mode.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool RowReadOnlyState
        {
            get
            {
                DOVarHandler handler = ParentLib != null ? ParentLib.ParentHandler : null;
                return handler != null && handler.IsRef && !handler.EditMode;
            }
        }

        /// <summary>
        /// Image, link mark and ADM mark are never edited.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public virtual bool[] CellReadOnlyStates
        {
            get
            {
                bool[] states = new bool[ColCount];
                states[(int)ColIndex.Image] = true;
                states[(int)ColIndex.Connected] = true;
                states[(int)ColIndex.ADM] = true;
                return states;
            }
        }

        [XmlIgnore, Browsable(false)]
        public bool RowVisible
        {
            get { return true; }
            set { }
        }

        [XmlIgnore, Browsable(false)]
        public string RowHeaderText
        {
            get { return null; }
        }

        /// <summary>
        /// The DO type column offers every DO type value once.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public virtual object[][] ComboCellsItems
        {
            get
            {
                object[][] items = new object[ColCount][];
                items[(int)ColIndex.DOModule] = Enum.GetValues(typeof(DOTYPE)).Cast<DOTYPE>().Distinct().OrderBy(t => t).Cast<object>().ToArray();
                return items;
            }
        }

        [XmlIgnore, Browsable(false)]
        public string RowErrorText
        {
            get { return null; }
        }

        [XmlIgnore, Browsable(false)]
        public int? RowDividerHeight
        {
            get { return null; }
        }

        [XmlIgnore, Browsable(false)]
        public string[] CellErrorTexts
        {
            get { return null; }
        }

        [XmlIgnore, Browsable(false)]
        public DataGridViewComboBoxDisplayStyle[] ComboCellsDisplayStyle
        {
            get { return null; }
        }

        #endregion
    }

    /// <summary>
    /// List of variables with lookup by variable name (exact, case-sensitive).
    /// </summary>
    [Serializable]
    public class DOVarList : List<DOVar>
    {
        public DOVar GetVarByVarName(string name)
        {
            return Find(v => v != null && string.Equals(v.Name, name, StringComparison.Ordinal));
        }

        public DOVar GetVarByVarName(DOVar var)
        {
            return var == null ? null : GetVarByVarName(var.Name);
        }

        public bool ContainsVar(string name)
        {
            return GetVarByVarName(name) != null;
        }
    }
}
