/*
 * Wraps a single MotorModule as a device that can be linked over its ports. MM reads and writes
 * the base's one internal component, and the constructors build a module with the default or a
 * given port count, or adopt an existing one through the base.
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
    public class SMM : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("mm")]
        public MotorModule MM
        {
            get
            {
                // The as cast gives null if the internal component is not a MotorModule.
                return _internalComp as MotorModule;
            }
            set
            {
                _internalComp = value;
            }
        }

        public SMM()
        {
            _internalComp = new MotorModule();
            _internalComp.Init();
            _internalComp.Device = this;
        }

        public SMM(ushort cliqCount)
        {
            // The port count goes straight to the MotorModule constructor; this constructor sets
            // no name.
            _internalComp = new MotorModule(cliqCount);
            _internalComp.Init();
            _internalComp.Device = this;
        }

        public SMM(string name) : this()
        {
            Name = name;
        }

        public SMM(MotorModule mm)
            : base(mm) { }
    }
}
