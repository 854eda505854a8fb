/*
 * Wraps a single PPUModule as a device. PPu reads and writes the base's one internal component,
 * Format names a clipboard format after the class, and the constructors build and initialise a
 * fresh module or adopt one through the base, which copies its device name.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using UpControlLib;
using UPVerify;

namespace UPTData
{
    [Serializable]
    public class PPU : SingleCompDevice
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("ppu")]
        public PPUModule PPu
        {
            get
            {
                // The as cast gives null if the internal component is not a PPUModule.
                return _internalComp as PPUModule;
            }
            set
            {
                _internalComp = value;
            }
        }


        /// <summary>
        /// DataFormats.GetFormat registers the class's full name on first use and returns the same
        /// format later.
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(PPU).FullName);

        public PPU()
        {
            _internalComp = new PPUModule();
            _internalComp.Init();
            _internalComp.Device = this;
        }

        public PPU(string name) : this()
        {
            Name = name;
        }

        public PPU(PPUModule ppu)
            : base(ppu) { }
    }
}
