/*
 * Describes a hydraulic cylinder as a drive subcomponent with a fixed class number and text,
 * default name, image key and short label, plus the type-number pairs it may be matched to and its
 * catalog lookup data. It defines no connection of its own; HLAValveComp holds it in the Comp of
 * its "X1" power connection and serializes it there as the "actuator" element.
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
	/// HLA Zylinder
	/// </summary>
	[Serializable()]
    [Editor(typeof(InternalComponentEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SiComponentTypeConverter))]
    [XmlRoot("actuator")]
	public class HLAActComp : DOSubComp, IPowerHLAComp
	{
        #region IComp

        [Browsable(false)]
        [XmlIgnore]
		public override ushort ClassDeviceType
		{
			get { return (ushort)ComponentType.HLACylinder; }
		}

        [Browsable(false)]
        [XmlIgnore]
		public override string CompClass
		{
			get { return "HLA Cylinder"; }
        }
        #endregion
 
        #region Subkomp
        public override string GetDefaultName() 
        {
            return "HLA_Cylinder";
        }

        #region Topo2
        /// <summary>
		/// Gemäß der Syntax müssen die Hydraulikzylindervariablen als Objektklasse 4012 und die Nummer 3071 haben.
        /// Mehr Informationen: (Abschnitt 2) IM-TBU-2003.pdf
		/// </summary>
        [XmlIgnore]
        static public ushort[,] ValideTypeRanges
        {
            get
            {
                // A fresh array is built per read. Each row is a lower and an upper bound, and
                // both rows here have equal bounds, so each row admits exactly one value.
                return new ushort[,]
                    {
                        {4012, 4012},
                        {(ushort)ComponentType.HLACylinder, (ushort)ComponentType.HLACylinder}
                    };
            }
		}



		#endregion

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get
            {
                string[] catClasses = { "CC_HLA_CYL" };
                // Shares the "GR_HLA" group with HLAValveComp and is told apart only by its
                // catalog class.
                return new CatInfo("GR_HLA", catClasses);
            }
        }
        #endregion

        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public HLAActComp()
		{
			// Only DrvVarWoBase is accepted, the same single entry HLAValveComp registers.
			// MotorComp accepts DrvVar, and EncoderComp accepts both.
			_valideDOTypes.Add (DOTYPE.DrvVarWoBase);
		}

        #region View2
        /// <summary>
        /// Standardsymbolschlüsselbezeichnung
        /// </summary>
        public override string GetImageKey()
		{
			return "HLAACTUATOR";
		}

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "HC";
            }
        }


        #endregion

        /// <summary>
        /// Internes Format (Wird für den Klon benötigt)
        /// </summary>
        [XmlIgnore]
		static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(HLAActComp).FullName);
    }
}
