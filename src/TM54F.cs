/*
 * Models a device built from two terminal modules: TM1 with three ports and TM2 with one.
 * PrepareForTopo numbers the modules 1 and 2; GetTopoRepresentation then hangs TM2 on port 2 of
 * TM1 and returns TM1 as the root, and Cliqs exposes only TM1's ports 0 and 1. Create gathers
 * loose terminal modules from a component list into a new device and removes the ones it takes
 * from that list.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Linq;
using UpControlLib;
using UPVerify;

namespace UPTData
{
    [Serializable]
    public class TM54F : MultiCompDevice, ICliqComp
    {
        /// <summary>
        /// Starts empty and is replaced by a two-element array in the constructor; TM1 and TM2
        /// index straight into it.
        /// </summary>
        private TerminalModule[] _tms = new TerminalModule[0];

        [XmlIgnore]
        [Browsable(false)]
        public override CliqList Cliqs
        {
            get
            {
                CliqList cliqList = new CliqList();
                // Only a TM1 with exactly three ports yields ports, and only 0 and 1, since port 2
                // carries TM2; any other count gives an empty list.
                if (TM1 != null && TM1.Cliqs.Count == 3)
                {
                    cliqList.Add(TM1.Cliqs[0]);
                    cliqList.Add(TM1.Cliqs[1]);
                }

                return cliqList;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public TerminalModule[] TMs
        {
            get { return _tms; }
            // Assigning an array shorter than two makes TM1 or TM2 throw IndexOutOfRangeException.
            set { _tms = value; }
        }

        [UpPropertyOrder(0)]
        [UpCategoryOrder(1)]
        [XmlElement("tm1")]
        public TerminalModule TM1
        {
            get { return _tms[0]; }
            set { _tms[0] = value; }
        }

        [UpPropertyOrder(1)]
        [XmlElement("tm2")]
        public TerminalModule TM2
        {
            get { return _tms[1]; }
            set { _tms[1] = value; }
        }

        public override ComponentList GetInternalComps()
        {
            ComponentList result = new ComponentList();
            // Lists the modules in slot order, so TM1 comes first; any null slot is copied as
            // null.
            result.AddRange(_tms);
            return result;
        }

        //------------------------------------------------------------------------------
        public override Component GetTopoRepresentation(Component firstComp)
        {
            PrepareForTopo();

            // Needs TM1 to have a port at index 2, which the three-port count set by the
            // constructor or by Create provides.
            TM1.Cliqs[2].Comp = TM2;
            TM2.SetUpLinkIndex(0);

            return TM1;
        }

        public override void PrepareForTopo()
        {
            base.PrepareForTopo();

            for (int i = 0; i < _tms.Length; i++)
            {
                // Numbering is 1-based: slot 0 gets 1 and slot 1 gets 2. It runs after the base
                // call, so these values are the final ones.
                _tms[i].Index = (ushort)(i + 1);
            }
        }

        [XmlIgnore]
        public static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(TM54F).FullName);

        [XmlIgnore]
        public static CatInfo SinamicsCatInfo
        {
            get
            {
                // Builds a new CatInfo on each read, with one group and one catalog code.
                return new CatInfo("GR_SUP_SYS_COMP", new string[] { "CC_TMF_2DQ" });
            }
        }

        /// <summary>
        /// 转换为2个TM执行器模块的TM54F。
        /// </summary>
        /// <param name="compList">被转换的TM列表。</param>
        /// <returns>TM54F实例; null when it takes no component.</returns>
        public static TM54F Create(List<Component> compList)
        {
            TM54F tm54f = null;
            // Count before any removal; the device is returned only if the list has shrunk.
            int count = compList.Count;
            // Two or more terminal modules anywhere in the list let a device be built, but this
            // does not ensure that both slots get filled.
            if (compList.Count((c) => c is TerminalModule) >= 2)
            {
                // Named after the first component's DeviceName, whatever that component's type.
                tm54f = new TM54F(compList[0].DeviceName);
                // The constructor's own modules mark the slots that are still free.
                TerminalModule[] free = (TerminalModule[])tm54f.TMs.Clone();
                // Example: for [A with 4 ports, B with 1 port, C with 3 ports], all unowned, A
                // becomes TM1 with 3 ports and is removed; B becomes TM2 with 1 port and is
                // removed; C fails the free-slot test and stays. The count drops from 3 to 1, so
                // the device is returned.
                for (int i = 0; i < compList.Count; i++)
                {
                    Component c = compList[i];
                    bool modified = false;
                    if (tm54f != null)
                    {
                        if (c is TerminalModule)
                        {
                            // A module with more than two ports not already owned by this device
                            // becomes TM1 and is set to three ports; otherwise an unowned module
                            // or one already under this device becomes TM2 with one port. Only the
                            // first match fills a slot; any other module stays in the list.
                            if (c.Cliqs.Count > 2 && (c.ParentComp == null || c.ParentComp.Device != tm54f))
                            {
                                // Compares by reference with the saved clone, which still holds
                                // the constructor's modules after a slot has been taken.
                                if (modified = (tm54f.TM1 == free[0]))
                                {
                                    tm54f.TM1 = c as TerminalModule;
                                    c.CliqCount = 3;
                                }
                            }
                            else if (c.ParentComp == null || c.ParentComp.Device == tm54f)
                            {
                                if (modified = (tm54f.TM2 == free[1]))
                                {
                                    tm54f.TM2 = c as TerminalModule;
                                    c.CliqCount = 1;
                                }
                            }
                        }

                        if (modified)
                        {
                            // Clears the module's own device name and ties the module to the new
                            // device.
                            c.DeviceName = null;
                            c.Device = tm54f;
                            // The i-- makes the loop revisit the index that the next component has
                            // just shifted into.
                            compList.RemoveAt(i--);
                        }
                    }
                }
            }

            // A device with only one slot filled is still returned, and its other slot keeps the
            // constructor's module; if nothing was taken, the built device is dropped.
            return compList.Count < count ? tm54f : null;
        }

        /// <summary>
        /// TM1 gets three ports and TM2 one, the same counts that Create forces on modules it
        /// adopts. The name may stay null.
        /// </summary>
        public TM54F(string name = null)
        {
            _tms = new TerminalModule[2];
            _tms[0] = new TerminalModule(3);
            _tms[1] = new TerminalModule(1);
            foreach (TerminalModule tm in _tms)
            {
                tm.Init();
                tm.Device = this;
            }

            Name = name;
        }
 
        public override string GetImageKey()
        {
            return "TM";
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string ObjectText
        {
            get
            {
                return "TM54F";
            }
        }
    }
}
