// Stand-in for UPDData.NC and UPDData.DPBus of the maker's NC/drive data library: the in-memory
// model of an NC archive directory, read from and written to disk:
//   <arc>\NC\*            NC machine data, lines "[N<nr> ]$<id>[[<index>]]=<value>" under section
//                         lines "CHANDATA(<channel>)"; other lines are ignored. Axis data has the
//                         axis in the index ("[0,AX1]"). SaveNCDataToArcDir writes all data into
//                         one file NC\MACHDATA.INI; on reading, that file is read after the others.
//   <arc>\DRV\BUS<b>.DIR\SLAVE<s>.DIR\PS0000<nn>.TEA
//                         parameter set of DO <nn> (AcxASCII.ASCIIPsDocument); PS000000 (control
//                         unit device file) and PS000099 (DO list) are no DO data and are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AcxASCII;
using AcxASCIIDoc;

namespace UPDData
{
    /// <summary>
    /// NC and drive data of one archive directory.
    /// </summary>
    public class NC
    {
        /// <summary>
        /// Number of axis slots in M.A.
        /// </summary>
        public const int AxisCount = 31;

        internal const string AxisLineRegex = @"^(N[0-9]+ )?\$MA.+";
        internal const string ChannelLineRegex = @"^(N[0-9]+ )?\$.C.+";
        internal const string DriveLineRegex = @"^(p|r)[0-9]+.*";
        private const string DataFileName = "MACHDATA.INI";
        private const string AxisNameId = "$MN_AXCONF_MACHAX_NAME_TAB";
        private const int DoNameParameter = 199;

