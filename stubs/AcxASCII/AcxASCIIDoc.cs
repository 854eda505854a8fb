// Stand-in for the AcxASCIIDoc namespace of the maker's parameter-document library: the document
// and parameter interfaces, and the parameter-description document (.acx) in a small format of
// this stand-in.
using System;
using System.Collections.Generic;

namespace AcxASCIIDoc
{
    /// <summary>
    /// A drive parameter-set document.
    /// </summary>
    public interface IPsDocument
    {
        List<IParameter> ListParameters();
    }

    /// <summary>
    /// One parameter of a parameter-set document: its number and its values by index.
    /// </summary>
    public interface IParameter
    {
        int Number { get; }

        SortedList<int, object> ListValues();
    }

    /// <summary>
    /// Parameter description of one drive-object type.
    /// </summary>
    public class AcxPdDocument
    {
        public uint Version
        {
            get { throw new NotImplementedException(); }
        }

        public bool Load(string acxFile)
        {
            throw new NotImplementedException();
        }
    }
}
