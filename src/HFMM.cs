/*
 * Wraps a single HFMotorModule as a device that can be linked over its ports. HFMm reads and
 * writes the base's one internal component, and the constructors create and initialise a module or
 * adopt one, whose device name the base copies.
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
    public class HFMM : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("mm")]
        public HFMotorModule HFMm
        {
            get
            {
                // The as cast gives null if the internal component is of another type.
                return _internalComp as HFMotorModule;
            }
            set
            {
                _internalComp = value;
            }
        }

        public HFMM()
        {
            _internalComp = new HFMotorModule();
            _internalComp.Init();
            // Links the new module back to this device.
            _internalComp.Device = this;
        }

        public HFMM(string name) : this()
        {
            Name = name;
        }

        public HFMM(HFMotorModule hfmm)
            : base(hfmm) { }
    }
}
