/*
 * Base for components tied to at most one topology DO variable. The DOVar setter keeps the
 * variable's LinkedComps list in step with the components that point at it, and it aligns the DO
 * state of every state-carrying component sharing that variable. Subclasses fill _valideDOTypes,
 * which decides both the preferred type and which library variables the grid offers. In the
 * instance view the grid overrides fill columns 9 to 12 from the variable, make column 9 editable
 * and columns 10 to 14 read-only, and build the column 9 combo list from the parent topology's
 * variable library.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UPRes;
using UpControlLib;
using UPTX;

namespace UPTData
{
    [Serializable]
    public abstract class DOCompBase : Component, IDOVarComp
    {
        protected DOCompBase()
        {
        }

        #region Members for field and properties of IDOComp

        /// <summary>
        /// Linked DO-Variable, only one Var for component, if null - comp hase no state
        /// </summary>
        TopoDOVar _dovar;
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [UpChildsReadOnly(false)]
        [UpCategoryOrder(3)]
        [UpPropertyOrder(30)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual TopoDOVar DOVar
        {
            get { return _dovar; }
            set
            {
                // The component is removed from the old variable first, so it is never listed by
                // two variables.
                if (_dovar != null)
                    _dovar.LinkedComps.Remove(this);
                _dovar = value;
                if (_dovar != null)
                {
                    _dovar.LinkedComps.Add(this);
                    // Find returns the first state-carrying component in the list, and every
                    // state-carrying component, that one included, then takes its DOState. The
                    // loop only assigns when such a component exists, so Find has found one
                    // whenever state is read.
                    IDOStateComp state = _dovar.LinkedComps.Find(c => c is IDOStateComp) as IDOStateComp;
                    foreach (DOCompBase lComp in _dovar.LinkedComps)
                    {
                        if (lComp is IDOStateComp)
                            (lComp as IDOStateComp).DOState = state.DOState;
                    }
                }
            }
        }

        #region ValideDOType
        /// <summary>
        /// Filled in subclass constructors. Order matters, because the first entry becomes the
        /// preferred type.
        /// </summary>
        protected List<DOTYPE> _valideDOTypes = new List<DOTYPE>();
        /// <summary>
        /// Read-only List of valide Var-DO-Values for DOComp, all others are invalide
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public virtual List<DOTYPE> ValideDOTypes
        {
            get { return _valideDOTypes; }
            set { _valideDOTypes = value; }
        }
        #endregion

        #region PreferredDOTypes
        /// <summary>
        /// Preffered Var-DO-Type, depends on ValideDOTypes, first of List<> ValideDOTypes has hightest preffernece, default
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public virtual DOTYPE PreferedDOType
        {
            // For example, CUModule's constructor adds CLIQ then DI to the initially empty list,
            // so its preferred type is CLIQ. An empty list gives UNKNOWN.
            get { return _valideDOTypes.Count > 0 ? _valideDOTypes[0] : DOTYPE.UNKNOWN; }
        }
        #endregion

        #endregion

        #region CellObject
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override object[] CellObjects
        {
            get
            {
                object[] rets = base.CellObjects;
                // The type view (TYPE bit set) leaves the base row untouched; the DO columns are
                // filled only in the instance view.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE)
                {
                    if (DOVar != null)
                    {
                        rets[9] = DOVar.Name;
                        // Variables flagged IsVarWithoutBase get the unknown-variable text
                        // appended to the name shown in column 9.
                        if (DOVar.IsVarWithoutBase)
                            rets[9] += String.Format(" {0}", StringsUPT.UnknownDOVar);
                        rets[10] = DOVar.DOType;
                        rets[11] = DOVar.DONr;
                        rets[12] = DOVar.DOName;
                    }
                }
                return rets;
            }
        }
        #endregion

        #region CellStyles
        /// <summary>
        /// Displayed styles in DataGridView
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override System.Windows.Forms.DataGridViewCellStyle[] CellStyles
        {
            get
            {
                System.Windows.Forms.DataGridViewCellStyle[] styles = base.CellStyles;
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE &&
                    styles != null && styles.Length >= 10)
                {
                    // Column 9 (DO variable) gets the normal background because it is the one DO
                    // column left editable.
                    styles[9].BackColor = UPColors.BackNormal;
                }
                return styles;
            }
        }
        #endregion

        #region CellReadOnlyStates
        /// <summary>
        /// Array of readonly states of Cells to display, the same labels used to edit table
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override bool[] CellReadOnlyStates
        {
            get
            {
                bool[] rets = base.CellReadOnlyStates;
                // Index 14 is written below, so the array needs at least 15 entries.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE &&
                    rets != null && rets.Length >= 15)
                {
                    rets[9] = false; //Enabled: DO-Var
                    rets[10] = rets[11] = rets[12] = rets[13] = rets[14] = true; //true for not editable table 
                }
                return rets;
            }
        }
        #endregion

        #region ComboCellsItems
        /// <summary>
        /// Combobox items in cells, - Representation in table as array of objects:
        /// null -not allowed to edit in combobox
        /// objkect[] - values to edit in combobox, normal sage with switch
        /// </summary>
        public override object[][] ComboCellsItems
        {
            get
            {
                object[][] rets = base.ComboCellsItems;
                // In the type view only the component-state column gets a list, indexed by
                // CELLSTY; the instance view indexes by CELLS.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    //type
                    List<object> compStates = new List<object>();
                    foreach (object state in Enum.GetValues(typeof(COMPSTATE)))
                    {
                        compStates.Add((COMPSTATE)state);
                    }
                    rets[(int)CELLSTY.COMPSTATE] = compStates.ConvertAll<object>(x => (object)x).ToArray();
                }
                else
                {
                    // cast List<> to object arrays
                    List<object> compStates = new List<object>(), doStates = new List<object>();
                    foreach (object state in Enum.GetValues(typeof(COMPSTATE)))
                    {
                        compStates.Add((COMPSTATE)state);
                    }
                    foreach (object state in Enum.GetValues(typeof(DOSTATE)))
                    {
                        doStates.Add((DOSTATE)state);
                    }
                    //type
                    rets[(int)CELLS.COMPSTATE] = compStates.ConvertAll<object>(x => (object)x).ToArray();
                    //doState
                    rets[(int)CELLS.DOSTATE] = doStates.ConvertAll<object>(x => (object)x).ToArray();
                    //do-var
                    if (ParentTopo != null)
                    {
                        List<string> varNames = new List<string>();
                        // Only variables whose DOType is in ValideDOTypes are offered, in library
                        // order, with an empty entry appended last. Without a ParentTopo, column 9
                        // keeps whatever the base returned.
                        foreach (TopoDOVar tVar in (ParentTopo.VarHandler.VarLib.Vars))
                        {
                            if (ValideDOTypes.Contains(tVar.DOType))
                                varNames.Add(tVar.Name);
                        }
                        varNames.Add(String.Empty);
                        rets[9] = varNames.ToArray();
                    }
                }
                return rets;
            }
        }
        #endregion
    }
}
