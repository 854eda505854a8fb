/*
 * Wraps a single SineFilterModule as a device of the analog HF kind. Sf reads and writes the
 * base's one internal component, and the constructors build and initialise a fresh module or hand
 * an existing one to the base, which names the device after it.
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
    public class HFSFM : SingleCompDevice, IAnalogHFComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("sf")]
        public SineFilterModule Sf
        {
            get
            {
                // The as cast gives null if the internal component is not a SineFilterModule.
                return _internalComp as SineFilterModule;
            }
            set
            {
                _internalComp = value;
            }
        }

        public HFSFM()
        {
            _internalComp = new SineFilterModule();
            _internalComp.Init();
            // Links the new module back to this device.
            _internalComp.Device = this;
        }

        public HFSFM(string name)
            : this()
        {
            Name = name;
        }

        public HFSFM(SineFilterModule comp)
            : base(comp) { }
    }
}
