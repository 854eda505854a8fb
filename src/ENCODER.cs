/*
 * Wraps a single EncoderComp as a device that counts as an analog component. Enc reads and writes
 * the base's one internal component, and the constructors build and initialise a fresh encoder or
 * adopt an existing one through the base.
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
    public class ENCODER : SingleCompDevice, IAnalogComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("enc")]
        public EncoderComp Enc
        {
            get
            {
                // The as cast gives null if the internal component is of another type.
                return _internalComp as EncoderComp;
            }
            set
            {
                _internalComp = value;
            }
        }

        public ENCODER()
        {
            _internalComp = new EncoderComp();
            _internalComp.Init();
            // Links the fresh part to this device, which the adopting constructor leaves to the
            // base.
            _internalComp.Device = this;
        }

        public ENCODER(string name) : this()
        {
            Name = name;
        }

        public ENCODER(EncoderComp enc)
            : base(enc) { }
    }
}
