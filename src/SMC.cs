/*
 * Wraps a single SensorModule as a device that can be linked over its ports. SM reads and writes
 * the base's one internal component, and the constructors build and initialise a fresh module or
 * adopt one through the base, which copies its device name.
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
    public class SMC : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("sm")]
        public SensorModule SM
        {
            get
            {
                // The as cast gives null if the internal component is not a SensorModule.
                return _internalComp as SensorModule;
            }
            set
            {
                _internalComp = value;
            }
        }

        public SMC()
        {
            _internalComp = new SensorModule();
            _internalComp.Init();
            // Links the new module back to this device.
            _internalComp.Device = this;
        }

        public SMC(string name) : this()
        {
            Name = name;
        }

        public SMC(SensorModule sm)
            : base(sm) { }
    }
}
