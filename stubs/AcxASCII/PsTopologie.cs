// Stand-in for AcxASCII.PsTopologie, CompElement and CompChild of the maker's parameter-document
// library: the component graph of a control unit, written into its parameter-set document.
// The maker's parameter layout for the graph is not known; this stand-in writes it as follows:
//   p9902 (one word per index): count of components, then per component in list order
//         ID, Type, Index, and for each child list in the order CliQ, power, analog, mechanical,
//         option slot: the number of children followed by CompId, PortIdx of each child.
//   p9903 (one text per component, index = position in the list):
//         Name|HwSerialNo|HullMLFB|MLFB (an unset text is empty).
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

        public const int WordsParameter = 9902;
        public const int TextsParameter = 9903;

        /// <summary>
        /// Writes the graph into the document (layout in the file header); replaces earlier
        /// topology parameters.
        /// </summary>
        public void Write(ASCIIPsDocument doc)
        {
            ASCIIParameter words = new ASCIIParameter(WordsParameter);
            ASCIIParameter texts = new ASCIIParameter(TextsParameter);
            uint w = 0;
            words.SetUInt(w++, (uint)_components.Count);
            for (int i = 0; i < _components.Count; i++)
            {
                CompElement el = _components[i];
                words.SetUInt(w++, el.ID);
                words.SetUInt(w++, el.Type);
                words.SetUInt(w++, el.Index);
                foreach (List<CompChild> childs in new List<CompChild>[] { el.CliQChilds, el.PowerChilds, el.AnalogChilds, el.MechChilds, el.OptionSlotChilds })
                {
                    words.SetUInt(w++, (uint)childs.Count);
                    foreach (CompChild child in childs)
                    {
                        words.SetUInt(w++, child.CompId);
                        words.SetUInt(w++, child.PortIdx);
                    }
                }
                texts.SetString((uint)i, string.Join("|", el.Name ?? string.Empty, el.HwSerialNo ?? string.Empty,
                    el.HullMLFB ?? string.Empty, el.MLFB ?? string.Empty));
            }
            doc.SetParameter(words);
            doc.SetParameter(texts);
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
