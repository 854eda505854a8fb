/*
 * Keeps a project's library of Topo objects and forwards reset, parent and modification events to
 * each of them. InsertTopo prepares an incoming Topo before adding it: it shows warnings and runs
 * validation for archive-format topos, assigns a device id, makes the name and data directory
 * unique, and optionally imports variables. It then gives the Topo a library id, inserts it and
 * runs the variable, name, catalog and ADM updates in a fixed order. Clear and DeleteTopo remove
 * entries one by one, and every change ends in SetModified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using UPRes;
using UPTX;

namespace UPTData
{
    [Serializable()]
    public class TopoLib : TopoObject
    {
        private TopoList _topos;
        /// <summary>
        /// Incremented on each successful insert and never lowered by deletion, so ids within one
        /// library object are not reused.
        /// </summary>
        private uint nextFreeId = 1;

        /// <summary>
        /// Erzeugt ein Bibliotheksobjekt und setzt Projektverknüpfung.
        /// </summary>
        /// <param name="project">Elternobjekt.</param>
        public TopoLib(UPTProject project)
        {
            _topos = new TopoList();

            ParentProject = project;
            // The list gets the same project so that SetParents can reach it.
            _topos.ParentProject = project;
        }

        /// <summary>
        /// Sendet der den Änderung an seine Kinder.
        /// </summary>
        public override void ResetModified()
        {
            base.ResetModified();

            foreach (Topo t in _topos)
                t.ResetModified();
        }

        /// <summary>
        /// Setzt Eigenschaftsverknüpfung des gesamten TopoBaums.
        /// </summary>
        public override void SetParents()
        {
            foreach (Topo t in _topos)
            {
                // Each Topo's parent object is the project, not this library.
                t.ParentObject = _topos.ParentProject;
                t.SetParents();
            }
        }

        /// <summary>
        /// Übergibt die Änderung an das Elternobjekt und an seine Kinder.
        /// </summary>
        public override void SetModified()
        {
            base.SetModified();
            // One modification event is raised per Topo, each carrying that Topo.
            foreach (Topo t in _topos)
                OnModifiedChanged(t, new UpdateUIEventArgs(t));
        }

        /// <summary>
        /// Topobibliothek
        /// </summary>
        public TopoList Topos
        {
            get { return _topos; }
            set { _topos = value; }
        }

        /// <summary>
        /// Inhalt der Topobibliothek löschen.
        /// </summary>
        public void Clear()
        {
            // An empty library returns early, so no modification is raised.
            if (Topos.Count == 0)
                return;
            // Always deletes the front entry, because DeleteTopo removes it from the list, and
            // each deletion calls SetModified.
            while (_topos.Count > 0)
                DeleteTopo(_topos[0]);
        }

        /// <summary>
        /// Topo aus Bibliothek löschen.
        /// </summary>
        /// <param name="topo">Datensatz</param>
        public void DeleteTopo(Topo topo)
        {
            _topos.Remove(topo);
            // Close and SetModified run even if the Topo was not in the list.
            topo.Close();
            SetModified();
        }

        /// <summary>
        /// Topo der Bibliothek hinzufügen.
        /// </summary>
        /// <param name="topo"></param>
        public bool AddTopo(Topo topo, bool importvars)
        {
            return InsertTopo(topo, _topos.Count, importvars);
        }

        /// <summary>
        /// Topo an angegebener Stelle der Bibliothek einfügen.
        /// </summary>
        /// <param name="topo">Topo</param>
        /// <param name="idx">Position</param>
        /// <param name="importvars">Variablen der Pflege importieren</param>
        public bool InsertTopo(Topo topo, int idx, bool importvars)
        {
            // A null topo is rejected with false.
            if (topo != null)
            {
                if (topo.ArcFormat)
                {
                    // The ARD warning takes precedence, and the ACX check runs only for non-ARD
                    // topos.
                    if (topo.IsARD)
                    {
                        bool suppress = Properties.SuppressMsgSettings.Default.SuppressMsgNoEvtWithArd;
                        if (!suppress)
                            _msg.OkChkHandler(StringsUPT.VerifyNoExtendedFromARDMsg, Strings.HideMsg, ref suppress);
                        // The flag is written back, so a hide choice made in the dialog persists
                        // in the settings.
                        Properties.SuppressMsgSettings.Default.SuppressMsgNoEvtWithArd = suppress;

                    }
                    else if (topo.GetDOs().Any(p => p.Key.DataList != null && p.Key.DataList.FromAcx))
                    {
                        bool suppress = Properties.SuppressMsgSettings.Default.SuppressMsgNoEvtWithAcx;
                        if (!suppress)
                            _msg.OkChkHandler(StringsUPT.VerifyNoExtendedFromACXData, Strings.HideMsg, ref suppress);
                        Properties.SuppressMsgSettings.Default.SuppressMsgNoEvtWithAcx = suppress;
                    }

                    // Failing this check rejects the Topo before any of its own state is changed.
                    if (topo.ArcContainsNC)
                        if (!topo.ADMData.Check978Valide())
                            return false;
                }

                topo.ReadOnly = false;

                // Device id 0 means none is assigned yet. The id is then registered with the
                // Topo's device id pointers.
                if (topo._deviceId == 0)
                    topo._deviceId = (ushort)topo.DeviceIds.GetNextDeviceId(UPT.Com.Naming.PointerCategory.FFFF, false);
                topo.DeviceIds.AddCompIdxPtr(topo, UPT.Com.Naming.PointerCategory.FFFF);

                if (_topos.ContainsTopo(topo.Name))
                {
                    string baseName = topo.Name;
                    string name = baseName;
                    // Example: if "A" and "A (1)" exist, the Topo is renamed "A (2)", since the
                    // format " (#)" turns 2 into " (2)".
                    for (int i = 0; _topos.ContainsTopo(name) && i<Int32.MaxValue; i++)
                        name = baseName + (i + 1).ToString(" (#)");
                    topo.Rename(name);
                }

                if (topo.ArcPathAbs == null)
                {
                    string name = topo.DataDir = topo.Name;
                    // The same numbering suffix is applied to DataDir until DataPathAbs names a
                    // directory that does not exist yet.
                    for (int i = 0; Directory.Exists(topo.DataPathAbs) && i < Int32.MaxValue; i++)
                        topo.DataDir = name + (i + 1).ToString(" (#)");

                    if (!Directory.Exists(topo.ArcPathAbs))
                        Directory.CreateDirectory(Path.Combine(topo.ArcPathAbs, "NC"));

                    if (topo.NCData == null)
                    {
                        topo.NCData = new UPDData.NC();
                        topo.NCData.FilePath = topo.Name;
                        topo.NCData.UnpackPath = topo.ArcPathAbs;
                    }
                    topo.VarHandler.Clear();
                }

                if (importvars)
                {
                    DOVarList list = topo.GetLinkedVars();
                    // Import is skipped for an empty list or a reference handler. A failed import
                    // returns false after the renaming and directory creation above have already
                    // happened.
                    if (list.Count > 0 && !topo.VarHandler.IsRef && !topo.VarHandler.ImportList(list))
                        return false;
                }

                // The id is assigned before insertion, and ParentLib is set right after it.
                topo.ID = nextFreeId++;
                _topos.Insert(idx, topo);
                topo.ParentLib = this;

                topo.UpdateVars();
                // Component names are corrected only when there is no variable handler or it is
                // not a reference.
                if (topo.VarHandler == null || !topo.VarHandler.IsRef) // nicht für Ref2
                    topo.CorrectCompNames(topo.ArcFormat);

                if (topo.ArcFormat)
                {
                    // Clearing the archive flags converts the Topo to the library's normal form,
                    // then the ADM entry list is built and the variables are updated again.
                    topo.ArcFormat = false;
                    topo.ArcContainsNC = false;
                    topo.ADMData.GenerateADMEntryList();
                    topo.UpdateVars();
                }

                topo.CorrectDeviceNames();
                topo.CorrectDevices();

                // Catalogs are loaded before the ADM is updated and its states are refreshed.
                topo.LoadCatalogs();
                topo.UpdateADM();
                topo.ADMData.UpdateStates();

                SetModified();
                return true;
            }
            return false;
        }

        void extendDoRefVars(Topo topo)
        {
        }

        /// <summary>
        /// Prüft, ob eine Topo der Bibliothek modifiziert wurde.
        /// </summary>
        /// <returns>true, wenn eine Topo geändert wurde</returns>
        public override bool IsSubModified()
        {
            // Returns true at the first Topo that is modified itself or below.
            foreach (Topo t in _topos)
                if (t.Modified || t.IsSubModified())
                    return true;
            return false;
        }

        #region ShortCuts
        /// <summary>
        /// Gibt die Elternreferenz zurück, wenn sie im richtigen Objekttyp ist.
        /// </summary>
        public UPTProject ParentProject
        {
            // Null when the parent is not a UPTProject.
            get { return ParentObject as UPTProject; }
            set { ParentObject = value; }
        }
        #endregion

        /// <summary>
        /// Leitet Änderungsbenachrichtigungen an Oberobjekte und UI weiter.
        /// </summary>
        /// <param name="sender">Objekt die Änderung verursacht hat</param>
        /// <param name="obj">Objekt das geändert wurde</param>
        public override void NotifySubChange(TopoObject sender, TopoObject obj)
        {
            // The UI update is raised before the modification event, which carries the original
            // sender.
            OnNotifyUpdateUI(new UpdateUIEventArgs(obj));
            OnModifiedChanged(sender, new UpdateUIEventArgs(obj));
        }
    }
}
