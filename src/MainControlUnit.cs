/*
 * Base for main control units. It backs CliqCount with a protected field that subclasses set, as
 * CUModule does in its constructor and in CorrectCliqs, and it registers its own clipboard data
 * format.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using UPTX;
using UpControlLib;

namespace UPTData
{
    [Serializable]
    public abstract class MainControlUnit : ControlUnit
    {
        protected MainControlUnit()
        {
        }

        #region _cliqCount
        /// <summary>
        /// The count has no public setter, so only subclasses change it; it stays 0 until one
        /// assigns it.
        /// </summary>
        protected UInt16 _cliqCount;
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override UInt16 CliqCount
        {
            get { return _cliqCount; }
        }
        #endregion

        #region Factories
        /// <summary>
        /// Static instance of format, used in RS232, Clipboard...
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public readonly static DataFormats.Format Format = DataFormats.GetFormat(typeof(MainControlUnit).FullName);
        #endregion
    }
}
