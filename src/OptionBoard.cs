using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using UPTX;
using UpControlLib;
using UPTD.UPRes;
using UPVerify;
using UPConfig;

namespace UPTData
{
    /// <summary>
    /// Klasse für Optionsbaugruppen mit direkter Diagnose
    /// </summary>
    [Serializable]
    public abstract class OptionBoardWithoutDO : DOSubComp, IOptionComp
    {
        /// <summary>
        /// Gemäß der Syntax müssen die Optionsbaugruppen als Objektklasse 3804 bis 3873 und die Nummer 3050 haben.
        /// Mehr Informationen: (Abschnitt 2) IM-TBU-2003.pdf
        /// </summary>
        [XmlIgnore]
        static public ushort[,] ValideTypeRanges
        {
            get
            {
                // 3804 to 3873 is an inclusive range that covers all option board classes; derived
                // boards narrow it.
                return new ushort[,]
				{ 
					{3804, 3873}, 
					{(ushort)ComponentType.Option, (ushort)ComponentType.Option}
				};
            }
        }

        /// <summary>
        /// Klassennummer der Antriebskomponente
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override ushort ClassDeviceType
        {
            // All boards without their own drive object report the option type, whatever the
            // concrete board.
            get { return (ushort)ComponentType.Option; }
        }

        #region View2
        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "OB";
            }
        }
        #endregion
    }

    /// <summary>
    /// Klasse für Optionsbaugruppen mit zyklischer Diagnose
    /// </summary>
    [Serializable]
    public abstract class OptionBoardWithDO : DOStateComp, IOptionComp
    {
    }



}
