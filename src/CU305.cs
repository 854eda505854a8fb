/*
 * Models a control unit that carries its own motor module and sensor module as one device. The
 * constructors create or adopt the three modules and link them to this device.
 * GetTopoRepresentation plugs the other two modules into ports of the control unit and returns the
 * control unit as the root, while Cliqs exposes only the control unit's port 0 to outside links.
 * UTZVersion passes straight through to the control unit, and the enum provider widens its allowed
 * values, which the attribute lists as one value, to every UTZVERS member.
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
    public class CU305 : CUWithMMDevice
    {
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
                // Nothing is stored on the device itself; the value lives on the control unit, so
                // replacing that module changes what this returns.
                return CU.UTZVersion;
            }

            set
            {
                CU.UTZVersion = value;
            }
        }

        //------------------------------------------------------------------------------
        public override Component GetTopoRepresentation(Component firstComp)
        {
            // Called before any port is assigned, so the assignments below come after whatever the
            // base preparation does.
            PrepareForTopo();

            // The motor module hangs on port 1 of the control unit and the sensor module on port
            // 2; each is reached through its own port 0, its up-link.
            CU.Cliqs[1].Comp = MM;
            MM.SetUpLinkIndex(0);

            CU.Cliqs[2].Comp = SM;
            SM.SetUpLinkIndex(0);

            return CU;
        }

        public virtual void DynamicPropertyEnumValueProvider(PropertyDescriptor attributes)
        {
            // Acts only on the descriptor whose name matches what PropertyHandler.GetPropertyName
            // returns for the UTZVersion expression; any other property passes through unchanged.
            if (attributes.Name.Equals(PropertyHandler.GetPropertyName<UTZVERS>(() => UTZVersion)))
            {
                foreach (Attribute attribute in attributes.Attributes)
                {
                    // The type must match exactly, so an attribute derived from
                    // UpPropertyEnumAllowedValsAttribute is left as it is.
                    if (attribute.GetType().Equals(typeof(UpPropertyEnumAllowedValsAttribute)))
                    {
                        // Fills the list in the order Enum.GetValues returns, ascending by
                        // underlying value, and replaces the single value given in the attribute
                        // on UTZVersion.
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
        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(CU305).FullName);

        [XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            get
            {
                // Builds a new CatInfo on each read from one fixed group name and one catalog
                // code.
                return new CatInfo("GR_SINAMICS_S110_CU", new string[] { "CC_CU_3DQ" });
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override CliqList Cliqs
        {
            get
            {
                // Built anew on each read and holding only port 0 of the control unit, since ports
                // 1 and 2 carry the device's own modules; it is empty when no control unit is set.
                CliqList cliqList = new CliqList();
                if (_cu != null)
                {
                    cliqList.Add(_cu.Cliqs[0]);
                }

                return cliqList;
            }
        }

        public CU305()
        {
            _cu = new CUModule(); _mm = new MotorModule(); _sm = new SensorModule();
            _cu.Init(); _mm.Init(); _sm.Init();
            _cu.Device = _mm.Device = _sm.Device = this;
            _sm.SmNr = 1;
        }

        public CU305(string name) : this()
        {
            Name = name;
        }

        public CU305(ControlUnit cu, MotorModule mm, SensorModule sm)
            : this()
        {
            // Takes the given modules only if all three are present; otherwise every default from
            // this() stays, so a partial set is dropped as a whole.
            if (cu != null && mm != null && sm != null)
            {
                _mm = mm; _sm = sm; _cu = cu;
            }

            // Links every internal component to this device, covering modules adopted above, which
            // this() did not link.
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
                return "CU305";
            }
        }
    }
}
