/*
 * Wraps a single NCUModule as a device. Ncu reads and writes the base's one internal component,
 * Format names a clipboard format after the class, and the constructors create a module with the
 * default or a given port count, or adopt an existing one.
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
    public class NCU : SingleCompDevice
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("ncu")]
        public NCUModule Ncu
        {
            get
            {
                // The as cast gives null if the internal component is not an NCUModule.
                return _internalComp as NCUModule;
            }
            set
            {
                _internalComp = value;
            }
        }


        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(NCU).FullName);

        public NCU()
        {
            _internalComp = new NCUModule();
            _internalComp.Init();
            _internalComp.Device = this;
        }

        public NCU(ushort cliqCount)
        {
            // The count is cast to NCUModule.CLIQ_COUNT, so it must equal one of that enum's
            // underlying values to mean a named size. This constructor sets no name.
            _internalComp = new NCUModule((NCUModule.CLIQ_COUNT)cliqCount);
            _internalComp.Init();
            _internalComp.Device = this;
        }

        public NCU(string name) : this()
        {
            Name = name;
        }

        public NCU(NCUModule ncu)
            : base(ncu) { }
    }
}
