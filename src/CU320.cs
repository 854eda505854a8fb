/*
 * Wraps a single CUModule as a stand-alone device. Cu reads and writes the base's one internal
 * component, Format names a clipboard format after the class, and the constructors either build a
 * fresh module or adopt one through the base.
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
    public class CU320 : SingleCompDevice
    {
        //------------------------------------------------------------------------------
        [Browsable(false)]
        [XmlElement("cu")]
        public CUModule Cu
        {
            get
            {
                // Yields null if the internal component is not a CUModule.
                return _internalComp as CUModule;
            }
            set
            {
                _internalComp = value;
            }
        }


        /// <summary>
        /// DataFormats.GetFormat registers the class's full name on first use and returns the same
        /// format afterwards.
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(CU320).FullName);

        public CU320()
        {
            _internalComp = new CUModule();
            _internalComp.Init();
            _internalComp.Device = this;
        }

        public CU320(string name) : this()
        {
            Name = name;
        }

        public CU320(CUModule cu)
            : base(cu) { }
    }
}
