/*
 * Keeps a wiring project bound to one open file and moves it between that file and the in-memory
 * topology library. The constructor builds the shared component catalog from the newest catalog
 * file of each name found in two catalog directories, and decides which components and groups are
 * visible. Binding goes through SourcePath, which opens and holds the stream; Load then reads
 * either a packed archive with a project.upt entry or a plain XML file, converts older formats
 * after asking, and rebuilds one Topo per wiring element with its NC and drive data. Save does the
 * reverse, packing project XML, drive files and each topology's data directory into the same open
 * stream. Load and Save both need the stream to be opened first, through Init or SourcePath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using UPDData;
using UPRes;
using UpControlLib;
using UPTX;
using UzLib;
using WinApi;

namespace UPTData
{
    /// <summary>
    /// The project and its topology library refer to each other: the constructor passes this to a
    /// new TopoLib, and SetParents restores that link. The file stream, UI, library and rename
    /// delegate are marked NonSerialized, so binary serialization skips them.
    /// </summary>
    [Serializable]
    public class UPTProject : TopoObject, IUPTProject, ISciRevisionInfo, IDisposable
    {
        /// <summary>
        /// Static and shared by every instance: each constructed project overwrites it, so
        /// GetBaseCatalog always returns the catalog of the most recently constructed project.
        /// </summary>
        private static Func<SinCatalog> getBaseCatalog;
        private string _comment = String.Empty;
        /// <summary>
        /// The open handle to the bound file, held for as long as the project is bound. It is
        /// opened with FileShare.Read, so other processes can read the file but not write to it
        /// until it is closed.
        /// </summary>
        [NonSerialized]
        private FileStream _fsUpt;
        /// <summary>
        /// Read once from the user's registry key in the constructor. When true, every catalog
        /// component is made visible and GetCatalogToDisplay enables all of them instead of
        /// filtering by the slave's catalog.
        /// </summary>
        private bool _showAllCompsInCatalog;
        /// <summary>
        /// Who and when are overwritten from the current user and time on every successful Save,
        /// and are read back from the root attributes on Load.
        /// </summary>
        private string _who = String.Empty;
        private string _when = String.Empty;
        private string _userVersion = String.Empty;
        [NonSerialized]
        private IUPTProjectUI _ui;
        [NonSerialized]
        private TopoLib _topoLib;
        public SinCatalog BaseCatalog;
        /// <summary>
        /// Set both when SourcePath binds a file and again at the start of Save, from the result of
        /// CanWriteFile on the path.
        /// </summary>
        private bool _readOnly;
        [NonSerialized]
        private DelegateRename _rename;

        /// <summary>
        /// Builds the catalog in a fixed order: load the newest base catalog, mark visibility,
        /// generate topology devices, hide components without a device, then derive group
        /// visibility. GenerateTopoComps has to run before the TopoDevice checks, because those
        /// checks depend on what it produces.
        /// </summary>
        public UPTProject(IUPTProjectUI ui)
        {
            _ui = ui;
            _topoLib = new TopoLib(this);
            try
            {
                // A missing value gives false. A value that Int32.Parse rejects throws, and the
                // empty catch below leaves the flag at its default of false; "1" or any larger
                // number turns it on.
                var val = UpRegistry.GetUserKey("useNonSinumerikComps");
                _showAllCompsInCatalog = val != null && (Int32.Parse(val) > 0);
            }
            catch { }
            // The list holds at least one entry only if a matching catalog file exists. On an
            // empty list Last throws, and the constructor does not catch it, so at least one
            // catalog file is a precondition.
            SortedList<String, Version> cats = getAllCataloges();
            // Last returns the entry whose name sorts last in the SortedList, together with the
            // newest version found for that name.
            BaseCatalog = SinCatalog.Load(cats.Last().Value, cats.Last().Key, _showAllCompsInCatalog, false);
            List<SinCatalog.Comp> allComps = BaseCatalog.GetAllComps();
            if (_showAllCompsInCatalog)
                allComps.ForEach(comp => comp.Visible = true);
            else
            {
                // Walks every catalog from last to first. Visibility is OR-ed in, so a base
                // component becomes visible if any catalog marks it checked inside a checked
                // group, matched on both component ID and group ID. Catalogs whose Load returns
                // null are skipped.
                for (Int32 i = cats.Count - 1; i >= 0; i--)
                {
                    String key = cats.Keys[i];
                    SinCatalog cat = SinCatalog.Load(cats[key], key, false, true);
                    if (cat != null)
                    {
                        List<SinCatalog.Comp> compsInCat = cat.GetAllComps().FindAll(c => (c.ParentCompType.ParentGroup.Checked && c.Checked));
                        allComps.ForEach(comp => comp.Visible |= compsInCat.Exists(c => (c.ParentCompType.ParentGroup.ID == comp.ParentCompType.ParentGroup.ID && c.ID == comp.ID)));
                    }
                }
            }
            BaseCatalog.GenerateTopoComps(true);
            // Whatever the visibility decided above, a component with no generated topology device
            // is hidden here.
            allComps.ForEach(comp => comp.Visible &= comp.TopoDevice != null);
            // The lambda is first declared as null so it can call itself for subgroups. A group is
            // visible when any of its components is both visible and backed by a device. Subgroups
            // are visited only under visible groups, so the Visible flag of subgroups under a
            // hidden group is left as it was.
            Func<List<SinCatalog.Group>, Boolean> setGroupVisible = null;
            setGroupVisible = groups =>
            {
                foreach (var group in groups)
                {
                    group.Visible = group.GetAllComps().Exists(c => (c.Visible && c.TopoDevice != null));
                    if (group.Visible)
                        setGroupVisible(group.SubGroups);
                }
                return true;
            };
            setGroupVisible(BaseCatalog.Groups);
            // Publishes this instance's catalog through the static accessor, replacing whatever an
            // earlier project had set.
            GetBaseCatalog = () => BaseCatalog;
        }

        /// <summary>
        /// Both directories feed the same list, so for a name that occurs in both, the higher
        /// version wins whichever directory it came from. Only name and version are kept, not the
        /// directory.
        /// </summary>
        private SortedList<String, Version> getAllCataloges()
        {
            var ret = new SortedList<String, Version>();
            getCataloges(SinCatalog.CatBaseDir, ret);
            getCataloges(SinCatalog.CatSaveDir, ret);
            return ret;
        }

        private void getCataloges(String dir, SortedList<String, Version> catFiles)
        {
            // The name group is greedy, so for KTLG_Drive_Ext_04.08.01.xml the name is "Drive_Ext"
            // and the version is 4.8.1. The pattern is not anchored and is matched against the
            // full path, and case is ignored.
            Regex rxCatNameVers = new Regex(@"KTLG_(?<name>.*)_(?<vers>[0-9]{2}\.[0-9]{2}\.[0-9]{2})\.xml",
                RegexOptions.IgnoreCase);
            if (!String.IsNullOrEmpty(dir) && Directory.Exists(dir))
            {
                foreach (String fn in Directory.GetFiles(dir, "*.xml"))
                {
                    Match match;
                    if ((match = rxCatNameVers.Match(fn)).Success)
                    {
                        String name = match.Groups["name"].Value;
                        Version vers = new Version(match.Groups["vers"].Value);
                        // Keeps only the highest version per name. With KTLG_Base_04.07.00.xml and
                        // KTLG_Base_04.08.01.xml present, the list holds Base → 4.8.1.
                        if (!catFiles.ContainsKey(name))
                            catFiles.Add(name, vers);
                        else if (catFiles[name] < vers)
                            catFiles[name] = vers;
                    }
                }
            }
        }

        public static Version CurrentVersion { get { return new Version("4.8.0.0"); } }

        public static Func<SinCatalog> GetBaseCatalog
        {
            get { return getBaseCatalog; }
            set { getBaseCatalog = value; }
        }

        public IUPTProjectUI UI { get { return _ui; } }

        /// <summary>
        /// Returns null while no file is bound. The setter always closes the current stream before
        /// binding the new path.
        /// </summary>
        public String SourcePath
        {
            get
            {
                if (_fsUpt == null)
                    return null;
                return _fsUpt.Name;
            }
            set
            {
                String deleteSrcPath = null;
                if (_fsUpt != null)
                {
                    // A bound file that is still zero bytes long, for example one just created and
                    // never saved, is remembered so that unbinding with null removes it instead of
                    // leaving an empty file behind.
                    if (_fsUpt.Length == 0)
                        deleteSrcPath = _fsUpt.Name;
                    _fsUpt.Close();
                    _fsUpt = null;
                }
                if (value != null)
                {
                    try
                    {
                        // A missing file is created empty first, so the Open calls below always
                        // find it.
                        if (!File.Exists(value))
                            File.Create(value).Close();
                        // _readOnly records the write check. A read-only file is opened for
                        // reading only; otherwise the file is opened read/write with a 1 MiB
                        // buffer (1048576 bytes).
                        if ((_readOnly = !value.CanWriteFile()))
                            _fsUpt = File.Open(value, FileMode.Open, FileAccess.Read, FileShare.Read);
                        else
                            _fsUpt = new FileStream(value, FileMode.Open, FileAccess.ReadWrite, FileShare.Read, 1048576);
                    }
                    catch (Exception ex)
                    {
                        // On any failure the error goes to the message handler and _fsUpt stays
                        // null, so AssignedToFile reports false and Init returns false for a
                        // non-null path.
                        _msg.ExceptionHandler(ex.Message);
                    }
                }
                else if (deleteSrcPath != null)
                    File.Delete(deleteSrcPath);
            }
        }

        /// <summary>
        /// While unbound, the name is the placeholder "?.uptz"; otherwise it is the file name
        /// without its directory.
        /// </summary>
        public override String Name
        {
            get
            {
                if (_fsUpt == null)
                    return "?.uptz";
                return Path.GetFileName(_fsUpt.Name);
            }
        }

        public Boolean AssignedToFile { get { return _fsUpt != null; } }

        /// <summary>
        /// Reads the name of the open stream, so it needs a bound file.
        /// </summary>
        public Boolean IsUptFile
        {
            get
            {
                return Regex.IsMatch(Path.GetExtension(_fsUpt.Name), @"\.upt$", RegexOptions.IgnoreCase);
            }
        }

        public TopoLib TopoLib
        {
            get { return _topoLib; }
            set { _topoLib = value; }
        }

        public Boolean ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Clears the library's flags before the project's own, so that nothing reports a pending
        /// change right after loading or saving.
        /// </summary>
        public override void ResetModified()
        {
            _topoLib.ResetModified();
            base.ResetModified();
        }

        public override void SetParents()
        {
            TopoLib.ParentProject = this;
            TopoLib.SetParents();
        }

        /// <summary>
        /// Rebinds (or unbinds when given null) and empties the topology library. The result tells
        /// whether the binding matches the request: with null it is true when no file is open, and
        /// with a path it is true when the stream opened. Load calls Init(null) on every failure
        /// path, which unbinds the project and deletes a still-empty file.
        /// </summary>
        public Boolean Init(String uptFileAbs)
        {
            SourcePath = uptFileAbs;
            _topoLib.Clear();
            ResetModified();
            return uptFileAbs == null ? _fsUpt == null : _fsUpt != null;
        }

        /// <summary>
        /// Reads the bound stream from its start. If the archive header lists entries, project.upt
        /// is extracted to the global temp directory and parsed; otherwise the whole file is parsed
        /// as XML. Then the version is checked and, after confirmation, converted, and every wiring
        /// element is rebuilt into a Topo. Returns true on success. On failure or cancel it returns
        /// false after Init(null), so the project ends up unbound and empty.
        /// </summary>
        public Boolean Load()
        {
            Boolean ret = false;
            String tempPath = Path.Combine(UpStuff.GetGlobalTempDirectory());
            XmlDocument xmlProj = new XmlDocument();
            xmlProj.PreserveWhitespace = false;
            
            try
            {
                Uz.InflateHeader inflateHeader;
                Uz uz = new Uz(_msg);
                Uz.DirEntry rootEntry = new Uz.DirEntry("root");
                // Reading the header tells the two formats apart: a packed file yields directory
                // entries, while a plain XML file yields none and falls through to the else
                // branch.
                inflateHeader = new Uz.InflateHeader(_fsUpt, rootEntry, new UTZEntryFactory());
                if (rootEntry.Entries.Count > 0)
                {
                    using (ProgressWindow prW = new ProgressWindow(StringsUPT.ProjOpen))
                    {
                        Uz.FileEntry fe = rootEntry.FileEntries.FindEntryByName("project.upt") as Uz.FileEntry;
                        // Only the project entry is inflated with checksum verification.
                        fe.UzEntryInflateMode = Uz.INFLATE_MODE.WITH_CHECKSUM;
                        if (UI != null)
                        {
                            // With a UI, inflation runs alongside a modal progress dialog; any
                            // result other than OK counts as a cancel and unbinds the project.
                            // Without a UI, the synchronous Inflate is used instead.
                            uz.BeginInflate(_fsUpt, inflateHeader, tempPath, prW);
                            if (prW.ShowDialog() != DialogResult.OK)
                            {
                                Init(null);
                                return false;
                            }
                        }
                        else
                            uz.Inflate(_fsUpt, inflateHeader, tempPath);
                        prW.Dispose();
                        // The entry's stream is rewound, because inflation leaves its position at
                        // the end.
                        fe.DataStream.Seek(0, SeekOrigin.Begin);
                        xmlProj.Load(fe.DataStream);
                    }
                }
                else
                {
                    // A plain XML file is read from offset zero, since reading the header above
                    // may have moved the stream position.
                    _fsUpt.Seek(0, SeekOrigin.Begin);
                    xmlProj.Load(_fsUpt);
                }
            }
            catch (Exception ex)
            {
                _msg.ExceptionExHandler(Strings.FileUsedFormat(SourcePath), ex);
                Init(null);
                return false;
            }

            using (UpCursor.WaitCursor)
            {
                try
                {
                    // Missing attributes come back as empty strings, so the six values are never
                    // null.
                    String verStr = xmlProj.DocumentElement.GetAttribute("version");
                    String appVersStr = xmlProj.DocumentElement.GetAttribute("appVersion");
                    _when = xmlProj.DocumentElement.GetAttribute("modified");
                    _who = xmlProj.DocumentElement.GetAttribute("user");
                    _userVersion = xmlProj.DocumentElement.GetAttribute("userVersion");
                    _comment = xmlProj.DocumentElement.GetAttribute("comment");

                    // A version string that is present but cannot be parsed leaves ver null. Such
                    // a file then skips the conversion block, and proceed is whatever the error
                    // handler returned.
                    Boolean verIsSet = !String.IsNullOrEmpty(verStr);
                    Boolean proceed = true;
                    Version ver = null;
                    Boolean oldPackage = false;
                    if (verIsSet)
                    {
                        try { ver = new Version(verStr); }
                        catch { proceed = _msg.ErrorHandler(StringsUPT.VersError); }
                        // A newer format only raises an error. Whether loading continues depends
                        // on what the handler returns, which becomes proceed.
                        if (ver > CurrentVersion)
                            proceed = _msg.ErrorHandler(StringsUPT.VersProjNewFormat(appVersStr,
                                CurrentVersion.ToString()));
                    }
                    // Files without a version, or with one below CurrentVersion, need conversion.
                    // The user is asked with OK/Cancel, and ret is set so the project is marked
                    // modified after a successful load and the converted form gets saved.
                    if (!verIsSet || (ver != null && ver < CurrentVersion))
                    {
                        String cs = String.IsNullOrEmpty(appVersStr) ?
                            StringsUPT.VersConvertPackageUnknownVersFormat(Name) : StringsUPT.VersConvertPackageFormat(Name, appVersStr);
                        proceed = _msg.OkCancelHandler(cs) == DialogResult.OK;
                        ret = true;
                        if (proceed)
                        {
                            // Before anything changes, the source is copied to the same path plus
                            // ".bak", for example a.upt → a.upt.bak. This happens only when a UI
                            // handle is available.
                            if (_ui != null)
                                Shell.Copy(_ui.Handle, new String[] { SourcePath }, new String[] { SourcePath + ".bak" }, true);
                            if (!verIsSet || ver == new Version(2, 6, 0, 0))
                            {
                                if (UPTConvert.Convert26To44(xmlProj) == true)
                                {
                                    ret = true;
                                }
                                oldPackage = true;
                            }
                            // Rebinds to the same directory and base name with the .uptz
                            // extension, for example C:\p\a.upt → C:\p\a.uptz. The setter closes
                            // the old stream and creates the new file if it does not exist.
                            if (Regex.IsMatch(Path.GetExtension(SourcePath), @"\.upt", RegexOptions.IgnoreCase))
                            {
                                SourcePath = Path.Combine(Path.GetDirectoryName(SourcePath),
                                    Path.GetFileNameWithoutExtension(SourcePath) + ".uptz");
                            }
                        }
                    }
                    if (!proceed)
                    {
                        Init(null);
                        return false;
                    }

                    // Each wiring element becomes one Topo. Only topologies whose dp node imports
                    // successfully are added to the library.
                    foreach (XmlElement xmlWiring in xmlProj.DocumentElement.SelectNodes("wiring"))
                    {
                        XmlAttribute attrib = xmlWiring.Attributes["name"];
                        String topoName = attrib != null ? attrib.Value : StringsUPT.Topologie;
                        // Characters that Windows rejects in file names are replaced with '_', so
                        // "Line/1" becomes "Line_1". The name also serves as the default data
                        // directory.
                        foreach (Char chInvalid in Path.GetInvalidFileNameChars())
                            topoName = topoName.Replace(chInvalid, '_');
                        attrib = xmlWiring.Attributes["lastmod"];
                        String lastChange = attrib != null ? attrib.Value : String.Empty;
                        Topo topo = new Topo(topoName, lastChange);
                        topo.ReadOnly = false;
                        if (oldPackage)
                        {
                            topo.Mode = TOPOMODE.UST;
                            topo.USTVersion = USTVERS.UST;
                        }
                        else
                        {
                            USTVERS ustVer;
                            // When an attribute is missing or not a valid enum name, TryParse
                            // fails and the Topo keeps its own default.
                            if (Enum.TryParse(xmlWiring.GetAttribute("ustversion"), out ustVer))
                                topo.USTVersion = ustVer;
                            TOPOMODE mode;
                            if (Enum.TryParse(xmlWiring.GetAttribute("mode"), out mode))
                                topo.Mode = mode;

                            if ((attrib = xmlWiring.Attributes["datadir"]) != null)
                                topo.DataDir = attrib.Value;
                            else
                                topo.DataDir = topo.Name;

                            // Boolean.Parse throws on anything other than "True" or "False"
                            // (case-insensitive); the outer catch then fails the whole load.
                            if ((attrib = xmlWiring.Attributes["ard"]) != null)
                                topo.IsARD = Boolean.Parse(attrib.Value);
                        }
                        XmlElement xmlVarLib = xmlProj.DocumentElement.SelectSingleNode("varlib") as XmlElement;
                        // A varlib stored inside this wiring's dp node takes precedence over the
                        // project-wide varlib at the root.
                        XmlElement xmlVarLibWithRefFile = xmlWiring.SelectSingleNode("dp/varlib") as XmlElement;
                        if (xmlVarLibWithRefFile != null)
                            topo.VarHandler.ImportFromProjectXml(xmlVarLibWithRefFile);
                        else if (xmlVarLib != null)
                            topo.VarHandler.ImportFromProjectXml(xmlVarLib);

                        if (topo.ImportFromDPNode(xmlWiring.SelectSingleNode("dp"), false))
                        {
                            topo.ExtendDOProps();
                            topo.NCData = new NC();
                            // NC-Daten laden
                            if (topo.ArcPathAbs != null && Directory.Exists(topo.ArcPathAbs))
                            {
                                Boolean abort = false;
                                // For topologies with IsARD set, each subdirectory of the archive
                                // path is scanned: every file in its NC folder is read as an ini
                                // file, and its DRV folder is passed to the Sinamics loader.
                                if (topo.IsARD)
                                {
                                    String path = null;
                                    foreach (String subPath in Directory.GetDirectories(topo.ArcPathAbs))
                                    {
                                        path = subPath + "\\NC";
                                        if (Directory.Exists(path))
                                        {
                                            foreach (String filePath in Directory.GetFiles(path, "*.*"))
                                                topo.NCData.LoadDataFromIniFile(filePath, ref abort);
                                        }
                                        path = subPath + "\\DRV";
                                        if (Directory.Exists(path))
                                            topo.NCData.LoadDataSinamics(path);
                                    }
                                }
                                else
                                    topo.NCData.LoadDataFromArc(topo.Name, topo.ArcPathAbs, ref abort);

                                // Variables are updated before the abort check, so they reflect
                                // whatever NC data was read up to that point.
                                topo.UpdateVars();
                                // An abort raised while reading NC data ends the load with false
                                // and unbinds the project.
                                if (abort)
                                {
                                    Init(null);
                                    return false;
                                }
                                // For each drive-object variable, the bus and slave are taken from
                                // the first entry of its list. Variables with an empty list, no
                                // bus, or no DONr get no drive data.
                                var doLists = topo.GetDOs();
                                foreach (TopoDOVar tdv in doLists.Keys)
                                {
                                    Slave sl = doLists[tdv].Count > 0 ? doLists[tdv][0].ParentSlave : null;
                                    Bus bus = sl != null ? sl.ParentBus : null;
                                    if (bus != null)
                                    {
                                        if (tdv.DONr != null)
                                        {
                                            String[] dataPaths = new String[0];
                                            // The drive data file is the first file in the library
                                            // directory whose base name equals the variable name,
                                            // in any extension; the file system's listing order
                                            // decides which file is first.
                                            if (Directory.Exists(topo.VarHandler.VarLib.LibPath))
                                                dataPaths = Directory.GetFiles(topo.VarHandler.VarLib.LibPath, tdv.Name + ".*", SearchOption.TopDirectoryOnly);
                                            if (dataPaths.Length > 0)
                                            {
                                                tdv.DataPathAbs = dataPaths[0];
                                                // The subsystem, slave address and DONr passed here
                                                // are the same three values Save uses to build the
                                                // BUSn.DIR\SLAVEn.DIR\PS0000nn.TEA path.
                                                tdv.DataList = topo.NCData.LoadDataFromTeaFile(tdv.DataPathAbs, (Int32)bus.Subsystem, (Int32)sl.Address, (Int32)tdv.DONr);
                                                topo.MergeDefaultDataToDataList(topo, tdv, sl);
                                                if (abort)
                                                {
                                                    Init(null);
                                                    return false;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Pairs axis entries by index up to the shorter of the two arrays:
                                // with 6 axis records and 4 NC axis entries, only the first 4
                                // receive data.
                                for (Int32 i = 0; i < topo.ADMData.AxDats.Length && i < topo.NCData.M.A.Length; i++)
                                    topo.ADMData.AxDats[i].DataList = topo.NCData.M.A[i];
                            }
                            else
                            {
                                // With no archive directory yet, the NC data is pointed at the
                                // topology name and the archive path, and the directory is created
                                // so that a later Save finds it.
                                if (String.IsNullOrEmpty(topo.DataDir))
                                    topo.DataDir = topo.Name;
                                topo.NCData.FilePath = topo.Name;
                                topo.NCData.UnpackPath = topo.ArcPathAbs;
                                if (!Directory.Exists(topo.ArcPathAbs))
                                    Directory.CreateDirectory(topo.ArcPathAbs);
                                topo.UpdateVars();
                            }


                            // Added without changing modified flags. The updates below run after
                            // the Topo is in the library.
                            TopoLib.AddTopo(topo, false);
                            topo.UpdateVars();
                            topo.UpdateADM();
                        }
                        // Every Topo's flags are reset and its last-change value is restored from
                        // the file, because the setup steps above can change both.
                        topo.ResetModified();
                        topo.LastChange = lastChange;
                    }
                    // The project is first marked clean, and then marked modified again only if a
                    // format conversion took place.
                    ResetModified();
                    if (ret == true)
                        SetModified();
                    return true;
                }
                catch (Exception ex)
                {
                    _msg.ExceptionExHandler(ex.Message, ex);
                    Init(null);
                    return false;
                }
            }
        }

        /// <summary>
        /// Reports changes held in the topology library or deeper, in addition to the project's own
        /// flag handled by the base class.
        /// </summary>
        public override Boolean IsSubModified() { return _topoLib.Modified || _topoLib.IsSubModified(); }

        /// <summary>
        /// Rewrites the whole bound file: project XML, drive data and the NC archive. Returns false
        /// when the file is not writable, on error, or when the user cancels the progress dialog.
        /// The file is truncated just before the archive is written, so only a failure or cancel
        /// while writing it can leave it empty or partly written.
        /// </summary>
        public Boolean Save()
        {
            UpControlLib.UPNerv.ShowNervMsg();
            // The archive root always holds a file entry named project.upt backed by a memory
            // stream; Load looks for this exact name.
            Uz.DirEntry rootDir = new Uz.DirEntry("root");
            Uz.FileEntry file = new Uz.FileEntry("project.upt");

            file.DataStream = new MemoryStream();
            rootDir.FileEntries.Add(file);
            XmlTextWriter xmlWriter = null;

            try
            {
                // Assigns _readOnly as a side effect. When the path cannot be written, nothing is
                // written and the method falls through to return false.
                if (!(_readOnly = !SourcePath.CanWriteFile()))
                {
                    XmlAttributes xKeep = new XmlAttributes();
                    xKeep.XmlIgnore = true;

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.PreserveWhitespace = false;
                    // The timestamp uses the current culture's general short date/time format, so
                    // its text depends on the machine's settings.
                    _when = DateTime.Now.ToString("g");
                    _who = Environment.UserName;

                    xmlWriter = new XmlTextWriter(file.DataStream, Encoding.UTF8);
                    // Type not ekstended version in komponent list files
                    XmlAttributeOverrides xOverridesFileVersion = new XmlAttributeOverrides();
                    xKeep.XmlIgnore = true;
                    xOverridesFileVersion.Add(typeof(DOComp), "DONr", xKeep);
                    xOverridesFileVersion.Add(typeof(DOComp), "DOName", xKeep);
                    xOverridesFileVersion.Add(typeof(DOComp), "DOType", xKeep);
                    xOverridesFileVersion.Add(typeof(DOStateComp), "DOState", xKeep);
                    // Type not ekstended version in Vaiable library and in Topo.
                    XmlAttributeOverrides xOverridesLastVersion = new XmlAttributeOverrides();
                    xOverridesLastVersion.Add(typeof(DOComp), "DONr", xKeep);
                    xOverridesLastVersion.Add(typeof(DOComp), "DOName", xKeep);
                    xOverridesLastVersion.Add(typeof(DOComp), "DOType", xKeep);
                    xOverridesLastVersion.Add(typeof(DOComp), "DOVarName", xKeep);
                    xOverridesLastVersion.Add(typeof(DOStateComp), "DOState", xKeep);
                    xOverridesLastVersion.Add(typeof(DORefComp), "DORef", xKeep);

                    xmlWriter.Formatting = Formatting.Indented;
                    // The root carries the metadata that Load reads back: version (compared
                    // against CurrentVersion), appVersion (shown in conversion messages),
                    // modified, user, userVersion and comment.
                    XmlElement xWiringPackage = xmlDoc.CreateElement("wirings");
                    xWiringPackage.SetAttribute("version", CurrentVersion.ToString());
                    xWiringPackage.SetAttribute("appVersion", "4.8.1.1");
                    xWiringPackage.SetAttribute("build", "002");
                    xWiringPackage.SetAttribute("preliminary", false.ToString().ToLower());
                    xWiringPackage.SetAttribute("modified", _when);
                    xWiringPackage.SetAttribute("user", _who);
                    xWiringPackage.SetAttribute("userVersion", _userVersion);
                    xWiringPackage.SetAttribute("comment", _comment);
                    xmlDoc.AppendChild(xWiringPackage);
                    foreach (Topo topo in _topoLib.Topos)
                    {
                        ComponentList usedComps = topo.GetComps();
                        // The wiring attributes match what Load parses: name, mode, ustversion,
                        // lastmod, datadir and ard.
                        XmlElement xWiring = xmlDoc.CreateElement("wiring");
                        xWiring.SetAttribute("name", topo.Name);
                        xWiring.SetAttribute("mode", topo.Mode.ToString());
                        xWiring.SetAttribute("ustversion", topo.USTVersion.ToString());
                        xWiring.SetAttribute("lastmod", topo.LastChange);
                        xWiring.SetAttribute("datadir", topo.DataDir);
                        xWiring.SetAttribute("ard", topo.IsARD.ToString());
                        xWiringPackage.AppendChild(xWiring);

                        XmlElement xNodesDP = xmlDoc.CreateElement("dp");
                        foreach (Bus bus in topo.Busses)
                        {
                            XmlElement xElem = xmlDoc.ImportNode(bus.ToXmlTag(typeof(Bus), xOverridesFileVersion), true) as XmlElement;
                            xNodesDP.AppendChild(xElem);
                        }

                        // The varlib element is appended inside dp, which is where Load's
                        // "dp/varlib" lookup finds it.
                        XmlElement xNodesDV = xmlDoc.CreateElement("varlib");
                        if (!topo.VarHandler.IsRef && topo.VarHandler.VarLib.Vars != null)
                        {
                            foreach (TopoDOVar tdv in topo.VarHandler.VarLib.Vars)
                            {
                                XmlNode xLib = xmlDoc.ImportNode(tdv.ToXmlTag(tdv.GetType()), true);
                                xNodesDV.AppendChild(xLib);
                                // Components that a variable projects but that are not used in the
                                // topology are stored as short stubs under the variable's element,
                                // with name, numbers, state and description. This keeps them when
                                // the file is read back.
                                foreach (Component comp in tdv.ProjectedComps.FindAll(c => !usedComps.Contains(c)))
                                {
                                    String nodeName = null;
                                    // The element name comes from the component type's XmlRoot
                                    // attribute.
                                    XmlRootAttribute xrb = comp.GetType().GetCustomAttributes(typeof(XmlRootAttribute), true).FirstOrDefault() as XmlRootAttribute;
                                    if (xrb != null)
                                        nodeName = xrb.ElementName;
                                    XmlElement xNamedComp = xmlDoc.CreateElement(nodeName);
                                    xNamedComp.SetAttribute("name", comp.Name);
                                    if (comp.CompNr != null)
                                        xNamedComp.SetAttribute("compnr", comp.CompNr.ToString());
                                    if (comp is HubModule)
                                    {
                                        if ((comp as HubModule).CompNr2 != null)
                                            xNamedComp.SetAttribute("compnr2", (comp as HubModule).CompNr2.ToString());
                                    }
                                    if (comp is ICompStateComp)
                                        xNamedComp.SetAttribute("compstate", ((UInt32)((ICompStateComp)comp).CompState).ToString());
                                    if (comp is SensorModule)
                                    {
                                        if ((comp as SensorModule).SmNr != null)
                                            xNamedComp.SetAttribute("sm", (comp as SensorModule).SmNr.ToString());
                                    }
                                    if (comp.Desc != null)
                                    {
                                        xNamedComp.SetAttribute("desc", comp.Desc);
                                    }
                                    xLib.AppendChild(xNamedComp);
                                }
                            }
                        }
                        else
                        {
                            // For a referenced variable library, only a description of the
                            // reference file is stored: short name, full path, last write time as
                            // a UTC sortable string, size and volume label.
                            XmlElement xFile = xmlDoc.CreateElement("file");
                            xFile.SetAttribute("name", topo.VarHandler.RefFileEntry.Name);
                            xFile.SetAttribute("ref", topo.VarHandler.RefFileEntry.FullName);
                            xFile.SetAttribute("lwrite", topo.VarHandler.RefFileEntry.LWrite.GetUtcSortableStringFromLocalDateTime());
                            xFile.SetAttribute("size", topo.VarHandler.RefFileEntry.USize.ToString());
                            xFile.SetAttribute("volumeLabel", topo.VarHandler.RefFileEntry.VolumeLabel);
                            xNodesDV.AppendChild(xFile);
                        }
                        xNodesDP.AppendChild(xNodesDV);
                        topo.ADMData.ExportToXml(xNodesDP, false);
                        xWiring.AppendChild(xNodesDP);
                    }
                    xmlDoc.Save(xmlWriter);
                    xmlWriter.Flush();

                    // Second pass per topology: the drive data files are staged into the archive's
                    // DRV tree, NC data is written, and the topology's data directory is queued as
                    // an archive directory entry.
                    foreach(Topo topo in _topoLib.Topos)
                    {
                        List<String> srcPaths = new List<String>();
                        List<String> destPaths = new List<String>();
                        foreach (Bus bus in topo.Busses)
                        {
                            foreach (Slave sl in bus.Slaves)
                            {
                                // Example: with ArcPathAbs C:\a, bus subsystem 1 and slave address
                                // 10, this gives C:\a\DRV\BUS1.DIR\SLAVE10.DIR.
                                String slaveDrvPath = topo.ArcPathAbs + String.Format(@"\DRV\BUS{0}.DIR\SLAVE{1}.DIR", bus.Subsystem, sl.Address);
                                foreach(TopoDOVar tdv in sl.GetDOs().Keys)
                                {
                                    if(tdv.DataPathAbs != null )
                                    {
                                        if( tdv.DONr!=null && File.Exists( tdv.DataPathAbs ) )
                                        {
                                            srcPaths.Add( tdv.DataPathAbs);
                                            // The DONr is zero-padded to two digits, so DONr 3
                                            // becomes PS000003.TEA. Only variables whose data file
                                            // still exists are staged.
                                            destPaths.Add(Path.Combine(slaveDrvPath, String.Format("PS0000{0:00}.TEA", tdv.DONr.Value)));
                                        }
                                    }
                                }
                            }
                        }
                        if (topo.DataPathAbs != null && Directory.Exists(topo.DataPathAbs))
                        {
                            // DRV is deleted before the copy so it holds only the freshly staged
                            // files, and is deleted again afterwards. NC is created if missing,
                            // before the NC data is saved.
                            String drvDir = Path.Combine(topo.ArcPathAbs, "DRV");
                            String ncDir = Path.Combine(topo.ArcPathAbs, "NC");
                            if( !Directory.Exists( ncDir ) )
                                Directory.CreateDirectory(ncDir);
                            if( Directory.Exists( drvDir ))
                                Directory.Delete(drvDir, true);
                            Shell.Copy(UpStuff.GetGlobalMainUI().Handle, srcPaths.ToArray(), destPaths.ToArray(), true);
                            // A failure here returns before the bound file is truncated, so the
                            // file on disk keeps its previous content.
                            if (!topo.NCData.SaveNCDataToArcDir())
                                return false;
                            topo.NCData.ResetModified();
                            // After the NC save, the staged DRV files are copied back onto their
                            // library source paths, reversing the copy above.
                            Shell.Copy(UpStuff.GetGlobalMainUI().Handle, destPaths.ToArray(), srcPaths.ToArray(), true);
                            if (Directory.Exists(drvDir))
                                Directory.Delete(drvDir, true);
                            // Dissolving turns the whole data directory into archive entries under
                            // the root, next to project.upt.
                            Uz.DirEntry dirEntry = new Uz.DirEntry(topo.DataPathAbs);
                            dirEntry.Dissolve(new UzEntryFactory(), _msg);
                            rootDir.DirEntries.Add(dirEntry);
                        }
                    }
                    String fsUptPath = _fsUpt.Name;
                    // Recreates the bound file's directory if it no longer exists, so the deflate
                    // below has a valid target.
                    if (!Directory.Exists(Path.GetDirectoryName(fsUptPath)))
                        Directory.CreateDirectory(Path.GetDirectoryName(fsUptPath));

                        using (var pw = new ProgressWindow(StringsUPT.ProjSave))
                        {
                        Uz uz = new Uz(_msg);
                        Uz.DeflateHeader dHeader = new Uz.DeflateHeader(rootDir, null);
                        // Truncation happens only now, when all content exists, so the new archive
                        // replaces the old content entirely and an earlier failure leaves the file
                        // as it was.
                        _fsUpt.Seek(0, SeekOrigin.Begin);
                        _fsUpt.SetLength(0);
                        uz.BeginDeflate(_fsUpt, dHeader, pw);
                        
                        // Only an OK result clears the modified flags and flushes; any other
                        // result returns false with the project still marked modified.
                        if (pw.ShowDialog() == DialogResult.OK)
                        {
                            ResetModified();
                            _fsUpt.Flush();
                            return true;
                        }
                        else
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                _msg.ExceptionExHandler(ex.Message, ex);
                return false;
            }
            finally
            {
                // Runs on every exit path. Closing the XmlTextWriter also closes the memory stream
                // it writes into.
                if (xmlWriter != null)
                    xmlWriter.Close();
            }

            return false;
        }

        /// <summary>
        /// Adjusts the shared base catalog in place for the current selection and returns that same
        /// instance, so callers see the state from the most recent call. The target product and
        /// version come from the selected element's slave, with fallbacks for UST mode and for
        /// slaves that have no catalog.
        /// </summary>
        public SinCatalog GetCatalogToDisplay()
        {
            Topo topo = UI.FocusedTopo;
            TopoElement te = UI.SelectedTopoElement;
            Slave sl = te != null ? te.GetSlave() : null;
            if (BaseCatalog != null)
            {
                // No selected slave, or a topology in UST mode, shows the default product with an
                // empty version.
                if (sl == null || topo.Mode == TOPOMODE.UST)
                {
                    BaseCatalog.TargetProduct = StringsUPT.Sinumerik;
                    BaseCatalog.TargetVersion = String.Empty;
                }
                else if (sl == null || sl.Catalog == null)
                {
                    // A slave without its own catalog shows the default product together with the
                    // "no catalog found" text.
                    BaseCatalog.TargetProduct = StringsUPT.Sinumerik;
                    BaseCatalog.TargetVersion = StringsUPT.NoCatalogFound;
                }
                else
                {
                    BaseCatalog.TargetProduct = sl.Catalog.TargetProduct;
                    BaseCatalog.TargetVersion = sl.Catalog.TargetVersion;
                }

                // Only a slave that has a catalog, with the show-all flag off, restricts the list.
                // A base component is then enabled only if that catalog has it checked, matched by
                // component ID and group ID. In every other case all components are enabled.
                List<SinCatalog.Comp> topoCatComps = sl != null && sl.Catalog != null && !_showAllCompsInCatalog
                    ? sl.Catalog.GetAllComps().FindAll(c => c.Checked): null;
                BaseCatalog.GetAllComps().ForEach(comp =>
                    comp.Enabled = topoCatComps != null ? topoCatComps.Exists(c => c.ID == comp.ID && c.ParentCompType.ParentGroup.ID == comp.ParentCompType.ParentGroup.ID)
                        : true);
            }
            return BaseCatalog;
        }

        public String Comment
        {
            get { return _comment; }
            // Marks the project modified only when the text actually changes, so assigning the
            // same value leaves the flags alone.
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    SetModified();
                }
            }
        }

        /// <summary>
        /// Unlike Comment and UserVersion, these setters do not mark the project modified, and Save
        /// overwrites both values.
        /// </summary>
        public String Who
        {
            get { return _who; }
            set { _who = value; }
        }

        public String When
        {
            get { return _when; }
            set { _when = value; }
        }

        public String UserVersion
        {
            get { return _userVersion; }
            set
            {
                if (_userVersion != value)
                {
                    _userVersion = value;
                    SetModified();
                }
            }
        }

        #region ISciRevisionInfo Members

        public DelegateRename Rename
        {
            get
            {
                return _rename;
            }
            set
            {
                _rename = value;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closing the stream releases the file handle and its read-sharing lock, so other
        /// processes can write the file again.
        /// </summary>
        public void Dispose()
        {
            if(_fsUpt!=null)
            {
                _fsUpt.Close();
                _fsUpt.Dispose();
            }
        }

        #endregion
    }
}
