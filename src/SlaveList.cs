using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UPTData
{
    [Serializable()]
    public class SlaveList : List<Slave>
    {
        Bus _parentbus;

        /// <summary>
        /// Busverkn√ºpfung
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        [System.ComponentModel.Browsable(false)]
        public Bus ParentBus
        {
            get { return _parentbus; }
            set { _parentbus = value; }
        }

        /// <summary>
        /// F√ºgt Slave zur Liste hinzu und setzt Busverkn√ºpfung wenn die Busliste gesetzt und verkn√ºpft ist.
        /// </summary>
        /// <param name="slave"></param>
        public new void Add(Slave slave)
        {
            // The bus link is set only when this list itself is linked to a bus; otherwise the
            // slave keeps its existing ParentBus.
            if (_parentbus != null)
                slave.ParentBus = _parentbus;
            base.Add(slave);
        }

        /// <summary>
        /// Sortiert die Slaves nach der Adresse. Bei Subsystem 3 steht Adresse 3 vorne, der Rest absteigend.
        /// </summary>
        public class SlaveComparer : IComparer<Slave>
        {
            public int Compare(Slave x, Slave y)
            {
                if (x.Equals(y))
                    return 0;
                // Only x's bus is checked, so both slaves are assumed to share one parent bus; a
                // null ParentBus on x throws here.
                if (x.ParentBus.Subsystem == 3)
                {
                    // In subsystem 3, address 3 always sorts first and all other addresses run
                    // descending, e.g. 3, 9, 5, 1.
                    if (x.Address == 3)
                        return -1;
                    else if (y.Address == 3)
                        return 1;
                    else
                        return (int)(y.Address - x.Address);
                }
                return (int)(x.Address - y.Address);
            }
        }
    }
}
