/*
 * Wraps a single HubModule as a device that can be linked over its ports. Hub reads and writes the
 * base's one internal component, and the constructors build a fresh hub or adopt one through the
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
    public class HUB : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("hub")]
        public HubModule Hub
        {
            get
            {
                // The as cast gives null if the internal component is not a HubModule.
                return _internalComp as HubModule;
            }
            set
            {
                _internalComp = value;
            }
        }

        public HUB()
        {
            _internalComp = new HubModule();
            _internalComp.Init();
            // Links the new module back to this device.
            _internalComp.Device = this;
        }

        public HUB(string name) : this()
        {
            Name = name;
        }

        public HUB(HubModule tm)
            : base(tm) { }
    }
}
