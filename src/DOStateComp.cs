/*
 * Adds a serialized DO state to DO-variable components, kept on the linked variable rather than in
 * the component. Writing the state creates a variable when none is linked. The instance-view grid
 * shows that state in an editable DOSTATE column with the normal background.
 */
using System;
using System.ComponentModel;
using UPRes;
using UpControlLib;
using UPTX;

namespace UPTData
{
    /// <summary>
    /// Abstract generic component for do-var-comps
    /// </summary>
    [Serializable()]
    public abstract class DOStateComp : DOComp, IDOStateComp
    {
        protected DOStateComp()
        {
        }

        #region DOState
        /// <summary>
        /// With DefaultValue ACTIVE, XmlSerializer omits the dostate attribute when the state is
        /// ACTIVE. Because the getter also reports ACTIVE without a variable, an unlinked component
        /// writes no dostate attribute.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(DOSTATE.ACTIVE)]
        [System.Xml.Serialization.XmlAttribute("dostate")]
        public virtual DOSTATE DOState
        {
            get
            {
                if (DOVar == null)
                    return DOSTATE.ACTIVE;
                return DOVar.DOState;
            }
            set
            {
                // Unlike DORefComp, setting the state links a new variable, so deserializing
                // dostate alone yields a linked component.
                if (DOVar == null)
                    DOVar = new TopoDOVar();
                DOVar.DOState = value;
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
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE)
                {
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
                // Applies only in the instance view, and the guard requires at least 9 entries
                // before indexing by CELLS.DOSTATE.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE &&
                    styles != null && styles.Length >= 9)
                {
                    styles[(int)CELLS.DOSTATE].BackColor = UPColors.BackNormal; //normal backcolor 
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
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE &&
                    rets != null && rets.Length >= 9)
                {
                    rets[(int)CELLS.DOSTATE] = false; //Enabled: DOState
                }
                return rets;
            }
        }
        #endregion
    }
}
