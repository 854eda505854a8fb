/*
 * Wraps a single HLAActComp as a device of the power HLA kind. Actuator reads and writes the
 * base's one internal component, and the constructors build and initialise a fresh part or adopt
 * one through the base, which copies its device name.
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
    public class HLAACT : SingleCompDevice, IPowerHLAComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("act")]
        public HLAActComp Actuator
        {
            get
            {
                // The as cast gives null if the internal component is of another type.
                return _internalComp as HLAActComp;
            }
            set
            {
                _internalComp = value;
            }
        }

        public HLAACT()
        {
            _internalComp = new HLAActComp();
            _internalComp.Init();
            // Links the new part back to this device.
            _internalComp.Device = this;
        }

        public HLAACT(string name) : this()
        {
            Name = name;
        }

        public HLAACT(HLAActComp act)
            : base(act) { }
    }
}
