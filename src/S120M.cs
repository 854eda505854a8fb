/*
 * Models a device made of a motor module, the sensor module and encoder from its base, and a motor
 * held on that sensor module. GetInternalComps lists the motor module, then the motor, then the
 * base's components. GetTopoRepresentation puts the sensor module on port 2 of the motor module,
 * hands the sensor module the encoder and motor, and returns the motor module as the root.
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
    public class S120M : SMWithEncDevice, ICliqComp
    {
        private MotorModule _mm = new MotorModule();

        [UpPropertyOrder(0)]
        [UpCategoryOrder(1)]
        [XmlElement("mm")]
        public MotorModule MM
        {
            get { return _mm; }
            set { _mm = value; }
        }

        [UpPropertyOrder(2)]
        [XmlElement("mot")]
        public MotorComp Mot
        {
            // The motor has no storage of its own; it is whatever SM.Mot holds.
            get { return SM.Mot; }
        }

        public override ComponentList GetInternalComps()
        {
            ComponentList result = base.GetInternalComps();
            if (Mot != null)
            {
                // Inserted at 0 before MM is, so the final order is MM, Mot, then the base list; a
                // null motor or motor module is left out.
                result.Insert(0, Mot);
            }
            if (MM != null)
            {
                result.Insert(0, MM);
            }

            return result;
        }

        //------------------------------------------------------------------------------
        public override Component GetTopoRepresentation(Component firstComp)
        {
            PrepareForTopo();

            // Port 2 of the motor module carries the sensor module, and the motor module itself is
            // the root returned below.
            MM.Cliqs[2].Comp = SM;

            SM.Enc = Enc;
            SM.Mot = Mot;

            return MM;
        }


        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(S120M).FullName);

        public S120M()
        {
            MM.Init();
            // Creates the motor on the sensor module built by the base, so the base must have set
            // SM before this runs.
            SM.Mot = new MotorComp();
            SM.Mot.Init();
            SM.Mot.Init();
            SM.Mot.Device = this;
        }

        public S120M(string name) : this()
        {
            Name = name;
        }

        public override string GetImageKey()
        {
            return "S120M";
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string ObjectText
        {
            get
            {
                return "S120M";
            }
        }
    }
}
