using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;

using UpControlLib;

namespace UPTData
{
    /// <summary>
    /// по логике наследуется от SMWithEncDevice
    /// </summary>
    [Serializable]
    public class SMI : SMWithEncDevice
    {
        /// <summary>
        /// no inherited members. just browsable.
        /// </summary>
        [UpPropertyOrder(2)]
        [XmlElement("mot")]
        public MotorComp Mot
        {
            get
            {
                return SM.Mot;
            }
        }

        /// <summary>
        /// mot добавлен в список
        /// </summary>
        /// <returns></returns>
        public override ComponentList GetInternalComps()
        {
            ComponentList comps = base.GetInternalComps();
            if (Mot != null)
            {
                // The motor is inserted first, ahead of the base components.
                comps.Insert(0, Mot);
            }
            return comps;
        }

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get { return new CatInfo("GR_SM", "CC_MOT_SMI", "CC_SMI_1DQ"); }
        }

        /// <summary>
        /// созд sm. задает mot
        /// </summary>
        public SMI() : base()
        {
            // The motor is attached to the sensor module, and the Mot property reads it back from
            // there.
            SM.Mot = new MotorComp();
            SM.Mot.Init();
            SM.Mot.Device = this;
        }

        /// <summary>
        /// созд sm. имя задано.
        /// </summary>
        /// <param name="name"></param>
        public SMI(string name)
            : this()
        {
            Name = name;
        }

        public override string GetImageKey()
        {
            return "SMI";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "SMI";
            }
        }

        /// <summary>
        /// строит топо mot-enc
        /// </summary>
        /// <param name="firstComp"></param>
        /// <returns></returns>
        public override Component GetTopoRepresentation(Component firstComp)
        {
            PrepareForTopo();
            // The encoder and motor are reattached to the sensor module before it is returned,
            // because the topology is drawn from the sensor module.
            SM.Enc = Enc;
            SM.Mot = Mot;
            return SM;
        }

        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(SMI).FullName);
    }
}
