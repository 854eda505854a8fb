using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.Windows.Forms;
using UpControlLib;
using System.ComponentModel;

namespace UPTData
{
    /// <summary>Class descibes typical representation of the Combi device that consists of 3 or 4 motor modules.</summary>
    [Serializable]
    public abstract class CombiDevice : MultiMMDevice
    {
        /// <summary>Reference to DeviceLine module that descibes external bonds to the Sinamics drive device.</summary>
        protected LineModule _lm;

        /// <summary>Reference to the sensor module of the device.</summary>
        protected SensorModule _sm;

        [UpPropertyOrder(0)]
        [XmlElement("lm")]
        public LineModule LM
        {
            get
            {
                return _lm;
            }
            set
            {
                _lm = value;
            }
        }

        [UpPropertyOrder(1)]
        [XmlElement("sm")]
        public SensorModule SM
        {
            get
            {
                return _sm;
            }
            set
            {
                _sm = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public ComponentList Encoders
        {
            get
            {
                // Throws if _sm is null. Otherwise the list can hold a null encoder.
                return new ComponentList() { _sm.Enc };
            }
        }

        /// <summary>
        /// <para>Returns internal components of the device (LM, MMs and SM).</para>
        /// <para>Overrides base.method.</para>
        /// </summary>
        /// <returns></returns>
        public override ComponentList GetInternalComps()
        {
            // Order is line module, then motor modules, then sensor module. Null parts are
            // skipped.
            ComponentList internalComps = new ComponentList();

            if (_lm != null)
            {
                internalComps.Add(_lm);
            }
            foreach (MotorModule mm in _mms)
            {
                if (mm != null)
                {
                    internalComps.Add(mm);
                }
            }
            if (_sm != null)
            {
                internalComps.Add(_sm);
            }
            return internalComps;
        }

        /// <summary>
        /// <para>Concretates abstract method of <see cref="MultiCompDevice">MultiCompDevice</see> class</para>
        /// <para> Provieds device subelements that will influence device visualization: motor edges and hidden links that form inner device bonds.</para>
        /// </summary>
        /// <returns></returns>
        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> topoElements = base.GetAllSubElements();
            // добавить enc в список
            if (SM != null && SM.Enc != null)
            {
                topoElements.Add(SM.Enc);
            }
            return topoElements;
        }

        /// <summary>
        /// Standart constructor.
        /// </summary>
        public CombiDevice()
            : base()
        {
            _lm = new LineModule();
            _sm = new SensorModule();
            _lm.Init();
            _sm.Init();
            _lm.Device = _sm.Device = this;
            // The sensor module of a combi device is always numbered 1.
            _sm.SmNr = 1;
        }

        /// <summary>
        /// Constructor with name parameter.
        /// </summary>
        /// <param name="name">Target device name.</param>
        public CombiDevice(string name) : this()
        {
            Name = name;
        }

        public CombiDevice(LineModule lm, MotorModule[] mms, SensorModule sm) : this()
        {
            // The supplied parts are taken only when both the line and sensor modules are
            // non-null. Otherwise the defaults made by this() stay, and the motor modules passed
            // in are ignored.
            if (lm != null && sm != null)
            {
                _lm = lm;
                _sm = sm;
                _mms = mms;
            }

            // Ownership is reassigned for whichever set of parts ended up in place.
            foreach (var component in GetInternalComps())
            {
                component.Device = this;
            }
        }

        public override string GetImageKey()
        {
            // The base type has no image of its own; the concrete COMBI3 and COMBI4 supply one.
            return null;
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get
            {
                return "CM";
            }
        }

        /// <summary>
        /// Format property defines the CombiDevice object drag and drop format type.
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(CombiDevice).FullName);
    }

    /// <summary>
    /// <para>Class descibes typical representation of the dual motor module that contains 2 separate topology elements.</para>
    /// </summary>
    /// <remarks>
    /// <para>По умолчанию - первый разъем обоих модулей (Cliq[0]) открыт, Cliq[1] обоих модулей - закрыт,
    /// Cliq[2] врезан между модулями.</para>
    /// </remarks>
    [Serializable]
    [XmlRoot("dmotor_module")]
    public class DMM : MultiMMDevice
    {
        [XmlIgnore]
        [Browsable(false)]
        public override CliqList Cliqs
        {
            get
            {
                CliqList cliqs = new CliqList();

                // Four external ports: MM1 port 0, MM2 port 1 and port 2 of both. The list is
                // empty unless each motor module has exactly three ports.
                if ((MM1 != null) && (MM1.Cliqs.Count == 3) && (MM2 != null) && (MM2.Cliqs.Count == 3))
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
        [UpPropertyOrder(1)]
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

        public override ComponentList GetInternalComps()
        {
            ComponentList list = new ComponentList();
            // Both motor modules are added, including nulls.
            list.AddRange(_mms);

            return list;
        }
        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get { return new CatInfo("GR_MM", "CC_DMM_4DQ"); }
        }

        /// <summary>
        /// <para>Finds the DMM graphical topology representation.</para>
        /// <para>Concretates abstract method of <see cref="Device">Device</see> class.</para>
        /// </summary>
        /// <param name="firstComp">Sets the visualization starting point of the topology representation.</param>
        public override Component GetTopoRepresentation(Component firstComp)
        {
            //Prepares device for graphical representation.
            PrepareForTopo();

            // Starting at MM2 reverses the link, so MM1 takes the uplink at index 1. Any other
            // value roots the chain at MM1.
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

        public DMM(): base() 
        {
            _mms = new MotorModule[2];
            _mms[0] = new MotorModule();
            _mms[1] = new MotorModule();
            foreach (var mm in _mms)
            {
                mm.Init();
                mm.Device = this;
            }
        }

        public DMM(string name) : this()
        {
            this.Name = name;
        }

        /// <summary>
        /// key to image.
        /// </summary>
        /// <returns></returns>
        public override string GetImageKey()
        {
            return "DMM_1";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get { return "DMM"; }
        }

        /// <summary>
        /// format property defines the MM object drag and drop format type.
        /// </summary>
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(DMM).FullName);
    }
}
