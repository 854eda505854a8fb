/*
 * Models a combination device made of one line module, three motor modules and one sensor module.
 * MM1 to MM3 are views onto slots 0 to 2 of the inherited _mms array, so replacing a module
 * through them changes both the port list and the topology. Cliqs reports the ports left open to
 * the outside. GetTopoRepresentation calls PrepareForTopo and then links the internal modules into
 * one chain, whose head depends on which module the caller starts from.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;

using UpControlLib;

namespace UPTData
{
    /// <summary>
    /// no edit class for C3.
    /// </summary>
    [Serializable]
    public class COMBI3 : CombiDevice
    {
        /// <summary>
        /// get if combi3
        /// </summary>
        [Browsable(false)]
        [XmlElement("cliq")]
        public override CliqList Cliqs
        {
            get
            {
                CliqList cliqs = new CliqList();

                // The list is built only when all five modules exist. If any is null the getter
                // returns an empty list instead of indexing into a missing module.
                if ((_lm != null) && (_sm != null) && (MM1 != null) && (MM2 != null) && (MM3 != null))
                {
                    cliqs.Add(_lm.Cliqs[0]);
                    cliqs.Add(MM1.Cliqs[2]);
                    cliqs.Add(MM2.Cliqs[2]);
                    cliqs.Add(MM3.Cliqs[2]);
                    // The result has five entries: LM port 0, port 2 of each motor module, then
                    // MM3 port 1. MM3 port 1 is the open end, because MM1 and MM2 use port 1 to
                    // reach the next motor module in GetTopoRepresentation.
                    cliqs.Add(MM3.Cliqs[1]);
                }
                return cliqs;
            }
        }

        [UpPropertyOrder(2)]
        [XmlElement("mm1")]
        public MotorModule MM1
        {
            get
            {
                // The as cast yields null if the slot holds another module type, and Cliqs then
                // treats the device as incomplete.
                return _mms[0] as MotorModule;
            }
            set
            {
                _mms[0] = value;
            }
        }

        [UpPropertyOrder(3)]
        [XmlElement("mm2")]
        public MotorModule MM2
        {
            get
            {
                return _mms[1] as MotorModule;
            }
            set
            {
                _mms[1] = value;
            }
        }

        [UpPropertyOrder(4)]
        [XmlElement("mm3")]
        public MotorModule MM3
        {
            get
            {
                return _mms[2] as MotorModule;
            }
            set
            {
                _mms[2] = value;
            }
        }

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get { return new CatInfo("GR_S120_COMBI", "CC_COMBI_3A"); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public COMBI3() : base()
        {
            // The array must hold three slots before the MM properties are read, since they index
            // 0 to 2 directly. LM and SM have already been created by the base constructor.
            _mms = new MotorModule[3];
            _mms[0] = new MotorModule();
            _mms[1] = new MotorModule();
            _mms[2] = new MotorModule();
            foreach (MotorModuleBase mm in _mms)
            {
                // Each module is initialised and then gets this device as its owner.
                mm.Init();
                mm.Device = this;
            }
        }

        /// <summary>
        /// Constructor with name
        /// </summary>
        /// <param name="name"></param>
        public COMBI3(string name): this()
        {
            Name = name;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lm"></param>
        /// <param name="mm1"></param>
        /// <param name="mm2"></param>
        /// <param name="mm3"></param>
        /// <param name="sm"></param>
        public COMBI3(LineModule lm, MotorModule mm1, MotorModule mm2, MotorModule mm3, SensorModule sm)
            : base(lm, new MotorModule[] { mm1, mm2, mm3 }, sm)
        {
        }

        public override string GetImageKey()
        {
            return "COMBI3";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "CM3";
            }
        }

        public override Component GetTopoRepresentation(Component firstComp)
        {
            PrepareForTopo();
            // Each link sets a port on one module and calls SetUpLinkIndex on its target with the
            // target's own port at the other end. For example, LM port 1 and MM1 port 0 form one
            // link: the default branch sets LM.Cliqs[1] to MM1, while this branch reverses it with
            // MM1.Cliqs[0] set to LM and LM.SetUpLinkIndex(1).
            if (MM1.Equals(firstComp))
            {
                // ANTIPARALEL

                MM1.Cliqs[0].Comp = LM;
                LM.SetUpLinkIndex(1);

                MM1.Cliqs[1].Comp = MM2;
                MM2.SetUpLinkIndex(0);

                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                MM2.Cliqs[1].Comp = MM3;
                MM3.SetUpLinkIndex(0);

                // OUTPUT
                return MM1;
            }
            else if (MM2.Equals(firstComp))
            {
                // ANTIPARALEL
                MM2.Cliqs[0].Comp = MM1;
                // Starting from MM2, the link to MM1 is walked backwards: MM2 port 0 reaches MM1,
                // then MM1 port 0 reaches LM. MM3 still hangs forward from MM2 port 1.
                MM1.SetUpLinkIndex(1);

                MM2.Cliqs[1].Comp = MM3;
                MM3.SetUpLinkIndex(0);

                // ANTIPARALEL
                MM1.Cliqs[0].Comp = LM;
                LM.SetUpLinkIndex(1);

                // ANTIPARALEL
                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                // ANTIPARALEL
                MM2.Cliqs[1].Comp = MM3;
                MM3.SetUpLinkIndex(0);

                // OUTPUT
                return MM2;
            }
            else if (MM3.Equals(firstComp))
            {
                // ANTIPARALEL
                MM3.Cliqs[0].Comp = MM2;
                // Starting from MM3, each motor module points back through port 0 to the previous
                // one. This gives the chain MM3, MM2, MM1, LM, with SM on LM port 2.
                MM2.SetUpLinkIndex(1);

                MM2.Cliqs[0].Comp = MM1;
                MM1.SetUpLinkIndex(1);

                // ANTIPARALEL
                MM1.Cliqs[0].Comp = LM;
                LM.SetUpLinkIndex(1);

                // ANTIPARALEL
                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                // OUTPUT
                return MM3;
            }
            else
            {
                // This branch runs for LM or for any component that is not one of the motor
                // modules. LM becomes the root, with MM1 on port 1 and SM on port 2, and the motor
                // modules follow each other through port 1.
                LM.Cliqs[1].Comp = MM1;
                MM1.SetUpLinkIndex(0);

                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                MM1.Cliqs[1].Comp = MM2;
                MM2.SetUpLinkIndex(0);

                MM2.Cliqs[1].Comp = MM3;
                MM3.SetUpLinkIndex(0);

                return LM;
            }
        }

        /// <summary>
        /// The format is looked up or registered under the full type name and identifies COMBI3
        /// data in clipboard and drag-and-drop transfers.
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(COMBI3).FullName);
    }
}
