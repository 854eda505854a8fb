// Stand-in for AcxASCII.ASCIIPsDocument and AcxASCII.ASCIIParameter of the maker's parameter-document
// library: the drive parameter-set text file (.TEA) and its parameters. The file form of this
// stand-in (read and written alike, ANSI code page):
//   [SINUMERIK_HEADER]
//
//   [SINAMICS_HEADER]
//   Version=4400000
//   PdFile=pd000200_4400000.acx
//   Value=15
//
//   [PARAMETER]
//   p101[0]=2            one line per index: p<nr>[<idx>]=<value>, r<nr>... when read-only
// The section names are those of the empty file that TopoDOVar.GenerateDefaultPsFile writes; that
// file (no header keys, no parameters) loads as an empty document.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using AcxASCIIDoc;
using Acx_ASCII;

namespace Acx_ASCII
{
    /// <summary>
    /// Section and key names of the parameter-set text file.
    /// </summary>
    public static class TeaSections
    {
        public const string Header1 = "[SINUMERIK_HEADER]";
        public const string Header2 = "[SINAMICS_HEADER]";
        public const string Parameter = "[PARAMETER]";

        public const string KeyVersion = "Version";
        public const string KeyPdFile = "PdFile";
        public const string KeyValue = "Value";
    }
}

namespace AcxASCII
{
    /// <summary>
    /// Parameter-set document: header values and the parameters by number.
    /// </summary>
    public class ASCIIPsDocument : IPsDocument
    {
        private static readonly Regex _paraLine = new Regex(@"^(?<kind>[pr])(?<nr>[0-9]+)(\[(?<idx>[0-9]+)\])?\s*=(?<val>.*)$");
        private static readonly Regex _keyLine = new Regex(@"^(?<key>[A-Za-z]+)\s*=(?<val>.*)$");

        private SortedList<int, ASCIIParameter> _parameters = new SortedList<int, ASCIIParameter>();

        public ASCIIPsDocument()
        {
        }

        /// <param name="pdVersion">Version of the parameter description</param>
        /// <param name="pdFileKey">Name of the parameter description with version, e.g. pd000200_4400000.acx</param>
        public ASCIIPsDocument(uint pdVersion, string pdFileKey)
        {
            Version = pdVersion;
            PdFile = pdFileKey;
        }

        public uint Version { get; set; }

        public string PdFile { get; set; }

        public uint Value { get; set; }

        /// <summary>
        /// Adds the parameter or replaces the one with the same number.
        /// </summary>
        public void SetParameter(ASCIIParameter parameter)
        {
            _parameters[parameter.Number] = parameter;
        }

        /// <summary>
        /// All parameters in ascending number order.
        /// </summary>
        public List<IParameter> ListParameters()
        {
            return new List<IParameter>(_parameters.Values);
        }

        internal ASCIIParameter GetParameter(int nr)
        {
            ASCIIParameter p;
            return _parameters.TryGetValue(nr, out p) ? p : null;
        }

        /// <summary>
        /// Replaces the content by that of the file. False when the file has no parameter section.
        /// </summary>
        public bool Load(string path)
        {
            _parameters.Clear();
            Version = 0;
            PdFile = null;
            Value = 0;
            string section = null;
            bool hasParameterSection = false;
            foreach (string rawLine in File.ReadAllLines(path, Encoding.Default))
            {
                string line = rawLine.Trim();
                if (line.Length == 0)
                    continue;
                if (line.StartsWith("["))
                {
                    section = line.ToUpperInvariant();
                    hasParameterSection |= section == TeaSections.Parameter;
                    continue;
                }
                if (section == TeaSections.Parameter)
                {
                    Match m = _paraLine.Match(line);
                    if (m.Success)
                    {
                        int nr = int.Parse(m.Groups["nr"].Value, CultureInfo.InvariantCulture);
                        uint idx = m.Groups["idx"].Success ? uint.Parse(m.Groups["idx"].Value, CultureInfo.InvariantCulture) : 0U;
                        ASCIIParameter p = GetParameter(nr);
                        if (p == null)
                        {
                            p = new ASCIIParameter(nr);
                            SetParameter(p);
                        }
                        p.ReadOnly = m.Groups["kind"].Value == "r";
                        p.SetString(idx, m.Groups["val"].Value.Trim());
                    }
                }
                else if (section == TeaSections.Header2)
                {
                    Match m = _keyLine.Match(line);
                    if (m.Success)
                    {
                        string key = m.Groups["key"].Value;
                        string val = m.Groups["val"].Value.Trim();
                        uint number;
                        if (string.Equals(key, TeaSections.KeyVersion, StringComparison.OrdinalIgnoreCase))
                            Version = uint.TryParse(val, NumberStyles.None, CultureInfo.InvariantCulture, out number) ? number : 0U;
                        else if (string.Equals(key, TeaSections.KeyValue, StringComparison.OrdinalIgnoreCase))
                            Value = uint.TryParse(val, NumberStyles.None, CultureInfo.InvariantCulture, out number) ? number : 0U;
                        else if (string.Equals(key, TeaSections.KeyPdFile, StringComparison.OrdinalIgnoreCase))
                            PdFile = val.Length > 0 ? val : null;
                    }
                }
            }
            return hasParameterSection;
        }

