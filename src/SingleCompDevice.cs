/*
 * Serves as the base for devices built around one component kept in _internalComp; subclasses
 * expose it through typed properties that cast it. The component list, the topology root, the port
 * list and the image key all come from that single component. The constructor that takes a
 * component copies the component's device name and links the component back to the device.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using UpControlLib;
using UPVerify;

namespace UPTData
{
    [Serializable]
    public abstract class SingleCompDevice : Device
    {
        /// <summary>
        /// Set by the subclass constructors or the typed setters; any member here copes with it
        /// being null.
        /// </summary>
        protected Component _internalComp;

        [UpPropertyOrder(0)]
        [UpCategoryOrder(1)]
        [XmlIgnore]
        public Component InternalComp
        {
            get { return _internalComp; }
        }

        public override ComponentList GetInternalComps()
        {
            // Always exactly one entry, null included, so the [0] in GetTopoRepresentation stays
            // in range unless a subclass overrides this list.
            return new ComponentList() { _internalComp };
        }
        /// <summary>
        /// The uplink argument is ignored; the root is the first internal component once
        /// PrepareForTopo has run.
        /// </summary>
        public override Component GetTopoRepresentation(Component uplinkComp = null)
        {
            PrepareForTopo();

            return GetInternalComps()[0];
        }

        [XmlIgnore]
        [Browsable(false)]
        public override CliqList Cliqs
        {
            get
            {
                // Returns null rather than an empty list when no component is set.
                if(_internalComp == null)
                {
                    return null;
                }
                return _internalComp.Cliqs;
            }
        }

        public SingleCompDevice() {}

        public SingleCompDevice(Component comp)
        {
            // A null component leaves _internalComp null and Name untouched.
            if(comp != null)
            {
                Name = comp.DeviceName;
                _internalComp = comp;
                _internalComp.Device = this;
            }
        }

        public override string GetImageKey()
        {
            if(_internalComp == null)
            {
                return null;
            }
            return _internalComp.GetImageKey();
        }
    }
}
