/*
 * Keeps a topology's buses in a list and gives each bus added through this class's Add the owning
 * Topo. It also supplies a comparer that orders buses by subsystem.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UpControlLib;

namespace UPTData
{
    [Serializable]
    public class BusList : List<Bus>
    {
        #region Fields

        /// <summary>
        /// Owner that Add hands to each new bus; while it is null, Add leaves the bus's own
        /// ParentTopo untouched.
        /// </summary>
        private Topo _parenttopo;

        #endregion

        #region Properties

        /// <summary>
        /// Left out of XML, so after deserialization it is null until something sets it again.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public Topo ParentTopo
        {
            get
            {
                return _parenttopo;
            }

            set
            {
                _parenttopo = value;
            }
        }

        #endregion
        /// <summary>根据总线的子系统进行比较</summary>
        public class BusComparer : IComparer<Bus>
        {
            /// <summary>
            /// Sorts subsystem 3 first; the rest ascend by subsystem. Two buses both on 3 compare
            /// equal.
            /// </summary>
            public int Compare(Bus x, Bus y)
            {
                if(x.Equals(y))
                {
                    return 0;
                }
                if(x.Subsystem == 3 && y.Subsystem != 3)
                {
                    return -1;
                }
                if(y.Subsystem == 3 && x.Subsystem != 3)
                {
                    return 1;
                }
                else
                {
                    // Example: subsystems 5 and 2 give 3, so the bus on subsystem 2 sorts first.
                    return (int)(x.Subsystem - y.Subsystem);
                }
            }
        }

        /// <summary>
        /// Declared with new rather than override, so calls through a List&lt;Bus&gt; reference,
        /// AddRange or Insert go to the base list and skip the ParentTopo stamp.
        /// </summary>
        public new void Add(Bus bus)
        {
            if(_parenttopo != null)
            {
                bus.ParentTopo = _parenttopo;
            }
            base.Add(bus);
        }
    }
}
