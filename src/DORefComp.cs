/*
 * Component that refers to a DO variable by name instead of owning its state. The doref attribute
 * maps to the variable's name, and DOState is read from and written to the linked variable without
 * being serialized here. It adds its own component state, which is serialized as compstate, copied
 * by CopyProps and shown in the grid. In the type view the component-state cell stays editable but
 * is colored read-only when the topology or the owning variable library is a reference not in edit
 * mode; the instance view shows both component state and DO state.
 */
using System;
using System.ComponentModel;
using UPTX;
using UpControlLib;
using UPRes;

namespace UPTData
{
    [Serializable]
    public abstract class DORefComp : DOCompBase, ICompStateComp, IDOStateComp
    {
        protected DORefComp() 
        {
        }

        #region DORef
        [Browsable(false)]
        [System.Xml.Serialization.XmlAttribute("doref")]
        public string DORef
        {
            get
            {
                if (DOVar == null)
                    return null;
                return DOVar.Name;
            }
            set
            {
                // Setting a name creates a variable if none is linked, which registers this
                // component through the DOVar setter.
                if (DOVar == null)
                    DOVar = new TopoDOVar();
                DOVar.Name = value;
            }
        }
        #endregion

        #region CompState
        COMPSTATE _compState = COMPSTATE.ACTIVE;
        [UpPropertyOrder(20)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [System.Xml.Serialization.XmlAttribute("compstate")]
        [DefaultValue(COMPSTATE.ACTIVE)]
        public virtual COMPSTATE CompState
        {
            get { return _compState; }
            set { _compState = value; }
        }
        #endregion

        #region IDOStateComp.DOState
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        [DefaultValue(DOSTATE.ACTIVE)]
        public virtual DOSTATE DOState
        {
            get
            {
                // With no linked variable the state reads as ACTIVE and writes are dropped. Unlike
                // DOStateComp, no variable is created here.
                if (DOVar == null)
                    return DOSTATE.ACTIVE;
                return DOVar.DOState;
            }
            set
            {
                if (DOVar != null)
                    DOVar.DOState = value;
            }
        }
        #endregion

        #region class ADMPreparetion
        /// <summary>
        /// Aux object for import from ADM
        /// </summary>
        [Serializable()]
        public class ADMPreparetion
        {
            public UInt32 EncType { get; set; }
            public UInt32 EncIdx { get; set; }
            public ADMPreparetion() { }
        }
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public ADMPreparetion ADMPrep { get; set; }
        #endregion

        #region CopyProps
        public override void CopyProps(Component comp)
        {
            if (comp != null)
            {
                // Base properties are copied before the component state.
                base.CopyProps(comp);
                this.CompState = (comp as ICompStateComp).CompState;
            }
        }
        #endregion

        #region CellObject
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override System.Object[] CellObjects
        {
            get
            {
                System.Object[] rets = base.CellObjects;
                // The TYPE bit chooses the column layout: CELLSTY indices for the type view and
                // CELLS indices for the instance view.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    rets[(int)CELLSTY.COMPSTATE] = CompState;
                }
                else
                {
                    rets[(int)CELLS.COMPSTATE] = CompState;
                    rets[(int)CELLS.DOSTATE] = DOState;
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
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    // Gets the read-only look when the topology belongs to a library whose
                    // variable handler is a reference not in edit mode, or when the topology
                    // itself is read-only. A parent TopoDOVar whose library handler is such a
                    // reference forces it as well.
                    bool ro = ParentTopo != null && ((ParentTopo.ParentLib != null && ParentTopo.VarHandler != null &&
                        ParentTopo.VarHandler.IsRef && !ParentTopo.VarHandler.RefLoader.EditMode) || ParentTopo.ReadOnly);
                    if (ParentObject is TopoDOVar && (ParentObject as TopoDOVar).ParentLib.ParentHandler.IsRef &&
                        !(ParentObject as TopoDOVar).ParentLib.ParentHandler.RefLoader.EditMode)
                        ro = true;
                    // The length guards of 5 and 7 differ because the type and instance views use
                    // different column sets.
                    if (styles != null && styles.Length >= 5)
                    {
                        styles[(int)CELLSTY.COMPSTATE].BackColor = ro ? UPColors.BackReadOnly : UPColors.BackNormal;//readonly backcolor by Model
                    }
                }
                else
                {
                    if (styles != null && styles.Length >= 7)
                    {
                        styles[(int)CELLS.COMPSTATE].BackColor = UPColors.BackNormal; //normal backcolor 
                    }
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
                // The component-state cell is flagged editable in both views; only its color in
                // CellStyles reflects the reference edit mode.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    if (rets != null && rets.Length >= 5)
                    {
                        rets[(int)CELLSTY.COMPSTATE] = false; //Enabled: COMPSTATE
                    }
                }
                else
                {
                    if (rets != null && rets.Length >= 7)
                    {
                        rets[(int)CELLS.COMPSTATE] = false; //Enabled: COMPSTATE
                    }
                }
                return rets;
            }
        }
        #endregion
    }
}
