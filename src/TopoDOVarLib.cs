/*
 * Keeps a topology's DO variables, each owning a data file under the topology's VarLib folder.
 * Inserting, adding and removing variables keeps those files in step: names are made unique, data
 * files are named after their variable and are copied or deleted along with it. importList and
 * addVar merge incoming variables and move their linked components onto the entry held in the
 * library. exportToUVDX and importFromUVDX write and read the UVDX XML form, a doaxcomplist root
 * holding one do element per variable with comp and ADM preconfiguration children; hub modules are
 * split into hub parts on export and rebuilt on import from parts sharing a binding name.
 */
using AcxASCIIDoc;
using Acx_ASCII;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using UPConfig;
using UpControlLib;
using UPRes;
using UPTX;
using UzLib;
using static UzLib.Uz;

namespace UPTData
{
    [DebuggerDisplay("{this.GetType()} Name={Name} Vars:{Vars.Count}")]
    [Serializable]
    public class TopoDOVarLib : DOVarLib
    {
        /// <summary>
        /// Null when the handler, its topology or the topology's absolute data path is missing;
        /// otherwise that data path combined with "VarLib".
        /// </summary>
        public string LibPath
        {
            get
            {
                if (ParentHandler == null || ParentHandler.ParentTopo == null || ParentHandler.ParentTopo.DataPathAbs == null)
                {
                    return null;
                }
                return Path.Combine(ParentHandler.ParentTopo.DataPathAbs, "VarLib");
            }
        }

        /// <summary>
        /// The folder is created here only when LibPath can already be resolved; InsertVar and
        /// addVar create it again on demand.
        /// </summary>
        public TopoDOVarLib(TopoObject parent)
            : base(parent)
        {
            if (LibPath != null && !Directory.Exists(LibPath))
            {
                Directory.CreateDirectory(LibPath);
            }
        }

        public new TopoDOVarHandler ParentHandler
        {
            get
            {
                return base.ParentHandler as TopoDOVarHandler;
            }
        }

        /// <summary>
        /// Runs the merge without link mode: a same-name variable already in the library is updated
        /// only when its properties match, and the incoming one is then not added.
        /// </summary>
        public override bool ImportList(DOVarList vars)
        {
            return importList(vars, link: false);
        }

