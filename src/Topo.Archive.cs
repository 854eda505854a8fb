/*
 * Builds drive parameter files and archive topology data for a topology of busses, slaves and
 * components. generatePS000099File finds a PD file through getPDFile and getPDInfo. It fills an
 * ASCII parameter document from the drive objects and passes it to writePsDocToFile, which either
 * saves it or merges it into an existing file; with a job writer, that method also writes the old
 * file's retained values as a job section. putCompToArc and putCliqListToArc call each other
 * recursively to add one CompElement per visited component to a PsTopologie, with child links by
 * connection kind. exportToUST writes cloned busses as XML, and the remaining methods walk busses,
 * slaves or components to correct indices and links.
 */
namespace UPTData
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using UpControlLib;
    using UPRes;
    using Res = UPRes.StringsUPT;
    using EntryFunc = System.Func<string, bool>;
    using System.ComponentModel;
    using UPTX;
    using AcxASCII;
    using System.Text.RegularExpressions;
    using UPConfig;
    using System.Globalization;
    using IParameter = AcxASCIIDoc.IParameter;
    using Version = System.Version;

    public partial class Topo : TopoContainerElement, IListViewItemAdapter, IDataGridViewRowAdapter
    {
        #region methods

        private void generatePS000099File(string slavePath, TopoDOVar cuVar, List<TopoDOVar> vars,
            uint busAddress, Version sinamicsVer, StreamWriter swManipuJob, string pdView,
            Dictionary<string, string> usedPDFiles)
        { 
            // getPDFile returns null when no matching file exists, and getPDInfo returns false
            // when the file does not load; in either case nothing is written. getPDInfo also
            // registers the file in usedPDFiles.
            string pdFile = getPDFile(cuVar.DOType, sinamicsVer, pdView);
            uint pdVersion = 0;
            string pdFileKey = string.Empty;
            if (pdFile != null && getPDInfo(pdFile, out pdVersion, out pdFileKey, usedPDFiles))
            {
                ASCIIPsDocument psDoc = new ASCIIPsDocument(pdVersion, pdFileKey);
                // Parameter 579 is built from the arguments 0 and 25 and marked read-only;
                // parameter 918 below carries the bus address.
                ASCIIParameter para = new ASCIIParameter(579, 0, 25);
                para.ReadOnly = true;
                psDoc.SetParameter(para);
                psDoc.SetParameter(new ASCIIParameter(918, busAddress));

                // The vector length depends only on the PD version: 17 entries below 4400000,
                // otherwise 25. Entries 0..7 are module slots and start at 0xFF, which marks them
                // free; entry 8 and the drive object slots from 9 upward start at 0.
                ushort[] arr = new ushort[pdVersion < 4400000 ? 17 : 25];
                for (int i = 0; i < 8; i++)
                {
                    arr[i] = 0xFF;
                }
                // pos1 is the next module slot, and pos2 is the next drive object slot. Worked
                // example: vars are a CU320 with DONr 1, a GLM module with 5 and two drives with 2
                // and 3, and the length is 17. The vector becomes
                // [5,FF,FF,FF,FF,FF,1,FF,0,2,3,0,0,0,0,0,0].
                int pos1 = 0;
                int pos2 = 9;
                foreach (TopoDOVar item in vars)
                {
                    // Only the first control unit reaches slot 6. A later control unit fails this
                    // test, and because its type is not UNKNONW, it is placed in the next free
                    // drive object slot.
                    if ((item.DOType == DOTYPE.CU310 || item.DOType == DOTYPE.CU320
                        || item.DOType == DOTYPE.CU410 || item.DOType == DOTYPE.CU310_IEC) && arr[6] == 0xFF)
                    {
                        arr[6] = (ushort)item.DONr.Value;
                    }
                    else if (item.DOType == DOTYPE.GLM_MODULE || item.DOType == DOTYPE.VMX_SWITCHING_UNIT)
                    {
                        // Modules fill slots from 0 upward and pass over slot 6, which is kept for
                        // the control unit. Once slots 0..7 are taken, later modules are skipped
                        // without error.
                        if (pos1 == 6)
                            pos1++;
                        // Slot 8 holds 0, not 0xFF, so once pos1 reaches 8 this test fails and
                        // pos1 stays at 8.
                        if (arr[pos1] == 0xFF)
                            arr[pos1++] = (ushort)item.DONr.Value;
                    }
                    // Drive objects beyond the last slot of the vector are left out.
                    else if (item.DOType != DOTYPE.UNKNONW && pos2 < arr.Length && arr[pos2] == 0)
                    {
                        // pos2 only moves forward, so arr[pos2] is still 0 whenever pos2 is in
                        // range.
                        arr[pos2++] = (ushort)item.DONr.Value;
                    }
                }
                arr[8] = 0;
                ASCIIParameter vec = new ASCIIParameter(978);
                for (int j = 0; j < arr.Length; j++)
                {
                    // Every entry is written, including unused ones, so free module slots go out
                    // as 0xFF and free drive object slots as 0.
                    vec.SetUInt((uint)j, arr[j]);
                }
                psDoc.SetParameter(vec);
                writePsDocToFile(psDoc, slavePath + "\\PS000099.TEA", swManipuJob);
            }

        }

        /// <summary>
        /// When psPath does not exist, the new document is saved unchanged. Otherwise the old file
        /// is loaded and becomes the base: its version and PD file are replaced, and every
        /// parameter of the new document overwrites or adds the same-numbered parameter. Parameters
        /// found only in the old file survive the merge.
        /// </summary>
        private void writePsDocToFile(ASCIIPsDocument psDocSOT, string psPath,StreamWriter swManipuJob)
        {
            if (File.Exists(psPath))
            {
                ASCIIPsDocument oldDoc = new ASCIIPsDocument();
                oldDoc.Load(psPath);
                List<IParameter> sotParas = psDocSOT.ListParameters();
                if (swManipuJob != null)
                {
                    // paramsToOverwriteSOT lists parameters whose old values are still written to
                    // the job even though the new document also sets them. paramsDoNotOverwrite
                    // lists parameters that are never written to the job.
                    int[] paramsToOverwriteSOT = new int[] { 201, 300, 400 };
                    int[] paramsDoNotOverwrite = new int[] { 840, 849, 864, 4950,4951, 4955,4956, 4957, 4985,4986,4988, 4993 };

                    // This culture-independent number format is passed to the value lines
                    // below, so values are written with '.' as decimal separator.
                    NumberFormatInfo ni = new NumberFormatInfo();
                    ni.CurrencyDecimalSeparator = ".";
                    // The bus, slave and parameter file numbers are taken from the path. For
                    // example, "...BUS1.DIR\SLAVE12.DIR\PS000099.TEA" gives the section header
                    // "[B1_S12_PS99]", because int.Parse drops the leading zeros of the ps group.
                    // Either separator is taken, since Path.Combine gives '/' under Mono. If the
                    // path does not match, no job entry is written, but the merge below still runs.
                    Regex regexPath = new Regex(@"BUS(?<bus>[0-9]+)\.DIR[\\/]SLAVE(?<slave>[0-9]+)\.DIR[\\/]PS(?<ps>[0-9]+)\..+$", RegexOptions.IgnoreCase);
                    Match match = regexPath.Match(psPath);
                    if (match.Success)
                    {
                        swManipuJob.WriteLine(string.Format("[B{0}_S{1}_PS{2}]", match.Groups["bus"].Value, match.Groups["slave"].Value, int.Parse(match.Groups["ps"].Value)));

                        List<IParameter> paras = oldDoc.ListParameters();

                        // An old parameter is selected when it is absent from the new document, or
                        // when it is present and in paramsToOverwriteSOT, and in both cases it
                        // must not be in paramsDoNotOverwrite. Example: the old file has p300,
                        // p840 and p1000, and the new one has p300 and p918. Then p300 and p1000
                        // are selected and p840 is not.
                        List<IParameter> modifiedParas = paras.FindAll(par =>
                            ((sotParas.Exists(p => p.Number == par.Number) && paramsToOverwriteSOT.Any(n => n == par.Number))
                            || (!sotParas.Exists(p => p.Number == par.Number))) && !paramsDoNotOverwrite.Any(n => n == par.Number));

                        foreach (IParameter item in modifiedParas)
                        {
                            SortedList<int, object> values = item.ListValues();
                            if (values.Count > 0)
                            {
                                for (int i = 0; i < values.Count; i++)
                                {
                                    int key = values.Keys[i];
                                    object value = values[key];
                                    if (value != null)
                                    {
                                        // Each non-null indexed value gives one line such as
                                        // "p1000[0]=5", with prefix 'r' for read-only parameters.
                                        // Null values and parameters without values produce no
                                        // lines.
                                        swManipuJob.WriteLine(string.Format(ni, "{0}{1}[{2}]={3}", ((item as ASCIIParameter).ReadOnly ? "r": "p"), item.Number, key, value));
                                    }
                                }
                            }
                        }

                    }
                }
                // The merge runs after the job lines are written, so the job records the values
                // the old file held before they were replaced.
                oldDoc.Version = psDocSOT.Version;
                oldDoc.PdFile = psDocSOT.PdFile;
                foreach (IParameter item in sotParas)
                {
                    oldDoc.SetParameter(item as ASCIIParameter);
                }
                oldDoc.Save(psPath);
            }
            else
            {
                psDocSOT.Save(psPath);
            }
        }
        #region ARC

        /// <summary>
        /// Adds one CompElement for si to topo, then its Cliq links, then the type-specific child
        /// links, and recurses into linked components. It returns true only when si is null, and
        /// false after adding an element. A null child passed to a recursive call is therefore
        /// skipped. Missing links are recorded as CompChild(0, 0), and present links as the linked
        /// component number with 1.
        /// </summary>
        private bool putCompToArc(Component si, PsTopologie topo, Version sinamicsVer)
        {
            if (si != null)
            {
                CompElement el = new CompElement();
                if (si is IDOVarComp)
                {
                    si.ParentSlave.GetDOComps((si as IDOVarComp).DOVar);
                }
                el.Name = si.Name;
                el.ID = si.CompNr.Value;
                el.Index = si.Index;

                el.Type = si.ClassDeviceType;
                el.HwSerialNo = string.Empty;
                // MLFB fields are filled only when a version is given and its major number is
                // below 5; otherwise both stay unset. HullMLFB takes the component's own MLFB
                // unless that MLFB starts with XE, XM, XV or XC.
                if ( sinamicsVer != null && sinamicsVer.Major < 5)
                {
                    if (si.Mlfb != null && !Regex.IsMatch(si.Mlfb, "^X(E|M|V|C|CY).*"))
                    {
                        el.HullMLFB = si.Mlfb;

                    }
                    if (si.Device != null)
                    {
                        // The source of the MLFB depends on the device: an SMI device supplies its
                        // own MLFB only for motor components, a DMM device always supplies its
                        // own, and a SingleCompDevice leaves the component's MLFB in place. Any
                        // other device leaves MLFB unset.
                        if (si.Device is SMI && si is MotorComp)
                        {
                            el.MLFB = si.Device.Mlfb;
                        }
                        else if (si.Device is DMM)
                        {
                            el.MLFB = si.Device.Mlfb;
                        }
                        else if (si.Device is SingleCompDevice)
                        {
                            el.MLFB = si.Mlfb;
                        }

                    }
                }
               
                topo.Components.Add(el);
                putCliqListToArc(si.Cliqs, si, el, topo, sinamicsVer);

                // A motor attached directly is recursed into. Otherwise the first MotorComp on an
                // SMI device among the IDO components of the same DOVar is only linked as the
                // power child, without recursion.
                if (si is IMotorParentComp)
                {
                    MotorComp mot = null;
                    if ((si as IMotorParentComp).Mot != null)
                    {
                        mot = (si as IMotorParentComp).Mot;
                        putCompToArc(mot, topo, sinamicsVer);
                    }
                    else
                    {
                        mot = si.ParentSlave.GetIDOComps((si as IDOVarComp).DOVar).Find(c =>
                                        c is MotorComp && c.Device is SMI) as MotorComp;
                    }
                    el.PowerChilds.Add(mot == null ? new CompChild(0, 0) : new CompChild(mot.CompNr.Value, 1));
                }
                else if (si is DampingModule)
                {
                    // A missing sine filter gives a (0, 0) analog child, and the recursive call
                    // returns at once for null.
                    el.AnalogChilds.Add((si as DampingModule).SineFilter == null ?
                        new CompChild(0, 0) : new CompChild((si as DampingModule).SineFilter.CompNr.Value, 1));
                    putCompToArc((si as DampingModule).SineFilter, topo, sinamicsVer);
                }

                else if (si is MainControlUnitWithOptionSlot)
                {
                    el.OptionSlotChilds.Add((si as MainControlUnitWithOptionSlot).Board == null ?
                            new CompChild(0, 0) : new CompChild((si as MainControlUnitWithOptionSlot).Board.CompNr.Value, 1));
                    putCompToArc((si as MainControlUnitWithOptionSlot).Board, topo, sinamicsVer);
                }
                else if (si is SensorModule)
                {
                    // The encoder follows the same rule as the motor above: a direct encoder is
                    // recursed into, and a fallback encoder on a MotEnc device is only linked.
                    EncoderComp enc = null;
                    if ((si as SensorModule).Enc != null)
                    {
                        enc = (si as SensorModule).Enc;
                        putCompToArc(enc, topo, sinamicsVer);
                    }
                    else
                    {
                        enc = si.ParentSlave.GetIDOComps((si as IDOVarComp).DOVar).Find(c =>
                                        c is EncoderComp && c.Device is MotEnc) as EncoderComp;
                    }
                    el.AnalogChilds.Add(enc == null ? new CompChild(0, 0) :
                        new CompChild(enc.CompNr.Value, 1));
                }
                else if (si is MotorComp)
                {
                    // The power child is the motor's parent module and the mechanical child is its
                    // encoder. When ParentComp is null, both links are recorded as (0, 0).
                    IMotorParentComp mle = null;
                    EncoderComp enc = null;

                    if (si.ParentComp != null)
                    {
                        if (si.ParentComp is IMotorParentComp)
                            mle = si.ParentComp as IMotorParentComp;
                        else if (si.Device is SMI)
                        {
                            // For an SMI device whose parent is not a motor parent, the first
                            // MotorModule of the same DOVar is used as the power child.
                            mle = si.ParentSlave.GetDOComps((si as MotorComp).DOVar).Find(c =>
                            c is MotorModule) as MotorModule;
                        }

                        if (si.Device is SMI)
                        {
                            enc = (si.Device as SMI).Enc;
                        }
                        else if (si.Device is MotEnc)
                        {
                            enc = mle.Mot.Enc;
                            putCompToArc(enc, topo, sinamicsVer);
                        }
                        else
                        {
                            // Without an SMI or MotEnc device, the encoder is taken from the first
                            // other sensor module of the DOVar whose SmNr is 1 and that has an
                            // encoder.
                            SensorModule ocItem = si.ParentSlave.GetDOComps((si as DOSubComp).DOVar).Find(c =>
                                !c.Equals(si.ParentComp) && c is SensorModule && (c as SensorModule).Enc != null
                                    && ((c as SensorModule).SmNr == 1)) as SensorModule;

                            if (ocItem != null) enc = ocItem.Enc;
                        }
                    }
                    el.PowerChilds.Add(mle == null ? new CompChild(0, 0) : new CompChild(mle.CompNr.Value, 1));
                    el.MechChilds.Add(enc == null  ? new CompChild(0, 0) : new CompChild(enc.CompNr.Value, 1));

                }
                else if (si is EncoderComp)
                {
                    // The analog child is the encoder's sensor module and the mechanical child is
                    // its motor. Both are resolved from the parent when it is a sensor module, and
                    // from the MotEnc device otherwise.
                    MotorComp mot = null;
                    SensorModule sensorModule = null;

                    if (si.ParentComp is SensorModule)
                    {
                        sensorModule = si.ParentComp as SensorModule;

                        if (si.Device is SMI)
                        {
                            mot = (si.Device as SMI).Mot;
                            putCompToArc(mot, topo, sinamicsVer);
                        }
                        else if ((si.ParentComp as SensorModule).SmNr == 1)
                        {
                            // The first motor module with a motor, or damping module whose sine
                            // filter has a motor, ends the search. The order of GetDOComps
                            // therefore decides the result.
                            foreach (Component item in si.ParentSlave.GetDOComps((si as DOSubComp).DOVar))
                            {
                                if (!item.Equals(si.ParentComp))
                                {
                                    if (item is MotorModule && (item as MotorModule).Mot != null)
                                    {
                                        mot = (item as MotorModule).Mot;
                                        break;
                                    }
                                    else if (item is DampingModule && (item as DampingModule).SineFilter != null
                                        && (item as DampingModule).SineFilter.Mot != null)
                                    {
                                        mot = (item as DampingModule).SineFilter.Mot;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (si.Device is MotEnc)
                    {
                        mot = (si.Device as MotEnc).Mot;
                        // The sensor module chosen is the first with SmNr 1 that has no encoder of
                        // its own.
                        sensorModule = si.ParentSlave.GetDOComps((si as DOSubComp).DOVar).Find(c =>
                            c is SensorModule && (c as SensorModule).Enc == null && ((c as SensorModule).SmNr == 1)) as SensorModule;
                    }
                    el.AnalogChilds.Add(sensorModule == null ?  new CompChild(0, 0) : new CompChild(sensorModule.CompNr.Value, 1));
                    el.MechChilds.Add(mot == null ? new CompChild(0, 0) : new CompChild(mot.CompNr.Value, 1));

                }
                else if (si is SineFilterModule)
                {
                    // Sine filters and option components link back to their parent only; they do
                    // not recurse into it.
                    el.AnalogChilds.Add(si.ParentComp == null ? new CompChild(0, 0) :
                        new CompChild(si.ParentComp.CompNr.Value, 1));
                }
                else if (si is IOptionComp)
                {
                    el.OptionSlotChilds.Add(si.ParentComp == null ? new CompChild(0, 0) :
                        new CompChild(si.ParentComp.CompNr.Value, 1));
                }
                else
                {
                    // Each non-Cliq connection adds one child to the list of its kind. A
                    // connection of an unlisted type adds no child, but its component is still
                    // recursed into.
                    foreach (Connection con in si.GetNonCliQConnections())
                    {
                        switch (con.Type)
                        {
                            case CONNECTIONTYPE.ANALOG:
                            case CONNECTIONTYPE.ANALOG_HLA:
                            case CONNECTIONTYPE.ANALOG_HF:
                                el.AnalogChilds.Add(con.Comp == null ? new CompChild(0, 0) : new CompChild(con.Comp.CompNr.Value, 1));
                                break;

                            case  CONNECTIONTYPE.POWER:
                            case CONNECTIONTYPE.POWER_HLA:
                                el.PowerChilds.Add(con.Comp == null ? new CompChild(0, 0) : new CompChild(con.Comp.CompNr.Value, 1));
                                break;

                            case CONNECTIONTYPE.OPTION:
                                el.OptionSlotChilds.Add(con.Comp == null ? new CompChild(0, 0) : new CompChild(con.Comp.CompNr.Value, 1));
                                break;

                            case CONNECTIONTYPE.MECHANISCH:
                                el.MechChilds.Add(con.Comp == null ? new CompChild(0, 0) : new CompChild(con.Comp.CompNr.Value, 1));
                                break;

                        }
                        if (con.Comp != null)
                            putCompToArc(con.Comp, topo, sinamicsVer);
                    }
                    // The reverse link is added only when the parent has a non-Cliq connection
                    // pointing at si; the link's kind is taken from that connection.
                    var tmpcon = si.ParentComp == null ? null :
                        si.ParentComp.GetNonCliQConnections().Find(con => con.Comp != null && con.Comp.Equals(si));
                    if (  tmpcon != null)
                    {
                    
                        switch (tmpcon.Type)
                        {
                            case CONNECTIONTYPE.ANALOG:
                            case CONNECTIONTYPE.ANALOG_HLA:
                            case CONNECTIONTYPE.ANALOG_HF:
                                el.AnalogChilds.Add(si.ParentComp == null ? new CompChild(0, 0) : new CompChild(si.ParentComp.CompNr.Value, 1));
                                break;
                            case CONNECTIONTYPE.POWER:
                            case CONNECTIONTYPE.POWER_HLA:
                                el.PowerChilds.Add(si.ParentComp == null ? new CompChild(0, 0) : new CompChild(si.ParentComp.CompNr.Value, 1));
                                break;
                            case CONNECTIONTYPE.OPTION:
                                el.OptionSlotChilds.Add(si.ParentComp == null ? new CompChild(0, 0) : new CompChild(si.ParentComp.CompNr.Value, 1));
                                break;
                            case CONNECTIONTYPE.MECHANISCH:
                                el.MechChilds.Add(si.ParentComp == null ? new CompChild(0, 0) : new CompChild(si.ParentComp.CompNr.Value, 1));
                                break;
                           
                        }
                    }
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds exactly one CliQChilds entry per Cliq in list, so an element keeps one entry per
        /// port. Only components attached below are recursed into, so the walk does not climb back
        /// to the parent.
        /// </summary>
        private void putCliqListToArc(CliqList list, Component si, CompElement compEl, PsTopologie topo, Version sinamicsVer)
        {
            foreach (Cliq item in list)
            {
                ushort compId = 0x00;
                ushort index = 0;
                // A connected component is recorded with its number and its own uplink index plus
                // one.
                if (item.Comp != null && item.Comp.CompNr != null)
                {
                    compId = item.Comp.CompNr.Value;
                    index =(ushort)(item.Comp.GetUpLinkIndex() +1);
                }
                else if (item.Index == si.GetUpLinkIndex() && si.ParentComp != null)
                {
                    for (int i = 0; i < si.ParentComp.Cliqs.Count; i++)
                    {
                        if (si.Equals(si.ParentComp.Cliqs[i].Comp))
                        {
                            compId = si.ParentComp.CompNr.Value;
                            index = (ushort)(i + 1);
                            break;
                        }
                    }
                }
                compEl.CliQChilds.Add(new CompChild(compId, index));

                if (item.Comp != null)
                {
                    if (item.Comp.CompNr != null)
                    {
                      
                        putCompToArc(item.Comp, topo, sinamicsVer);
                    }
                }
            }
        }
#endregion

        /// <summary>
        /// Searches the folder named after the version under PDPath. The name to match is "pd",
        /// then the view, then the DO number padded to three digits; CU320_2 and F_LAYOUT_MODULE
        /// use 200 and 10 instead of their enum values. For example, CU320_2 with view "001"
        /// matches "pd001200". The regex is not anchored, so the pattern may appear anywhere in the
        /// file name.
        /// </summary>
        private string getPDFile(DOTYPE doType, Version version, string preferedView)
        {
            string pdDirName = Path.Combine(PDPath, version.ToString());
            if (Directory.Exists(pdDirName))
            {
                string[] pdFiles = Directory.GetFiles(pdDirName, "pd*.acx");
                uint pdNumb = (uint)doType;
                switch (doType)
                {
                    case DOTYPE.CU320_2:
                        pdNumb = 0xC8;
                        break;
                    case DOTYPE.F_LAYOUT_MODULE:
                        pdNumb = 0xA;
                        break;
                }
                foreach (string item in pdFiles)
                {
                    if (Regex.IsMatch(Path.GetFileNameWithoutExtension(item), "pd" + preferedView + string.Format("{0:000}", pdNumb),
                        RegexOptions.IgnoreCase))
                    {
                        return item;
                    }
                }
                
                //try another view
                foreach (string item in pdFiles)
                {
                    if (Regex.IsMatch(Path.GetFileNameWithoutExtension(item), "pd000" + string.Format("{0:000}", pdNumb),
                        RegexOptions.IgnoreCase))
                    {
                        return item;
                    }
                }
            }
            _msg.ExceptionHandler(Res.PdFileMissingFormat(
                Enum.GetName(typeof(DOTYPE), doType)));
            return null;
        }

        /// <summary>
        /// On success, the key is the file name, then an underscore and the PD version, then the
        /// extension. For example, version 123 of pd000200.acx gives "pd000200_123.acx". When a key
        /// is already present, its first path is kept. On load failure, the out values remain 0 and
        /// empty.
        /// </summary>
        private bool getPDInfo(string file, out uint pdVers, out string pdFileNameWithVers, Dictionary<string, string> usedPDFiles)
        {
            AcxASCIIDoc.AcxPdDocument acxPd = new AcxASCIIDoc.AcxPdDocument();
            pdVers = 0;
            pdFileNameWithVers = string.Empty;
            if (!acxPd.Load(file))
            {
                return false;
            }
            else
            {
                pdFileNameWithVers = string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(file), acxPd.Version, Path.GetExtension(file));
                pdVers = acxPd.Version;

                if (pdFileNameWithVers != null && !usedPDFiles.ContainsKey(pdFileNameWithVers))
                {
                    usedPDFiles.Add(pdFileNameWithVers, file);
                }
            }
            return true;
        }
        /// <summary>
        /// Lets every slave of every bus prepare itself through PrepareForSOT.
        /// </summary>
        private void prepareForSOT()
        {
            foreach (Bus bus in this.Busses)
            {
                foreach (Slave slave in bus.Slaves)
                {
                    slave.PrepareForSOT();
                }
            }
        }

        /// <summary>
        /// Writes only when CanWriteFile allows it, creating the target folder first. File.Create
        /// truncates an existing file. An exception becomes the handler's return value instead of
        /// propagating.
        /// </summary>
        public bool exportToUST(string fileName)
        {
            if (UpControlLib.FileHandling.CanWriteFile(fileName))
            {
                if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                }
                try
                {
                    using (FileStream fs = File.Create(fileName))
                    {
                        return exportToUST(fs);
                    }
                }
                catch (Exception ex)
                {
                    return this._msg.ExceptionExHandler(ex.Message, ex);
                }
            }
            return false;
        }

        /// <summary>
        /// The root "dp" element carries the project's own version in UST mode and the current
        /// project version otherwise. Each bus is cloned before PrepareUSTExport, so the export
        /// does not change the live busses. ADM data is appended only when ADMMode is not NONE.
        /// </summary>
        public bool exportToUST(Stream stream)
        {
            XmlTextWriter xtw = null;
            try
            {
                using (UpControlLib.UpCursor.WaitCursor)
                {
                    xtw = new XmlTextWriter(stream, Encoding.UTF8);
                    xtw.Formatting = Formatting.Indented;
                    var doc = new XmlDocument();
                    doc.PreserveWhitespace = false;
                    var root = doc.CreateElement("dp");
                    root.SetAttribute("version", Mode == TOPOMODE.UST ? this.Version.ToString() : UPTProject.CurrentVersion.ToString());

                    root.SetAttribute("appVersion", "4.8.1.1");
                    root.SetAttribute("build", "002");
                    root.SetAttribute("preliminary", false.ToString().ToLower());
                    if (Mode == TOPOMODE.UTZ) root.SetAttribute("mode", Mode.ToString());
                    foreach (Bus bus in _busses)
                    {
                        Bus tmpBus = bus.Clone() as Bus;
                        tmpBus.PrepareUSTExport(Mode);

                        root.AppendChild(doc.ImportNode(UpSerial.ToXmlTag(tmpBus, typeof(Bus)), true));
                    }
                    if (this.ADMMode != ADMMODE.NONE)
                        this.ADMData.ExportToXml(root, true);
                    doc.AppendChild(root);
                    doc.Save(xtw);
                    return true;
                }
            }
            catch (Exception e) { return this._msg.ExceptionExHandler(e.Message, e); }
            finally
            {
                // The writer is flushed but not closed, so the stream stays open for whoever owns
                // it.
                if (xtw != null) xtw.Flush();
            }
        }
      


        #region mehtods
        /// <summary>
        /// Lets each component returned by GetComps correct its own group index.
        /// </summary>
        private void correctGroupIndices()
        {
            foreach (Component comp in GetComps())
            {
                comp.CorrectGroupIndex();
            }
        }

        /// <summary>
        /// Applies only to busses whose first slave has address 3. For each slave there whose
        /// control unit is an NXModule, the port of the first slave's control unit whose index
        /// equals the NX address minus 10 receives a CuLink. For example, address 12 maps to port
        /// 2. The subtraction is unsigned, so an address below 10 wraps around and matches no port.
        /// </summary>
        private bool correctCuLinks()
        {
            bool res = false;
            foreach (Bus bus in this._busses)
            {
                foreach (Slave slave in bus.Slaves)
                {
                    if (slave.Cu is NXModule)
                    {
                        NXModule nx = slave.Cu as NXModule;
                        if (bus.Slaves.Count > 0 && bus.Slaves[0].Address == 3u)
                        {
                            foreach (Cliq cliq in bus.Slaves[0].Cu.Cliqs)
                            {
                                if (cliq.Index == (slave.Address - 10u))
                                {
                                    if (!(cliq.Comp is CuLink))
                                    {
                                        // Only creating a new CuLink sets the result; syncing the
                                        // address or filling ports alone does not mark the
                                        // topology modified.
                                        cliq.Comp = new CuLink(nx);
                                        cliq.Uplink = false;
                                        res = true;
                                    }
                                    if ((cliq.Comp as CuLink).Address != slave.Address)
                                    {
                                        (cliq.Comp as CuLink).Address = slave.Address;
                                    }
                                    if (cliq.Comp is CuLink && (cliq.Comp as CuLink).Address == slave.Address && cliq.Comp.Cliqs.Count == 0)
                                    {
                                        // Ports are copied only into a CuLink that has none: one
                                        // port per NX port, indexed 0 upward, each with the NX
                                        // port's uplink flag.
                                        for (int i = 0; i < nx.Cliqs.Count; i++)
                                        {
                                            cliq.Comp.Cliqs.Add(new Cliq((uint)i, nx.Cliqs[i].Uplink));
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            if (res) SetModified();
            return res;
        }

        /// <summary>
        /// Lets each component returned by GetComps correct its own Cliq list.
        /// </summary>
        private void correctCliqs()
        {
            foreach (Component comp in this.GetComps())
            {
                comp.CorrectCliqs();
            }
        }

#endregion


#endregion
    }
}
