/*
 * Builds parameter documents (ASCIIPsDocument) for the drive objects of a topology and writes the
 * CU's base document to disk. generatePsDocFromDO first resolves a PD file for the object's type
 * and version through getPDFile and getPDInfo, which also receives the shared usedPDFiles
 * dictionary. It then fills parameters in one branch chosen by DOType: CU-like types get per-slot
 * lists for every object plus the topology, infeed-like types get line module and voltage sensing
 * module lists, drive types get motor, sensor and damping module references, and the remaining
 * types get a single component number. All branches then add the common status, name and type
 * parameters. generatePS000000File only creates an almost empty document carrying the PD version,
 * sets its Value to 15 and writes it as PS000000.TEA.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using AcxASCII;
using Arc;
using UPConfig;
using UPDData;
using UPRes;
using UPTX;
using UpControlLib;
using UzLib;
using UPVerify;
using WinApi;

namespace UPTData
{
    /// <summary>
    /// Wurzelelement füer eine Topo-Baumstruktur
    /// Objekt-Hierarchie topo -> slave -> device
    /// </summary>
    public partial class Topo : TopoContainerElement, IListViewItemAdapter, IDataGridViewRowAdapter
    {
        /// <summary>
        /// Handling of DO with PD versioning in form of View and version numbers.
        /// </summary>
        private ASCIIPsDocument generatePsDocFromDO(TopoDOVar doVar, List<Component> doComps, List<TopoDOVar> allVars, List<Component> allComps, Version sinamicsVer, StreamWriter swManipuJob, string pdView, Dictionary<string, string> usedPDFiles)
        {
            string pdFile;
            uint pdVersion = uint.MaxValue;
            string pdFileKey = string.Empty;

            // When no version is given, the PD lookup is skipped entirely. The document is then
            // built with pdVersion uint.MaxValue and an empty PD file key, so every "pdVersion <" check
            // below is false.
            if (sinamicsVer != null && ((pdFile = getPDFile(doVar.DOType, sinamicsVer, pdView)) == null || !getPDInfo(pdFile, out pdVersion, out pdFileKey, usedPDFiles)))
            {
                // The message names the DO type through Enum.GetName and goes to
                // _msg.ExceptionHandler; returning null leaves the caller without a document for
                // this object.
                _msg.ExceptionHandler(StringsUPT.PdFileMissingFormat(Enum.GetName(typeof(DOTYPE), doVar.DOType)));
                return null;
            }

            #region 101-108

            // Every branch below adds to this one document, and all of them fall through to the
            // shared status, name and type sections at the end.
            ASCIIPsDocument psDoc = new ASCIIPsDocument(pdVersion, pdFileKey);
            // This relies on enum order: any DOType whose underlying value lies between LM and
            // MASTER, both ends included, takes this branch, whose document describes every object
            // in allVars.
            if (doVar.DOType <= DOTYPE.MASTER && doVar.DOType >= DOTYPE.LM)
            {
                ASCIIParameter p101 = new ASCIIParameter(101);
                ASCIIParameter p107 = new ASCIIParameter(107);
                ASCIIParameter p108 = new ASCIIParameter(108);
                ASCIIParameter p7859 = new ASCIIParameter(7859);

                ASCIIParameter pTop = new ASCIIParameter(579, 0U, 25U);
                pTop.ReadOnly = true;
                psDoc.SetParameter(pTop);

                ASCIIParameter pDom = new ASCIIParameter(95, 0U, 24U);
                pDom.ReadOnly = true;
                psDoc.SetParameter(pDom);

                // The slot count depends on the PD version: 16 below 4400000, else 24, and also 24
                // when no version was given, because pdVersion is then uint.MaxValue. For example,
                // with version 4300000 and three objects, slots 0 to 2 are filled and slots 3 to
                // 15 get 0; objects past the last slot are not written.
                for (int i = 0; i < (pdVersion < 4400000 ? 16 : 24); i++)
                {
                    // A null DONr becomes 0, and the unchecked ushort cast keeps only the low 16
                    // bits, so 70000 would be written as 4464.
                    p101.SetUInt((uint)i, (uint)(ushort)(i < allVars.Count ? allVars[i].DONr ?? 0 : 0));
                    p107.SetUInt((uint)i, (i < allVars.Count ? (ushort)allVars[i].DOType : (uint)0));
                    p108.SetUInt((uint)i, (uint)0);
                    if (i < allVars.Count && allVars[i].DataList != null && allVars[i].DataList.Count > 0)
                    {
                        // p108 is first set to 0 for every slot. It is overwritten only when the
                        // object's data list carries a non-null entry 108, so slots without one
                        // stay 0.
                        Data dataCpuType = allVars[i].DataList.GetData(108);
                        if (dataCpuType != null && dataCpuType.Value != null)
                            p108.SetString((uint)i, dataCpuType.Value);
                    }
                    if (i < allVars.Count && allVars[i].DOType == DOTYPE.AIF)
                    {
                        // An AIF object linked to more than one LineModule gets bit 0x8000 set on
                        // its p108 value. For example, a value of 0x12 is written back as the
                        // string 'H8012'. This relies on iValue reading the value already set for
                        // that slot.
                        int nrOfLM = allVars[i].LinkedComps.Count((c) => { return c is LineModule; });
                        if (nrOfLM > 1)
                        {
                            int cpuType = p108.iValue((uint)i);
                            cpuType |= 0x8000;
                            p108.SetString((uint)i, $"'H{cpuType:X}'");
                        }
                    }
                }
                // p7859 is indexed by component number rather than by position; components whose
                // OemId is null leave their index unset.
                foreach(Component c in allComps)
                {
                    if (c.OemId != null)
                        p7859.SetInt((uint)c.CompNr, (int)c.OemId);
                }

                psDoc.SetParameter(p101);
                psDoc.SetParameter(p107);
                psDoc.SetParameter(p108);
                psDoc.SetParameter(new ASCIIParameter(3997, 10000U));
                psDoc.SetParameter(p7859);

                // The topology needs the parent slave of the first component, so doComps must hold
                // at least one element here. If that component has no parent slave, the document
                // gets no topology entries.
                PsTopologie topo = new PsTopologie();
                Slave topoSlave = doComps[0].ParentSlave == null ? null : doComps[0].ParentSlave.Clone();
                if (topoSlave != null)
                {
                    // The Arc conversion is run on the object returned by Clone before its Cu is
                    // handed to putCompToArc together with the version, and the collected topology
                    // is written into psDoc.
                    topoSlave.ConvertToArcRepresentation();
                    putCompToArc(topoSlave.Cu, topo, sinamicsVer);
                    topo.Write(psDoc);
                }
            }
            else if (doVar.DOType == DOTYPE.AIF || doVar.DOType == DOTYPE.VECTOR || doVar.DOType == DOTYPE.DCBRAKE || doVar.DOType == DOTYPE.FACTORY_SMALL)
            {
                int nrOfLM = doComps.Count((c) => { return c is LineModule; });
                int nrOfVSM = doComps.Count((c) => { return c is VoltageSensingModule; });

                psDoc.SetParameter(new ASCIIParameter(120, (uint)nrOfLM));

                ASCIIParameter p121 = new ASCIIParameter(121);
                ASCIIParameter p125 = new ASCIIParameter(125);
                ASCIIParameter p201 = new ASCIIParameter(201);
                // Slot i takes the i-th LineModule in doComps order: p121 gets its component
                // number, p125 its state (1 as fallback) and p201 the fixed value 10000.
                for (uint i = 0; i < nrOfLM; i++)
                {
                    LineModule lmComp = doComps.FindAll((c) =>{ return c is LineModule; })[(int)i] as LineModule;
                    p121.SetUInt(i, (uint)(ushort)(lmComp?.CompNr ?? 0));
                    p125.SetUInt(i, (uint)(lmComp == null ? 1 : (ushort)(uint)lmComp.CompState));
                    p201.SetUInt(i, 10000U);
                }
                psDoc.SetParameter(p121);
                psDoc.SetParameter(p125);
                psDoc.SetParameter(p201);

                ASCIIParameter p141 = new ASCIIParameter(141);
                ASCIIParameter p145 = new ASCIIParameter(145);
                // The count is at least 1: zero or one module gives 1, three modules give 3.
                psDoc.SetParameter(new ASCIIParameter(140, (uint)(nrOfVSM > 1 ? nrOfVSM : 1)));
                // Each module is stored at the position of its ParentComp within the line module
                // list, so p141 and p145 line up with p121. For example, with line modules [A, B]
                // and a module whose parent is B, the entries go to index 1; a module whose parent
                // is none of them is skipped.
                for (uint i = 0; i < nrOfVSM; i++)
                {
                    VoltageSensingModule vsmComp = doComps.FindAll((c) => { return c is VoltageSensingModule; })[(int)i] as VoltageSensingModule;
                    int lmIndex = doComps.FindAll((c) => { return c is LineModule; }).IndexOf(vsmComp.ParentComp);
                    if (lmIndex >= 0)
                    {
                        p141.SetUInt((uint)lmIndex, (uint)(ushort)(vsmComp?.CompNr??0));
                        p145.SetUInt((uint)lmIndex, (uint)(vsmComp == null ? 1 : (ushort)(uint)vsmComp.CompState));
                    }
                }

                psDoc.SetParameter(p141);
                psDoc.SetParameter(p145);

                // Only PD versions below 2605200, or from 4400000 up to but excluding 4400600, get
                // these four fixed parameters; without a version (uint.MaxValue) they are left
                // out.
                if (pdVersion < 2605200 || (pdVersion >= 4400000 && pdVersion < 4400600))
                {
                    psDoc.SetParameter(new ASCIIParameter(100, 0U));
                    psDoc.SetParameter(new ASCIIParameter(505, 1U));
                    psDoc.SetParameter(new ASCIIParameter(205, 6U));
                    psDoc.SetParameter(new ASCIIParameter(170, 1U));
                }
            }
            #endregion

            #region 200, 300
            else if (doVar.DOType == DOTYPE.DRIVE_MOT || doVar.DOType == DOTYPE.DRIVE_HLA)
            {
                MotorModuleBase mmComp = null;
                DampingModule dmComp = null;
                List<SensorModule> smComps = new List<SensorModule>();
                bool isSMIused = false;

                // If several motor modules or damping modules are present, the last one in doComps
                // wins. Sensor modules are compared only with the current first entry: a new one
                // is put in front when both SmNr values are set and the first is greater,
                // otherwise it is appended. So 2 then 1 gives [1, 2], but 1, 3, 2 gives [1, 3, 2];
                // the list is not fully sorted.
                foreach(Component comp in doComps)
                {
                    if (comp is MotorModuleBase)
                    {
                        mmComp = comp as MotorModuleBase;
                    }
                    else if (comp is SensorModule)
                    {
                        if (smComps.Count > 0)
                        {
                            int? sm1 = smComps[0].SmNr;
                            int? sm2 = (comp as SensorModule).SmNr;
                            // The lifted comparison sm1 > sm2 is false when either value is null,
                            // so modules without a number are always appended.
                            if (sm1 > sm2 ? (sm1 != null && sm2 != null) : false)
                            {
                                smComps.Insert(0, comp as SensorModule);
                            }
                            else
                            {
                                smComps.Add(comp as SensorModule);
                            }
                        }
                        else
                        {
                            smComps.Add(comp as SensorModule);
                        }

                        if ((comp as SensorModule).Device is SMI)
                            isSMIused = true;
                    }
                    else if (comp is DampingModule)
                    {
                        dmComp = comp as DampingModule;
                    }
                }

                // The defaults for 120, 130, 180 and 186 are added only when the object's own data
                // list has no non-null entry with that number; DataList must be non-null here
                // because Exists is called on it directly.
                if (!doVar.DataList.Exists((d) => { return d.Nr == 120 && d.Value != null;}))
                {
                    psDoc.SetParameter(new ASCIIParameter(120, 1U));
                }
                psDoc.SetParameter(new ASCIIParameter(121, 0U, (uint)(ushort)(mmComp?.CompNr ?? 0)));
                psDoc.SetParameter(new ASCIIParameter(125, 0U, (uint)(mmComp == null ? 1 : (ushort)(uint)mmComp.CompState)));


                if (!doVar.DataList.Exists((d) => { return d.Nr == 130 && d.Value != null; }))
                {
                    psDoc.SetParameter(new ASCIIParameter(130, 1U));
                }
                // The source for parameter 131 is tried in order: the motor module's motor
                // (skipped when an SMI is used and no motor is attached), then the sine filter's
                // motor, then the HLA valve's actuator. A later SMI case in the sensor loop can
                // set 131 again.
                if (mmComp is MotorModule && (!isSMIused || (mmComp as MotorModule).Mot != null))
                {
                    psDoc.SetParameter(new ASCIIParameter(131, 0U, (uint)(ushort)((mmComp as MotorModule).Mot?.CompNr ?? 0)));
                }
                else if (dmComp != null && dmComp.SineFilter != null)
                {
                    psDoc.SetParameter(new ASCIIParameter(131, 0U, (uint)(ushort)(dmComp.SineFilter.Mot?.CompNr ?? 0)));
                }
                else if (mmComp is HLAMotorModule && (mmComp as HLAMotorModule).Valve != null && (mmComp as HLAMotorModule).Valve.Actuator != null)
                {
                    psDoc.SetParameter(new ASCIIParameter(131, 0U, (uint)(ushort)((mmComp as HLAMotorModule).Valve.Actuator?.CompNr ?? 0)));
                }

                // Parameter 140 gets the highest SmNrXML among the sensor modules, or 1 when there
                // are none.
                psDoc.SetParameter(new ASCIIParameter(140, (uint)(smComps.Count > 0 ? smComps.Max((s)=>{ return s.SmNrXML; }) : 1 )));
                ASCIIParameter p141 = new ASCIIParameter(141);
                ASCIIParameter p142 = new ASCIIParameter(142);
                ASCIIParameter p145 = new ASCIIParameter(145);
                {
                    uint nrOfSMs = (uint) (smComps.Count > 0 ? smComps.Max((s) => { return s.SmNrXML; }) : 1);
                    // The nrOfSMs > 0 test matters: for 0, nrOfSMs-1 wraps to uint.MaxValue, so
                    // the first test alone would pass, and only the second stops the loop. Each
                    // slot starts with the defaults 0, 0 and 1 before the real entries are written
                    // over it.
                    for (uint i = 0; i <= nrOfSMs-1 && nrOfSMs > 0; i++ )
                    {
                        p141.SetUInt(i, 0U);
                        p142.SetUInt(i, 0U);
                        p145.SetUInt(i, 1U);
                    }

                    for (int i = 0; i < smComps.Count(); i++)
                    {
                        // SmNr is 1-based and maps to slot SmNr-1, so SmNr 2 writes index 1;
                        // sensors with a null SmNr get no entries.
                        int? index = smComps[i].SmNr;
                        bool smiMot = smComps[i].Device is SMI && mmComp is MotorModule && (mmComp as MotorModule).Mot == null;
                        if (index != null)
                        {
                            p141.SetUInt((uint)index - 1, (uint)(ushort)(smComps[i].CompNr ?? 0));
                            // For sensor 1 without its own encoder, p142 takes the encoder of the
                            // motor module's motor when that motor's device is a MotEnc and has an
                            // encoder; otherwise the sensor's own encoder number, or 0, is used.
                            if ((smComps[i].SmNr == 1 && smComps[i].Enc == null) && mmComp is MotorModule && (mmComp as MotorModule).Mot != null && (mmComp as MotorModule).Mot.Device is MotEnc && (mmComp as MotorModule).Mot.Enc != null)
                            {
                                p142.SetUInt((uint)index - 1, (uint)(ushort)((mmComp as MotorModule).Mot.Enc?.CompNr ?? 0));
                            }
                            else
                            {
                                p142.SetUInt((uint)index - 1, (uint)(ushort)(smComps[i].Enc?.CompNr ?? 0));
                            }
                            p145.SetUInt((uint)index - 1, (uint)(ushort)(uint)smComps[i].CompState);
                        }
                        // When the sensor's device is an SMI and the motor module has no motor,
                        // 131 is set from the SMI's motor; with several such sensors the last one
                        // is set last.
                        if (smiMot)
                            psDoc.SetParameter(new ASCIIParameter(131, 0U, (uint)(ushort)((smComps[i].Device as SMI).Mot?.CompNr ?? 0)));
                    }
                }
                psDoc.SetParameter(p141);
                psDoc.SetParameter(p142);
                psDoc.SetParameter(p145);

                psDoc.SetParameter(new ASCIIParameter(161, 0U, (uint)(ushort)(dmComp?.CompNr ?? 0)));
                psDoc.SetParameter(new ASCIIParameter(162, 0U, (uint)(ushort)(dmComp?.SineFilter?.CompNr ?? 0)));
                psDoc.SetParameter(new ASCIIParameter(165, 0U, (uint)(dmComp == null ? 1 : (ushort)(uint)dmComp.CompState)));
                // For HLA motor modules with a valve, 161 is set a second time, now with the
                // valve's component number instead of the damping module's.
                if (mmComp is HLAMotorModule && (mmComp as HLAMotorModule).Valve != null)
                {
                    psDoc.SetParameter(new ASCIIParameter(161, 0U, (uint)(ushort)((mmComp as HLAMotorModule).Valve?.CompNr ?? 0)));
                }

                if (!doVar.DataList.Exists((d) => { return d.Nr == 180 && d.Value != null; }))
                {
                    psDoc.SetParameter(new ASCIIParameter(180, 1U));
                }
                if (!doVar.DataList.Exists((d) => { return d.Nr == 186 && d.Value != null; }))
                {
                    psDoc.SetParameter(new ASCIIParameter(186, 0U, 0U));
                }
                // Parameters 187, 188 and 189 get 0, 1 and 2 when a sensor with SmNr 1, 2 or 3 and
                // a non-null CompNr exists; otherwise each gets 99.
                psDoc.SetParameter(new ASCIIParameter(187, 0U, (uint)((smComps.Count > 0 && smComps.FirstOrDefault((sm) => { return sm.SmNr == 1 && sm.CompNr != null; }) != null) ? 0 : 99)));
                psDoc.SetParameter(new ASCIIParameter(188, 0U, (uint)((smComps.Count > 0 && smComps.FirstOrDefault((sm) => { return sm.SmNr == 2 && sm.CompNr != null; }) != null) ? 1 : 99)));
                psDoc.SetParameter(new ASCIIParameter(189, 0U, (uint)((smComps.Count > 0 && smComps.FirstOrDefault((sm) => { return sm.SmNr == 3 && sm.CompNr != null; }) != null) ? 2 : 99)));

                // Parameters 201 and 300 are written only for DRIVE_MOT, not for DRIVE_HLA.
                if (doVar.DOType == DOTYPE.DRIVE_MOT)
                {
                    psDoc.SetParameter(new ASCIIParameter(201, 0U, 10000U));
                    psDoc.SetParameter(new ASCIIParameter(300, 0U, 10000U));
                }

                // p400 is sized the same way as p141: every slot starts at 0, and each numbered
                // sensor's slot SmNr-1 gets 10100.
                ASCIIParameter p400 = new ASCIIParameter(400);
                {
                    uint nrOfSMs = (uint)(smComps.Count > 0 ? smComps.Max((s) => { return s.SmNrXML; }) : 1);
                    for (uint i = 0; i <= nrOfSMs - 1 && nrOfSMs > 0; i++)
                    {
                        p400.SetUInt(i, 0U);
                    }
                    for (int i = 0; i < smComps.Count(); i++)
                    {
                        int? index = smComps[i].SmNr;
                        if (index != null)
                        {
                            p400.SetUInt((uint)index - 1, 10100U);
                        }
                    }
                }

                psDoc.SetParameter(p400);

                // This uses the same version window as the infeed branch but writes a different
                // set of fixed parameters.
                if (pdVersion < 2605200 || (pdVersion >= 4400000 && pdVersion < 4400600))
                {
                    psDoc.SetParameter(new ASCIIParameter(349, 1U));
                    psDoc.SetParameter(new ASCIIParameter(500, 101U));
                    psDoc.SetParameter(new ASCIIParameter(505, 1U));
                    psDoc.SetParameter(new ASCIIParameter(100, 0U));
                }
            }
            #endregion

            #region 150, 151, 200-207, 254, 3006
            else if ((doVar.DOType >= DOTYPE.LINE_SUPPLY_AC && doVar.DOType <= DOTYPE.FACTORY_LARGE) || doVar.DOType == DOTYPE.FACTORY_MED)
            {
                // Only the first component is used; if it is not a TerminalModule, parameter 151
                // gets 0.
                TerminalModule tbComp = doComps.Count > 0 ? doComps[0] as TerminalModule : null;
                psDoc.SetParameter(new ASCIIParameter(151, (uint)(ushort)(tbComp?.CompNr??0)));
            }
            else if(doVar.DOType == DOTYPE.MEA_MON)
            {
                TBComp tbComp = doComps.Count > 0 ? doComps[0] as TBComp : null;
                psDoc.SetParameter(new ASCIIParameter(161, (uint)(ushort)(tbComp?.CompNr ?? 0)));
            }
            else if (doVar.DOType == DOTYPE.HUB)
            {
                HubModule topComp = doComps.Count > 0 ? doComps[0] as HubModule : null;
                ASCIIParameter p151 = new ASCIIParameter(151);
                // A hub writes two indices of 151, from CompNr and CompNr2, each 0 when unset.
                p151.SetUInt(0, (uint)(ushort)(topComp?.CompNr?? 0));
                p151.SetUInt(1, (uint)(ushort)(topComp?.CompNr2 ?? 0));
                psDoc.SetParameter(p151);
            }
            else if (doVar.DOType == DOTYPE.CU_LINK)
            {
                CuLink cuLink = doComps.Count > 0 ? doComps[0] as CuLink : null;
                psDoc.SetParameter(new ASCIIParameter(162, (uint)(ushort)(cuLink?.CompNr ?? 0)));
                // Unlike the line above, these two lines dereference cuLink and Address.Value
                // directly, so the first component must be a CuLink with an address set.
                psDoc.SetParameter(new ASCIIParameter(8800, (uint)cuLink.Address.Value));
                psDoc.SetParameter(new ASCIIParameter(8801, (uint)cuLink.Address.Value));
            }
            #endregion

            #region DO-Status
            // Only the first DOStateComp in doComps sets parameter 105; the break means later ones
            // are ignored.
            foreach (Component comp in doComps)
            {
                if (comp is DOStateComp)
                {
                    psDoc.SetParameter(new ASCIIParameter(105, (uint)(ushort)(comp as DOStateComp).DOState));
                    break;
                }
            }
            #endregion
            #region DO-Namen setzen
            ASCIIParameter p199 = new ASCIIParameter(199);
            ASCIIParameter p9489 = new ASCIIParameter(9489);
            // Both name parameters are filled through SetStringValue with the length argument 25,
            // from DOName and DOVarName in that order.
            p199.SetStringValue(doVar.DOName, 25);
            psDoc.SetParameter(p199);
            p9489.SetStringValue(doVar.DOVarName, 25);
            psDoc.SetParameter(p9489);
            #endregion
            #region max drive classes
            // Both bounds are exclusive in enum order, so CU_MAX and DRV_OA themselves get no
            // read-only single-entry 107.
            if (doVar.DOType > DOTYPE.CU_MAX && doVar.DOType < DOTYPE.DRV_OA)
            {
                ASCIIParameter p107 = new ASCIIParameter(107);
                p107.SetUInt(0, (uint)doVar.DOType);
                p107.ReadOnly = true;
                psDoc.SetParameter(p107);
            }
            #endregion
            return psDoc;
        }
        
        /// <summary>
        /// 'PSxxxxxx.TEA' der CU generieren
        /// </summary>
        private void generatePS000000File(string slavePath, TopoDOVar cuVar, Version sinamicsVer, StreamWriter swManipuJob, string pdView, Dictionary<string, string> usedPDFiles)
        {
            // Unlike generatePsDocFromDO, sinamicsVer goes straight to getPDFile with no null
            // check, and a missing PD file or failed lookup writes nothing and reports no message.
            string pdFile = getPDFile(cuVar.DOType, sinamicsVer, pdView);
            uint pdVersion;
            string pdFileKey;
            if (pdFile != null && getPDInfo(pdFile, out pdVersion, out pdFileKey, usedPDFiles))
            {
                ASCIIPsDocument psDoc = new ASCIIPsDocument(pdVersion, pdFileKey);
                psDoc.Value = 15U;
                // The file is written as PS000000.TEA directly under slavePath, with null as the
                // third argument.
                writePsDocToFile(psDoc, slavePath + "\\PS000000.TEA", null);
            }
        }

    } // Topo

} // UPTData