        /// <summary>
        /// In local or edit mode a variable with no name or a taken name gets a generated one, and
        /// one whose data file does not exist gets LibPath\&lt;name&gt;.tea, e.g. a new variable
        /// named Axis gets VarLib\Axis.tea. In read-only reference mode both steps are skipped. The
        /// variable is then inserted at idx and owned by this library.
        /// </summary>
        public override void InsertVar(int idx, DOVar var)
        {
            if (!ParentHandler.IsRef || ParentHandler.EditMode)
            {
                if (var.Name == null || Vars.ContainsVar(var.Name))
                {
                    var.Name = GenerateVarName(var);
                }
                if (!File.Exists((var as TopoDOVar).DataPathAbs) && LibPath != null)
                {
                    if (!Directory.Exists(LibPath))
                    {
                        Directory.CreateDirectory(LibPath);
                    }
                    string fileName = Path.Combine(LibPath, var.Name + ".tea");
                    (var as TopoDOVar).DataPathAbs = fileName;
                }
            }
            _vars.Insert(idx, var);
            var.ParentLib = this;
            // If no file named like the data file, with any extension, exists in LibPath and the
            // variable has linked components, the topology loads default DO data using the first
            // linked component's slave; any exception here is discarded so the insertion stands.
            try
            {
                if (Directory.GetFiles(LibPath, Path.GetFileNameWithoutExtension((var as TopoDOVar).DataPathAbs) + ".*").Length == 0 && (var as TopoDOVar).LinkedComps.Count > 0)
                {
                    (var as TopoDOVar).ParentLib.ParentHandler.ParentTopo.LoadDefaultDOData(var as TopoDOVar, (var as TopoDOVar).LinkedComps[0].ParentSlave);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The data file is deleted before the variable is removed, both under the list's SyncRoot
        /// lock.
        /// </summary>
        public override void RemoveVar(DOVar var)
        {
            lock (((ICollection)_vars).SyncRoot)
            {
                string pathAbs = (var as TopoDOVar).DataPathAbs;
                if (File.Exists(pathAbs))
                {
                    File.Delete(pathAbs);
                }
                Vars.Remove(var);
            }
        }

        /// <summary>
        /// Each element is deserialized as a TopoDOVar.
        /// </summary>
        protected override DOVar getDOVarFromXmlElement(XmlElement xe)
        {
            return UpSerial.FromXmlTag(xe, typeof(TopoDOVar)) as TopoDOVar;
        }

        /// <summary>
        /// Variables already in the list as the same object are skipped. Archive variables get a
        /// generated name every time, others only when their name is empty. A cancel reported by
        /// addVar stops the import at that variable and returns false, keeping the ones already
        /// added.
        /// </summary>
        private bool importList(DOVarList vars, bool link)
        {
            foreach (TopoDOVar var in vars)
            {
                if (!_vars.Contains(var))
                {
                    if (var.IsArcVar)
                    {
                        var.Name = GenerateVarName(var);
                    }
                    else if (string.IsNullOrEmpty(var.Name))
                    {
                        var.Name = GenerateVarName(var);
                    }
                    addVar(var, link, out bool cancel);
                    if (cancel)
                    {
                        return false;
                    }
                    // Components are relinked to the instance now held in the library, which may
                    // be an existing entry rather than the imported object. Relinking takes a
                    // component off var's list, so a copy of the list is walked.
                    TopoDOVar dv = _vars.GetVarByVarName(var.Name) as TopoDOVar;
                    foreach (DOCompBase comp in var.LinkedComps.ToArray())
                    {
                        comp.DOVar = dv;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Decides whether var joins the library. In link mode a same-name entry whose properties
        /// differ, ignoring the name, makes var take the first free name baseName_1, baseName_2 and
        /// so on, e.g. with Drv and Drv_1 taken, "Drv" becomes "Drv_2". Without link mode a
        /// same-name entry with equal properties is updated from var. Only a name found nowhere in
        /// the list sets addToLib.
        /// </summary>
        private void addVar(TopoDOVar var, bool link, out bool cancel)
        {
            cancel = false;
            bool addToLib = false;
            TopoDOVar tdv = _vars.GetVarByVarName(var) as TopoDOVar;
            if (link)
            {
                if (tdv != null)
                {
                    if (!tdv.PropsEquals(var, checkName: false))
                    {
                        string baseName = var.Name;
                        int i = 1;
                        while (_vars.ContainsVar(var.Name))
                        {
                            var.Name = $"{baseName}_{i++}";
                        }
                    }
                }
                else
                {
                    addToLib = true;
                }
            }
            else if (tdv != null)
            {
                if (tdv.PropsEquals(var, checkName: true))
                {
                    tdv.Update(var);
                }
            }
            else
            {
                addToLib = true;
            }
            // A new variable whose data file exists gets it copied into LibPath under its own
            // name, keeping the extension and overwriting any file there, e.g. Old.tea elsewhere
            // becomes VarLib\Axis.tea for variable Axis; the copy and AddVar run under the
            // SyncRoot lock.
            if (addToLib)
            {
                lock (((ICollection)_vars).SyncRoot)
                {
                    if (var.DataPathAbs != null && File.Exists(var.DataPathAbs) && LibPath != null)
                    {
                        string newPath = Path.Combine(LibPath, var.Name + Path.GetExtension(var.DataPathAbs));
                        if (!Directory.Exists(LibPath))
                        {
                            Directory.CreateDirectory(LibPath);
                        }
                        File.Copy(var.DataPathAbs, newPath, overwrite: true);
                        var.DataPathAbs = newPath;
                    }
                    AddVar(var);
                }
                var.ParentLib = this;
                // The archive extension is cleared once the variable belongs to this library.
                var.ArcExtension = null;
            }
        }

        /// <summary>
        /// A missing file counts as writable; an existing read-only one raises a warning and
        /// returns false.
        /// </summary>
        private bool canWiriteFile(string path)
        {
            if (File.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                _msg.WarningHandler.Invoke(StringsUPT.FileProtectedFormat(path));
                return false;
            }
            return true;
        }

        /// <summary>
        /// All variables are validated before anything is written: each DOName must be non-empty,
        /// must not start or end with a space and must be unique by case-sensitive comparison. The
        /// first failure returns the message handler's result.
        /// </summary>
        protected override bool exportToUVDX(Stream stream)
        {
            XmlTextWriter xtw = null;
            List<string> doNames = new List<string>();
            foreach (TopoDOVar checkVar in Vars)
            {
                if (string.IsNullOrEmpty(checkVar.DOName))
                {
                    return _msg.ExceptionDetailHandler(StringsUPT.VerifyDONameMsg, StringsUPT.VerifyDONameEmtyInfoUVDXFormat(checkVar.Name));
                }
                if (checkVar.DOName.StartsWith(" ") || checkVar.DOName.EndsWith(" "))
                {
                    return _msg.ExceptionDetailHandler(StringsUPT.VerifyDONameStartsEndsBlankMsg, StringsUPT.VerifyDONameStartsEndsBlankInfoFormat(checkVar.DOName));
                }
                if (doNames.Contains(checkVar.DOName))
                {
                    return _msg.ExceptionDetailHandler(StringsUPT.VerifyMultipleDONameMsg, StringsUPT.VerifyMultipleDONameInfoUVDXFormat(checkVar.DOName));
                }
                doNames.Add(checkVar.DOName);
            }
            try
            {
                using (UpCursor.WaitCursor)
                {
                    new ThorInterchange();
                    XmlDocument doc = new XmlDocument();
                    doc.PreserveWhitespace = false;
                    xtw = new XmlTextWriter(stream, System.Text.Encoding.UTF8);
                    xtw.Formatting = Formatting.Indented;
                    // When and Who are refreshed with the current local time in short
                    // date-and-time form and the OS user name, so the header records this export.
                    When = DateTime.Now.ToString("g");
                    Who = Environment.UserName;
                    XmlElement compList = doc.CreateElement("doaxcomplist");
                    compList.SetAttribute("version", UPTProject.CurrentVersion.ToString());
                    compList.SetAttribute("appVersion", "4.8.1.1");
                    compList.SetAttribute("build", "002");
                    compList.SetAttribute("preliminary", false.ToString().ToLower());
                    if (!string.IsNullOrEmpty(When))
                    {
                        compList.SetAttribute("modified", When);
                    }
                    if (!string.IsNullOrEmpty(Who))
                    {
                        compList.SetAttribute("user", Who);
                    }
                    if (!string.IsNullOrEmpty(UserVersion))
                    {
                        compList.SetAttribute("userVersion", UserVersion);
                    }
                    if (!string.IsNullOrEmpty(Comment))
                    {
                        compList.SetAttribute("comment", Comment);
                    }
                    foreach (TopoDOVar var in Vars)
                    {
                        XmlElement xeDo = doc.CreateElement("do");
                        xeDo.SetAttribute("doname", var.DOName);
                        xeDo.SetAttribute("dovar", var.DOVarName);
                        xeDo.SetAttribute("dotype", var.DOTypeXML.ToString());
                        // donr is left out when unset and for CULINK variables; the import
                        // likewise ignores donr for CULINK.
                        if (var.DONr.HasValue && var.DOType != DOTYPE.CULINK)
                        {
                            xeDo.SetAttribute("donr", var.DONr.ToString());
                        }
                        // The state enum is written as its unsigned number, which the import casts
                        // back.
                        xeDo.SetAttribute("dostate", ((uint)var.DOState).ToString());
                        if (var.DODesc != null)
                        {
                            xeDo.SetAttribute("desc", var.DODesc);
                        }
                        compList.AppendChild(xeDo);
                        // The list returned by AllComps is edited in place: each hub module is
                        // replaced at its position by its two hub parts and remembered in hubDic,
                        // e.g. [CU, Hub, Motor] becomes [CU, Part0, Part1, Motor]. FindAll returns
                        // a separate list, so comps can change while it is walked.
                        List<Component> comps = var.AllComps;
                        Dictionary<HubModule, HubPart[]> hubDic = new Dictionary<HubModule, HubPart[]>();
                        foreach (Component comp in comps.FindAll((Component c) => c is HubModule))
                        {
                            HubPart[] parts = (comp as HubModule).GetHubParts();
                            int index = comps.IndexOf(comp);
                            comps.RemoveAt(index);
                            comps.Insert(index++, parts[0]);
                            comps.Insert(index++, parts[1]);
                            hubDic.Add(comp as HubModule, parts);
                        }
                        foreach (Component comp in comps)
                        {
                            CatInfo cat = null;
                            XmlElement element = doc.CreateElement("comp");
                            element.SetAttribute("compname", comp.Name);
                            if (comp.CompNr.HasValue)
                            {
                                element.SetAttribute("compnr", comp.CompNr.ToString());
                            }
                            if (comp is HubModule)
                            {
                                if ((comp as HubModule).CompNr2.HasValue)
                                {
                                    element.SetAttribute("compnr2", (comp as HubModule).CompNr2.ToString());
                                }
                            }
                            if (comp is ICompStateComp)
                            {
                                element.SetAttribute("compstate", ((uint)(comp as ICompStateComp).CompState).ToString());
                            }
                            if (comp.Desc != null)
                            {
                                element.SetAttribute("desc", comp.Desc);
                            }
                            // When the component type has a SinamicsCatInfo property, it is read
                            // with no instance, so it is treated as static; it supplies the
                            // catalog group and the classes joined by commas, which the import
                            // uses to refine the component type.
                            PropertyInfo catInfoProp = comp.GetType().GetProperty("SinamicsCatInfo");
                            if (catInfoProp != null)
                            {
                                cat = catInfoProp.GetValue(null, new object[0]) as CatInfo;
                            }
                            if (cat != null)
                            {
                                element.SetAttribute("sincatgroup", cat.Group);
                                element.SetAttribute("sincatclasses", string.Join(",", cat.Classes));
                            }
                            // The device type number is what the import uses to recreate the
                            // component.
                            element.SetAttribute("nIDt", comp.ClassDeviceType.ToString());
                            if (comp is SensorModule)
                            {
                                if ((comp as SensorModule).SmNr.HasValue)
                                {
                                    element.SetAttribute("sm", (comp as SensorModule).SmNr.ToString());
                                }
                            }
                            // Hub parts name their module as binding, found by searching hubDic
                            // for the part; other components name their device when they have one,
                            // and the import groups parts by this name.
                            if (comp is HubPart)
                            {
                                HubModule module = hubDic.FirstOrDefault((KeyValuePair<HubModule, HubPart[]> c) => c.Value.Contains(comp as HubPart)).Key;
                                element.SetAttribute("binding", module.Name);
                            }
                            else if (comp.Device != null)
                            {
                                element.SetAttribute("binding", comp.Device.Name);
                            }
                            xeDo.AppendChild(element);
                        }

                        // ADM data is written only for drive objects and drive datasets: entry 0
                        // holds the controller, entries from 1 on hold encoders.
                        if (var.ADMPreconfig != null && (var.DOType == DOTYPE.DRIVE_OBJECT || var.DOType == DOTYPE.DRIVE_DATASET))
                        {

                            ADMPreconfigCtrlEntry ctrl = var.ADMPreconfig[0] as ADMPreconfigCtrlEntry;
                            XmlElement e = doc.CreateElement("adm_ctrl");
                            if (ctrl.AxNr.HasValue)
                                e.SetAttribute("axnr", ctrl.AxNr.ToString());
                            if (ctrl.AxName != null)
                                e.SetAttribute("axname", ctrl.AxName);
                            if (ctrl.ModType > 0)
                                e.SetAttribute("ctrltype", ctrl.ModType.ToString());
                            if (ctrl.DRVNr.HasValue)
                                e.SetAttribute("drvnr", ctrl.DRVNr.ToString());

                            // The adm_ctrl element is kept only when at least one attribute was
                            // set.
                            if (e.Attributes.Count > 0)
                                xeDo.AppendChild(e);

                            for (int i = 1; i < var.ADMPreconfig.Length; i++)
                            {
                                ADMPreconfigEncEntry enc = var.ADMPreconfig[i] as ADMPreconfigEncEntry;
                                e = doc.CreateElement("adm_enc");
                                if (enc.AxNr.HasValue)
                                    e.SetAttribute("axnr", enc.AxNr.ToString());
                                if (enc.ModType > 0)
                                    e.SetAttribute("enctype", enc.ModType.ToString());
                                // idx is written only when it differs from the encoder input
                                // number; the import leaves Idx unchanged when it is absent.
                                if (enc.Idx != enc.EncInputNr)
                                    e.SetAttribute("idx", enc.Idx.ToString());
                                e.SetAttribute("encnr", enc.EncInputNr.ToString());

                                // encnr is set in every case, so more than one attribute means the
                                // encoder carries data beyond its number; otherwise the element is
                                // dropped.
                                if (e.Attributes.Count > 1)
                                    xeDo.AppendChild(e);
                            }
                        }
                    }
                    doc.AppendChild(compList);
                    // Closing the writer in finally also closes the stream passed in.
                    doc.Save(xtw);
                    xtw.Flush();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes the message handler's result.
                return _msg.ExceptionHandler(ex.Message);
            }
            finally
            {
                if (xtw != null)
                {
                    xtw.Flush();
                    xtw.Close();
                }
            }
        }

        /// <summary>
        /// The library is cleared first, so a failure part-way leaves it empty or partly filled;
        /// any exception returns false. One TopoDOVar is built per do element and added before its
        /// components are attached.
        /// </summary>
        protected override bool importFromUVDX(Stream stream)
        {
            try
            {
                Clear();
                using (UpCursor.WaitCursor)
                {
                    uint uv32 = 0u;
                    ushort uv16 = 0;
                    XmlDocument doc = new XmlDocument();
                    new ThorInterchange();
                    doc.PreserveWhitespace = false;
                    doc.Load(stream);

                    // The list element is searched at any depth, while the header attributes are
                    // read from the document element; a missing attribute yields an empty string.
                    XmlNode list = doc.SelectSingleNode("//doaxcomplist");
                    When = doc.DocumentElement.GetAttribute("modified");
                    Who = doc.DocumentElement.GetAttribute("user");
                    UserVersion = doc.DocumentElement.GetAttribute("userVersion");
                    Comment = doc.DocumentElement.GetAttribute("comment");
                    foreach (XmlElement xeDo in list.SelectNodes("do"))
                    {
                        TopoDOVar dv = new TopoDOVar();
                        dv.DOVarName = xeDo.GetAttribute("dovar");
                        dv.DOName = xeDo.GetAttribute("doname");

                        // Numeric attributes go through TryParse, so missing or malformed values
                        // leave the new variable's defaults.
                        if (uint.TryParse(xeDo.GetAttribute("dotype"), out uv32))
                            dv.DOType = (DOTYPE)uv32;

                        // donr is ignored for CULINK variables, matching the export.
                        if (dv.DOType != DOTYPE.CULINK && ushort.TryParse(xeDo.GetAttribute("donr"), out uv16))
                            dv.DONr = uv16;

                        dv.DODesc = xeDo.GetAttribute("desc");
                        if (uint.TryParse(xeDo.GetAttribute("dostate"), out uv32))
                            dv.DOState = (DOSTATE)uv32;

                        AddVar(dv);

                        Dictionary<string, List<HubPart>> hDic = new Dictionary<string, List<HubPart>>();
                        foreach (XmlElement compXe in xeDo.SelectNodes("comp"))
                        {
                            string catGroup = compXe.GetAttribute("sincatgroup");
                            string catClasses = compXe.GetAttribute("sincatclasses");
                            ushort type = 0;
                            if (ushort.TryParse(compXe.GetAttribute("nIDt"), out uv16))
                            {
                                type = uv16;
                            }
                            // The catalog is fetched again for every comp element.
                            SinCatalog catalog = getSinCatalog();
                            // The type number decides the component class. Generic results
                            // (unidentified, control unit, motor module, HF motor module) are
                            // refined through the catalog: in the group whose ID equals
                            // sincatgroup, the first single-component device whose class ref is
                            // among the comma-separated sincatclasses is built with its
                            // parameterless constructor, and its inner component is taken and
                            // detached from that device.
                            Component comp = Component.CreateInstaceOfCompType(type, null, 0);
                            if (comp.GetType() == typeof(UnidentifiedComp) || comp.GetType() == typeof(ControlUnit) || comp.GetType() == typeof(MotorModule) || comp.GetType() == typeof(HFMotorModule))
                            {
                                // search typ in cat
                                SinCatalog.Group group = catalog.Groups.Find((SinCatalog.Group g) => g.ID == catGroup);
                                if (group != null)
                                {
                                    ConstructorInfo ctor = group.GetAllComps().Find((SinCatalog.Comp c) => c.TopoDevice is SingleCompDevice && catClasses.Split(',').Contains(c.ParentCompType.ClassRef))?.TopoDevice.GetType().GetConstructor(Type.EmptyTypes);
                                    if (ctor != null)
                                    {
                                        comp = (ctor.Invoke(null) as SingleCompDevice).InternalComp;
                                        comp.Device = null;
                                    }
                                }
                            }
                            // Under a CULINK variable a control unit is replaced by a CuLink.
                            if (comp is ControlUnit && dv.DOType == DOTYPE.CULINK)
                            {
                                comp = new CuLink();
                            }
                            if (comp != null)
                            {
                                string binding = compXe.GetAttribute("binding");
                                comp.Name = compXe.GetAttribute("compname");
                                comp.Desc = compXe.GetAttribute("desc");
                                if (ushort.TryParse(compXe.GetAttribute("compnr"), out uv16))
                                {
                                    comp.CompNr = uv16;
                                }
                                if (comp is HubModule && ushort.TryParse(compXe.GetAttribute("compnr2"), out uv16))
                                {
                                    (comp as HubModule).CompNr2 = uv16;
                                }
                                if (comp is ICompStateComp && ushort.TryParse(compXe.GetAttribute("compstate"), out uv16))
                                {
                                    (comp as ICompStateComp).CompState = (COMPSTATE)uv16;
                                }
                                if (comp is ISmNrComp && ushort.TryParse(compXe.GetAttribute("sm"), out uv16))
                                {
                                    (comp as ISmNrComp).SmNr = uv16;
                                }
                                // Hub parts are collected by binding name for rebuilding below;
                                // every other component is attached to the variable directly.
                                if (comp is HubPart)
                                {
                                    if (!hDic.ContainsKey(binding))
                                    {
                                        hDic.Add(binding, new List<HubPart>());
                                    }
                                    hDic[binding].Add(comp as HubPart);
                                }
                                else 
                                {
                                    dv.ProjectedComps.Add(comp);
                                    comp.ParentObject = dv;
                                }
                            }
                        }
                        // Each group is numbered from 1 in file order and wrapped in a new hub
                        // module named after the binding, e.g. two parts bound to H1 get Index 1
                        // and 2 and become module H1.
                        foreach (string module in hDic.Keys)
                        {
                            ushort pos = 1;
                            hDic[module].ForEach(delegate (HubPart c)
                            {
                                c.Index = pos++;
                            });
                            HubModule hm = HubModule.Create(hDic[module].ConvertAll<Component>((HubPart c) => c));
                            hm.Name = module;
                            dv.ProjectedComps.Add(hm);
                            hm.ParentObject = dv;
                        }
                        // ADM data is read only when the variable provides preconfiguration
                        // entries; entry 0 is the controller.
                        if (dv.ADMPreconfig != null)
                        {
                            XmlElement el = xeDo.SelectSingleNode("adm_ctrl") as XmlElement;
                            if (el != null)
                            {
                                ADMPreconfigCtrlEntry ctrl = dv.ADMPreconfig[0] as ADMPreconfigCtrlEntry;
                                if (uint.TryParse(el.GetAttribute("axnr"), out uv32))
                                {
                                    ctrl.AxNr = uv32;
                                }
                                if (el.HasAttribute("axname"))
                                {
                                    ctrl.AxName = el.GetAttribute("axname");
                                }
                                if (uint.TryParse(el.GetAttribute("ctrltype"), out uv32))
                                {
                                    ctrl.ModType = uv32;
                                }
                                if (uint.TryParse(el.GetAttribute("drvnr"), out uv32))
                                {
                                    ctrl.DRVNr = uv32;
                                }
                            }
                            foreach (XmlElement el2 in xeDo.SelectNodes("adm_enc"))
                            {
                                if (uint.TryParse(el2.GetAttribute("encnr"), out uv32))
                                {
                                    // encnr picks entry encnr + 1 because entry 0 is the
                                    // controller, e.g. encnr 0 fills ADMPreconfig[1].
                                    ADMPreconfigEncEntry enc = dv.ADMPreconfig[(int)uv32 + 1] as ADMPreconfigEncEntry;
                                    if (uint.TryParse(el2.GetAttribute("axnr"), out uv32))
                                    {
                                        enc.AxNr = uv32;
                                    }
                                    if (uint.TryParse(el2.GetAttribute("enctype"), out uv32))
                                    {
                                        enc.ModType = uv32;
                                    }
                                    if (uint.TryParse(el2.GetAttribute("idx"), out uv32))
                                    {
                                        enc.Idx = uv32;
                                    }
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the project's base catalog delegate; when it is unset, a project is constructed
        /// first and the delegate is then called.
        /// </summary>
        private SinCatalog getSinCatalog()
        {
            if (UPTProject.GetBaseCatalog != null)
            {
                return UPTProject.GetBaseCatalog();
            }
            new UPTProject(null);
            return UPTProject.GetBaseCatalog();
        }
    }
}
