/*
 * Models a control unit in the topology. It fixes its device type, component class and CLIQ
 * prefix, starts at component number 1, and carries a UTZ version that is serialized as a plain
 * number. Property-grid behavior is adjusted at run time through two provider methods named in
 * attributes: they lock DONr, CompNr and the UTZ version in certain cases and narrow the UTZ enum
 * choices. The grid overrides take the base row styles and read-only flags and mark the
 * component-number cell read-only whenever CompNr is 1, matching the property-grid rule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using UpControlLib;
using UPRes;
using UPTX;

namespace UPTData
{
    [Serializable]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [Editor(typeof(InternalComponentEditor), typeof(UITypeEditor))]
    [System.Xml.Serialization.XmlRoot("control_unit")]
    public class ControlUnit : DOComp, ICliqComp
    {
        #region static
        /// <summary>
        /// Each row is an inclusive low/high pair of device types. The single pair here admits only
        /// 3001, the same value ClassDeviceType returns. A new array is built on every read.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public static ushort[,] ValideTypeRanges
        {
            get
            {
                return new ushort[,]
                {
                    { 3001, 3001}
                };
            }
        }
        #endregion

        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override ushort ClassDeviceType
        {
            get { return 3001; }
        }
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override string CompClass
        {
            get
            {
                return "Control Unit";
            }
        }
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override string CliqPrefix
        {
            get
            {
                return "10";
            }
        }

        #region UTZERSION
        /// <summary>
        /// Defaults to UTZ492, which is also the only value listed in UpPropertyEnumAllowedVals
        /// until DynamicPropertyEnumValueProvider replaces that list at run time.
        /// </summary>
        UTZVERS _utzVers = UTZVERS.UTZ492;
        [UpPropertyOrderAttribute(1)]
        [UpCategoryOrder(0)]
        [DefaultValue(UTZVERS.UTZ492)]
        [UpPropertyEnumAllowedVals(UTZVERS.UTZ492)]
        [UpPropertyAttributesProviderAttribute("DynamicPropertyAttributesProvider")]
        [UpPropertyEnumValueProviderAttribute("DynamicPropertyEnumValueProvider")]
        [System.Xml.Serialization.XmlIgnore]
        public virtual UTZVERS UTZVersion
        {
            get { return _utzVers; }
            set { _utzVers = value; }
        }
        /// <summary>
        /// XML form of UTZVersion, stored as the numeric enum value in the utzversion attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("utzversion")]
        [Browsable(false)]
        public virtual uint UTZVersionXML
        {
            get { return (uint)UTZVersion; }
            set
            {
                // Resetting first means a number with no matching UTZVERS member ends as UTZ492. A
                // matching number is cast and stored, and the loop stops.
                UTZVersion = UTZVERS.UTZ492;
                foreach (UTZVERS v in Enum.GetValues(typeof(UTZVERS)))
                    if ((uint)v == value)
                    {
                        UTZVersion = (UTZVERS)value;
                        return;
                    }
            }
        }
        #endregion

        /// <summary>
        /// Additional DynamicPropertyAttributesProvider for this class, changes attributes of this component after FBox initialization
        /// </summary>
        public override void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
        {
            // Base rules run first; the checks below only tighten attributes, matched by property
            // name.
            base.DynamicPropertyAttributesProvider(attributes);

            // DONr 1 and CompNr 1 mark the first DO and the first component, and those values are
            // locked against editing in the property grid.
            if (attributes.Name.Equals(PropertyHandler.GetPropertyName<System.UInt16>(() => this.DONr))
                && this.DONr == 1)
                attributes.IsReadOnly = true;

            if (attributes.Name.Equals(PropertyHandler.GetPropertyName<System.UInt16?>(() => this.CompNr)) &&
                this.CompNr == 1)
                attributes.IsReadOnly = true;

            // Only MainControlUnit subclasses may edit UTZVersion. Other control units see it
            // read-only, and only when attached to a topology whose mode is not UST.
            if (attributes.Name.Equals(PropertyHandler.GetPropertyName<UTZVERS>(() => this.UTZVersion)) &&
                !(this is MainControlUnit))
            {
                attributes.IsReadOnly = true;
                attributes.IsBrowsable  = this.ParentTopo != null && this.ParentTopo.Mode != TOPOMODE.UST;
            }
        }

        /// <summary>
        /// Replaces the allowed values of the UTZVersion enum attribute with every UTZVERS member
        /// whose numeric value is below UInt32.MaxValue, so a member equal to that maximum is never
        /// offered.
        /// </summary>
        public virtual void DynamicPropertyEnumValueProvider(PropertyDescriptor attributes)
        {
            if (attributes.Name.Equals(PropertyHandler.GetPropertyName<UTZVERS>(() => this.UTZVersion)))
            {
                foreach (Attribute attrib in attributes.Attributes)
                {
                    if (attrib.GetType().Equals(typeof(UpPropertyEnumAllowedValsAttribute)))
                    {
                        List<object> allowedVals = new List<object>();
                        foreach (UTZVERS tVer in Enum.GetValues(typeof(UTZVERS)))
                        {
                            if ((uint)tVer < UInt32.MaxValue)
                                allowedVals.Add(tVer);
                        }
                        (attrib as UpPropertyEnumAllowedValsAttribute).AllowedVals = allowedVals.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Starting at CompNr 1 means a new control unit begins with its component-number cell and
        /// property read-only.
        /// </summary>
        public ControlUnit()
        {
            this.CompNr = 1;
        }

        public override String GetImageKey()
        {
            return base.GetImageKey();
        }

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
                // Applies only in the instance view (TYPE bit of the shape mask clear) and only
                // with at least 6 styles. For example, CompNr 1 gives the CNR cell the read-only
                // color, while CompNr 2 gives it the normal color.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE &&
                    styles != null && styles.Length >= 6)
                {
                    styles[(int)CELLS.CNR].BackColor = this.CompNr == 1 ? UPColors.BackReadOnly : UPColors.BackNormal;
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
                // Uses the same condition as CellStyles, so the CNR cell's color and its read-only
                // flag always agree.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) != TopoObject.SHAPEMASKS.TYPE &&
                    rets != null && rets.Length >= 6)
                {
                    rets[(int)CELLS.CNR] = this.CompNr == 1;
                }
                return rets;
            }
        }
        #endregion

        #region Factories
        /// <summary>
        /// Static instance of format, used in RS232, Clipboard...
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public readonly static DataFormats.Format Format = DataFormats.GetFormat(typeof(ControlUnit).FullName);
        #endregion
    }
}
