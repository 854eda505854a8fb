/*
 * Wraps one NXModule as the device's internal component and serializes it as the "nx" element; the
 * constructors either build and link a new module or take one that already exists.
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
    public class NX : SingleCompDevice, ICliqComp
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("nx")]
        public NXModule Nx
        {
            get
            {
                // The "as" cast gives null when the internal component is not an NXModule.
                return _internalComp as NXModule;
            }
            set
            {
                _internalComp = value;
            }
        }


        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(NX).FullName);

        public NX()
        {
            // Creates the module, then calls Init, then points its Device back at this wrapper.
            _internalComp = new NXModule();
            _internalComp.Init();
            _internalComp.Device = this;
        }

        public NX(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// Hands the given module to the base constructor, so Init and the Device link from the
        /// parameterless constructor are not run here.
        /// </summary>
        public NX(NXModule nx)
            : base(nx) { }
    }
}
