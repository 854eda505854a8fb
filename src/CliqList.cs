using System;
using System.Collections.Generic;

namespace UPTData
{
    /// <summary>
    /// Liste von Clique-Teilnehmern
    /// </summary>
    [Serializable()]
    public class CliqList : List<Cliq>
    {
        /// <summary>
        /// Ondokomponente deren Clique-Teilnehmer in diese Liste enthalten sind.
        /// </summary>
        Component _parentComp;
        /// <summary>
        /// Ondokomponente deren Clique-Teilnehmer in diese Liste enthalten sind.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        [System.ComponentModel.Browsable(false)]
        public Component ParentComp
        {
            get { return _parentComp; }
            set { _parentComp = value; }
        }

        public new void Add(Cliq cliq)
        {
            // Unlike Insert, the item is added before its parent link is set; the end state is the
            // same.
            base.Add(cliq);
            if (_parentComp != null)
                cliq.ParentComp = _parentComp;
        }

        public new void Insert(int index, Cliq cliq)
        {
            if (_parentComp != null)
                cliq.ParentComp = _parentComp;
            base.Insert(index, cliq);
        }
    }
}
