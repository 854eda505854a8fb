/*
 * Exposes the linked DO variable's name, type, number, name path and description as flat XML
 * attributes, so the variable is read and written through the component. Each getter returns null
 * or 0 when no variable is linked. Each setter first creates a TopoDOVar if none exists, so
 * whichever attribute the deserializer sets first creates the variable and the others fill it in.
 */
using System;
using System.ComponentModel;
using UPTX;
using UpControlLib;
using UPRes;

namespace UPTData
{
    [Serializable()]
    public abstract class DOComp : DOCompBase
    {
        protected DOComp()
        {
        }

        #region Members for field and properties of IDOVarComp
        #region DOVarName - Property to save varName of DOVar in Component
        [Browsable(false)]
        [System.Xml.Serialization.XmlAttribute("dovar")]
        public String DOVarName
        {
            get
            {
                if (DOVar == null)
                    return null;
                return DOVar.Name;
            }
            set
            {
                // Assigning through the DOVar property also registers this component in the new
                // variable's LinkedComps.
                if (DOVar == null)
                    DOVar = new TopoDOVar();
                DOVar.Name = value;
            }
        }
        #endregion
        #region DOType - Type of DOVar, only without DOState, because this is liked to the component.Type with this DOState
        [Browsable(false)]
        [System.Xml.Serialization.XmlAttribute("dotype")]
        public virtual uint DOType
        {
            // 0 stands for "no variable or no type"; DOTypeSpecified relies on that.
            get { return DOVar != null ? (uint)DOVar.DOType : 0; }
            set
            {
                if (DOVar == null)
                    DOVar = new TopoDOVar();
                DOVar.DOType = (DOTYPE)value;
            }
        }

        /// <summary>
        /// Property to indicate whether DOType should be serialized.
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public bool DOTypeSpecified
        {
            // Follows the XmlSerializer "Specified" convention: the dotype attribute is written
            // only when DOType is non-zero. The empty setter ignores whatever the deserializer
            // assigns.
            get { return DOType != 0; }
            set { }
        }
        #endregion
        #region DONr - NR of DOVar, interpretation depends on DOType
        [Browsable(false)]
        [System.Xml.Serialization.XmlAttribute("donr")]
        public virtual ushort DONr
        {
            // A missing variable and a variable with a null DONr both read as 0, so DONrSpecified
            // drops the donr attribute in both cases.
            get
            {
                if (DOVar == null || DOVar.DONr == null)
                    return 0;
                return DOVar.DONr.Value;
            }
            set
            {
                if (DOVar == null)
                    DOVar = new TopoDOVar();
                DOVar.DONr = value;
            }
        }
        /// <summary>
        /// Property to indicate whether DONr should be serialized.
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public bool DONrSpecified
        {
            get { return DONr != 0; }
            set { }
        }
        #endregion
        #region DOName - Name of DOVar, depends on DOType, example: Sn.path, PNo.path
        [Browsable(false)]
        [System.Xml.Serialization.XmlAttribute("doname")]
        public virtual String DOName
        {
            get
            {
                if (DOVar == null)
                    return null;
                return DOVar.DOName;
            }
            set
            {
                if (DOVar == null)
                    DOVar = new TopoDOVar();
                DOVar.DOName = value;
            }
        }
        #endregion
        #region DODescription - Description of DOVar
        [Browsable(false)]
        [System.Xml.Serialization.XmlAttribute("dodesc")]
        public virtual String DODesc
        {
            get
            {
                if (DOVar == null)
                    return null;
                return DOVar.DODesc;
            }
            set
            {
                if (DOVar == null)
                    DOVar = new TopoDOVar();
                DOVar.DODesc = value;
            }
        }
        #endregion
        #endregion
    }
}
