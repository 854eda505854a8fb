/*
 * Describes a communication board as an option-board subcomponent of a drive. It supplies its
 * fixed class text, default name, image key and short label, the type-number pairs it may be
 * matched against, and its catalog lookup data. The constructor registers the drive-object type it
 * accepts in the inherited list exposed as ValideDOTypes. Its drive-object variable and state come
 * from the DOSubComp logic it inherits through OptionBoardWithoutDO.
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
    /// Communication Board
    /// </summary>
    [Serializable()]
    [Editor(typeof(InternalComponentEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [XmlRoot("comm_board")]
    public class CBComp : OptionBoardWithoutDO 
    {
        #region IComp
        /// <summary>
        /// Hidden from the property grid and from XML, because the class text is fixed per type and
        /// never stored.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override string CompClass
        {
            get { return "Communication Board"; }
        }


        /// <summary>
        /// Vorgegebener Defaultname
        /// </summary>
        /// <returns></returns>
        public override string GetDefaultName()
        {
            return "CB";
        }
        #endregion
        #region Topo2
        /// <summary>
        /// Gemäß der Syntax müssen die Optionbaugruppenvariablen als Objektklasse 3804 oder 3871 und die Nummer 3050 haben.
        /// Mehr Informationen: (Abschnitt 2) IM-TBU-2003.pdf
        /// </summary>
        [XmlIgnore]
        static public ushort[,] ValideTypeRanges
        {
            get
            {

                // A new array is built on every read, so a caller that changes it affects no later
                // reader. Each row pairs a lower and an upper bound, and equal bounds admit a
                // single value. This static member hides, rather than overrides, the wider 3804 to
                // 3873 table of OptionBoardWithoutDO, so the table used depends on the type named
                // at the call.
                return new ushort[,]
				{
                    {3804, 3804}, 
                    {3871, 3871}, 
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
                string[] catClasses = { "CC_CBC", "CC_CBE" };
                // Shares its catalog group with TBComp and is told apart only by its two catalog
                // classes.
                return new CatInfo("GR_SUP_SYS_COMP", catClasses);
            }
        }

        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public CBComp()
        {
            // The list is created by the DOSubComp field initialiser before this body runs, and
            // neither base constructor adds to it, so BaseboardVar ends up as its only entry.
            _valideDOTypes.Add(DOTYPE.BaseboardVar);
        }

        #region View2
        /// <summary>
        /// Standardsymbolschlüsselbezeichnung
        /// </summary>
        public override string GetImageKey()
        {
            return "CB";
        }

        /// <summary>
        /// Replaces the generic "OB" label of OptionBoardWithoutDO with the board's own short text.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "CB";
            }
        }
        #endregion

        /// <summary>
        /// Internes Format (Wird für den Klon benötigt)
        /// </summary>
        [XmlIgnore]
        static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(CBComp).FullName);
    }

}
