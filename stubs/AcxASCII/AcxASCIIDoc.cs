// Stand-in for the AcxASCIIDoc namespace of the maker's parameter-document library: the document
// and parameter interfaces, and the parameter-description document (.acx). The maker's description
// format is not available; this stand-in reads a small XML form of its own:
//   <ParameterDescription version="4400000"/>
// of which only the version is used.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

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
    /// Parameter description of one drive-object type (stand-in format, see the file header).
    /// </summary>
    public class AcxPdDocument
    {
        private const string RootName = "ParameterDescription";
        private const string VersionAttribute = "version";

        private uint _version = 0;

        /// <summary>
        /// Version of the parameter description, e.g. 4400000.
        /// </summary>
        public uint Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Reads the description file. False when the file is missing, is no XML, has another root
        /// element or no valid version.
        /// </summary>
        public bool Load(string acxFile)
        {
            _version = 0;
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(acxFile);
            }
            catch (Exception ex) when (ex is XmlException || ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
            XmlElement root = xml.DocumentElement;
            uint version;
            if (root == null || root.Name != RootName
                || !uint.TryParse(root.GetAttribute(VersionAttribute), NumberStyles.None, CultureInfo.InvariantCulture, out version))
            {
                return false;
            }
            _version = version;
            return true;
        }
    }
}
