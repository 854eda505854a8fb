/*
 * Wraps a single LineModule as a device that can be linked over its ports. Lm reads and writes the
 * base's one internal component, and the constructors build and initialise a fresh module or adopt
 * one through the base.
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
    public class LM : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("lm")]
        public LineModule Lm
        {
            get
            {
                // The as cast gives null if the internal component is not a LineModule.
                return _internalComp as LineModule;
            }
            set
            {
                _internalComp = value;
            }
        }

        public LM()
        {
            _internalComp = new LineModule();
            _internalComp.Init();
            // Links the new module back to this device.
            _internalComp.Device = this;
        }

        public LM(string name)
            : this()
        {
            Name = name;
        }

        public LM(LineModule lm)
            : base(lm) { }
    }
}
