// Stand-in for AcxASCII.ASCIIPsDocument and AcxASCII.ASCIIParameter of the maker's parameter-document
// library: the drive parameter-set text file (.TEA) and its parameters.
using System;
using System.Collections.Generic;
using AcxASCIIDoc;

namespace Acx_ASCII
{
    /// <summary>
    /// Section names of the parameter-set text file.
    /// </summary>
    public static class TeaSections
    {
    }
}

namespace AcxASCII
{
    /// <summary>
    /// Parameter-set document.
    /// </summary>
    public class ASCIIPsDocument : IPsDocument
    {
        public ASCIIPsDocument()
        {
        }

        public ASCIIPsDocument(uint pdVersion, string pdFileKey)
        {
        }

        public uint Version { get; set; }

        public string PdFile { get; set; }

        public uint Value { get; set; }

        public void SetParameter(ASCIIParameter parameter)
        {
            throw new NotImplementedException();
        }

        public List<IParameter> ListParameters()
        {
            throw new NotImplementedException();
        }

        public bool Load(string path)
        {
            throw new NotImplementedException();
        }

        public bool Save(string path)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// One parameter with its values by index.
    /// </summary>
    public class ASCIIParameter : IParameter
    {
        public ASCIIParameter(int nr)
        {
            Number = nr;
        }

        public ASCIIParameter(int nr, uint value)
            : this(nr)
        {
        }

        public ASCIIParameter(int nr, uint idx, uint value)
            : this(nr)
        {
        }

        public int Number { get; private set; }

        public bool ReadOnly { get; set; }

        public SortedList<int, object> ListValues()
        {
            throw new NotImplementedException();
        }

        public void SetUInt(uint idx, uint value)
        {
            throw new NotImplementedException();
        }

        public void SetInt(uint idx, int value)
        {
            throw new NotImplementedException();
        }

        public void SetString(uint idx, string value)
        {
            throw new NotImplementedException();
        }

        public void SetStringValue(string value, int maxLen)
        {
            throw new NotImplementedException();
        }

        public int iValue(uint idx)
        {
            throw new NotImplementedException();
        }
    }
}
