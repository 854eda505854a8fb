// Stand-in for AcxASCII.PsTopologie, CompElement and CompChild of the maker's parameter-document
// library: the component graph of a control unit, written into its parameter-set document.
using System;
using System.Collections.Generic;

namespace AcxASCII
{
    /// <summary>
    /// Component graph of one control unit.
    /// </summary>
    public class PsTopologie
    {
        private List<CompElement> _components = new List<CompElement>();

        public List<CompElement> Components
        {
            get { return _components; }
        }

        public void Write(ASCIIPsDocument doc)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// One component of the graph with its links.
    /// </summary>
    public class CompElement
    {
        private List<CompChild> _cliqChilds = new List<CompChild>();
        private List<CompChild> _powerChilds = new List<CompChild>();
        private List<CompChild> _analogChilds = new List<CompChild>();
        private List<CompChild> _mechChilds = new List<CompChild>();
        private List<CompChild> _optionSlotChilds = new List<CompChild>();

        public string Name { get; set; }
        public ushort ID { get; set; }
        public ushort Index { get; set; }
        public ushort Type { get; set; }
        public string HwSerialNo { get; set; }
        public string HullMLFB { get; set; }
        public string MLFB { get; set; }

        public List<CompChild> CliQChilds { get { return _cliqChilds; } }
        public List<CompChild> PowerChilds { get { return _powerChilds; } }
        public List<CompChild> AnalogChilds { get { return _analogChilds; } }
        public List<CompChild> MechChilds { get { return _mechChilds; } }
        public List<CompChild> OptionSlotChilds { get { return _optionSlotChilds; } }
    }

    /// <summary>
    /// A link to another component: its number and the 1-based port index; (0, 0) is no link.
    /// </summary>
    public class CompChild
    {
        public CompChild(ushort compId, ushort portIdx)
        {
            CompId = compId;
            PortIdx = portIdx;
        }

        public ushort CompId { get; private set; }

        public ushort PortIdx { get; private set; }
    }
}
