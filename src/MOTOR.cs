/*
 * Wraps a single MotorComp as a device of the power kind. Mot reads and writes the base's one
 * internal component, and the constructors create and initialise a fresh motor or adopt one
 * through the base, which copies its device name.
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
    public class MOTOR : SingleCompDevice, IPowerComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("mot")]
        public MotorComp Mot
        {
            get
            {
                // The as cast gives null if the internal component is not a MotorComp.
                return _internalComp as MotorComp;
            }
            set
            {
                _internalComp = value;
            }
        }

        public MOTOR()
        {
            _internalComp = new MotorComp();
            _internalComp.Init();
            // Links the new motor back to this device.
            _internalComp.Device = this;
        }

        public MOTOR(string name) : this()
        {
            Name = name;
        }

        public MOTOR(MotorComp mot)
            : base(mot) { }
    }
}
