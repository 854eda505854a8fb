/*
 * Imports a drive topology package into a Topo from three XML files: interchange.xml with devices
 * and their DQ, analog and power links, an optional uvdx.xml with drive objects and components,
 * and an optional SystemConfiguration.xml with port definitions. Read loads the configuration,
 * then readDevices builds devices from the catalog and fills the private tables, and only then are
 * the links resolved. connectDQ, connectAnalog and connectPower follow links recursively from each
 * root device and find ports through getPortInfoWhileImport and getConn. Last, the ADM
 * preconfiguration of each drive object is applied and component names are corrected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

using UPRes;
using UPTData;
using UpControlLib;
using UPTX;

using UpStuff = UpControlLib.UpStuff;

namespace UPTData
{
    /// <summary>
    /// Keeps the lookup tables of one import as instance state, so that readDevices, the connect
    /// methods and the port lookups all resolve the same device IDs, bus data and article info.
    /// </summary>
    public class ThorInterchange
    {
        /// <summary>
        /// Importiert ein neues UP-Topo anhand der in Thor kompatiblen Datei interchange.xml und der Datei uvdx.xml.
        /// </summary>
        /// <param name="topo">Das UP-Topo das reinkopiert werden soll.</param>
        /// <param name="unpackdir">Das Extrahierte Thor-Paket.</param>
        /// <param name="packFileName">Der Dateiname des Thor-Pakets.</param>
        /// <param name="baseCat">Der Basiskatalog.</param>
        public bool Read(Topo topo, string unpackdir, string packFileName, SinCatalog baseCat)
        {
            // The fallback to an empty string keeps Path.Combine from throwing on a null
            // directory. A null directory still ends in the else branch, because the check below
            // tests unpackdir itself and not the combined path.
            string fileUvdx = Path.Combine(unpackdir ?? "", "UVDX", "uvdx.xml");
            string fileIndex = Path.Combine(unpackdir ?? "", "interchange.xml");
            string fileSysCfg = Path.Combine(unpackdir ?? "", "SystemConfiguration.xml");
            // Without interchange.xml nothing is read and the method returns false after an
            // information message. The other two files are optional.
            if (unpackdir != null && File.Exists(fileIndex))
            {
                try
                {
                    XmlDocument xmlDocIndex = new XmlDocument();
                    XmlDocument xmlDocUvdx = new XmlDocument();
                    XmlDocument xmlDocCfg = new XmlDocument();
                    // Starts true and is ANDed with every root's bus presence and every link
                    // result, so one failed link anywhere is enough to raise the warning after the
                    // loop.
                    bool bDQConnected = true;
                    xmlDocIndex.Load(fileIndex);
                    if (File.Exists(fileUvdx))
                    {
                        xmlDocUvdx.Load(fileUvdx);
                    }
                    if (File.Exists(fileSysCfg))
                    {
                        xmlDocCfg.Load(fileSysCfg);
                        // The configuration has to be in _sysCfg before any link is resolved,
                        // because getPortInfoWhileImport looks up device port definitions there by
                        // order number.
                        readCfg(_sysCfg, xmlDocCfg);
                    }

                    XmlNodeList nDeviceList = xmlDocIndex.SelectNodes("//Device");
                    // If uvdx.xml was missing, xmlDocUvdx is still empty, so this gives null and
                    // readDevices names drive objects from the device properties alone.
                    XmlNode nDOsUVDX = xmlDocUvdx.SelectSingleNode("//doaxcomplist");
                    if (nDeviceList.Count == 0)
                    {
                        // With no Device element, topo is left untouched, and the result is the
                        // same as for a package with no interchange.xml.
                        UpStuff.GetGlobalMessageHandler().InformationHandler(StringsUPT.NoTopoInfoFormat(packFileName));
                        return false;
                    }
                    // Has to run before the TopologyDQ loop. Every RootDeviceIDREF,
                    // TargetDeviceIDREF and power IDREF is resolved only through
                    // _tableIDToTopoDevice, which readDevices fills.
                    readDevices(topo, nDeviceList, nDOsUVDX, baseCat);

                    foreach (XmlElement nTopoDQ in xmlDocIndex.SelectNodes("//TopologyDQ"))
                    {
                        string sIDRef = nTopoDQ.GetAttribute("RootDeviceIDREF");
                        string sMCIDRef = nTopoDQ.GetAttribute("MotionControlDeviceIDREF");
                        string sMCPort = nTopoDQ.GetAttribute("MotionControlDevicePort");
                        string sIDRefPort = nTopoDQ.GetAttribute("RootDevicePort");
                        Bus busRootDevice = null;
                        Slave slaveRootDevice = null;
                        // An unknown RootDeviceIDREF (a device that was not read) gives no cu.
                        // Only a device whose topology representation is a ControlUnit continues
                        // as cu.
                        ControlUnit cu = (_tableIDToTopoDevice.ContainsKey(sIDRef) ? _tableIDToTopoDevice[sIDRef].GetTopoRepresentation(null) : null) as ControlUnit;
                        if (cu != null)
                        {
                            // Looks for a bus that already has a matching main unit: an NX root
                            // joins the bus of an NCU or PPU, and a CU root joins a bus that
                            // already carries a CU. For any other kind of cu the predicate is
                            // false on every slave.
                            busRootDevice = topo.Busses.Find(delegate (Bus b)
                            {
                                return b.Slaves.Exists(delegate (Slave s)
                                {
                                    return (cu is NXModule && (s.Cu is NCUModule || s.Cu is PPUModule)) || (cu is CUModule && s.Cu is CUModule);
                                });
                            });
                            // A new bus is created only for a main control unit. For any other
                            // root device busRootDevice stays null, and its topology is left
                            // out further down.
                            if (busRootDevice == null && cu is MainControlUnit)
                            {
                                busRootDevice = new Bus();
                                // NCU and PPU buses get subsystem 3. A CU bus takes slot 0 of its
                                // _cuBusInfos entry, which is the ProfiNetID or ProfiBusID value
                                // read in readDevices and may be null.
                                if (cu is NCUModule || cu is PPUModule)
                                {
                                    busRootDevice.Subsystem = 3;
                                }
                                else
                                {
                                    busRootDevice.Subsystem = (uint?)_cuBusInfos[_tableIDToTopoDevice[sIDRef]][0];
                                }
                                topo.Busses.Add(busRootDevice);
                            }
                        }
                        // Without a motion control reference, a non-CU root sits at address 3 and
                        // a CU root at the bus address stored in slot 1 of _cuBusInfos, which may
                        // be null.
                        if (string.IsNullOrEmpty(sMCIDRef))
                        {
                            if (!(cu is CUModule))
                            {
                                slaveRootDevice = new Slave(3);
                            }
                            else
                            {
                                slaveRootDevice = new Slave((uint?)_cuBusInfos[_tableIDToTopoDevice[sIDRef]][1]);
                            }
                        }
                        else
                        {
                            // With a motion control port, the address is its last digit plus 10:
                            // "X105" gives 5 + 10 = 15. An empty port name gives address 3.
                            slaveRootDevice = new Slave(!string.IsNullOrEmpty(sMCPort) ? uint.Parse(sMCPort.Substring(sMCPort.Length - 1)) + 10 : 3);
                        }
                        // busRootDevice is null here if the root device is no control unit, or if
                        // no bus was found and the control unit is not a MainControlUnit: its
                        // topology is left out and the import ends with the warning below.
                        bDQConnected &= busRootDevice != null;
                        if (slaveRootDevice != null && busRootDevice != null)
                        {
                            busRootDevice.Slaves.Add(slaveRootDevice);
                            // cu is null when the RootDeviceIDREF was not read. The slave is then
                            // still added to the bus, but no link is resolved for it.
                            slaveRootDevice.Cu = cu;
                            if (slaveRootDevice.Cu != null)
                            {
                                if (slaveRootDevice.Cu is NXModule)
                                {
                                    // The uplink port on the main unit is the Cliq of the bus's
                                    // first slave whose Index equals the last digit of the motion
                                    // control port. For example, "X103" selects the Cliq with
                                    // Index 3.
                                    Cliq cliq = busRootDevice.Slaves[0].Cu.Cliqs.Find((Cliq c) => c.Index == uint.Parse(sMCPort.Substring(sMCPort.Length - 1)));
                                    CuLink cuLink = null;
                                    // A CuLink made from a "DriveObject.CULink" property in
                                    // readDevices is reused, so its name and DO assignment from
                                    // uvdx.xml stay in place.
                                    if (_cuLinkToNXTable.ContainsKey(slaveRootDevice.Cu as NXModule))
                                    {
                                        cuLink = _cuLinkToNXTable[slaveRootDevice.Cu as NXModule];
                                    }
                                    else
                                    {
                                        cuLink = new CuLink(slaveRootDevice.Cu as NXModule);
                                        // A new CuLink takes the address of the NX slave. For that
                                        // reason both addresses in the DOVar name below are the
                                        // same.
                                        cuLink.CompNr = cuLink.GetDefaultCompNr();
                                        cuLink.Address = slaveRootDevice.Address;
                                        if (!string.IsNullOrEmpty(sIDRefPort))
                                        {
                                            // The last digit of RootDevicePort becomes the NX
                                            // uplink index: "X101" gives 1.
                                            slaveRootDevice.Cu.SetUpLinkIndex(uint.Parse(sIDRefPort.Substring(sIDRefPort.Length - 1)));
                                        }
                                        TopoDOVar dovar = new TopoDOVar();
                                        // With bus subsystem 3 and slave address 15, the name is
                                        // "LINK_3_15_TO_3_15". DOName and DOVarName are set to the
                                        // same string.
                                        dovar.DOName = dovar.DOVarName = string.Format("LINK_{0}_{1}_TO_{2}_{3}", busRootDevice.Subsystem, slaveRootDevice.Address, busRootDevice.Subsystem, cuLink.Address);
                                        dovar.DOType = DOTYPE.OTHER;
                                        cuLink.DOVar = dovar;
                                    }
                                    cliq.Comp = cuLink;
                                }
                                // Has to be set before the connect calls: getPortInfoWhileImport
                                // reads the catalog through the device's ParentSlave, and without
                                // a catalog no port resolves.
                                slaveRootDevice.Catalog = baseCat;
                                // Follows DQ links out of the root device recursively, down to
                                // every device reached over DQ.
                                bDQConnected &= connectDQ(nTopoDQ, sIDRef, slaveRootDevice.Cu.Device);
                                // Uses the first TopologyPower element of the document.
                                // connectPower returns true when none exists.
                                bDQConnected &= connectPower(xmlDocIndex.SelectSingleNode("//TopologyPower"), sIDRef, slaveRootDevice.Cu.Device);
                            }
                        }
                    }

                    // Unresolved links and root devices lead only to a warning, and the import
                    // still returns true.
                    if (!bDQConnected)
                    {
                        UpStuff.GetGlobalMessageHandler().WarningHandler(StringsUPT.ErrorInSdxFormat(packFileName));
                    }

                    // Catalogs, the DO data list and the ADM entry list are built here because the
                    // preconfiguration loop below searches ADMEntries and DODats and needs them.
                    topo.LoadCatalogs();
                    topo.ADMData.DODats = topo.GetDODataList();
                    topo.ADMData.GenerateADMEntryList();

                    // wenn eine DO - Ctrl oder DO - Encoder ist, dann verbinden mit AddrData
                    foreach (TopoDOVar doVar in topo.GetDOs().Keys
                        .Where(v => v.DOType == DOTYPE.DC_CTRL || v.DOType == DOTYPE.DC_CTRL_PPU))
                    {
                        // Controller ADM-Preconfig importieren:
                        ADMPreconfigCtrlEntry admPreconfigCtrl = doVar.ADMPreconfig.Length >= 1 ? doVar.ADMPreconfig[0] as ADMPreconfigCtrlEntry : null;
                        // readDevices stores the controller preset in slot 0 and the encoder
                        // presets in slots 1 and 2. A preset counts only if uvdx.xml gave it an
                        // axis number.
                        if (admPreconfigCtrl != null && admPreconfigCtrl.AxNr != null)
                        {
                            // Takes the first ADM entry with that axis number. If that entry is
                            // not a controller entry, the cast gives null and the controller
                            // preset is skipped.
                            ADMCtrlEntry admCtrlEntry = topo.ADMData.ADMEntries.Find(
                                (ADMBaseEntry ent) => ent.AxNr == admPreconfigCtrl.AxNr) as ADMCtrlEntry;
                            if (admCtrlEntry != null)
                            {
                                // Drive object data is matched by name, so a DOVar whose DOVarName
                                // is not in DODats gets no DOData, address data or name.
                                DOData doVarExistDODat = topo.ADMData.DODats.Find(doDat => doDat.DOVar != null && doDat.DOVar.Name != null && doDat.DOVar.Name.Equals(doVar.DOVarName));
                                if (doVarExistDODat != null)
                                {
                                    // If the axis was already assigned to another DO, show a warning
                                    // User has to decide how to handle this case!
                                    if (admCtrlEntry.DOVar != null && admCtrlEntry.DOVar != doVar)
                                    {
                                        UpStuff.GetGlobalMessageHandler().WarningHandler(StringsUPT
                                            .ADMPreConfigImportAxAlreadyAssignetToOtherDOFormat(admCtrlEntry.AxIdentComplete,
                                            string.Join(" | ", admCtrlEntry.DOVar.AdmRepresentationDisplayString),
                                            string.Join(" | ", doVar.AdmRepresentationDisplayString)));
                                        // continue also skips this drive object's encoder presets,
                                        // so an axis that is already taken leaves both controller
                                        // and encoders unchanged.
                                        continue;
                                    }

                                    admCtrlEntry.DOData = doVarExistDODat;
                                    topo.ADMData.ConnectHWDataToDOData(admCtrlEntry);
                                    // Address data is assigned in the blue variant when the
                                    // topology contains a PPU module, and in the green variant
                                    // otherwise.
                                    if (topo != null && topo.GetComps().Exists(c => c is PPUModule))
                                    {
                                        topo.ADMData.AssignAddrDataBlue(admCtrlEntry);
                                    }
                                    else
                                    {
                                        topo.ADMData.AssignAddrDataGreen(admCtrlEntry);
                                    }
                                    // A preset axis name is taken only if it has at most 15
                                    // characters. A longer name keeps the entry's existing name.
                                    if (admPreconfigCtrl.AxName != null && admPreconfigCtrl.AxName.Length <= 15)
                                    {
                                        admCtrlEntry.AxName = admPreconfigCtrl.AxName;
                                    }
                                    admCtrlEntry.CtrlType = admPreconfigCtrl.CtrlType;
                                    if (admPreconfigCtrl.DRVNr != null)
                                    {
                                        // DRVNr counts from 1: drvnr 1 selects AddrDats[0]. The
                                        // hardware addresses and telegram type are then copied
                                        // onto the chosen address data.
                                        admCtrlEntry.AddrData = admCtrlEntry.ParentData.AddrDats[(int)admPreconfigCtrl.DRVNr.Value - 1];
                                        if (admCtrlEntry.HWData != null)
                                        {
                                            admCtrlEntry.AddrData.IOAddr = admCtrlEntry.HWData.IOAddr;
                                            admCtrlEntry.AddrData.SafetyAddr = admCtrlEntry.HWData.SafetyAddr;
                                            admCtrlEntry.AddrData.TelegramType = admCtrlEntry.HWData.TelegramType;
                                        }
                                    }
                                }
                                // The NC DO update and the modified flag are set whenever the
                                // entry was found, even if no DOData matched.
                                admCtrlEntry.ParentTopo.UpdateNCDO();
                                admCtrlEntry.SetModified();
                            }
                        }

                        // Encoder ADM-Preconfig importieren:
                        for (int i = 1; i <= 2; ++i)
                        {
                            // Slots 1 and 2 hold the encoder presets. The length check keeps a
                            // shorter preset array from being indexed past its end.
                            ADMPreconfigEncEntry admPreconfigEnc = i < doVar.ADMPreconfig.Length ? doVar.ADMPreconfig[i] as ADMPreconfigEncEntry : null;
                            if (admPreconfigEnc != null && admPreconfigEnc.AxNr != null)
                            {
                                // An encoder entry has to match both the axis number and the
                                // encoder index Idx read from uvdx.xml.
                                ADMEncEntry admEncEntry = topo.ADMData.ADMEntries.Find((ADMBaseEntry ent) =>
                                            ent is ADMEncEntry && ent.AxNr == admPreconfigEnc.AxNr && (ent as ADMEncEntry).Idx == admPreconfigEnc.Idx) as ADMEncEntry;
                                if (admEncEntry != null)
                                {
                                    // Unlike the controller path, the result is not checked, so a
                                    // drive object without DOData leaves the encoder entry with a
                                    // null DOData.
                                    DOData existDODat = topo.ADMData.DODats.Find(doDat => doDat.DOVar != null && doDat.DOVar.Name != null && doDat.DOVar.Name.Equals(doVar.DOVarName));
                                    {
                                        admEncEntry.DOData = existDODat;
                                        topo.ADMData.ConnectHWDataToDOData(admEncEntry);
                                        admEncEntry.EncType = admPreconfigEnc.EncType;
                                        admEncEntry.EncInputNr = admPreconfigEnc.EncInputNr + 1; // Kommt aus dem GSD 1-2

                                        admEncEntry.ParentTopo.UpdateNCDO();
                                        admEncEntry.SetModified();
                                    }
                                }
                            }
                        }
                    }
                    // Runs once after all drive objects, so the encoder data sees every encoder
                    // preset applied above.
                    topo.ADMData.UpdateEncEntryDats();

                    bool bEmptyNameFound = false;
                    List<Component> listCompsFound = new List<Component>();
                    // The components are copied into a list first, so CorrectCompName checks each
                    // name against the same full list.
                    foreach (Component c in topo.GetComps())
                    {
                        listCompsFound.Add(c);
                    }

                    foreach (Component c in listCompsFound)
                    {
                        // The empty name is noted before CorrectCompName runs, because that call
                        // may fill the name in.
                        if (string.IsNullOrEmpty(c.Name))
                        {
                            bEmptyNameFound = true;
                        }
                        c.CorrectCompName(listCompsFound, false);
                    }

                    if (bEmptyNameFound)
                    {
                        UpStuff.GetGlobalMessageHandler().InformationHandler(StringsUPT.TopoPropExpand); //Positions-Text beim Import
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    // Any exception, such as unreadable XML, a failed port parse or a duplicate
                    // device ID, ends up here. The message handler's result becomes the return
                    // value.
                    return UpStuff.GetGlobalMessageHandler().ExceptionExHandler(ex.Message, ex);
                }
            }
            else
            {

                // This branch covers a null unpackdir and a missing interchange.xml.
                UpStuff.GetGlobalMessageHandler().InformationHandler(StringsUPT.NoTopoInfoFormat(packFileName));
                return false;
            }
        }

        /// <summary>
        /// Counts the distinct external DQ ports of a catalog component class, including the ports
        /// of the classes it refers to through ClassRef.
        /// </summary>
        private int getCliqCountOfCompClass(SinCatalog cat, string compClass)
        {
            List<string> cliqs = new List<string>();
            getCliqCountOfCompClass(cat, compClass, cliqs);
            return cliqs.Count;
        }

        /// <summary>
        /// Walks the subcomponents of the class and adds each external port of a "DQ" port list to
        /// cliqs once. A shared list across the recursion means that a port inherited again is not
        /// counted twice.
        /// </summary>
        private void getCliqCountOfCompClass(SinCatalog cat, string compClass, List<string> cliqs)
        {
            SinCatalog.CompClass c = cat.CompClassesNode.CompClasses.Find(cls => cls.ID == compClass);
            if (c != null)
            {
                foreach (var subComp in c.SubComps)
                {
                    if (subComp.PortLists.Count > 0)
                    {
                        foreach (var pl in subComp.PortLists.FindAll(pl => pl.Type == "DQ"))
                        {
                            foreach (var port in pl.Ports)
                            {
                                if (port.Extern && !cliqs.Contains(port.Identifier))
                                {
                                    string identifier = port.Identifier;
                                    // A port with no identifier gets the first free placeholder.
                                    // Two unnamed ports become "#1" and "#2", so each of them
                                    // still adds one to the count.
                                    if (string.IsNullOrEmpty(identifier))
                                    {
                                        int i = 1;
                                        do { identifier = "#" + i++; } while (cliqs.Contains(identifier));
                                    }
                                    cliqs.Add(identifier);
                                }
                            }
                        }
                    }
                }
                // Goes on with the referenced class using the same list. An ID that is not in the
                // catalog ends the recursion, because Find then returns null.
                if (c.ClassRef != null)
                {
                    getCliqCountOfCompClass(cat, c.ClassRef, cliqs);
                }
            }
        }

        /// <summary>
        /// Searches the group tree depth first for the given ID and returns the first match, or
        /// null if no group in the tree has that ID.
        /// </summary>
        private SinCatalog.Group getCatGroup(string group, List<SinCatalog.Group> groups)
        {
            SinCatalog.Group g = null;
            foreach (SinCatalog.Group iGroup in groups)
            {
                if (iGroup.ID == group)
                {
                    g = iGroup;
                }
                else
                {
                    // If a group does not match, its subgroups are searched. A null result lets
                    // the loop go on with the next sibling.
                    g = getCatGroup(group, iGroup.SubGroups);
                }
                if (g != null)
                {
                    break;
                }
            }
            return g;
        }

        /// <summary>
        /// For each Device element, creates a topology device from the catalog, registers it under
        /// its ID, stores CU bus data and article info, and then binds its internal components to
        /// drive objects from uvdx.xml, or from the device properties if uvdx.xml is absent.
        /// Devices that the catalog cannot resolve are skipped.
        /// </summary>
        private void readDevices(Topo topo, XmlNodeList nDeviceList, XmlNode nDOsUVDX, SinCatalog baseCat)
        {
            // Groups components by drive object for this call only. The TopoDOVar objects stay
            // alive through the DOVar property of the components they are assigned to.
            Dictionary<TopoDOVar, List<Component>> dictDOs = new Dictionary<TopoDOVar, List<Component>>();
            uint iTmp = 0;
            ushort iTmp2 = 0;

            foreach (XmlElement nDevice in nDeviceList)
            {
                XmlElement nMLFB = nDevice.SelectSingleNode("OrderID/MLFB") as XmlElement;
                XmlElement nUnspecified = nDevice.SelectSingleNode("OrderID/Unspecified") as XmlElement;
                string catGroup = nDevice.GetAttribute("sincatgroup");
                string catClass = nDevice.GetAttribute("sincatclass");
                string name = nDevice.GetAttribute("Name");
                string idRef = nDevice.GetAttribute("ID");
                string sMlFB = nMLFB != null ? nMLFB.GetAttribute("Content") : null;
                string sArticleInfo = nUnspecified != null ? nUnspecified.GetAttribute("ArticleInfo") : sMlFB;
                ushort nrOfCliqs = 0;
                Device device = null;

                // Counts the DQ ports named like "X100" to "X909" with a zero in the middle. Ports
                // X100 to X105 give 6. The count is passed to a device constructor that takes it.
                foreach (XmlElement nAvPortDQ in nDevice.SelectNodes("AvailablePortDQ"))
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(nAvPortDQ.GetAttribute("Port"), "X[0-9]0[0-9]"))
                    {
                        nrOfCliqs++;
                    }
                }

                // Looks up the catalog group named by sincatgroup and in it a component with a
                // topology device whose parent class reference equals sincatclass.
                SinCatalog.Group group = baseCat.GetAllGroups().Find(g => g.ID == catGroup);
                while (group != null)
                {
                    SinCatalog.Comp comp = group.GetAllComps().Find(c => c.TopoDevice != null && catClass == c.ParentCompType.ClassRef);
                    if (comp != null)
                    {
                        Type topoDevType = comp.TopoDevice.GetType();
                        // The constructor taking the port count as ushort is preferred. Otherwise
                        // the parameterless one is used. If neither exists, device stays null.
                        ConstructorInfo cInfo = topoDevType.GetConstructor(new Type[] { typeof(ushort) });
                        if (cInfo != null)
                        {
                            device = cInfo.Invoke(new object[] { nrOfCliqs }) as Device;
                        }
                        else
                        {
                            cInfo = topoDevType.GetConstructor(Type.EmptyTypes);
                            if (cInfo != null)
                            {
                                device = cInfo.Invoke(null) as Device;
                            }
                        }
                    }
                    // With "_SPEC" class references that keep pointing at further "_SPEC" classes,
                    // this loop keeps running until a device is found or the lookup fails. A
                    // missing spec class ends the loop like any other miss.
                    if (device == null && catClass.EndsWith("_SPEC"))
                    {
                        // A "_SPEC" class is replaced by its ClassRef and the same group is
                        // searched again.
                        SinCatalog.CompClass specClass = baseCat.CompClassesNode.CompClasses.Find(c => c.ID == catClass);
                        if (specClass != null)
                        {
                            catClass = specClass.ClassRef;
                        }
                        else
                        {
                            group = null;
                        }
                    }
                    else if (device == null && group.ID.StartsWith("SGR_MOT"))
                    {
                        group = baseCat.GetAllGroups().Find(g => g.ID == "GR_MOT");
                    }
                    else
                    {
                        group = null;
                    }
                }

                // A device the catalog cannot resolve is not registered. Links that point at its
                // ID later set the connect methods' result to false.
                if (device != null)
                {
                    string basename = name;
                    int i = 1;
                    // Makes the name unique among devices read so far: a second "M1" becomes
                    // "M1_01" and a third "M1_02".
                    while (_tableIDToTopoDevice.Values.Any(d => d.Name == name) && i < int.MaxValue)
                    {
                        name = basename + string.Format("_{0:00}", i++);
                    }
                    device.Name = name;
                    device.Mlfb = sMlFB;
                    // BMK keeps the interchange ID. writeComp writes it back as SourceDeviceIDREF
                    // and TargetDeviceIDREF.
                    device.BMK = idRef;
                    // A second Device with the same ID makes Add throw, which ends the import in
                    // Read's catch.
                    _tableIDToTopoDevice.Add(idRef, device);
                    // Einstellung der Buseigenschaften spezifisch für CU (Busadresse und Subsystem laden & merken)
                    if (device.GetTopoRepresentation(null) is CUModule)
                    {
                        int busInfo;
                        int? subsystem = null;
                        int? busAddress = null;
                        XmlElement nPropBus = null;
                        XmlElement nPropBusAddr = null;
                        // The ProfiNet properties are tried first. The ProfiBus names are used
                        // only if ProfiNetID is absent, and the slave address is always taken from
                        // the same family as the ID.
                        for (int j = 0; j < 2 && nPropBus == null; ++j)
                        {
                            string nameProp = j == 0 ? "Net" : "Bus";
                            nPropBus = nDevice.SelectSingleNode(string.Format("Property[@ID='Profi{0}ID']", nameProp)) as XmlElement;
                            nPropBusAddr = nDevice.SelectSingleNode(string.Format("Property[@ID='Profi{0}SlaveAddress']", nameProp)) as XmlElement;
                        }
                        // A missing or non-numeric value leaves that slot null. Read uses slot 0
                        // as the bus subsystem and slot 1 as the slave address.
                        if (nPropBus != null && int.TryParse(nPropBus.GetAttribute("Value"), out busInfo))
                        {
                            subsystem = busInfo;
                        }
                        if (nPropBusAddr != null && int.TryParse(nPropBusAddr.GetAttribute("Value"), out busInfo))
                        {
                            busAddress = busInfo;
                        }
                        _cuBusInfos.Add(device, new int?[] { subsystem, busAddress });
                    }

                    // The article info is the Unspecified ArticleInfo if present, otherwise the
                    // MLFB content. getPortInfoWhileImport matches it against the order numbers in
                    // SystemConfiguration.xml.
                    if (sArticleInfo != null)
                    {
                        _tableDeviceToArticleInfo.Add(device, sArticleInfo);
                    }

                    {
                        // Matches property IDs such as "DriveObject.2" or "DriveObject.CULink".
                        // The val group gives the container: "2" names internal component 2, and
                        // "CULink" asks for a new CuLink.
                        foreach (XmlElement nPropDO in nDevice.SelectNodes("Property[starts-with(@ID,'DriveObject.')]"))
                        {
                            System.Text.RegularExpressions.Regex reg = new
                                System.Text.RegularExpressions.Regex(@"DriveObject.(?<val>([0-9]+)|CULink)");
                            System.Text.RegularExpressions.Match m = reg.Match(nPropDO.GetAttribute("ID"));
                            if (m.Success)
                            {
                                // The container is both the component index for this device and
                                // the suffix of its ComponentName property.
                                string sContainer = m.Groups["val"].Value;
                                string doname = nPropDO.GetAttribute("Value");
                                // With uvdx.xml present, the do element whose doname equals the
                                // property value supplies the drive object. Only the first such
                                // element is used, because of the break after it.
                                if (nDOsUVDX != null)
                                {
                                    foreach (XmlElement nDOUVDX in nDOsUVDX.SelectNodes("do"))
                                    {
                                        if (nDOUVDX.GetAttribute("doname") == doname)
                                        {
                                            TopoDOVar dictKeyDO = null;
                                            List<Component> dictValueComps = null;

                                            string sDOVarName = nDOUVDX.GetAttribute("dovar");
                                            // Drive objects are keyed by dovar name, so containers
                                            // of several devices that name the same dovar share
                                            // one TopoDOVar.
                                            dictKeyDO = dictDOs.Keys.FirstOrDefault(v => v.DOVarName == sDOVarName);

                                            if (dictKeyDO != null)
                                            {
                                                dictValueComps = dictDOs[dictKeyDO];
                                            }
                                            else
                                            {
                                                dictKeyDO = new TopoDOVar();
                                                dictKeyDO.DOVarName = sDOVarName;
                                                dictKeyDO.DOName = doname;
                                                // dotype, donr and dostate are each taken only if
                                                // they parse. Otherwise the TopoDOVar defaults stay.
                                                if (uint.TryParse(nDOUVDX.GetAttribute("dotype"), out iTmp))
                                                {
                                                    dictKeyDO.DOType = (DOTYPE)iTmp;
                                                }
                                                if (ushort.TryParse(nDOUVDX.GetAttribute("donr"), out iTmp2))
                                                {
                                                    dictKeyDO.DONr = iTmp2;
                                                }
                                                if (uint.TryParse(nDOUVDX.GetAttribute("dostate"), out iTmp))
                                                {
                                                    dictKeyDO.DOState = (DOSTATE)iTmp;
                                                }
                                                if (dictKeyDO.ADMPreconfig != null)
                                                {
                                                    // An adm_ctrl with a parseable axis number fills the
                                                    // controller preset in slot 0 and switches the
                                                    // topology to ADMMODE.ONLINE.
                                                    XmlElement nADMCtrl = nDOUVDX.SelectSingleNode("adm_ctrl") as XmlElement;
                                                    if (nADMCtrl != null)
                                                    {
                                                        ADMPreconfigCtrlEntry admconf = dictKeyDO.ADMPreconfig[0] as ADMPreconfigCtrlEntry;
                                                        // Controller type and drive number are read only
                                                        // after a valid axis number. Without axnr the whole
                                                        // adm_ctrl element is ignored.
                                                        if (uint.TryParse(nADMCtrl.GetAttribute("axnr"), out iTmp))
                                                        {
                                                            topo.ADMMode = ADMMODE.ONLINE;
                                                            admconf.AxNr = iTmp;
                                                            admconf.AxName = nADMCtrl.GetAttribute("axname");
                                                            if (uint.TryParse(nADMCtrl.GetAttribute("ctrltype"), out iTmp))
                                                            {
                                                                admconf.ModType = iTmp;
                                                            }
                                                            if (uint.TryParse(nADMCtrl.GetAttribute("drvnr"), out iTmp))
                                                            {
                                                                admconf.DRVNr = iTmp;
                                                            }
                                                        }
                                                    }
                                                    foreach (XmlElement nADMEnc in nDOUVDX.SelectNodes("adm_enc"))
                                                    {
                                                        // encnr selects an encoder slot shifted by one. With
                                                        // a preset array of length 3, encnr 0 and 1 fill
                                                        // slots 1 and 2, and encnr 2 is rejected.
                                                        if (uint.TryParse(nADMEnc.GetAttribute("encnr"), out iTmp) && iTmp >= 0 && iTmp < dictKeyDO.ADMPreconfig.Length - 1)
                                                        {
                                                            ADMPreconfigEncEntry admconf = dictKeyDO.ADMPreconfig[iTmp + 1] as ADMPreconfigEncEntry;
                                                            if (uint.TryParse(nADMEnc.GetAttribute("axnr"), out iTmp))
                                                            {
                                                                topo.ADMMode = ADMMODE.ONLINE;
                                                                admconf.AxNr = iTmp;
                                                                if (uint.TryParse(nADMEnc.GetAttribute("enctype"), out iTmp))
                                                                {
                                                                    admconf.ModType = iTmp;
                                                                }
                                                                if (uint.TryParse(nADMEnc.GetAttribute("idx"), out iTmp))
                                                                {
                                                                    admconf.Idx = iTmp;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                dictValueComps = new List<Component>();
                                                dictDOs.Add(dictKeyDO, dictValueComps);
                                            }

                                            // The device property ComponentName.<container> gives
                                            // the name to look for among the compname attributes
                                            // of the do element's children.
                                            XmlElement nPropCompName = nDevice.SelectSingleNode(string.Format("Property[@ID='ComponentName.{0}']", sContainer)) as XmlElement;
                                            if (nPropCompName == null) // Im UVDX bei IceCube als Treiber: Komponente "SIM" ist nicht vorhanden
                                            {
                                                // Only the do loop is left. The drive object stays
                                                // registered in dictDOs without components.
                                                break;
                                            }
                                            foreach (XmlElement nComponent in nDOUVDX.ChildNodes)
                                            {
                                                if (nComponent.GetAttribute("compname") == nPropCompName.GetAttribute("Value"))
                                                {
                                                    Component comp = null;
                                                    uint compNr = 0;
                                                    // A numeric container counts from 1: "2" selects
                                                    // compOfDevice[1]. A HUB always uses its single hub
                                                    // module, whatever the number.
                                                    if (uint.TryParse(sContainer, out iTmp))
                                                    {
                                                        compNr = iTmp;
                                                    }
                                                    if (compNr > 0)
                                                    {
                                                        ComponentList compOfDevice = device.GetInternalComps();
                                                        if (device is HUB)
                                                        {
                                                            comp = (device as HUB).Hub;
                                                        }
                                                        else
                                                        {
                                                            // A container number larger than the number of
                                                            // internal components gives null, and the component
                                                            // search below ends with nothing added.
                                                            comp = (compOfDevice.Count >= compNr) ? compOfDevice[(int)compNr - 1] : null;
                                                        }
                                                    }
                                                    else if (sContainer == "CULink")
                                                    {
                                                        // The new CuLink is registered under the device's NX
                                                        // module, so that Read reuses it instead of creating
                                                        // another.
                                                        comp = new CuLink();
                                                        _cuLinkToNXTable.Add((device as NX).Nx, comp as CuLink);
                                                    }
                                                    if (comp == null)
                                                    {
                                                        break;
                                                    }
                                                    // Fix für INF03649.INS
                                                    if (comp is HubModule && compNr == 2 && ushort.TryParse(nComponent.GetAttribute("compnr"), out iTmp2))
                                                    {
                                                        (comp as HubModule).CompNr2 = iTmp2;
                                                        // For the second container of a hub module, only
                                                        // CompNr2 is stored. Name, description and DOVar
                                                        // stay as set for container 1, and the module is not
                                                        // added to the list a second time.
                                                        break;
                                                    }
                                                    // Ende Fix für INF03649.INS
                                                    comp.Name = nComponent.GetAttribute("compname");
                                                    comp.Desc = nComponent.GetAttribute("desc");
                                                    if (ushort.TryParse(nComponent.GetAttribute("compnr"), out iTmp2))
                                                    {
                                                        comp.CompNr = iTmp2;
                                                    }
                                                    // State and SM number are set only on components
                                                    // that implement the matching interface and only if
                                                    // the attribute parses as ushort.
                                                    if (comp is ICompStateComp && ushort.TryParse(nComponent.GetAttribute("compstate"), out iTmp2))
                                                    {
                                                        (comp as ICompStateComp).CompState = (COMPSTATE)iTmp2;
                                                    }
                                                    if (comp is ISmNrComp && ushort.TryParse(nComponent.GetAttribute("sm"), out iTmp2))
                                                    {
                                                        (comp as ISmNrComp).SmNr = iTmp2;
                                                    }
                                                    // Assigning the DOVar is what ties the component to
                                                    // the drive object for the topology after this
                                                    // method ends.
                                                    if (comp is DOCompBase)
                                                    {
                                                        (comp as DOCompBase).DOVar = dictKeyDO;
                                                    }
                                                    dictValueComps.Add(comp);
                                                    break;
                                                }
                                            }
                                            // Leaves the do loop after the first do element whose
                                            // doname matched.
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    List<Component> dictValueComps = null;
                                    TopoDOVar dictKeyDO = null;
                                    // Without uvdx.xml, drive objects are keyed by the doname
                                    // property value and carry no dovar name, type, number or ADM
                                    // preset.
                                    dictKeyDO = dictDOs.Keys.FirstOrDefault(v => v.DOName == doname);

                                    if (dictKeyDO != null)
                                    {
                                        dictValueComps = dictDOs[dictKeyDO];
                                    }
                                    else
                                    {
                                        dictKeyDO = new TopoDOVar();
                                        dictKeyDO.DOName = doname;
                                        dictValueComps = new List<Component>();
                                        dictDOs.Add(dictKeyDO, dictValueComps);
                                    }

                                    XmlElement nPropCompName = nDevice.SelectSingleNode(string.Format("Property[@ID='ComponentName.{0}']", sContainer)) as XmlElement;
                                    if (nPropCompName != null)
                                    {
                                        Component comp = null;
                                        uint compNr = 0;
                                        if (uint.TryParse(sContainer, out iTmp))
                                        {
                                            compNr = iTmp;
                                        }
                                        if (compNr > 0)
                                        {
                                            ComponentList compOfDevice = device.GetInternalComps();
                                            if (device is HUB)
                                            {
                                                comp = (device as HUB).Hub;
                                            }
                                            else
                                            {
                                                comp = (compOfDevice.Count >= compNr) ? compOfDevice[(int)compNr - 1] : null;
                                            }
                                        }
                                        else if (sContainer == "CULink")
                                        {
                                            comp = new CuLink();
                                            _cuLinkToNXTable.Add((device as NX).Nx, comp as CuLink);
                                        }
                                        if (comp != null)
                                        {
                                            comp.Name = nPropCompName.GetAttribute("Value");
                                            if (comp is DOCompBase)
                                            {
                                                (comp as DOCompBase).DOVar = dictKeyDO;
                                                // Here the DO type comes from the first DO component
                                                // assigned, by way of PreferedDOType, as long as the
                                                // type is still UNKNOWN.
                                                if (dictKeyDO.DOType == DOTYPE.UNKNOWN)
                                                {
                                                    dictKeyDO.DOType = (comp as DOCompBase).PreferedDOType;
                                                }
                                            }
                                        }
                                        dictValueComps.Add(comp);

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void readCfg(SysConfig cfg, XmlDocument xmlDocCfg)
        {
            // local-name() matches the elements whatever namespace they are in. Every
            // UnknownDeviceDefinition becomes a DeviceDef, and every Ports child of it a PortDef.
            foreach (XmlElement nUnkDef in xmlDocCfg.DocumentElement.SelectNodes("//*[local-name()='UnknownDeviceDefinition']"))
            {
                SysConfig.DeviceDef unkDef = new SysConfig.DeviceDef();
                cfg.DeviceDefinitions.Add(unkDef);
                unkDef.Type = nUnkDef.GetAttribute("Type");
                unkDef.OrderNr = nUnkDef.GetAttribute("OrderNumber");

                foreach (XmlElement nPort in nUnkDef.SelectNodes("*[local-name()='Ports']"))
                {
                    uint iTmp = 0;
                    SysConfig.DeviceDef.PortDef portdef = new SysConfig.DeviceDef.PortDef();
                    unkDef.Ports.Add(portdef);
                    portdef.Type = nPort.GetAttribute("Type");
                    portdef.Name = nPort.GetAttribute("Name");

                    // SubComponent and Number keep 0 if missing or not numeric. getConn later
                    // reads both as 1-based values.
                    if (uint.TryParse(nPort.GetAttribute("SubComponent"), out iTmp))
                    {
                        portdef.SubComp = iTmp;
                    }
                    if (uint.TryParse(nPort.GetAttribute("Number"), out iTmp))
                    {
                        portdef.Number = iTmp;
                    }
                }
            }
        }

        /// <summary>
        /// Connects every DQ link whose source is sID to its target, then goes on from the target:
        /// onward along DQ if it has more than one DQ connection, and along analog and power links
        /// if it has such connections. Returns false if any target ID was not read or any deeper
        /// link failed.
        /// </summary>
        private bool connectDQ(XmlNode nDQTopo, string sID, Device sDevice)
        {
            bool bSucc = true;
            // The ID is inserted into the XPath literal as it is, between single quotes.
            foreach (XmlElement nLink in nDQTopo.SelectNodes(string.Format("LinkDQ[@SourceDeviceIDREF='{0}']", sID)))
            {
                string idRef = nLink.GetAttribute("TargetDeviceIDREF");
                string srcPortName = nLink.GetAttribute("SourcePort");
                string trgPortName = nLink.GetAttribute("TargetPort");
                Device targetDevice = _tableIDToTopoDevice.ContainsKey(idRef) ? _tableIDToTopoDevice[idRef] : null;
                if (targetDevice != null)
                {
                    Component trgCd = targetDevice.GetTopoRepresentation(null);
                    // Only targets whose topology representation is a DQ component are connected.
                    // Other targets are skipped without affecting the result.
                    if (trgCd is ICliqComp)
                    {
                        PortInfo portInfRef = getPortInfoWhileImport(CONNECTIONTYPE.DQ, srcPortName, sDevice, sDevice.ParentSlave);
                        PortInfo portInfTrg = getPortInfoWhileImport(CONNECTIONTYPE.DQ, trgPortName, targetDevice, sDevice.ParentSlave);
                        Connection connRef = getConn(sDevice, portInfRef);
                        Connection connTrg = getConn(targetDevice, portInfTrg);
                        // A port that did not resolve, or a connection that refuses the target, is
                        // skipped without setting the result to false.
                        if (connRef != null && connRef.CanConnect(trgCd))
                        {
                            connRef.Comp = trgCd;
                            // The target port becomes the only uplink of the target: its previous
                            // uplink flag is cleared first.
                            if (connTrg is Cliq)
                            {
                                Cliq oldUp = targetDevice.GetTopoRepresentation(null).GetUpLink();
                                if (oldUp != null)
                                {
                                    oldUp.Uplink = false;
                                }
                                (connTrg as Cliq).Uplink = true;
                            }
                            // A target with a single DQ connection has only its uplink, so there
                            // is nothing further to follow along DQ.
                            if (targetDevice.GetConnections().Count(c => c.Type == CONNECTIONTYPE.DQ) > 1)
                            {
                                bSucc &= connectDQ(nDQTopo, idRef, targetDevice);
                            }
                            // Analog links are stored as LinkDQ elements in the same TopologyDQ
                            // node, so the DQ topology node is passed on.
                            if (targetDevice.GetConnections().Any(c => (c.Type & CONNECTIONTYPE.ANALOG) == CONNECTIONTYPE.ANALOG))
                            {
                                bSucc &= connectAnalog(nDQTopo, idRef, targetDevice);
                            }
                            if (targetDevice.GetConnections().Any(c => (c.Type & CONNECTIONTYPE.POWER) == CONNECTIONTYPE.POWER))
                            {
                                bSucc &= connectPower(nDQTopo.OwnerDocument.SelectSingleNode("//TopologyPower"), idRef, targetDevice);
                            }
                        }
                    }
                }
                else
                {
                    bSucc = false;
                }
            }
            return bSucc;
        }

        /// <summary>
        /// Looks for LinkDQ elements with sID as source first and as target second. The break stops
        /// after the first direction that has links, so a device is never handled in both
        /// directions.
        /// </summary>
        private bool connectAnalog(XmlNode nAnalogTopo, string sID, Device sDevice)
        {
            bool bSucc = true;
            string[] sDirection = { "Source", "Target" };
            for (int i = 0; i < 2; ++i)
            {
                XmlNodeList nAnalogTopoList = nAnalogTopo.SelectNodes(string.Format("LinkDQ[@{0}DeviceIDREF='{1}']", sDirection[i], sID));
                if (nAnalogTopoList.Count > 0)
                {
                    foreach (XmlElement nLink in nAnalogTopoList)
                    {
                        // The peer ID is on the opposite side: for i = 0 this reads
                        // TargetDeviceIDREF and takes SourcePort for the device's own port.
                        string idRef = nLink.GetAttribute(string.Format("{0}DeviceIDREF", sDirection[(i + 1) % 2]));
                        string portName = nLink.GetAttribute(string.Format("{0}Port", sDirection[i]));
                        PortInfo portInf = getPortInfoWhileImport(CONNECTIONTYPE.ANALOG, portName, sDevice, sDevice.ParentSlave);
                        if (portInf != null)
                        {
                            Connection conn = getConn(sDevice, portInf);
                            Device targetDevice = _tableIDToTopoDevice.ContainsKey(idRef) ? _tableIDToTopoDevice[idRef] : null;
                            if (targetDevice != null)
                            {
                                Component trgCd = targetDevice.GetTopoRepresentation(null);
                                // Motor encoder targets are not connected here, and their power
                                // links are not followed.
                                if (conn != null && conn.CanConnect(trgCd) && !(targetDevice is MotEnc))
                                {
                                    conn.Comp = trgCd;
                                    if (conn.Comp != null)
                                    {
                                        bSucc &= connectPower(nAnalogTopo.OwnerDocument.SelectSingleNode("//TopologyPower"), idRef, targetDevice);
                                    }
                                }
                            }
                            else
                            {
                                bSucc = false;
                            }
                        }
                    }
                    // Ends the direction loop once any link was found for this direction.
                    break;
                }
            }
            return bSucc;
        }

        /// <summary>
        /// Connects the power links of sID, as source first and otherwise as target, with the same
        /// direction rule as connectAnalog, and recurses into each connected target. Returns false
        /// if a referenced device was not read.
        /// </summary>
        private bool connectPower(XmlNode nPowerTopo, string sID, Device sDevice)
        {
            bool bSucc = true;
            // A package without power links may have no TopologyPower element.
            if (nPowerTopo != null)
            {
                string[] sDirection = { "Source", "Target" };
                for (int i = 0; i < 2; ++i)
                {
                    // For i = 0 the device's own port is SourcePort and the peer is
                    // TargetDeviceIDREF. For i = 1 the roles are swapped.
                    XmlNodeList nPowerTopoList = nPowerTopo.SelectNodes(string.Format("LinkPower[@{0}DeviceIDREF='{1}']", sDirection[i], sID));
                    if (nPowerTopoList.Count > 0)
                    {
                        foreach (XmlElement nLink in nPowerTopoList)
                        {
                            string idRef = nLink.GetAttribute(string.Format("{0}DeviceIDREF", sDirection[(i + 1) % 2]));
                            string portName = nLink.GetAttribute(string.Format("{0}Port", sDirection[i]));
                            PortInfo portInf = getPortInfoWhileImport(CONNECTIONTYPE.POWER, portName, sDevice, sDevice.ParentSlave);
                            if (portInf != null)
                            {
                                Connection conn = getConn(sDevice, portInf);
                                Device targetDevice = _tableIDToTopoDevice.ContainsKey(idRef) ? _tableIDToTopoDevice[idRef] : null;
                                if (targetDevice != null)
                                {
                                    Component trgCd = targetDevice.GetTopoRepresentation(null);
                                    // Only targets with a power, analog HF or HLA interface are
                                    // connected, and only over a resolved connection that accepts
                                    // them.
                                    if ((trgCd is IPowerComp || trgCd is IAnalogHFComp || trgCd is IPowerHLAComp) && conn != null && conn.CanConnect(trgCd))
                                    {
                                        conn.Comp = trgCd;
                                        if (conn.Comp != null)
                                        {
                                            // Goes on from the connected target, so a whole power
                                            // chain is connected from one entry point.
                                            bSucc &= connectPower(nPowerTopo, idRef, targetDevice);
                                        }
                                    }
                                }
                                else
                                {
                                    bSucc = false;
                                }
                            }
                        }
                        // Like connectAnalog, stops after the first direction that had links.
                        break;
                    }
                }
            }
            return bSucc;
        }

        /// <summary>
        /// Finds the catalog port for a port name. The catalog info object is read by reflection
        /// from the device, or from the internal component of a single-component device. If the
        /// device's article info matches a SystemConfiguration definition, that definition's index
        /// and subcomponent override the catalog values.
        /// </summary>
        private PortInfo getPortInfoWhileImport(CONNECTIONTYPE type, string portName, Device device, Slave slave)
        {
            PortInfo portinfo = null;
            CatInfo catInfo = null;
            object catInfoOwner = device;
            // The property is looked up by name, so a device type without it falls back to its
            // internal component and otherwise ends with no port info.
            PropertyInfo pCatInfo = device.GetType().GetProperty("SinamicsCatInfo");
            if (pCatInfo == null && device is SingleCompDevice)
            {
                catInfoOwner = (device as SingleCompDevice).InternalComp;
                pCatInfo = catInfoOwner.GetType().GetProperty("SinamicsCatInfo");
            }
            if (pCatInfo != null)
            {
                // The value is read from the object the property was found on.
                catInfo = pCatInfo.GetValue(catInfoOwner, new object[0]) as CatInfo;
            }

            SinCatalog cat = slave.Catalog;
            if (cat != null && catInfo != null)
            {
                // The first catalog class of the device that knows the port wins.
                foreach (string catName in catInfo.Classes)
                {
                    portinfo = cat.GetPortInfo(catName, type, portName);
                    if (portinfo != null)
                    {
                        break;
                    }
                }
                // The override applies only after the catalog found the port, so a port that is
                // only in SystemConfiguration.xml gives null.
                if (portinfo != null && _tableDeviceToArticleInfo.ContainsKey(device))
                {
                    string articleInfo = _tableDeviceToArticleInfo[device];
                    SysConfig.DeviceDef def = _sysCfg.DeviceDefinitions.Find(unkDef => unkDef.OrderNr == articleInfo);
                    if (def != null)
                    {
                        string sType = null;
                        // DQ is compared for equality, while analog and power are tested as flags,
                        // so a combined type that is not plain DQ maps to "Analog" or "Power".
                        if (type == CONNECTIONTYPE.DQ)
                        {
                            sType = "DriveCLiQ";
                        }
                        else if ((type & CONNECTIONTYPE.ANALOG) == CONNECTIONTYPE.ANALOG)
                        {
                            sType = "Analog";
                        }
                        else if ((type & CONNECTIONTYPE.POWER) == CONNECTIONTYPE.POWER)
                        {
                            sType = "Power";
                        }
                        foreach (var port in def.Ports)
                        {
                            // The first definition port with the same type string and name sets
                            // the 1-based index and subcomponent that getConn uses.
                            if (port.Type == sType && port.Name == portName)
                            {
                                portinfo.Idx = port.Number;
                                portinfo.SubCompNr = port.SubComp;
                                portinfo.Type = type;
                                portinfo.Identifier = portName;
                                break;
                            }
                        }
                    }
                }
            }
            return portinfo;
        }

        /// <summary>
        /// Finds the catalog port of a component the other way round: by the device's class, the
        /// component's type and index, and a port index. The catalog info is taken as in
        /// getPortInfoWhileImport, and the catalog from the component's parent slave.
        /// </summary>
        private PortInfo getPortInfoWhileExport(CONNECTIONTYPE type, Component comp, uint portIdx = 0)
        {
            PortInfo portinfo = null;
            CatInfo catInfo = null;
            object catInfoOwner = comp.Device;
            PropertyInfo pCatInfo = comp.Device.GetType().GetProperty("SinamicsCatInfo");
            if (pCatInfo == null && comp.Device is SingleCompDevice)
            {
                catInfoOwner = (comp.Device as SingleCompDevice).InternalComp;
                pCatInfo = catInfoOwner.GetType().GetProperty("SinamicsCatInfo");
            }
            if (pCatInfo != null)
            {
                catInfo = pCatInfo.GetValue(catInfoOwner, new object[0]) as CatInfo;
            }

            SinCatalog cat = comp.ParentSlave.Catalog;
            if (cat != null && catInfo != null)
            {
                foreach (string catName in catInfo.Classes)
                {
                    // portIdx defaults to 0. The DQ branch of writeComp passes the connection
                    // index plus one.
                    portinfo = cat.GetPortInfo(catName, (int)comp.ClassDeviceType, (int)comp.Index, type, portIdx);
                    if (portinfo != null)
                    {
                        break;
                    }
                }
            }
            return portinfo;
        }

        /// <summary>
        /// Turns a port info into a connection: the subcomponent selects the internal component and
        /// the 1-based port index selects the connection. Hub modules use their own index layout.
        /// Returns null when there is no port info.
        /// </summary>
        private Connection getConn(CompDevBase cd, PortInfo portinfo)
        {
            Component comp = null;
            if (portinfo != null)
            {
                if (cd is Device)
                {
                    // SubCompNr counts from 1: subcomponent 2 is GetInternalComps()[1]. A HUB
                    // always uses index 0.
                    comp = (cd as Device).GetInternalComps()[(int)((cd is HUB) ? 0 : portinfo.SubCompNr - 1)];
                } else
                {
                    comp = cd as Component;
                }

                // Port 3 of an ordinary component becomes connection index 2.
                uint idx = portinfo.Idx.Value - 1;
                // Hub modules use other indices: subcomponent 1 port 3 maps to 5, and subcomponent
                // 2 port p maps to 6 - p, so port 2 becomes 4.
                if (comp is HubModule && portinfo.SubCompNr == 1 && portinfo.Idx == 3)
                {
                    idx = 5;
                }
                else if (comp is HubModule && portinfo.SubCompNr == 2)
                {
                    idx = 6 - portinfo.Idx.Value;
                }
                // The type masked with MASK_INDIRECTION has to equal the port type exactly before
                // the index is compared.
                return comp.GetConnections().FindAll(c => (c.Type & CONNECTIONTYPE.MASK_INDIRECTION) == portinfo.Type).Find(c => c.Index == idx);
            }
            return null;
        }

        /// <summary>
        /// Walks the connections of the component's device depth first and writes one LinkPower
        /// element into elPower for each power connection, and one LinkDQ element into elTopo for
        /// each other connection. Each link uses device BMKs as IDREFs. Every device reached is
        /// collected once in devices.
        /// </summary>
        private void writeComp(Component comp, XmlElement elTopo, XmlElement elPower, List<Device> devices)
        {
            Device device = comp.Device;
            if (device != null)
            {
                // The devices list only collects devices and does not stop the walk: every
                // connected component is visited through the recursion at the end.
                if (!devices.Contains(device))
                {
                    devices.Add(device);
                }

                foreach (Connection conn in device.GetConnections())
                {
                    if (conn.Comp != null)
                    {
                        // Power connections take both port names from the catalog with the default
                        // port index 0. A target the catalog does not know is written as "X?".
                        if ((conn.Type & CONNECTIONTYPE.POWER) == CONNECTIONTYPE.POWER)
                        {
                            XmlElement nPowerTopo = elPower.OwnerDocument.CreateElement("LinkPower");
                            string srcPortName = getPortInfoWhileExport(conn.Type, conn.ParentComp)?.Identifier;
                            string trgPortName = getPortInfoWhileExport(conn.Type, conn.Comp)?.Identifier;
                            if (trgPortName == null) trgPortName = "X?";
                            nPowerTopo.SetAttribute("SourcePort",  srcPortName);
                            nPowerTopo.SetAttribute("SourceDeviceIDREF", comp.Device.BMK);
                            nPowerTopo.SetAttribute("TargetPort", trgPortName);
                            nPowerTopo.SetAttribute("TargetDeviceIDREF", conn.Comp.Device.BMK);
                            elPower.AppendChild(nPowerTopo);
                        }
                        else if (conn.Comp.Device != null)
                        {
                            XmlElement nDQTopo = elTopo.OwnerDocument.CreateElement("LinkDQ");

                            // For DQ, the source port is the connection's own name and the target
                            // port is the name of the target's uplink.
                            string srcPortName = conn.Name;
                            string trgPortName = (conn.Type == CONNECTIONTYPE.DQ) ? conn.Comp.GetUpLink().Name : null;
                            if (conn.Type != CONNECTIONTYPE.DQ)
                            {
                                // Analog and other non-DQ links take both port names from the
                                // catalog, with the port index counted from 1.
                                srcPortName = getPortInfoWhileExport(conn.Type, conn.ParentComp, conn.Index + 1)?.Identifier;
                                trgPortName = getPortInfoWhileExport(conn.Type, conn.Comp, conn.Index + 1)?.Identifier;
                            }
                            if (trgPortName == null) trgPortName = "X?";

                            nDQTopo.SetAttribute("SourcePort", srcPortName);
                            nDQTopo.SetAttribute("SourceDeviceIDREF", comp.Device.BMK);
                            nDQTopo.SetAttribute("TargetPort", trgPortName);
                            nDQTopo.SetAttribute("TargetDeviceIDREF", conn.Comp.Device.BMK);
                            elTopo.AppendChild(nDQTopo);
                        }
                        // Goes on with the connected component, so everything reachable from the
                        // first component is written.
                        writeComp(conn.Comp, elTopo, elPower, devices);
                    }
                }
            }
        }

        /// <summary>
        /// Filled by readCfg and searched by order number in getPortInfoWhileImport.
        /// </summary>
        private SysConfig _sysCfg = new SysConfig();
        /// <summary>
        /// Article info or MLFB of each device read, keyed by device.
        /// </summary>
        private Dictionary<Device, string> _tableDeviceToArticleInfo = new Dictionary<Device, string>();
        /// <summary>
        /// For each CU device: slot 0 is the subsystem and slot 1 the bus slave address. Either may
        /// be null.
        /// </summary>
        private Dictionary<Device, int?[]> _cuBusInfos = new Dictionary<Device, int?[]>();
        /// <summary>
        /// The only way to turn an interchange device ID into its device. Filled in readDevices
        /// before any link is resolved.
        /// </summary>
        private Dictionary<string, Device> _tableIDToTopoDevice = new Dictionary<string, Device>();
        /// <summary>
        /// CuLinks made for "DriveObject.CULink" properties, keyed by NX module so that Read can
        /// attach them to the uplink port.
        /// </summary>
        private Dictionary<NXModule, CuLink> _cuLinkToNXTable = new Dictionary<NXModule, CuLink>();

        /// <summary>
        /// The definitions of unknown devices read from SystemConfiguration.xml, held in memory.
        /// </summary>
        public class SysConfig
        {
            public List<DeviceDef> DeviceDefinitions = new List<DeviceDef>();
            /// <summary>
            /// Type and OrderNr are copied from the Type and OrderNumber attributes. OrderNr is
            /// compared with a device's article info.
            /// </summary>
            public class DeviceDef
            {
                public string Type;
                public string OrderNr;
                public List<PortDef> Ports = new List<PortDef>();
                /// <summary>
                /// Type is the port kind string, such as "Analog" or "Power". Name is compared with
                /// the port name from the link. SubComp and Number are 1-based and become
                /// PortInfo.SubCompNr and Idx.
                /// </summary>
                public class PortDef
                {
                    public string Type;
                    public uint SubComp;
                    public string Name;
                    public uint Number;
                }
            }
        }
    }
}
