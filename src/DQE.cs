/*
 * Represents a device pairing a sensor module with an encoder, and uses the SM and Enc members
 * inherited from SMWithEncDevice. Its topology ignores firstComp: after PrepareForTopo it hangs
 * the device's encoder on the sensor module and returns that module as the entry point.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;

using UpControlLib;

namespace UPTData
{
    [Serializable]
    public class DQE: SMWithEncDevice
    {
        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get { return new CatInfo("GR_ENC", "CC_ENC_DQ"); }
        }

        /// <summary>
        /// созд dqe без параметров.
        /// </summary>
        public DQE() : base()
        {
        }

        /// <summary>
        /// созд dqe с именем.
        /// </summary>
        /// <param name="name"></param>
        public DQE(string name)
            : this()
        {
            Name = name;
        }

        public override string GetImageKey()
        {
            return "DQE";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "DQe";
            }
        }

        public override Component GetTopoRepresentation(Component firstComp)
        {
            PrepareForTopo();
            // The encoder is attached after PrepareForTopo, so the returned SM carries this
            // device's Enc whatever that call left there.
            SM.Enc = Enc;
            return SM;
        }

        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(DQE).FullName);
    }
}
