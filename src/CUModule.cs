using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using UpControlLib;
using UPTX;
using UPRes;

namespace UPTData
{
    [Serializable]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [Editor(typeof(InternalComponentEditor), typeof(UITypeEditor))]
    [System.Xml.Serialization.XmlRoot("control_unit_cu")]
    public class CUModule : MainControlUnitWithOptionSlot
    {
        public enum CLIQ_COUNT
        {
            ONE = 1,
            FOUR = 4
        };

        #region static
        [System.Xml.Serialization.XmlIgnore]
        public static ushort[,] ValideTypeRanges
        {
            get
            {
                // Closed ranges of device types this class accepts: 1, 11, 17, 70 to 79, and 160
                // to 162.
                return new ushort[,]
                {
                    { 1, 1},
                    { 11, 11},
                    { 17, 17},
                    { 70, 79},
                    { 160, 162}
                }; 
            }
        }

        /// <summary>
        /// Valide CatInfo for Component
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            get
            {
                return new CatInfo("GR_SINAMICS_S120_CU", new string[] { "CC_CU_4DQ_PN", "CC_CU_4DQ_DP", "CC_CU_4DQ" });
            }
        }
        #endregion

        /// <summary>
        /// Factory Property to returns Section Name in XML File to read Component Class
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override string CompClass
        {
            get { return "CU"; }
        }

        #region CorrectCliqs()
        public override void CorrectCliqs()
        {
            //set the right clicqCount
            _cliqCount = (UInt16)(Cliqs.Count > 1 ? 4 : 1);
            base.CorrectCliqs();
        }
        #endregion

        #region overrides
        /// <summary>
        /// A unit created without arguments starts with four CLIQ ports.
        /// </summary>
        public CUModule() : this(CLIQ_COUNT.FOUR)
        {
        }

        public CUModule(CLIQ_COUNT cliqCount) : base()
        {
            //type adds
            _valideDOTypes.Add(DOTYPE.CLIQ);
            _valideDOTypes.Add(DOTYPE.DI);

            //initiate with given cliq count
            _cliqCount = (UInt16)cliqCount;
        }

        /// <summary>
        /// Get Image Key to find in ResourceManager
        /// </summary>
        public override String GetImageKey()
        {
            return "CU";
        }

        #region ClassName of Type
        /// <summary>
        /// Factory Property to returns class name of Type
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override string ObjectText
        {
            get { return "CU"; }
        }
        #endregion
        #endregion

        #region Factories
        /// <summary>
        /// Static instance of format, used in RS232, Clipboard...
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public readonly static DataFormats.Format Format = DataFormats.GetFormat(typeof(CUModule).FullName);
        #endregion
    }
}
