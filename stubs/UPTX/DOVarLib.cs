// Stand-in for UPTX.DOVarLib of the maker's model-base library UPTX: a library of drive-object
// variables with unique names, read from and written to UVDX files through the reader and writer
// of the subclass.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace UPTX
{
    [Serializable]
    public abstract class DOVarLib : TopoObject
    {
        protected DOVarList _vars = new DOVarList();

        protected DOVarLib(TopoObject parent)
        {
            ParentObject = parent;
        }

        /// <summary>
        /// The handler owning the library; for the library of a reference loader it is the
        /// loader's parent.
        /// </summary>
        public DOVarHandler ParentHandler
        {
            get
            {
                DOVarHandler handler = ParentObject as DOVarHandler;
                if (handler == null && ParentObject is UVDRefLoader)
                    handler = ParentObject.ParentObject as DOVarHandler;
                return handler;
            }
        }

        public DOVarList Vars
        {
            get { return _vars; }
        }

        /// <summary>UVDX header: time of the last export.</summary>
        public string When { get; set; }

        /// <summary>UVDX header: user of the last export.</summary>
        public string Who { get; set; }

        public string UserVersion { get; set; }

        public string Comment { get; set; }

        public abstract bool ImportList(DOVarList vars);

        public abstract void InsertVar(int idx, DOVar var);

        public abstract void RemoveVar(DOVar var);

        protected abstract DOVar getDOVarFromXmlElement(XmlElement xe);

        protected abstract bool exportToUVDX(Stream stream);

        protected abstract bool importFromUVDX(Stream stream);

        public void AddVar(DOVar var)
        {
            InsertVar(_vars.Count, var);
        }

        public void Clear()
        {
            lock (((ICollection)_vars).SyncRoot)
            {
                _vars.Clear();
            }
        }

        /// <summary>
        /// A name not yet used in the library: the DO name (else the variable name, else "DO"),
        /// followed by "_1", "_2", ... while taken.
        /// </summary>
        public string GenerateVarName(DOVar var)
        {
            string baseName = !string.IsNullOrEmpty(var.DOName) ? var.DOName
                : !string.IsNullOrEmpty(var.Name) ? var.Name : "DO";
            string name = baseName;
            for (int i = 1; _vars.ContainsVar(name); i++)
                name = baseName + "_" + i;
            return name;
        }

        /// <summary>
        /// Reads the UVDX file at path into the library. With link the file stays the source of a
        /// reference; it is read the same way. Errors opening the file are reported and give false.
        /// </summary>
        public bool ImportFile(string path, bool link)
        {
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return importFromUVDX(fs);
                }
            }
            catch (Exception ex)
            {
                _msg.ExceptionHandler(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the library as UVDX file. The file is written only when the writer produced
        /// output, so a refused export leaves an existing file untouched.
        /// </summary>
        public bool ExportFile(string fileName)
        {
            try
            {
                byte[] data;
                bool ok;
                using (MemoryStream ms = new MemoryStream())
                {
                    ok = exportToUVDX(ms);
                    data = ms.ToArray();
                }
                if (!ok || data.Length == 0)
                    return false;
                File.WriteAllBytes(fileName, data);
                return true;
            }
            catch (Exception ex)
            {
                _msg.ExceptionHandler(ex.Message);
                return false;
            }
        }

        public override void SetParents()
        {
            foreach (DOVar var in _vars)
            {
                var.ParentObject = this;
                var.SetParents();
            }
        }

        public override void ResetModified()
        {
            base.ResetModified();
            foreach (DOVar var in _vars)
                var.ResetModified();
        }

        public override bool IsSubModified()
        {
            foreach (DOVar var in _vars)
                if (var.Modified || var.IsSubModified())
                    return true;
            return false;
        }
    }
}
