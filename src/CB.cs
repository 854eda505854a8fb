/*
 * Wraps a single CBComp as a device. Cb reads and writes the base's one internal component, and
 * the constructors either build and initialise a fresh CBComp or adopt an existing one through the
 * base.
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
    public class CB : SingleCompDevice, IOptionComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("cb")]
        public CBComp Cb
        {
            get
            {
                // The as cast yields null if the internal component is not a CBComp.
                return _internalComp as CBComp;
            }
            set
            {
                _internalComp = value;
            }
        }

        public CB()
        {
            _internalComp = new CBComp();
            _internalComp.Init();
            // Links the new part back to this device, as the base constructor does for an adopted
            // one.
            _internalComp.Device = this;
        }

        public CB(string name) : this()
        {
            Name = name;
        }

        public CB(CBComp cb)
            : base(cb) { }
    }
}