        private static readonly Regex _ncLine = new Regex(@"^(N(?<n>[0-9]+)\s+)?(?<id>\$[A-Za-z0-9_]+)(\[(?<idx>[^\]]*)\])?\s*=(?<val>.*)$");
        private static readonly Regex _chanSection = new Regex(@"^CHANDATA\((?<ch>[0-9]+)\)$", RegexOptions.IgnoreCase);
        private static readonly Regex _axisIndex = new Regex(@"^AX(?<ax>[0-9]+)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Machine data: axis data and channel data.
        /// </summary>
        public class MSystem
        {
            private DataList[] _a = new DataList[AxisCount];
            private SortedList<int, DataList> _channels = new SortedList<int, DataList>();
            private DataList _general = new DataList();

            internal MSystem()
            {
                for (int i = 0; i < _a.Length; i++)
                    _a[i] = NewAxisList(i + 1);
            }

            /// <summary>
            /// Axis data; index x holds axis x+1.
            /// </summary>
            public DataList[] A
            {
                get { return _a; }
            }

            /// <summary>
            /// Channel data, one list per channel in channel order.
            /// </summary>
            public IEnumerable<DataList> C
            {
                get { return _channels.Values; }
            }

            internal SortedList<int, DataList> Channels
            {
                get { return _channels; }
            }

            /// <summary>
            /// NC data that is neither axis nor channel data.
            /// </summary>
            internal DataList General
            {
                get { return _general; }
            }

            internal static DataList NewAxisList(int axNr)
            {
                return new DataList(axNr, AxisLineRegex, ChannelSection(1));
            }
        }

        private SortedList<uint, DPBus> _buses = new SortedList<uint, DPBus>();
        private MSystem _m = new MSystem();

        public SortedList<uint, DPBus> BUSES
        {
            get { return _buses; }
        }

        public MSystem M
        {
            get { return _m; }
        }

        /// <summary>
        /// Name of the data (the topology name).
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Archive directory the data belongs to; target of SaveNCDataToArcDir().
        /// </summary>
        public string UnpackPath { get; set; }

        private static string ChannelSection(int channel)
        {
            return string.Format(CultureInfo.InvariantCulture, "CHANDATA({0})", channel);
        }

        private static string DoSection(uint bus, uint slave, int doNr)
        {
            return string.Format(CultureInfo.InvariantCulture, "[B{0}_S{1}_PS{2}]", bus, slave, doNr);
        }

        /// <summary>
        /// Sets the DO name (parameter 199) in the data of DO doNr of the slave, if the slave
        /// holds data of that DO. A name added this way counts as default data.
        /// </summary>
        public void SetDoName(DPBus.Slave slave, int doNr, string name)
        {
            DataList list;
            if (name == null || !slave.DOs.TryGetValue(doNr, out list) || list == null)
                return;
            Data dat = list.Find(d => d.Nr == DoNameParameter && d.Idx == 0);
            if (dat != null)
                dat.Value = name;
            else
                list.Add(new Data(DoNameParameter, 0, "p" + DoNameParameter, name) { Default = true, Modified = 1 });
        }

        /// <summary>
        /// Sets the name of axis axNr (1-based) in the NC-wide machine data; null or empty removes it.
        /// </summary>
        public void SetAxName(int axNr, string name)
        {
            string value = string.IsNullOrEmpty(name) ? null : "\"" + name + "\"";
            Data dat = _m.General.Find(d => d.Id == AxisNameId && d.Idx == axNr - 1 && d.Section == null);
            if (dat != null)
                dat.Value = value;
            else if (value != null)
            {
                int idx = axNr - 1;
                _m.General.Add(new Data(0, idx, AxisNameId, value) { IndexText = idx.ToString(CultureInfo.InvariantCulture), Modified = 1 });
            }
        }

        /// <summary>
        /// Turns a parameter-set document into the data list of DO doNr (section
        /// "[B&lt;bus&gt;_S&lt;slave&gt;_PS&lt;doNr&gt;]", scope "PS"). Does not add it to BUSES.
        /// </summary>
        /// <param name="pdDoc">Parameter description; not needed here (the callers pass null)</param>
        public DataList loadDataSinamics(IPsDocument doc, AcxPdDocument pdDoc, uint bus, uint slave, int doNr)
        {
            DataList list = new DataList(doNr, DriveLineRegex, DoSection(bus, slave, doNr));
            list.Scope = "PS";
            foreach (IParameter p in doc.ListParameters())
            {
                ASCIIParameter ap = p as ASCIIParameter;
                string id = (ap != null && ap.ReadOnly ? "r" : "p") + p.Number.ToString(CultureInfo.InvariantCulture);
                foreach (KeyValuePair<int, object> v in p.ListValues())
                {
                    if (v.Value == null)
                        continue;
                    string value = Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                    if (list.Accepts(string.Format(CultureInfo.InvariantCulture, "{0}[{1}]={2}", id, v.Key, value)))
                        list.Add(new Data(p.Number, v.Key, id, value));
                }
            }
            return list;
        }

        /// <summary>
        /// Reads one parameter-set file as data of DO doNr. FromAcx is set for an .acx file.
        /// </summary>
        public DataList LoadDataFromTeaFile(string teaFile, int bus, int slave, int doNr)
        {
            ASCIIPsDocument doc = new ASCIIPsDocument();
            doc.Load(teaFile);
            DataList list = loadDataSinamics(doc, null, (uint)bus, (uint)slave, doNr);
            list.FromAcx = string.Equals(Path.GetExtension(teaFile), ".acx", StringComparison.OrdinalIgnoreCase);
            return list;
        }

        /// <summary>
        /// Reads the drive tree BUS&lt;b&gt;.DIR\SLAVE&lt;s&gt;.DIR\PS&lt;nn&gt;.TEA below drvDir into BUSES.
        /// </summary>
        public void LoadDataSinamics(string drvDir)
        {
            Regex busDir = new Regex(@"^BUS(?<nr>[0-9]+)\.DIR$", RegexOptions.IgnoreCase);
            Regex slaveDir = new Regex(@"^SLAVE(?<nr>[0-9]+)\.DIR$", RegexOptions.IgnoreCase);
            Regex psFile = new Regex(@"^PS(?<nr>[0-9]+)\.TEA$", RegexOptions.IgnoreCase);
            foreach (string busPath in Directory.GetDirectories(drvDir))
            {
                Match mb = busDir.Match(Path.GetFileName(busPath));
                if (!mb.Success)
                    continue;
                uint bus = uint.Parse(mb.Groups["nr"].Value, CultureInfo.InvariantCulture);
                foreach (string slavePath in Directory.GetDirectories(busPath))
                {
                    Match ms = slaveDir.Match(Path.GetFileName(slavePath));
                    if (!ms.Success)
                        continue;
                    uint slave = uint.Parse(ms.Groups["nr"].Value, CultureInfo.InvariantCulture);
                    foreach (string file in Directory.GetFiles(slavePath))
                    {
                        Match mf = psFile.Match(Path.GetFileName(file));
                        if (!mf.Success)
                            continue;
                        int doNr = int.Parse(mf.Groups["nr"].Value, CultureInfo.InvariantCulture);
                        // PS000000 (control unit device file) and PS000099 (DO list) hold no DO data.
                        if (doNr == 0 || doNr == 99)
                            continue;
                        DPBus dpBus;
                        if (!_buses.TryGetValue(bus, out dpBus))
                            _buses.Add(bus, dpBus = new DPBus());
                        DPBus.Slave dpSlave;
                        if (!dpBus.SLAVES.TryGetValue(slave, out dpSlave))
                            dpBus.SLAVES.Add(slave, dpSlave = new DPBus.Slave());
                        dpSlave.DOs[doNr] = LoadDataFromTeaFile(file, (int)bus, (int)slave, doNr);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the NC machine data of one file; a value read again replaces the earlier one.
        /// Nothing is read when abort is already set.
        /// </summary>
        public void LoadDataFromIniFile(string file, ref bool abort)
        {
            if (abort)
                return;
            string section = null;
            int channel = 0;
            foreach (string rawLine in File.ReadAllLines(file, Encoding.Default))
            {
                string line = rawLine.Trim();
                Match mc = _chanSection.Match(line);
                if (mc.Success)
                {
                    channel = int.Parse(mc.Groups["ch"].Value, CultureInfo.InvariantCulture);
                    section = ChannelSection(channel);
                    continue;
                }
                Match m = _ncLine.Match(line);
                if (!m.Success)
                    continue;
                string id = m.Groups["id"].Value;
                string indexText = m.Groups["idx"].Success ? m.Groups["idx"].Value.Trim() : null;
                int idx = 0;
                int axis = 0;
                bool idxFound = false;
                if (indexText != null)
                {
                    foreach (string part in indexText.Split(','))
                    {
                        string p = part.Trim();
                        Match ma = _axisIndex.Match(p);
                        if (ma.Success)
                            axis = int.Parse(ma.Groups["ax"].Value, CultureInfo.InvariantCulture);
                        else if (!idxFound && int.TryParse(p, NumberStyles.None, CultureInfo.InvariantCulture, out idx))
                            idxFound = true;
                    }
                    if (!idxFound)
                        idx = 0;
                }
                int blockNr = m.Groups["n"].Success ? int.Parse(m.Groups["n"].Value, CultureInfo.InvariantCulture) : 0;
                Data dat = new Data(blockNr, idx, id, m.Groups["val"].Value.Trim()) { IndexText = indexText };

                DataList target;
                if (axis >= 1 && axis <= AxisCount && (_m.A[axis - 1] ?? (_m.A[axis - 1] = MSystem.NewAxisList(axis))).Accepts(line))
                    target = _m.A[axis - 1];
                else if (channel > 0 && Regex.IsMatch(line, ChannelLineRegex))
                {
                    if (!_m.Channels.TryGetValue(channel, out target))
                        _m.Channels.Add(channel, target = new DataList(channel, ChannelLineRegex, section));
                }
                else
                {
                    target = _m.General;
                    dat.Section = section;
                }
                int old = target.FindIndex(d => d.Id == id && d.IndexText == indexText && d.Section == dat.Section);
                if (old >= 0)
                    target[old] = dat;
                else
                    target.Add(dat);
            }
        }

        /// <summary>
        /// Reads an archive directory: the NC machine data files in NC\ (MACHDATA.INI last) and the
        /// drive tree in DRV\. The directory becomes UnpackPath, name FilePath.
        /// </summary>
        public void LoadDataFromArc(string name, string arcDir, ref bool abort)
        {
            FilePath = name;
            UnpackPath = arcDir;
            string ncDir = Path.Combine(arcDir, "NC");
            if (Directory.Exists(ncDir))
            {
                List<string> files = Directory.GetFiles(ncDir).ToList();
                files.Sort((a, b) =>
                {
                    bool aOwn = string.Equals(Path.GetFileName(a), DataFileName, StringComparison.OrdinalIgnoreCase);
                    bool bOwn = string.Equals(Path.GetFileName(b), DataFileName, StringComparison.OrdinalIgnoreCase);
                    return aOwn != bOwn ? (aOwn ? 1 : -1) : string.CompareOrdinal(a, b);
                });
                foreach (string file in files)
                {
                    LoadDataFromIniFile(file, ref abort);
                    if (abort)
                        return;
                }
            }
            string drvDir = Path.Combine(arcDir, "DRV");
            if (Directory.Exists(drvDir))
                LoadDataSinamics(drvDir);
        }

        /// <summary>
        /// Writes the data to UnpackPath; true without writing when no directory is bound.
        /// </summary>
        public bool SaveNCDataToArcDir()
        {
            return UnpackPath == null || SaveNCDataToArcDir(UnpackPath);
        }

        /// <summary>
        /// Writes the NC machine data to dir\NC\MACHDATA.INI and the DO data into the parameter-set
        /// files dir\DRV\BUS&lt;b&gt;.DIR\SLAVE&lt;s&gt;.DIR\PS0000&lt;nn&gt;.TEA: an existing file keeps
        /// its other parameters. Written are values that are not unchanged defaults; a value set
        /// to null since loading is removed from the file. False on a file error.
        /// </summary>
        public bool SaveNCDataToArcDir(string dir)
        {
            try
            {
                string ncDir = Path.Combine(dir, "NC");
                Directory.CreateDirectory(ncDir);
                File.WriteAllLines(Path.Combine(ncDir, DataFileName), ncLines(), Encoding.Default);

                foreach (KeyValuePair<uint, DPBus> bus in _buses)
                {
                    foreach (KeyValuePair<uint, DPBus.Slave> slave in bus.Value.SLAVES)
                    {
                        string slaveDir = dir + string.Format(CultureInfo.InvariantCulture, @"\DRV\BUS{0}.DIR\SLAVE{1}.DIR", bus.Key, slave.Key);
                        foreach (KeyValuePair<int, DataList> dos in slave.Value.DOs)
                        {
                            if (dos.Value != null)
                                saveDoData(dos.Value, Path.Combine(slaveDir, string.Format(CultureInfo.InvariantCulture, "PS0000{0:00}.TEA", dos.Key)));
                        }
                    }
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the modified flags of all data.
        /// </summary>
        public void ResetModified()
        {
            foreach (DataList list in allNCLists())
                list.ResetModified();
            foreach (DPBus bus in _buses.Values)
                foreach (DPBus.Slave slave in bus.SLAVES.Values)
                    foreach (DataList list in slave.DOs.Values)
                        list?.ResetModified();
        }

        private IEnumerable<DataList> allNCLists()
        {
            yield return _m.General;
            foreach (DataList list in _m.Channels.Values)
                yield return list;
            foreach (DataList list in _m.A)
                if (list != null)
                    yield return list;
        }

        private static string ncLine(Data dat)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}={3}",
                dat.Nr > 0 ? "N" + dat.Nr.ToString(CultureInfo.InvariantCulture) + " " : string.Empty,
                dat.Id, dat.IndexText != null ? "[" + dat.IndexText + "]" : string.Empty, dat.Value);
        }

        /// <summary>
        /// Lines of the machine-data file: NC-wide data first, then per section its NC-wide, channel
        /// and axis data; sections ordered by channel number.
        /// </summary>
        private List<string> ncLines()
        {
            List<string> lines = new List<string>();
            List<KeyValuePair<string, Data>> entries = new List<KeyValuePair<string, Data>>();
            foreach (Data dat in _m.General)
                entries.Add(new KeyValuePair<string, Data>(dat.Section, dat));
            foreach (DataList list in _m.Channels.Values)
                foreach (Data dat in list)
                    entries.Add(new KeyValuePair<string, Data>(string.IsNullOrEmpty(list.Section) ? ChannelSection(list.Nr) : list.Section, dat));
            foreach (DataList list in _m.A)
                if (list != null)
                    foreach (Data dat in list)
                        entries.Add(new KeyValuePair<string, Data>(string.IsNullOrEmpty(list.Section) ? ChannelSection(1) : list.Section, dat));
            entries.RemoveAll(e => e.Value.Value == null);

            foreach (Data dat in entries.Where(e => e.Key == null).Select(e => e.Value))
                lines.Add(ncLine(dat));
            List<string> sections = entries.Where(e => e.Key != null).Select(e => e.Key).Distinct().ToList();
            sections.Sort((a, b) =>
            {
                Match ma = _chanSection.Match(a);
                Match mb = _chanSection.Match(b);
                int ca = ma.Success ? int.Parse(ma.Groups["ch"].Value, CultureInfo.InvariantCulture) : int.MaxValue;
                int cb = mb.Success ? int.Parse(mb.Groups["ch"].Value, CultureInfo.InvariantCulture) : int.MaxValue;
                return ca != cb ? ca.CompareTo(cb) : string.CompareOrdinal(a, b);
            });
            foreach (string section in sections)
            {
                lines.Add(section);
                foreach (Data dat in entries.Where(e => e.Key == section).Select(e => e.Value))
                    lines.Add(ncLine(dat));
            }
            return lines;
        }

        private static void saveDoData(DataList list, string teaFile)
        {
            bool exists = File.Exists(teaFile);
            List<Data> toWrite = list.FindAll(d => d.Value != null && (!d.Default || d.Modified != 0));
            List<Data> toRemove = list.FindAll(d => d.Value == null && d.Modified != 0);
            if (!exists && toWrite.Count == 0)
                return;
            ASCIIPsDocument doc = new ASCIIPsDocument();
            if (exists)
                doc.Load(teaFile);
            else
                Directory.CreateDirectory(Path.GetDirectoryName(teaFile));
            foreach (Data dat in toRemove)
                doc.GetParameter(dat.Nr)?.Remove((uint)dat.Idx);
            foreach (Data dat in toWrite)
            {
                ASCIIParameter p = doc.GetParameter(dat.Nr);
                if (p == null)
                    doc.SetParameter(p = new ASCIIParameter(dat.Nr));
                p.ReadOnly = dat.Id != null && dat.Id.StartsWith("r");
                p.SetString((uint)dat.Idx, dat.Value);
            }
            doc.Save(teaFile);
        }
    }

    /// <summary>
    /// One bus with its slaves by address.
    /// </summary>
    public class DPBus
    {
        /// <summary>
        /// One slave with the data lists of its drive objects by DO number.
        /// </summary>
        public class Slave
        {
            private SortedList<int, DataList> _dos = new SortedList<int, DataList>();

            public SortedList<int, DataList> DOs
            {
                get { return _dos; }
            }
        }

        private SortedList<uint, Slave> _slaves = new SortedList<uint, Slave>();

        public SortedList<uint, Slave> SLAVES
        {
            get { return _slaves; }
        }
    }
}
