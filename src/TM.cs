/*
 * Wraps a single TerminalModule as a device that can be linked over its ports. Tm reads and writes
 * the base's one internal component, and the constructors create a fresh module or adopt one,
 * whose device name the base copies.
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
    public class TM : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("tm")]
        public TerminalModule Tm
        {
            get
            {
                // The as cast gives null if the internal component is not a TerminalModule.
                return _internalComp as TerminalModule;
            }
            set
            {
                _internalComp = value;
            }
        }
 
        public TM()
        {
            _internalComp = new TerminalModule();
            _internalComp.Init();
            // Links the new module back to this device.
            _internalComp.Device = this;
        }

        public TM(string name) : this()
        {
            Name = name;
        }

        public TM(TerminalModule tm)
            : base(tm) { }
    }
}
