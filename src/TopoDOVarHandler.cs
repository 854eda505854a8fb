/*
 * Manages the DO variable set of a topology, held either in its own local TopoDOVarLib named "Std"
 * or in the library of a TopoUVDRefLoader when the handler works by reference. The VarLib property
 * chooses between the two by IsRef, so callers see whichever library is in force.
 * ImportFromProjectXml reads a project element that holds either a file reference, which fills
 * RefFileEntry and reloads it, or inline variable elements with their component children.
 * ImportUVDX, LinkUVDX and ExportUVDX move the local library to and from UVDX files, and CreateVar
 * makes base-class code produce TopoDOVar instances.
 */
using AcxASCIIDoc;
using System;
using UPTX;
using UzLib;
using static UzLib.Uz;
using System.Xml;
using UpControlLib;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UPRes;

namespace UPTData
{
    [Serializable]
    public class TopoDOVarHandler : DOVarHandler
    {
        #region -- Constructs --

        /// <summary>
        /// Both the local library and the reference loader, which builds its own library, are
        /// created here with this handler as parent, so VarLib has a target in either mode.
        /// </summary>
        public TopoDOVarHandler(EntryFactory factory) : base(factory)
        {
            _refLoader = new TopoUVDRefLoader(this);
            _varLib = new TopoDOVarLib(this);
            _varLib.Name = "Std";
        }

        /// <summary>
        /// Chains to the factory constructor first, so both libraries exist before the topology is
        /// stored through ParentObject.
        /// </summary>
        public TopoDOVarHandler(EntryFactory factory, Topo topo) : this(factory)
        {
            ParentTopo = topo;
        }
        #endregion

        #region -- Properties --

        /// <summary>
        /// Hides the base VarLib with the typed library: in reference mode it returns the loader's
        /// library, otherwise the local one; the as-cast yields null if the held library is not a
        /// TopoDOVarLib.
        /// </summary>
        public new TopoDOVarLib VarLib
        {
            get
            {
                if (IsRef)
                {
                    return _refLoader.VarLib as TopoDOVarLib;
                }
                else
                {
                    return _varLib as TopoDOVarLib;
                }
            }
        }

        /// <summary>
        /// Kept in the inherited ParentObject; reading gives null when that object is not a Topo.
        /// </summary>
        public Topo ParentTopo
        {
            get { return ParentObject as Topo; }
            set { ParentObject = value; }
        }

        /// <summary>
        /// True only when the handler is in reference mode and the loader reports its source as
        /// UVDX.
        /// </summary>
        public bool IsUVDXRef
        {
            get { return IsRef && _refLoader.IsUVDX; }
        }

        #endregion
        #region -- Imp/Export --
        /// <summary>
        /// A null element does nothing. A "file" child turns the element into a reference
        /// description; without one, every child element is read as an inline variable.
        /// </summary>
        public void ImportFromProjectXml(XmlElement elVarLib)
        {
            XmlDocument doc = elVarLib != null ? elVarLib.OwnerDocument : null;
            if (elVarLib != null)
            {
                if (elVarLib.SelectSingleNode("file") != null)
                {
                    var file = elVarLib.SelectSingleNode("file") as XmlElement;
                    this.RefFileEntry = new FileEntry(file.GetAttribute("ref"));
                    this.RefFileEntry.VolumeLabel = file.HasAttribute("volumeLabel") ? file.GetAttribute("volumeLabel") : null;
                    this.RefFileEntry.Name = file.HasAttribute("name") ? file.GetAttribute("name") : null;
                    // A missing size gives 0; a value Convert.ToUInt32 cannot parse throws here,
                    // outside the try below.
                    this.RefFileEntry.USize = file.HasAttribute("size") ? Convert.ToUInt32(file.GetAttribute("size")) : 0;
                    // A missing or unparsable lwrite timestamp falls back to DateTime.MinValue
                    // instead of ending the import.
                    try
                    {
                        this.RefFileEntry.LWrite = file.HasAttribute("lwrite") ? SciRevisionInfoHelp.GetLocalDateTimeFromUtcString(file.GetAttribute("lwrite")) : DateTime.MinValue;
                    }
                    catch
                    {
                        this.RefFileEntry.LWrite = DateTime.MinValue;
                    }
                    // The reload runs only after every RefFileEntry field above has been set.
                    this.ReloadRef(true);
                }
                else
                {
                    DOVarList vars = new DOVarList();
                    // Runs on the owning document before any variable in it is deserialized.
                    DOVar.ConvertDOType(doc);
                    foreach (XmlElement el in elVarLib.ChildNodes)
                    {
                        // Each direct child is one variable; its own children are component
                        // elements matched to types below.
                        TopoDOVar v = UpSerial.FromXmlTag(el, typeof(TopoDOVar)) as TopoDOVar;
                        vars.Add(v);
                        foreach (XmlElement elComp in el.ChildNodes)
                        {
                            // For each component element the executing assembly is scanned for
                            // concrete Component subclasses; the first whose XmlRoot element name
                            // equals the tag deserializes it, and tags with no matching type are
                            // skipped.
                            foreach (Type componentType in (from myType in Assembly.GetExecutingAssembly().GetTypes()
                                                            where myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(Component))
                                                            select myType))
                            {
                                var at = componentType.GetCustomAttributes(typeof(XmlRootAttribute), true).FirstOrDefault() as XmlRootAttribute;
                                if (at != null && at.ElementName == elComp.Name)
                                {
                                    var c = UpSerial.FromXmlTag(elComp, componentType) as Component;
                                    v.ProjectedComps.Add(c);
                                    // The component points back to its variable, so both sides of
                                    // the link are set.
                                    c.ParentObject = v;
                                    break;
                                }
                            }
                        }
                    }
                    // All variables are passed to the base ImportList in one call, after their
                    // components are attached.
                    base.ImportList(vars);
                }
            }
        }

        /// <summary>
        /// Clears the handler and detaches every DO component of the parent topology from its
        /// variable before importing, so no component keeps pointing at a variable that is gone;
        /// needs ParentTopo to be set.
        /// </summary>
        public bool ImportUVDX(string path)
        {
            Clear();
            ParentTopo.GetComps().ForEach(comp => { if (comp is DOCompBase) (comp as DOCompBase).DOVar = null; });
            bool result = (_varLib as TopoDOVarLib).ImportFile(path, false);
            // The library is marked modified only when the import succeeded.
            if (result) this._varLib.SetModified();
            return result;

        }

        /// <summary>
        /// Empties the local library and starts loading the file at path through the reference
        /// loader, passing editMode on.
        /// </summary>
        public void LinkUVDX(string path, bool editMode)
        {
            _varLib.Clear();
            (_refLoader as TopoUVDRefLoader).BeginLoad(_factory.CreateFileEntry(path) as FileEntry, editMode);
        }

        /// <summary>
        /// Writes the local library, not the referenced one, and returns its success flag.
        /// </summary>
        public bool ExportUVDX(string fileName)
        {
            return _varLib.ExportFile(fileName);
        }
        #endregion --Imp/Expert--

        #region -- Methods --
        /// <summary>
        /// Makes base-class code that creates variables produce TopoDOVar instances.
        /// </summary>
        public override DOVar CreateVar()
        {
            return new TopoDOVar();
        }
        #endregion
    }
}
