/*
 * Models a combination device with one line module, four motor modules and one sensor module,
 * following the same pattern as the three-module variant. MM1 to MM4 map onto _mms slots 0 to 3.
 * Cliqs lists the externally open ports only when every module is present. GetTopoRepresentation
 * must start with PrepareForTopo. It then wires the modules into a single chain rooted at the
 * requested motor module, or at LM otherwise, and returns that root.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;

using UpControlLib;

namespace UPTData
{
    [Serializable]
    public class COMBI4 : CombiDevice
    {
        /// <summary>
        /// Returns the cliqs if combi4
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override CliqList Cliqs
        {
            get
            {
                CliqList cliqs = new CliqList();

                // All six modules must be non-null, otherwise an empty list is returned. When it
                // is filled, the list holds six entries in this order: LM port 0, port 2 of MM1 to
                // MM4, and finally MM4 port 1.
                if ((_lm != null) && (_sm != null) && (MM1 != null) && (MM2 != null) && (MM3 != null) && (MM4 != null))
                {
                    cliqs.Add(_lm.Cliqs[0]);
                    cliqs.Add(MM1.Cliqs[2]);
                    cliqs.Add(MM2.Cliqs[2]);
                    cliqs.Add(MM3.Cliqs[2]);
                    cliqs.Add(MM4.Cliqs[2]);
                    // MM4 port 1 is the only motor module port 1 left free, since MM1 to MM3 use
                    // theirs to reach the next module in the chain.
                    cliqs.Add(MM4.Cliqs[1]);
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

        [UpPropertyOrder(5)]
        [XmlElement("mm4")]
        public MotorModule MM4
        {
            get
            {
                // Slot 3 exists only because the constructor sizes _mms to four. A module of
                // another type in the slot reads as null here.
                return _mms[3] as MotorModule;
            }
            set
            {
                _mms[3] = value;
            }
        }

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            // A new CatInfo is built on every read and carries the catalog group and item keys for
            // the four-module variant.
            get { return new CatInfo("GR_S120_COMBI", "CC_COMBI_4A"); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public COMBI4() : base()
        {
            // The array is replaced with four fresh motor modules. The line and sensor modules
            // come from the base constructor.
            _mms = new MotorModule[4];
            _mms[0] = new MotorModule();
            _mms[1] = new MotorModule();
            _mms[2] = new MotorModule();
            _mms[3] = new MotorModule();
            foreach (MotorModuleBase mm in _mms)
            {
                // Init runs before Device is set on each module.
                mm.Init();
                mm.Device = this;
            }
        }

        /// <summary>
        /// Constructor with name
        /// </summary>
        /// <param name="name"></param>
        public COMBI4(string name)
            : this()
        {
            // Name is assigned after this(), so the modules already exist when the name is set.
            Name = name;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lm"></param>
        /// <param name="mm1"></param>
        /// <param name="mm2"></param>
        /// <param name="mm3"></param>
        /// <param name="mm4"></param>
        /// <param name="sm"></param>
        public COMBI4(LineModule lm, MotorModule mm1, MotorModule mm2, MotorModule mm3, MotorModule mm4, SensorModule sm)
            : base(lm, new MotorModule[] { mm1, mm2, mm3, mm4 }, sm)
        {
        }

        public override string GetImageKey()
        {
            return "COMBI4";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "CM4";
            }
        }


        /// <summary>
        /// <para>Finds the component graphical topology representation.</para>
        /// <para>Concretates abstract method of <see cref="Device">Device</see> class.</para>
        /// </summary>
        /// <param name="firstComp">Sets the topology starting component.</param>
        public override Component GetTopoRepresentation(Component firstComp)
        {
            // PrepareForTopo comes first, so the port assignments below start from the state it
            // leaves.
            PrepareForTopo();
            // Starting from MM1, the link between LM port 1 and MM1 port 0 is reversed so that LM
            // hangs below MM1. MM2 to MM4 then follow forward through port 1.
            if (MM1.Equals(firstComp))
            {
                MM1.Cliqs[0].Comp = LM;
                LM.SetUpLinkIndex(1);

                MM1.Cliqs[1].Comp = MM2;
                MM2.SetUpLinkIndex(0);

                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                MM2.Cliqs[1].Comp = MM3;
                MM3.SetUpLinkIndex(0);

                MM3.Cliqs[1].Comp = MM4;
                MM4.SetUpLinkIndex(0);

                return MM1;
            }
            else if (MM2.Equals(firstComp))
            {
                // Starting from MM2, MM1 is reached backwards through MM2 port 0, and LM through
                // MM1 port 0. MM3 and MM4 continue forward.
                MM2.Cliqs[0].Comp = MM1;
                MM1.SetUpLinkIndex(1);

                MM2.Cliqs[1].Comp = MM3;
                MM3.SetUpLinkIndex(0);

                MM1.Cliqs[0].Comp = LM;
                LM.SetUpLinkIndex(1);

                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                MM2.Cliqs[1].Comp = MM3;
                MM3.SetUpLinkIndex(0);

                MM3.Cliqs[1].Comp = MM4;
                MM4.SetUpLinkIndex(0);

                return MM2;
            }
            else if (MM3.Equals(firstComp))
            {
                // Starting from MM3, the chain runs back through MM2 and MM1 to LM, while MM4
                // hangs forward from MM3 port 1.
                MM3.Cliqs[0].Comp = MM2;
                MM2.SetUpLinkIndex(1);

                MM2.Cliqs[0].Comp = MM1;
                MM1.SetUpLinkIndex(1);

                MM1.Cliqs[0].Comp = LM;
                LM.SetUpLinkIndex(1);

                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                MM3.Cliqs[1].Comp = MM4;
                MM4.SetUpLinkIndex(0);

                return MM3;
            }
            else if (MM4.Equals(firstComp))
            {
                // Starting from MM4, every link is walked backwards: MM4, MM3, MM2, MM1, LM, with
                // SM on LM port 2. Each module upstream of the start gets an up-link index of 1.
                MM4.Cliqs[0].Comp = MM3;
                MM3.SetUpLinkIndex(1);

                MM3.Cliqs[0].Comp = MM2;
                MM2.SetUpLinkIndex(1);

                MM2.Cliqs[0].Comp = MM1;
                MM1.SetUpLinkIndex(1);

                MM1.Cliqs[0].Comp = LM;
                LM.SetUpLinkIndex(1);

                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                return MM4;
            }
            else
            {
                // The default covers LM and any component that is not a motor module. LM is the
                // root, and every motor module gets an up-link index of 0.
                LM.Cliqs[1].Comp = MM1;
                MM1.SetUpLinkIndex(0);

                LM.Cliqs[2].Comp = SM;
                SM.SetUpLinkIndex(0);

                MM1.Cliqs[1].Comp = MM2;
                MM2.SetUpLinkIndex(0);

                MM2.Cliqs[1].Comp = MM3;
                MM3.SetUpLinkIndex(0);

                MM3.Cliqs[1].Comp = MM4;
                MM4.SetUpLinkIndex(0);

                return LM;
            }
        }

        /// <summary>
        /// The clipboard and drag-and-drop format is keyed by the full type name.
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(COMBI4).FullName);
    }

}
