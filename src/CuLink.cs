/*
 * Models a link from a control unit toward an NX module as a DOStateComp with its own optional
 * address and four cliqs under prefix "10". The NXModule constructor names the link after the
 * module, takes the module's slave address and copies the module's cliqs without their attached
 * components. Default component and drive-object numbers are derived from the link's position
 * among the parent's cliqs. Both the property grid and the cell grid lock the component number
 * while it still equals that default, and most properties are hidden.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UPTX;
using UPRes;
using UpControlLib;
using System.ComponentModel;
using UPTX.Syntax;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace UPTData
{
    /// <summary>
    /// Verbindung einer Sinamics CU320-2DP mit der Single Motormodule oder Double Motormodule
    /// </summary>
    [Serializable()]
    [XmlRoot("cu_link")]
    public class CuLink : DOStateComp
    {
        /// <summary>
        /// Null means no address is set. The XML form maps null to and from 0, so an address of 0
        /// cannot be kept as a real value.
        /// </summary>
        uint? _address = null;
  

        #region Komponente

        [Browsable(false)]
        [XmlIgnore]
        public override string CompClass
        {
            get { return "Cu Link"; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override ushort ClassDeviceType
        {
            get { return (ushort)ComponentType.CuLink; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public uint? Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// Serialized as the "address" attribute. A null address reads as 0, and writing 0 clears
        /// it, so writing 5 stores 5 while writing 0 stores null.
        /// </summary>
        [Browsable(false)]
        [XmlAttribute("address")]
        virtual public uint AddressXML
        {
            get
            {
                if (!_address.HasValue)
                    return 0;
                return _address.Value;
            }
            set
            {
                _address = (value == 0 ? (uint?)null : value); 
            }
        }

        /// <summary>
        /// XmlSerializer reads this Specified property to decide whether to write AddressXML, so
        /// the attribute is left out while no address is set. The empty setter lets the serializer
        /// assign it without changing anything.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool AddressXMLSpecified
        {
            get { return (AddressXML != 0); }
            set {; }
        }


        [Browsable(false)]
        [XmlIgnore]
        public override string CliqPrefix
        {
            get { return "10"; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override ushort CliqCount
        {
            get { return 4; }
        }

        /// <summary>
        /// Wird im Custom Property Grid verwendet, um die Defaultnummer aller Cu-Links zu holen
        /// </summary>
        /// <returns></returns>
        public ushort GetDefaultCompNr()
        {
            ushort result = 0;
            if (ParentComp != null)
            {
                // Counts back from 199 by this link's distance from the parent's last cliq. With 4
                // parent cliqs and ParentConn.Index 1, the result is 199 - (4 - 1 - 1) = 197, and
                // the last cliq gets 199. ParentConn is read whenever ParentComp is set, so both
                // must be present together.
                result = (ushort)(199 - (ParentComp.Cliqs.Count -1 - ParentConn.Index)); 
            }
            return result;
        }


        /// <summary>
        /// Wird im Custom Property Grid verwendet, um die Defaultnummer des Cu-Links zu holen
        /// </summary>
        /// <returns></returns>
        public ushort GetDefaultDoNr()
        {
            ushort result = 0;

            if (ParentComp is ControlUnit)
            {
                result = 60;
                // Walks the parent's cliqs from last to first, decrementing only when a CuLink is
                // passed. The last link gets 60 and the one before it 59, and other components in
                // between do not count. If this link is not found among the cliqs, the result is
                // 60 minus the number of links; without a ControlUnit parent it is 0.
                for (int i = ParentComp.Cliqs.Count - 1; i >= 0; i--)
                {
                    if (ParentComp.Cliqs[i].Comp is CuLink)
                    {
                        CuLink cuLink = ParentComp.Cliqs[i].Comp as CuLink;

                        if(Equals(cuLink))
                            return result;

                        result--;
                    }
                }
            }
            return result;
        }


        public override void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
        {
            base.DynamicPropertyAttributesProvider(attributes);


            // The pattern is unanchored, so every property whose name merely contains Name, DOVar,
            // CompNr, DOState or Desc stays browsable, and all others are hidden.
            if (!Regex.IsMatch(attributes.Name, "Name|DOVar|CompNr|DOState|Desc"))
            {
                attributes.IsBrowsable = false;
            }

            if (attributes.Name.Equals(PropertyHandler.GetPropertyName<ushort?>(() => this.CompNr)))
            {
                // CompNr is shown read-only while it equals the position-based default, which
                // keeps the grid in line with the CNR cell rule in CellStyles and
                // CellReadOnlyStates.
                if (CompNr == GetDefaultCompNr())
                {
                    attributes.IsReadOnly = true;
                }
            }
        }

        #endregion
        /// <summary>
        /// Parameterloser Konstruktor
        /// </summary>
        public CuLink()
        {
            _valideDOTypes.Add(DOTYPE.CuLink);
        }



        /// <summary>
        /// Entscheidet, wie die Voreinstellung für eine gerätetypspezifische, verbindungstypspezifische Verbindung ist. 
        /// </summary>
        public CuLink(NXModule linkedNX)
            : this()
        {
            // Namensgebung
            Name = string.Format("{0}_TO_{1}", GetDefaultName(), linkedNX.Name);

            // Adresse
            if (linkedNX.ParentSlave != null)
            _address = linkedNX.ParentSlave.Address;

            // als erstes cliqs in die Liste mit aufnehmen, damit später die ID bestimmt werden kann
            // hier wird nun linkedNX angefunkt..
            foreach (Cliq cliq in linkedNX.Cliqs)
            {
                // Each cliq is cloned and its Comp cleared, so the link takes over the module's
                // cliq layout without pulling the module's attached components into its own list.
                Cliq cliqClone = cliq.Clone() as Cliq;
                cliqClone.Comp = null;
                Cliqs.Add(cliqClone);
            }
        }

        #region Aenderungsregeln

        /// <summary>
        /// Standardsymbolschlüsselbezeichnung
        /// </summary>
        public override string GetImageKey()
        {
            return "LINK";
        }

        #endregion

        #region View2
        [Browsable(false)]
        [XmlIgnore]
        public override List<ITreeNodeItemAdapter> ITreeNodeItemAdapters
        {
            // A new empty list is returned on every read, so the link contributes no child tree
            // nodes.
            get { return new List<ITreeNodeItemAdapter>(); }
        }

        /// <summary>
        /// Die Rückgabe der Zellformat für die Ports
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override DataGridViewCellStyle[] CellStyles
        {
            get
            {
                DataGridViewCellStyle[] s = base.CellStyles;

                {
                    // Nothing is changed when the row is already fully read-only through
                    // _shapeMask or when the base supplies fewer than six styles.
                    if ((_shapeMask & UpShapeMask.ReadOnly) != UpShapeMask.ReadOnly)
                    {
                        if (s != null && s.Length >= 6)
                        {
                            s[3].BackColor = s[4].BackColor = UPColors.BackReadOnly;
                            // Cells 3 and 4 are always shaded read-only. The component-number cell
                            // is shaded only while CompNr equals GetDefaultCompNr, for example 197
                            // for the second of four cliqs.
                            s[(int)CELLS.CNR].BackColor = (CompNr == GetDefaultCompNr()) ? UPColors.BackReadOnly : UPColors.BackNormal;
                        }
                    }
                }
                return s;
            }
        }

        /// <summary>
        /// Die onkrefte Gestaltung der Zelle
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override bool[] CellReadOnlyStates
        {
            get
            {
                bool[] r = base.CellReadOnlyStates;

                if ((_shapeMask & UpShapeMask.ReadOnly) != UpShapeMask.ReadOnly)
                {
                    if (r != null && r.Length >= 6)
                    {
                        r[3] = r[4] = true;
                        // This mirrors the shading in CellStyles so that look and editability
                        // agree: cells 3 and 4 are locked, and CNR is locked only at the default
                        // number.
                        r[(int)CELLS.CNR] = (CompNr == GetDefaultCompNr());
                    }
                }
                return r;
            }
        }

        #endregion

        /// <summary>
        /// Internes Format (Wird für den Klon benötigt)
        /// </summary>
        [XmlIgnore]
        static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(CuLink).FullName);
    }
}
