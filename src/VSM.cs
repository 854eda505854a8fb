/*
 * Wraps a single VoltageSensingModule as a device that can be linked over its ports. VSm reads and
 * writes the base's one internal component, and the constructors build and initialise a fresh
 * module or adopt one through the base, which names the device after it.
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
    public class VSM : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("vsm")]
        public VoltageSensingModule VSm
        {
            get
            {
                // The as cast gives null if the internal component is not a VoltageSensingModule.
                return _internalComp as VoltageSensingModule;
            }
            set
            {
                _internalComp = value;
            }
        }

        public VSM()
        {
            _internalComp = new VoltageSensingModule();
            _internalComp.Init();
            // Links the new module back to this device.
            _internalComp.Device = this;
        }

        public VSM(string name)
            : this()
        {
            Name = name;
        }

        public VSM(VoltageSensingModule vsm)
            : base(vsm) { }
    }
}
