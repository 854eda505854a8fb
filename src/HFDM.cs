/*
 * Wraps a single DampingModule as a device that can be linked over its ports. Dm reads and writes
 * the base's one internal component, and the constructors build a fresh module or adopt one
 * through the base, which then takes the device name from it.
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
    public class HFDM : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("dm")]
        public DampingModule Dm
        {
            get
            {
                // The as cast gives null if the internal component is not a DampingModule.
                return _internalComp as DampingModule;
            }
            set
            {
                _internalComp = value;
            }
        }

        public HFDM()
        {
            _internalComp = new DampingModule();
            _internalComp.Init();
            // Links the new module back to this device.
            _internalComp.Device = this;
        }

        public HFDM(string name) : this()
        {
            Name = name;
        }

        public HFDM(DampingModule dm)
            : base(dm) { }
    }
}
