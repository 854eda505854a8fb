/*
 * Describes a terminal board as an option board derived from OptionBoardWithDO, which is an empty
 * DOStateComp. Its drive-object state therefore comes from DOStateComp rather than from the
 * DOSubComp logic that CBComp inherits. It supplies class text, default name, image key and short
 * label, the range of type numbers it may be matched to, and catalog data. Its constructor
 * registers CbVar as its accepted drive-object type.
 */
using System;
using System.Xml.Serialization;
using UPTX;
using UPVerify;
using UPConfig;
using System.ComponentModel;
using UpControlLib;
using System.Windows.Forms;

namespace UPTData
{
    /// <summary>
    /// Terminal Board
    /// </summary>
    [Serializable()]
    [Editor(typeof(InternalComponentEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [XmlRoot("terminal_board")]
    public class TBComp : OptionBoardWithDO, IOptionComp
    {
        #region IComp

        [Browsable(false)]
        [XmlIgnore]
        public override string CompClass
        {
            get { return "Terminal Board"; }
        }


        /// <summary>
        /// Vorgegebener Defaultname
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultName()
        {
            return "TB";
        }
        #endregion
        #region Topo2
        /// <summary>
        /// Gemäß der Syntax müssen die Optionbaugruppenvariablen als Objektklasse 3830 bis 3869 und die Nummer 3050 haben.
        /// Mehr Informationen: (Abschnitt 2) IM-TBU-2003.pdf
        /// </summary>
        [XmlIgnore]
        static public ushort[,] ValideTypeRanges
        {
            get
            {

                // A fresh array is built per read. The first row is a lower and upper bound, so
                // for example 3840 falls inside it. The second row has equal bounds and admits
                // only the Option class number.
                return new ushort[,]
				{
                    {3830, 3869}, 
					{(ushort)ComponentType.Option, (ushort)ComponentType.Option}
				};
            }
        }

        #endregion

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get
            {
                string[] catClasses = { "CC_TB" };
                // Uses the same catalog group as CBComp and is told apart only by its catalog
                // class.
                return new CatInfo("GR_SUP_SYS_COMP", catClasses);
            }
        }

        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public TBComp()
        {
            // CbVar is the only accepted drive-object type registered here.
            _valideDOTypes.Add(DOTYPE.CbVar);
        }

        #region View2
        /// <summary>
        /// Standardsymbolschlüsselbezeichnung
        /// </summary>
        public override string GetImageKey()
        {
            return "TB";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "TB";
            }
        }
        #endregion

        /// <summary>
        /// Internes Format (Wird für den Klon benötigt)
        /// </summary>
        [XmlIgnore]
        static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(TBComp).FullName);
    }

}
