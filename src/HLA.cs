using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Linq;
using UpControlLib;

namespace UPTData
{
    [Serializable]
    public class HLA : MultiMMBaseDevice
    {
        #region собственные mm и sm

        [XmlIgnore]
        [Browsable(false)]
        public HLAMotorModule[] MMs
        {
            get
            {
                // The `as` cast returns null if _mms has been replaced by an array that is not
                // typed HLAMotorModule[], so callers of MMs can get null.
                return _mms as HLAMotorModule[];
            }
            set
            {
                _mms = value;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public SensorModule[] SMs
        {
            get
            {
                return _sms;
            }
            set
            {
                _sms = value;
            }
        }

        /// <summary>
        /// get if hla
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public override CliqList Cliqs
        {
            get
            {
                // Four external ports: MM1 port 0, MM2 port 1 and port 2 of both. The list stays
                // empty unless each motor module has exactly four ports (port 3 takes its sensor).
                CliqList cliqs = new CliqList();

                if ((MM1 != null) && (MM1.Cliqs.Count == 4) && (MM2 != null) && (MM2.Cliqs.Count == 4))
                {
                    cliqs.Add(MM1.Cliqs[0]);
                    cliqs.Add(MM2.Cliqs[1]);
                    cliqs.Add(MM1.Cliqs[2]);
                    cliqs.Add(MM2.Cliqs[2]);
                }
                return cliqs;
            }
        }

        [UpCategoryOrder(1)]
        [UpPropertyOrder(0)]
        [XmlElement("mm1")]
        public HLAMotorModule MM1
        {
            get
            {
                return _mms[0] as HLAMotorModule;
            }
            set
            {
                _mms[0] = value;
            }
        }

        [UpPropertyOrder(1)]
        [XmlElement("mm2")]
        public HLAMotorModule MM2
        {
            get
            {
                return _mms[1] as HLAMotorModule;
            }
            set
            {
                _mms[1] = value;
            }
        }

        [UpPropertyOrder(1)]
        [XmlElement("sm1")]
        public SensorModule SM1
        {
            get
            {
                return _sms[0];
            }
            set
            {
                _sms[0] = value;
            }
        }

        [UpPropertyOrder(1)]
        [XmlElement("sm2")]
        public SensorModule SM2
        {
            get
            {
                return _sms[1];
            }
            set
            {
                _sms[1] = value;
            }
        }

        public override void PrepareForTopo()
        {
            base.PrepareForTopo();

            // Sensor modules are numbered from 1 in array order. Create relies on this numbering
            // when it assigns a sensor to slot Index - 1.
            for (int i = 0; i < SMs.Length; ++i)
            {
                SMs[i].Index = (UInt16)(i + 1);
            }
        }

        public override ComponentList GetInternalComps()
        {
            ComponentList list = new ComponentList();
            // Motor modules come first, then sensor modules. Null entries are added as they are.
            list.AddRange(_mms);
            list.AddRange(_sms);
            return list;
        }
        #endregion
        /// <summary>
        /// Static property for accessing SINAMICS catalog specific to HLA module.
        /// </summary>
        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get { return new CatInfo("GR_HLA", "CC_HLA_MOD_4DQ"); }
        }

        /// <summary>
        /// Finds the HLA graphical topology representation.
        /// <para>Concretates abstract method of <see cref="Device">Device</see> class.</para>
        /// </summary>
        /// <param name="firstComp">Sets the visualization starting point of the topology representation.</param>
        public override Component GetTopoRepresentation(Component firstComp)
        {
            //Prepares device for graphical representation.
            PrepareForTopo(); 

            // Each sensor module always hangs off port 3 of its own motor module, whatever the
            // start component.
            MM1.Cliqs[3].Comp = SM1;
            SM1.SetUpLinkIndex(0);
            MM2.Cliqs[3].Comp = SM2;
            SM2.SetUpLinkIndex(0);
            // Only MM2 as the start reverses the chain. Any other value, including null, roots the
            // chain at MM1.
            if (MM2.Equals(firstComp))
            {
                // ANTIPARALEL

                MM2.Cliqs[0].Comp = MM1;
                MM1.SetUpLinkIndex(1);

                return MM2;
            }
            else
            {
                MM1.Cliqs[1].Comp = MM2;
                MM2.SetUpLinkIndex(0);

               
                return MM1;
            }
        }

        /// <summary>
        /// Concretates abstract method of <see cref="MultiCompDevice">MultiCompDevice</see> class.
        /// <para>Adds the connections of the motor modules that lead to components outside the device,
        /// together with their sub elements.</para>
        /// </summary>
        /// <returns></returns>
        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> compElements = base.GetAllSubElements();
            foreach (HLAMotorModule m in MMs)
            {
                foreach (Connection edge in m.GetConnections())
                {
                    // Only links that leave the device are added. Links between the two motor
                    // modules are left out, so they are not counted twice.
                    if (edge.Comp != null
                    && !MMs.Contains<Component>(edge.Comp))
                    {
                        compElements.Add(edge);
                        compElements.AddRange(edge.GetAllSubElements());
                    }
                }
            }
            return compElements;
        }

        /// <summary>
        /// <para>Creates HLA device, takes all the needed components from the component list.</para>
        /// </summary>
        /// <param name="compList">Component list representing all the Sinamics components.</param>
        /// <returns>The created Device, or null when it takes no component.</returns>
        static public HLA Create(List<Component> compList)
        {
            int count = compList.Count;
            // The device takes its name from the first component, so compList must not be empty.
            HLA newHLAMM = new HLA(compList[0].DeviceName);
            //try to find significant connected components

            for (int i = 0; i < compList.Count; i++)
            {
                Component c = compList[i];
                bool changeComp = false;
                if (newHLAMM != null)
                {
                    // Index 0 means "not assigned", so those components are skipped. Index n fills
                    // slot n-1, and an Index above 2 throws IndexOutOfRangeException.
                    if (c is HLAMotorModule && c.Index != 0)
                    {
                        newHLAMM.MMs[c.Index - 1] = c as HLAMotorModule;
                        changeComp = true;
                    }
                    else if (c is SensorModule && c.Index != 0)
                    {
                        newHLAMM.SMs[c.Index - 1] = c as SensorModule;
                        changeComp = true;
                    }

                    // Claimed components lose their device name and move under the new device, so
                    // they are not grouped again.
                    if (changeComp)
                    {
                        c.DeviceName = null;
                        c.Device = newHLAMM;
                        // The decrement keeps the loop from skipping the element that shifts into
                        // position i after removal.
                        compList.RemoveAt(i--);
                    }
                }
            }
            return compList.Count < count ? newHLAMM : null;
        }

        /// <summary>
        /// Contains the references to bonded SensorModules.
        /// </summary>
        private SensorModule[] _sms = new SensorModule[2];

        public HLA()
        {
            _mms = new HLAMotorModule[2];
            _mms[0] = new HLAMotorModule();
            _mms[1] = new HLAMotorModule();
            foreach (MotorModuleBase m in _mms)
            {
                m.Init();
                m.Device = this;
            }
            _sms = new SensorModule[2];
            _sms[0] = new SensorModule();
            _sms[1] = new SensorModule();
            foreach (var sm in _sms)
            {
                sm.Init();
                sm.Device = this;
            }
        }

        public HLA(string name) : this()
        {
            this.Name = name;
        }

        public override string GetImageKey()
        {
            return "HLAMM";
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string ObjectText
        {
            get { return "HLA"; }
        }

        /// <summary>
        /// Format property defines the HLA object drag and drop format type.
        /// </summary>
        [XmlIgnore]
        static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(HLA).FullName);
    }
}
