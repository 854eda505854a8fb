/*
 * Wraps a single TBComp as a device of the option kind. Tb reads and writes the base's one
 * internal component, and the constructors create and initialise a fresh part or adopt one through
 * the base.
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
    public class TB : SingleCompDevice, IOptionComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("tb")]
        public TBComp Tb
        {
            get
            {
                // The as cast gives null if the internal component is not a TBComp.
                return _internalComp as TBComp;
            }
            set
            {
                _internalComp = value;
            }
        }

        public TB()
        {
            _internalComp = new TBComp();
            _internalComp.Init();
            // Links the new part back to this device.
            _internalComp.Device = this;
        }

        public TB(string name) : this()
        {
            Name = name;
        }

        public TB(TBComp tb)
            : base(tb) { }
    }
}
