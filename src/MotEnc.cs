/*
 * Models a motor and encoder assembly with no upstream ports. The encoder is not stored
 * separately; it lives on the motor, and Enc reads and writes _mot.Enc. Create builds the assembly
 * from a flat component list by taking the first motor and its matching encoder and reassigning
 * their owning device. It also removes both components from the list, so callers see the list
 * shrink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Forms;

using UpControlLib;

namespace UPTData
{
    /// <summary>
    /// Тип компонента, представляющий сборку из энкодера и двигателя.
    /// Применяется в случае включения разъема в компонент двигатель.
    /// Объект не имеет разъемов (Cliq) для подключения вышестоящих узлов.
    /// Дополнительная инструментация не предусмотрена для этих сборных компонентов.
    /// </summary>
    [Serializable]
    public class MotEnc : MultiCompDevice, IPowerComp
    {
        /// <summary>
        /// This is the only backing field; the encoder is held by this motor object.
        /// </summary>
        private MotorComp _mot;

        [UpPropertyOrder(2)]
        [XmlElement("mot")]
        public MotorComp Mot
        {
            get
            {
                return _mot;
            }
            set
            {
                _mot = value;
            }
        }

        [UpPropertyOrder(1)]
        [XmlElement("enc")]
        public EncoderComp Enc
        {
            // Enc has no storage of its own, so assigning a new Mot also changes what Enc returns.
            get
            {
                return _mot.Enc;
            }
            set
            {
                _mot.Enc = value;
            }
        }

        /// <summary>
        /// пустой список. вышестоящие устройства с ним не соединяются
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override CliqList Cliqs
        {
            get
            {
                // A new empty list is returned on each read, so nothing can link to this device
                // from above.
                return new CliqList();
            }
        }

        /// <summary>
        /// Mot. Enc
        /// </summary>
        /// <returns></returns>
        public override ComponentList GetInternalComps()
        {
            // Components are listed motor first, then encoder, and null members are skipped.
            ComponentList comps = new ComponentList();
            if (Mot != null)
            {
                comps.Add(Mot);
            }

            if (Enc != null)
            {
                comps.Add(Enc);
            }
            return comps;
        }

        public override List<TopoElement> GetAllSubElements()
        {
            List<TopoElement> res = base.GetAllSubElements();
            // The encoder is appended to the sub elements collected by the base, when one is
            // present.
            if (Enc != null)
            {
                res.Add(Enc);
            }
            return res;
        }

        public override Component GetTopoRepresentation(Component firstComp)
        {
            // The motor is the topology entry point, and firstComp is not used.
            PrepareForTopo();
            return Mot;
        }

        [XmlIgnore]
        static public CatInfo SinamicsCatInfo
        {
            get { return new CatInfo("GR_MOT", "CC_MOT_ENC"); }
        }

        /// <summary>
        /// создание motenc из компонентов (mot+enc). список обрезается
        /// </summary>
        /// <param name="compList"></param>
        /// <returns></returns>
        static public MotEnc Create(List<Component> compList)
        {
            MotEnc newMotEnc = null;
            // If the first component's parent topology has ArcFormat set, no assembly is built and
            // null is returned.
            if (compList[0] != null && compList[0].ParentTopo != null && compList[0].ParentTopo.ArcFormat)
            {
                return null;
            }

            // Pairing is attempted only when the list mixes types. A list holding only motors, or
            // only encoders, returns null.
            if (!compList.All(c => c.GetType() == compList[0].GetType()))
            {
                for (int i = 0; i < compList.Count; i++)
                {
                    Component c = compList[i];
                    if (c is MotorComp)
                    {
                        ComponentList superComps = new ComponentList();
                        EncoderComp enc = null;
                        MotorComp mot = c as MotorComp;
                        // сч-ем инструментацию мотора
                        if (mot != null)
                        {
                            enc = mot.Enc;
                            if (enc == null)
                            {
                                // If the motor has no encoder yet, the first EncoderComp with the
                                // same DeviceName is taken. For example, for a list of an encoder
                                // and a motor both named A, with the motor lacking an encoder,
                                // that encoder is used.
                                enc = compList.Find(c1 => (c1 is EncoderComp) && c1.DeviceName == mot.DeviceName) as EncoderComp;
                            }
                        }

                        superComps.Add(enc);
                        superComps.Add(mot);

                        // созд. нов. модуль.
                        if (mot != null)
                        {
                            // The assembly is named after the motor's device name, falling back to
                            // the first list entry's name when that is null.
                            newMotEnc = new MotEnc(mot.DeviceName == null ? compList[0].DeviceName : mot.DeviceName);
                        }

                        newMotEnc.Mot = mot; 

                        // An encoder currently parented by a sensor module is detached from it
                        // there, so that it is held only by the motor afterwards.
                        if ((enc != null && enc.ParentComp != null) && enc.ParentComp is SensorModule)
                        {
                            ((enc.ParentComp as SensorModule)).Enc = null;
                        }

                        mot.Enc = enc;


                        // удал. имя устройства, задаем новое устройство
                        foreach (Component supComp in superComps.FindAll(gc => gc != null))
                        {
                            // Clearing DeviceName and setting Device moves the motor and encoder
                            // from name-based grouping to this assembly. Null entries, such as a
                            // missing encoder, were filtered out above.
                            supComp.DeviceName = null;

                            if (newMotEnc != null)
                            {
                                supComp.Device = newMotEnc;
                            }
                        }
                        // Both parts leave the caller's list, and the loop stops after the first
                        // motor. Only one assembly is built per call; with no motor in the list
                        // the result is null.
                        compList.Remove(mot);
                        compList.Remove(enc);
                        break;
                    }
                }

            }
            return newMotEnc;
        }

        public MotEnc() : base()
        {
            // Mot must be set before Enc, since the Enc setter writes into Mot.Enc.
            Mot = new MotorComp();
            Enc = new EncoderComp();
            Enc.Init();
            Mot.Init();
            // Both parts get this assembly as their owning device.
            Mot.Device = Enc.Device = this;
        }

        public MotEnc(string name) : this()
        {
            this.Name = name;
        }

        public override string GetImageKey()
        {
            return "MOTENC";
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ObjectText
        {
            get { return "M/E"; }
        }

        [XmlIgnore]
        static public readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(MotEnc).FullName);
    }
}
