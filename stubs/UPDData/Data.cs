// Stand-in for UPDData.Data and UPDData.DataList of the maker's NC/drive data library: one data
// value (a drive parameter index p<nr>[<idx>] or an NC machine-data line $<id>[<index>]) and a
// list of them.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UPDData
{
    /// <summary>
    /// One data value. For drive data Nr is the parameter number and Id "p&lt;nr&gt;" or
    /// "r&lt;nr&gt;" (read-only); for NC machine data Id is the name with '$' (e.g.
    /// "$MC_AXCONF_MACHAX_USED"), Nr the block number N.. of the line (0 without) and Idx the
    /// first numeric index. Value is the text of the value as in the file.
    /// </summary>
    [Serializable]
    public class Data
    {
        private string _value;

        internal Data(int nr, int idx, string id, string value)
        {
            Nr = nr;
            Idx = idx;
            Id = id;
            _value = value;
        }

        public int Nr { get; set; }

        public int Idx { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Value text; null = no value. A change sets Modified.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    Modified = 1;
                }
            }
        }

        /// <summary>
        /// The value is the generated default of the drive object.
        /// </summary>
        public bool Default { get; set; }

        /// <summary>
        /// 1 when changed since loading or the last ResetModified, else 0.
        /// </summary>
        public int Modified { get; set; }

        /// <summary>
        /// NC machine data: text between the brackets (e.g. "0,AX1"), null when the line has none.
        /// </summary>
        internal string IndexText { get; set; }

        /// <summary>
        /// NC machine data: section line (e.g. "CHANDATA(1)") the line stood under; null before the
        /// first. Kept only for data that is neither axis nor channel data.
        /// </summary>
        internal string Section { get; set; }
    }

    /// <summary>
    /// A list of data values, e.g. the parameters of one drive object or the machine data of one
    /// axis. The line filter (a regular expression) decides which file lines the list takes.
    /// </summary>
    [Serializable]
    public class DataList : List<Data>
    {
        /// <summary>
        /// Parameter that holds the variable name of a drive object (written by the PS
        /// generation in Topo.generatePsDocFromDO).
        /// </summary>
        internal const int VarNameParameter = 9489;

        private string _lineRegex;
        private ushort _nr;

        public DataList()
        {
        }

        /// <param name="lineRegex">Filter for the file lines the list takes; null or empty = all</param>
        /// <param name="section">Section of the data, e.g. "CHANDATA(1)" or "[B3_S10_PS2]"</param>
        public DataList(string lineRegex, string section)
        {
            _lineRegex = lineRegex;
            Section = section;
        }

        /// <param name="nr">Axis, channel or DO number</param>
        public DataList(int nr, string lineRegex, string section)
            : this(lineRegex, section)
        {
            _nr = unchecked((ushort)nr);
        }

        /// <summary>
        /// Axis, channel or DO number. It is a ushort so that it compares equal to a boxed DO
        /// number (Topo.UpdateNCDO compares it with a ushort? by Equals).
        /// </summary>
        public ushort Nr
        {
            get { return _nr; }
        }

        public string Section { get; set; }

        /// <summary>
        /// Kind of the data, "PS" for a drive parameter set.
        /// </summary>
        public string Scope { get; set; }

        /// <summary>
        /// Variable name of the drive object: value of its parameter 9489, null when absent.
        /// </summary>
        public string VarName
        {
            get
            {
                Data d = Find(dat => dat.Nr == VarNameParameter && dat.Idx == 0 && dat.Id != null
                    && (dat.Id.StartsWith("p") || dat.Id.StartsWith("r")));
                return d != null ? d.Value : null;
            }
        }

        /// <summary>
        /// The data was read from an .acx file rather than a parameter-set text file.
        /// </summary>
        public bool FromAcx { get; internal set; }

        /// <summary>
        /// First data with the number in list order, null when absent.
        /// </summary>
        public Data GetData(int nr)
        {
            return Find(dat => dat.Nr == nr);
        }

        /// <summary>
        /// Whether the line passes the line filter.
        /// </summary>
        internal bool Accepts(string line)
        {
            return string.IsNullOrEmpty(_lineRegex) || Regex.IsMatch(line, _lineRegex);
        }

        internal void ResetModified()
        {
            ForEach(dat => dat.Modified = 0);
        }
    }
}
