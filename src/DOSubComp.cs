using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using UPTX;
using UpControlLib;
using UPTD;
using System.Windows.Forms;

namespace UPTData
{
    /// <summary>
    /// Verschiedene Komponenten (Motor, Encoder, Ventil und Aktuator) hängen am Antrieb. Außerdem teilen sie sich eine Variable, 
    /// Deswegen ist diese Klasse, von der aus Motor Encoder, Ventil Und Aktuator ableiten.
    /// Am Motor hängt zum Beispiel der Encoder. Der Motor soll aber also die sich davon ableitenden Klassen einzeln ansprechen können.
    /// </summary>
    [Serializable]
    public abstract class DOSubComp : Component, IDOVarComp, IDOStateComp
    {
        /// <summary>
        /// Die Antriebskomponenten, von dem die Subkomponente ableitet.
        /// </summary>
        protected List<DOTYPE> _valideDOTypes = new List<DOTYPE>();
        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public DOSubComp()
        {
        }

        /// <summary>
        /// Gibt die Zeichnungsvariable des Elternelements. 
        /// Da Sinamics Variablen und die Zeichnungsvariablen von McSd Motor Encoder Variable gemeinsam benutzen kann man diese Info sonst nicht automatisch bekommen.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        [UpChildsReadOnly(true)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [UpPropertyOrder(30)]
        public virtual TopoDOVar DOVar
        {
            // Returns null when the parent is not an IDOVarComp or has no variable yet, so callers
            // must always check for null before using the result.
            get
            {
                if (ParentComp is IDOVarComp && (ParentComp as IDOVarComp).DOVar != null)
                    return (ParentComp as IDOVarComp).DOVar;
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual DOSTATE DOState 
        {
            // Without a drive variable the state falls back to ACTIVE, so an unattached
            // sub-component never shows up as inactive.
            get 
            {
                if (DOVar != null)
                    return DOVar.DOState;
                return DOSTATE.ACTIVE;
            }
            set
            {
                // The setter must stay even though it does nothing; only the getter carries the
                // state, which always comes from the drive variable.
                ;// muss so ! nicht löschen
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public List<DOTYPE> ValideDOTypes
        {
            // Returns the list itself, not a copy; derived constructors fill it with the drive
            // variable types they accept.
            get { return _valideDOTypes; }
        }


        public override void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
        {
            base.DynamicPropertyAttributesProvider(attributes);
        }

        #region Component

        [Browsable(false)]
        [XmlIgnore]
        public override object[] CellObjects
        {
            get
            {
                object[] o = base.CellObjects;

                    // Cells 8 to 12 are only filled for shapes without the ReadOnly mask;
                    // read-only shapes keep the base values.
                    if ((_shapeMask & UpShapeMask.ReadOnly) != UpShapeMask.ReadOnly)
                    {
                        o[(int)CELLS.DOSTATE] = DOState;
                        if (DOVar != null)
                        {
                            o[9] = DOVar.Name;
                            // Marks a variable that has no base with an extra text, so the grid
                            // shows the name with that suffix appended.
                            if (DOVar.IsVarWithoutBase) o[9] += string.Format(" {0}", UPRes.StringsUPT.UnknownDOVar);
                            o[10] = DOVar.DOType;
                            o[11] = DOVar.DONr;
                            o[12] = DOVar.DOName;
                        }
                    }
                return o;
            }

        }

        [Browsable(false)]
        [XmlIgnore]
        public override DataGridViewCellStyle[] CellStyles
        {
            get
            {
                // alle sind readonly!!! also eventuell Speicherplatz einsparen
                DataGridViewCellStyle[] s = base.CellStyles;

                    if ((_shapeMask & UpShapeMask.ReadOnly) != UpShapeMask.ReadOnly)
                    {
                        // Needs at least ten styles, because indices 7 to 9 are written.
                        if (s != null && s.Length >= 10)
                        {
                            // Cells 7, 8 and 9 get the read-only background, since the drive
                            // variable columns cannot be edited here.
                            s[8].BackColor = s[9].BackColor = s[7].BackColor = UPRes.UPColors.BackReadOnly;
                        }
                    }
                return s;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool[] CellReadOnlyStates
        {
            get
            {
                bool[] r = base.CellReadOnlyStates;

                    if ((_shapeMask & UpShapeMask.ReadOnly) != UpShapeMask.ReadOnly)
                    {
                        // Needs at least fifteen flags, because indices 7 to 14 are locked.
                        if (r != null && r.Length >= 15)
                        {
                            // The state and drive variable columns are always read-only; the
                            // values come from the parent.
                            r[7] = r[8] = r[9] = r[10] = r[11] = r[12] = r[13] = r[14] = true;
                        }
                    }
                return r;
            }
        }

        #endregion

    }
}
