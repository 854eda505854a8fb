/*
 * Adds one option slot to a main control unit: a lazily created connection named "Opt" whose
 * plugged component is exposed as Board. Board serializes as a terminal_board or comm_board
 * element, depending on whether it holds a TBComp or a CBComp. Connection checks are answered by
 * the option slot alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using UpControlLib;
using UPTX;
using UPRes;

namespace UPTData
{
    [Serializable]
    public abstract class MainControlUnitWithOptionSlot : MainControlUnit
    {
        protected MainControlUnitWithOptionSlot()
        {
        }

        #region OptionSlot
        [UpGlobalizedProperty(BaseName = "Board")]
        [Browsable(false)]
        [System.Xml.Serialization.XmlElement(typeof(TBComp), ElementName = "terminal_board")]
        [System.Xml.Serialization.XmlElement(typeof(CBComp), ElementName = "comm_board")]
        public Component Board
        {
            // Reading or writing Board creates the option connection if needed, so deserializing a
            // board needs no prior setup.
            get
            {
                return this.OptionConn.Comp;
            }
            set
            {
                this.OptionConn.Comp = value;
            }
        }
        #endregion

        #region OptionConn
        OptionConn _optionConn;
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public OptionConn OptionConn
        {
            get
            {
                // Created on first access with this unit as parent, so every caller shares the
                // same slot.
                if (_optionConn == null)
                {
                    _optionConn = new OptionConn();
                    _optionConn.ParentComp = this;
                    _optionConn.Name = "Opt";
                }
                return _optionConn;
            }
        }
        #endregion

        #region GetConnections
        public override List<Connection> GetConnections()
        {
            List<Connection> lConns = base.GetConnections();
            // The option slot is appended after the base connections.
            lConns.Add(this.OptionConn);
            return lConns;
        }
        #endregion

        #region coonection infos
        public override bool CanConnect(TopoElement el)
        {
            // Only the option slot decides; the base class's connection rules are not consulted.
            return this.OptionConn.CanConnect(el);
        }

        public override bool CanConnectType(string format)
        {
            return this.OptionConn.CanConnectType(format);
        }
        #endregion

        #region Factories
        /// <summary>
        /// Static instance of format, used in RS232, Clipboard...
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public readonly static DataFormats.Format Format = DataFormats.GetFormat(typeof(MainControlUnitWithOptionSlot).FullName);
        #endregion


    }
}
