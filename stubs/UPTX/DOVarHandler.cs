// Stand-in for UPTX.DOVarHandler and UPTX.UVDRefLoader of the maker's model-base library UPTX: the
// variable handler of a topology, which holds either its own variable library or a reference to
// an external UVDX file, and the loader that reads such a referenced file in the background.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using UzLib;

namespace UPTX
{
    [Serializable]
    public abstract class DOVarHandler : TopoObject
    {
        /// <summary>Not serialised: a factory is a service, not model data.</summary>
        [NonSerialized]
        protected EntryFactory _factory;
        protected DOVarLib _varLib;
        protected UVDRefLoader _refLoader;

        protected DOVarHandler(EntryFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The library in use: the referenced one while linked, else the own one.
        /// </summary>
        public DOVarLib VarLib
        {
            get { return IsRef ? _refLoader.VarLib : _varLib; }
        }

        /// <summary>True while the variables come from a linked external file.</summary>
        public bool IsRef
        {
            get { return _refLoader != null && _refLoader.FileEntry != null; }
        }

        /// <summary>True while a linked library may be edited.</summary>
        public bool EditMode
        {
            get { return _refLoader != null && _refLoader.EditMode; }
        }

        public UVDRefLoader RefLoader
        {
            get { return _refLoader; }
        }

        /// <summary>
        /// The linked file. Setting it only records the link; ReloadRef reads the file.
        /// </summary>
        public UzLib.Uz.FileEntry RefFileEntry
        {
            get { return _refLoader != null ? _refLoader.FileEntry : null; }
            set { _refLoader.FileEntry = value; }
        }

        /// <summary>
        /// Reads the linked file again, keeping the edit mode; with wait the call returns when the
        /// library is filled.
        /// </summary>
        public void ReloadRef(bool wait)
        {
            if (RefFileEntry == null)
                return;
            _refLoader.BeginLoad(RefFileEntry, EditMode);
            if (wait)
                _refLoader.WaitLoaded();
        }

        /// <summary>
        /// Ends a link and empties the libraries.
        /// </summary>
        public void Clear()
        {
            if (_refLoader != null)
                _refLoader.Unlink();
            if (_varLib != null)
                _varLib.Clear();
        }

        /// <summary>
        /// Takes the variables into the own library.
        /// </summary>
        public bool ImportList(DOVarList vars)
        {
            return _varLib.ImportList(vars);
        }

        public void AddVar(DOVar var)
        {
            VarLib.AddVar(var);
        }

        public abstract DOVar CreateVar();

        public override void SetParents()
        {
            if (_varLib != null)
            {
                _varLib.ParentObject = this;
                _varLib.SetParents();
            }
            if (_refLoader != null)
            {
                _refLoader.ParentObject = this;
                _refLoader.SetParents();
            }
        }

        public override void ResetModified()
        {
            base.ResetModified();
            if (_varLib != null)
                _varLib.ResetModified();
        }

        public override bool IsSubModified()
        {
            return _varLib != null && (_varLib.Modified || _varLib.IsSubModified());
        }
    }

    /// <summary>
    /// Reads a referenced UVDX file into its library on a worker thread. Reading VarLib waits until
    /// a running load has finished.
    /// </summary>
    [Serializable]
    public class UVDRefLoader : TopoObject
    {
        protected DOVarLib _varLib;
        /// <summary>File entries are not serialisable; a copy keeps the path and rebuilds one.</summary>
        [NonSerialized]
        private UzLib.Uz.FileEntry _entry;
        private string _entryPath;
        private bool _editMode;
        [NonSerialized]
        private Task _loading;

        public UVDRefLoader(TopoObject parent)
        {
            ParentObject = parent;
        }

        public DOVarLib VarLib
        {
            get
            {
                WaitLoaded();
                return _varLib;
            }
        }

        /// <summary>True when the referenced file is a UVDX file (by its extension).</summary>
        public bool IsUVDX
        {
            get
            {
                string path = _entry != null ? (_entry.FullName ?? _entry.Name) : null;
                return path != null && string.Equals(Path.GetExtension(path), ".uvdx", StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool EditMode
        {
            get { return _editMode; }
        }

        internal UzLib.Uz.FileEntry FileEntry
        {
            get { return _entry; }
            set
            {
                WaitLoaded();
                _entry = value;
            }
        }

        /// <summary>
        /// Links entry and starts reading it into the library; the library is emptied first.
        /// </summary>
        public void BeginLoad(UzLib.Uz.FileEntry entry, bool editMode)
        {
            WaitLoaded();
            _entry = entry;
            _editMode = editMode;
            DOVarLib lib = _varLib;
            string path = entry.FullName;
            _loading = Task.Run(() =>
            {
                lib.Clear();
                lib.ImportFile(path, true);
            });
        }

        /// <summary>
        /// Blocks until a running load has finished; does nothing on the loading thread itself.
        /// </summary>
        internal void WaitLoaded()
        {
            Task loading = _loading;
            if (loading != null && Task.CurrentId != loading.Id)
                loading.Wait();
        }

        internal void Unlink()
        {
            WaitLoaded();
            _entry = null;
            _editMode = false;
            if (_varLib != null)
                _varLib.Clear();
        }

        public override void SetParents()
        {
            if (_varLib != null)
            {
                _varLib.ParentObject = this;
                _varLib.SetParents();
            }
        }

        [OnSerializing]
        private void onSerializing(StreamingContext context)
        {
            WaitLoaded();
            _entryPath = _entry != null ? _entry.FullName : null;
        }

        [OnDeserialized]
        private void onDeserialized(StreamingContext context)
        {
            if (_entryPath != null)
                _entry = new UzLib.Uz.FileEntry(_entryPath);
        }
    }
}
