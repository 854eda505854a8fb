/*
 * Wraps a single HLAValveComp as a device of the analog HLA kind. Valve reads and writes the
 * base's one internal component, and the constructors create and initialise a fresh valve or adopt
 * an existing one through the base, which names the device after it.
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
    public class HLAVALVE : SingleCompDevice, IAnalogHLAComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("valve")]
        public HLAValveComp Valve
        {
            get
            {
                // The as cast gives null if the internal component is not an HLAValveComp.
                return _internalComp as HLAValveComp;
            }
            set
            {
                _internalComp = value;
            }
        }

        public HLAVALVE()
        {
            _internalComp = new HLAValveComp();
            _internalComp.Init();
            // Links the new valve back to this device.
            _internalComp.Device = this;
        }

        public HLAVALVE(string name) : this()
        {
            Name = name;
        }

        public HLAVALVE(HLAValveComp valve)
            : base(valve) { }
    }
}
