// Stand-in for UPDData.Data and UPDData.DataList of the maker's NC/drive data library: one data
// value (NC machine data or drive parameter) and a list of them.
using System;
using System.Collections.Generic;

namespace UPDData
{
    /// <summary>
    /// One data value.
    /// </summary>
    [Serializable]
    public class Data
    {
        public int Nr { get; set; }
        public int Idx { get; set; }
        public string Id { get; set; }
        public string Value { get; set; }
        public bool Default { get; set; }
        public int Modified { get; set; }
    }

    /// <summary>
    /// A list of data values.
    /// </summary>
    [Serializable]
    public class DataList : List<Data>
    {
        public DataList()
        {
        }

        public DataList(string lineRegex, string section)
        {
        }

        public DataList(int nr, string lineRegex, string section)
        {
        }

        public ushort Nr { get; private set; }
        public string Section { get; set; }
        public string Scope { get; set; }
        public string VarName { get { throw new NotImplementedException(); } }
        public bool FromAcx { get; private set; }

        public Data GetData(int nr)
        {
            throw new NotImplementedException();
        }
    }
}