        /// <summary>
        /// Writes the document; null values are left out.
        /// </summary>
        public bool Save(string path)
        {
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.Default))
            {
                writer.WriteLine(TeaSections.Header1);
                writer.WriteLine();
                writer.WriteLine(TeaSections.Header2);
                writer.WriteLine("{0}={1}", TeaSections.KeyVersion, Version.ToString(CultureInfo.InvariantCulture));
                writer.WriteLine("{0}={1}", TeaSections.KeyPdFile, PdFile ?? string.Empty);
                writer.WriteLine("{0}={1}", TeaSections.KeyValue, Value.ToString(CultureInfo.InvariantCulture));
                writer.WriteLine();
                writer.WriteLine(TeaSections.Parameter);
                foreach (ASCIIParameter p in _parameters.Values)
                {
                    SortedList<int, object> values = p.ListValues();
                    foreach (KeyValuePair<int, object> v in values)
                    {
                        if (v.Value != null)
                        {
                            writer.WriteLine("{0}{1}[{2}]={3}", p.ReadOnly ? "r" : "p", p.Number, v.Key,
                                Convert.ToString(v.Value, CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// One parameter with its values by index. A value is a uint, an int or a string (the text of
    /// the file, e.g. "12" or "'H8012'").
    /// </summary>
    public class ASCIIParameter : IParameter
    {
        private SortedList<int, object> _values = new SortedList<int, object>();

        public ASCIIParameter(int nr)
        {
            Number = nr;
        }

        /// <summary>
        /// Parameter with value at index 0.
        /// </summary>
        public ASCIIParameter(int nr, uint value)
            : this(nr, 0U, value)
        {
        }

        public ASCIIParameter(int nr, uint idx, uint value)
            : this(nr)
        {
            SetUInt(idx, value);
        }

        public int Number { get; private set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Copy of the values by index.
        /// </summary>
        public SortedList<int, object> ListValues()
        {
            return new SortedList<int, object>(_values);
        }

        public void SetUInt(uint idx, uint value)
        {
            _values[(int)idx] = value;
        }

        public void SetInt(uint idx, int value)
        {
            _values[(int)idx] = value;
        }

        public void SetString(uint idx, string value)
        {
            _values[(int)idx] = value;
        }

        internal void Remove(uint idx)
        {
            _values.Remove((int)idx);
        }

        /// <summary>
        /// Stores the text at index 0, cut to maxLen characters.
        /// </summary>
        public void SetStringValue(string value, int maxLen)
        {
            SetString(0U, value != null && value.Length > maxLen ? value.Substring(0, maxLen) : value);
        }

        /// <summary>
        /// Value at the index as int: a number, or a text in decimal or as hex 'H..'
        /// (quotes optional). 0 when unset or not a number.
        /// </summary>
        public int iValue(uint idx)
        {
            object value;
            if (!_values.TryGetValue((int)idx, out value) || value == null)
                return 0;
            if (value is uint)
                return unchecked((int)(uint)value);
            if (value is int)
                return (int)value;
            string text = value.ToString().Trim().Trim('\'');
            uint number;
            if (text.StartsWith("H", StringComparison.OrdinalIgnoreCase))
            {
                if (uint.TryParse(text.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number))
                    return unchecked((int)number);
                return 0;
            }
            int signed;
            if (int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out signed))
                return signed;
            if (uint.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out number))
                return unchecked((int)number);
            return 0;
        }
    }
}
