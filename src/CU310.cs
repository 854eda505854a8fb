/*
 * Models a control unit with a single port, together with a motor module and a sensor module, as
 * one device. GetTopoRepresentation chains them: the motor module goes on the control unit's port
 * 0 and the sensor module on the motor module's port 2, each reached through its own port 0, and
 * the control unit is returned as the root. GetAllSubElements adds the motor and encoder held by
 * those modules, UTZVersion reads and writes the control unit's value, and the enum provider
 * widens its allowed values to every UTZVERS member.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Linq.Expressions;
using UpControlLib;
using UPVerify;

namespace UPTData
{
    [Serializable]
    public class CU310 : CUWithMMDevice
    {
        [XmlIgnore]
        [Browsable(false)]
        public override CliqList Cliqs
        {
            get
            {
                // Built anew on each read and holding only port 0 of the motor module; the test is
                // on the control unit, and when that is null the list stays empty.
                CliqList cliqList = new CliqList();
                if (_cu != null)
                {
                    cliqList.Add(_mm.Cliqs[0]);
                }

                return cliqList;
            }
        }

        [XmlIgnore]
        [UpPropertyOrder(1)]
        [UpCategoryOrder(0)]
        [DefaultValue(UTZVERS.UTZ492)]
        [UpPropertyEnumAllowedVals(UTZVERS.UTZ492)]
        [UpPropertyAttributesProvider("DynamicPropertyAttributesProvider")]
        [UpPropertyEnumValueProvider("DynamicPropertyEnumValueProvider")]
        public virtual UTZVERS UTZVersion
        {
            get
            {
                // Nothing is stored on the device; the value lives on the control unit.
                return CU.UTZVersion;
            }

            set
            {
                CU.UTZVersion = value;
            }
        }
        
        public override List<TopoElement> GetAllSubElements()
        {
            // Extends the base result rather than replacing it; a motor module without a motor, or
            // a sensor module without an encoder, simply adds nothing.
            List<TopoElement> result = base.GetAllSubElements();
            if (MM != null && MM.Mot != null)
            {
                result.Add(MM.Mot);
            }
            if (SM != null && SM.Enc != null)
            {
                result.Add(SM.Enc);
            }
            return result;
        }

        public virtual void DynamicPropertyEnumValueProvider(PropertyDescriptor attributes)
        {
            // Acts only on the descriptor whose name matches PropertyHandler's name for
            // UTZVersion; other properties pass through unchanged.
            if (attributes.Name.Equals(PropertyHandler.GetPropertyName<UTZVERS>(() => UTZVersion)))
            {
                foreach (Attribute attribute in attributes.Attributes)
                {
                    if (attribute.GetType().Equals(typeof(UpPropertyEnumAllowedValsAttribute)))
                    {
                        // Collects every UTZVERS member in Enum.GetValues order and replaces the
                        // single allowed value named in the attribute.
                        List<object> vals = new List<object>();
                        foreach (UTZVERS utzVersion in Enum.GetValues(typeof(UTZVERS)))
                        {
                            vals.Add(utzVersion);
                        }
                        (attribute as UpPropertyEnumAllowedValsAttribute).AllowedVals = vals.ToArray();
                    }
                }
            }
        }

        //------------------------------------------------------------------------------
        public override Component GetTopoRepresentation(Component firstComp)
        {
            // Runs before the ports are wired, so the links below are set after the base
            // preparation.
            PrepareForTopo();

            CU.Cliqs[0].Comp = MM;
            MM.SetUpLinkIndex(0);

            // Unlike the port layout of the module chain's first link, the sensor module hangs off
            // the motor module rather than the control unit.
            MM.Cliqs[2].Comp = SM;
            SM.SetUpLinkIndex(0);

            return CU;
        }


        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(CU310).FullName);

        [XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            get
            {
                // Builds a new CatInfo on each read, with one group and three accepted catalog
                // codes.
                return new CatInfo("GR_SINAMICS_S120_CU", new string[] { "CC_CU_1DQ_DP", "CC_CU_1DQ_PN", "CC_CU_1DQ" });
            }
        }

        public CU310()
        {
            // The control unit is created with CLIQ_COUNT.ONE, matching the single port that
            // GetTopoRepresentation uses.
            _cu = new CUModule(CUModule.CLIQ_COUNT.ONE); _mm = new MotorModule(); _sm = new SensorModule();
            _cu.Init(); _mm.Init(); _sm.Init();
            _cu.Device = _mm.Device = _sm.Device = this;
            _sm.SmNr = 1;
        }

        public CU310(string name) : this()
        {
            Name = name;
        }

        public CU310(ControlUnit cu, MotorModule mm, SensorModule sm)
            : this()
        {
            // Adopts the modules only when all three are given; otherwise the defaults built by
            // this() stay.
            if (cu != null && mm != null && sm != null)
            {
                _mm = mm; _sm = sm; _cu = cu;
            }

            // Links every internal component, including modules just adopted, back to this device.
            GetInternalComps().ForEach(c => c.Device = this);
        }

        public override string GetImageKey()
        {
            return "CU";
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string ObjectText
        {
            get
            {
                return "CU310";
            }
        }
    }
}
