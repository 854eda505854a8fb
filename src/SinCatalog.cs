using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using UPRes;
using UpControlLib;

namespace UPTData
{
    /// <summary>
    /// Component catalog of one product line at one version, read from a file
    /// KTLG_&lt;name&gt;_&lt;NN.NN.NN&gt;.xml. Groups hold component types, which hold the
    /// components (by order number); the component classes describe the ports of each type.
    /// </summary>
    [Serializable]
    [XmlRoot("catalog")]
    public class SinCatalog
    {
        private List<Group> _groups = new List<Group>();
        private CompClassList _compClassesNode = new CompClassList();

        #region static

        /// <summary>
        /// The folder "Catalog" beside the library (its code base, also when it runs from a shadow
        /// copy).
        /// </summary>
        public static string CatBaseDir
        {
            get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(SinCatalog).Assembly.CodeBase).LocalPath), "Catalog"); }
        }

        /// <summary>
        /// The folder for catalogs added by the user, in the user's application data.
        /// </summary>
        public static string CatSaveDir
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UPTData", "Catalog"); }
        }

        /// <summary>
        /// Loads the catalog of the given name whose version has the Major.Minor of v; of several,
        /// the highest build wins, on a tie the one in CatBaseDir. An empty Version (0.0) matches
        /// any version. Returns null when no file fits; unless quiet, a warning is shown then.
        /// With showAll every component starts visible.
        /// </summary>
        public static SinCatalog Load(Version v, string name, bool showAll, bool quiet)
        {
            Regex rxCatNameVers = new Regex(@"^KTLG_(?<name>.*)_(?<vers>[0-9]{2}\.[0-9]{2}\.[0-9]{2})\.xml$", RegexOptions.IgnoreCase);
            bool anyVersion = v == null || v.Equals(new Version());
            string file = null;
            Version fileVers = null;
            foreach (string dir in new string[] { CatBaseDir, CatSaveDir })
            {
                if (String.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                    continue;
                foreach (string fn in Directory.GetFiles(dir, "*.xml"))
                {
                    Match match = rxCatNameVers.Match(Path.GetFileName(fn));
                    if (!match.Success || !String.Equals(match.Groups["name"].Value, name, StringComparison.OrdinalIgnoreCase))
                        continue;
                    Version vers = new Version(match.Groups["vers"].Value);
                    if ((anyVersion || (vers.Major == v.Major && vers.Minor == v.Minor)) && (fileVers == null || vers > fileVers))
                    {
                        file = fn;
                        fileVers = vers;
                    }
                }
            }
            if (file == null)
            {
                if (!quiet)
                    UpStuff.GetGlobalMessageHandler().WarningHandler(String.Format("{0}: {1} {2}", StringsUPT.NoCatalogFound, name, v));
                return null;
            }

            SinCatalog cat;
            using (FileStream fs = File.OpenRead(file))
            {
                cat = new XmlSerializer(typeof(SinCatalog)).Deserialize(fs) as SinCatalog;
            }
            cat.setParents();
            if (showAll)
                cat.GetAllComps().ForEach(c => c.Visible = true);
            return cat;
        }

        #endregion

        #region Eigenschaften

        [XmlAttribute("product")]
        public string TargetProduct { get; set; }

        [XmlAttribute("version")]
        public string TargetVersion { get; set; }

        [XmlElement("group")]
        public List<Group> Groups
        {
            get { return _groups; }
        }

        [XmlElement("compClasses")]
        public CompClassList CompClassesNode
        {
            get { return _compClassesNode; }
            set { _compClassesNode = value; }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// All groups, each followed by its subgroups (depth first).
        /// </summary>
        public List<Group> GetAllGroups()
        {
            List<Group> ret = new List<Group>();
            Action<List<Group>> add = null;
            add = groups => groups.ForEach(g => { ret.Add(g); add(g.SubGroups); });
            add(Groups);
            return ret;
        }

        public List<Comp> GetAllComps()
        {
            return Groups.SelectMany(g => g.GetAllComps()).ToList();
        }

        /// <summary>
        /// Gives each component (all, or only the checked ones) its prototype device: the class of
        /// this library whose static SinamicsCatInfo names the component's group and class. A
        /// component class is wrapped into its single-component device, as Device.Create does with
        /// a lone component. Components without such a class get no TopoDevice.
        /// </summary>
        public void GenerateTopoComps(bool all)
        {
            List<KeyValuePair<Type, CatInfo>> catTypes = new List<KeyValuePair<Type, CatInfo>>();
            foreach (Type t in typeof(SinCatalog).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract
                && (t.IsSubclassOf(typeof(Device)) || t.IsSubclassOf(typeof(Component)))))
            {
                PropertyInfo pi = t.GetProperty("SinamicsCatInfo", BindingFlags.Public | BindingFlags.Static);
                CatInfo ci = pi != null ? pi.GetValue(null, null) as CatInfo : null;
                if (ci != null)
                    catTypes.Add(new KeyValuePair<Type, CatInfo>(t, ci));
            }

            foreach (Comp comp in GetAllComps())
            {
                if (!all && !comp.Checked)
                    continue;
                comp.TopoDevice = null;
                foreach (var ct in catTypes.Where(ct => ct.Value.Group == comp.ParentCompType.ParentGroup.ID
                    && ct.Value.Classes.Contains(comp.ParentCompType.ClassRef)))
                {
                    object obj = createInstance(ct.Key);
                    comp.TopoDevice = obj is Component ? wrapComp(obj as Component) : obj as Device;
                    if (comp.TopoDevice != null)
                        break;
                }
            }
        }

        /// <summary>
        /// Port of a class by its name. Idx is the 1-based position among the ports of that
        /// connection type of the sub-component, SubCompNr the 1-based sub-component. Ports not
        /// found in the class are looked up in the class it refers to (ClassRef).
        /// </summary>
        public PortInfo GetPortInfo(string classId, CONNECTIONTYPE type, string portName)
        {
            for (CompClass cls = findClass(classId); cls != null; cls = findClass(cls.ClassRef))
            {
                for (int s = 0; s < cls.SubComps.Count; s++)
                {
                    List<CompClass.Port> ports = cls.SubComps[s].GetPorts(type);
                    int p = ports.FindIndex(port => port.Identifier == portName);
                    if (p >= 0)
                        return new PortInfo { Type = type & CONNECTIONTYPE.MASK_INDIRECTION, Idx = (uint)p + 1, SubCompNr = (uint)s + 1, Identifier = portName };
                }
            }
            return null;
        }

        /// <summary>
        /// Port of a class by position: sub-component subIndex and port portIdx of the connection
        /// type (both 1-based; 0 counts as 1). The catalog's sub-components carry no device type,
        /// so classDeviceType does not narrow the search.
        /// </summary>
        public PortInfo GetPortInfo(string classId, int classDeviceType, int subIndex, CONNECTIONTYPE type, uint portIdx)
        {
            int s = Math.Max(subIndex, 1) - 1;
            int p = (int)Math.Max(portIdx, 1u) - 1;
            for (CompClass cls = findClass(classId); cls != null; cls = findClass(cls.ClassRef))
            {
                if (s < cls.SubComps.Count)
                {
                    List<CompClass.Port> ports = cls.SubComps[s].GetPorts(type);
                    if (p < ports.Count)
                        return new PortInfo { Type = type & CONNECTIONTYPE.MASK_INDIRECTION, Idx = (uint)p + 1, SubCompNr = (uint)s + 1, Identifier = ports[p].Identifier };
                }
            }
            return null;
        }

        private CompClass findClass(string classId)
        {
            return classId == null ? null : CompClassesNode.CompClasses.Find(c => c.ID == classId);
        }

        private void setParents()
        {
            foreach (Group g in GetAllGroups())
            {
                foreach (CompType ct in g.CompTypes)
                {
                    ct.ParentGroup = g;
                    ct.Comps.ForEach(c => c.ParentCompType = ct);
                }
            }
        }

        private static Device wrapComp(Component comp)
        {
            foreach (Type t in typeof(SingleCompDevice).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(SingleCompDevice))))
            {
                ConstructorInfo cons = t.GetConstructor(new Type[] { comp.GetType() });
                if (cons != null)
                    return cons.Invoke(new object[] { comp }) as Device;
            }
            return null;
        }

        /// <summary>
        /// Instance by the parameterless constructor, or by one whose parameters all have defaults.
        /// </summary>
        private static object createInstance(Type t)
        {
            ConstructorInfo ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().All(p => p.IsOptional));
            return ctor != null ? ctor.Invoke(ctor.GetParameters().Select(p => p.DefaultValue).ToArray()) : null;
        }

        #endregion

        #region nested types

        [Serializable]
        public class Group : SinCatalogUIElementBase, ISinCatalogBaseElement
        {
            private List<Group> _subGroups = new List<Group>();
            private List<CompType> _compTypes = new List<CompType>();

            [XmlAttribute("id")]
            public string ID { get; set; }

            [XmlAttribute("checked")]
            public bool Checked { get; set; }

            [XmlElement("group")]
            public List<Group> SubGroups
            {
                get { return _subGroups; }
            }

            [XmlElement("compType")]
            public List<CompType> CompTypes
            {
                get { return _compTypes; }
            }

            /// <summary>
            /// The components of this group and of all its subgroups.
            /// </summary>
            public List<Comp> GetAllComps()
            {
                List<Comp> ret = CompTypes.SelectMany(ct => ct.Comps).ToList();
                SubGroups.ForEach(g => ret.AddRange(g.GetAllComps()));
                return ret;
            }
        }

        /// <summary>
        /// The components of one component class within a group.
        /// </summary>
        [Serializable]
        public class CompType
        {
            private List<Comp> _comps = new List<Comp>();

            [XmlAttribute("classRef")]
            public string ClassRef { get; set; }

            [XmlIgnore]
            public Group ParentGroup { get; set; }

            [XmlElement("comp")]
            public List<Comp> Comps
            {
                get { return _comps; }
            }
        }

        [Serializable]
        public class Comp : SinCatalogUIElementBase, ISinCatalogBaseElement
        {
            /// <summary>
            /// Order number.
            /// </summary>
            [XmlAttribute("id")]
            public string ID { get; set; }

            [XmlAttribute("checked")]
            public bool Checked { get; set; }

            [XmlIgnore]
            public CompType ParentCompType { get; set; }

            /// <summary>
            /// Prototype device, set by GenerateTopoComps.
            /// </summary>
            [XmlIgnore]
            public Device TopoDevice { get; set; }
        }

        [Serializable]
        public class CompClassList
        {
            private List<CompClass> _compClasses = new List<CompClass>();

            [XmlElement("compClass")]
            public List<CompClass> CompClasses
            {
                get { return _compClasses; }
            }
        }

        /// <summary>
        /// Ports of a component class, per sub-component (in the order of the device's internal
        /// components). A class with ClassRef extends the class it names.
        /// </summary>
        [Serializable]
        public class CompClass
        {
            private List<SubComp> _subComps = new List<SubComp>();

            [XmlAttribute("id")]
            public string ID { get; set; }

            [XmlAttribute("classRef")]
            public string ClassRef { get; set; }

            [XmlElement("subComp")]
            public List<SubComp> SubComps
            {
                get { return _subComps; }
            }

            [Serializable]
            public class SubComp
            {
                private List<PortList> _portLists = new List<PortList>();

                [XmlElement("portList")]
                public List<PortList> PortLists
                {
                    get { return _portLists; }
                }

                /// <summary>
                /// The ports of all port lists whose type (a CONNECTIONTYPE name) has the base
                /// type of type, in file order.
                /// </summary>
                public List<Port> GetPorts(CONNECTIONTYPE type)
                {
                    CONNECTIONTYPE plType;
                    return PortLists.FindAll(pl => Enum.TryParse(pl.Type, out plType)
                        && (plType & CONNECTIONTYPE.MASK_INDIRECTION) == (type & CONNECTIONTYPE.MASK_INDIRECTION))
                        .SelectMany(pl => pl.Ports).ToList();
                }
            }

            [Serializable]
            public class PortList
            {
                private List<Port> _ports = new List<Port>();

                /// <summary>
                /// "DQ", "ANALOG", "POWER", ...
                /// </summary>
                [XmlAttribute("type")]
                public string Type { get; set; }

                [XmlElement("port")]
                public List<Port> Ports
                {
                    get { return _ports; }
                }
            }

            [Serializable]
            public class Port
            {
                [XmlAttribute("identifier")]
                public string Identifier { get; set; }

                /// <summary>
                /// False for a port that links sub-components inside the device.
                /// </summary>
                [XmlAttribute("extern")]
                public bool Extern { get; set; }
            }
        }

        #endregion
    }
}
