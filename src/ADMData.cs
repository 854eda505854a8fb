using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using UPRes;
using UPTX;
using UPVerify;

namespace UPTData
{
    /// <summary>
    /// Axis/drive mapping of a topology. Each of the 31 axes (AxDats) has a controller row and two
    /// encoder rows; a row points to a drive address slot (AddrDats, DR1..DR31), to the DO slot of
    /// the topology (DODats) and to the hardware data of that slot (HWDats). DOs that no axis row
    /// uses get a non-axis row.
    /// </summary>
    [Serializable]
    public class ADMData : ADMObject
    {
        /// <summary>
        /// Number of axes and of drive address slots, as offered by the AX1..AX31 and DR1..DR31
        /// choices.
        /// </summary>
        private const int SLOT_COUNT = 31;

        private AxData[] _axDats;
        private AddrData[] _addrDats;
        private DODataList _doDats = new DODataList();
        private HWDataList _hwDats = new HWDataList();
        private List<ADMBaseEntry> _entries = new List<ADMBaseEntry>();

        public ADMData(Topo topo)
        {
            ParentObject = topo;
            initSlots();
            createAxisEntries();
        }

        #region properties
        public Topo ParentTopo
        {
            get { return ParentObject as Topo; }
        }

        /// <summary>
        /// Rows of the ADM table: per axis the controller row and its encoder rows, then the
        /// non-axis rows.
        /// </summary>
        public List<ADMBaseEntry> ADMEntries
        {
            get { return _entries; }
        }

        public DODataList DODats
        {
            get { return _doDats; }
            set { _doDats = value ?? new DODataList(); }
        }

        public AxData[] AxDats
        {
            get { return _axDats; }
        }

        public AddrData[] AddrDats
        {
            get { return _addrDats; }
        }

        /// <summary>
        /// Hardware data of the DO slots (address, safety address, telegram per bus, slave and
        /// slot), as read from a drive archive.
        /// </summary>
        public HWDataList HWDats
        {
            get { return _hwDats; }
        }

        /// <summary>
        /// State of the whole table, taken from the controller rows that have a drive: NONE when
        /// there is none, USERDEFINED when one of them is user defined, BLUE when all follow the
        /// DP slot order, GREEN otherwise.
        /// </summary>
        public ADMENTRYSTATE State
        {
            get
            {
                List<ADMBaseEntry> assigned = _entries.FindAll(e => e is ADMCtrlEntry && e.AddrData != null);
                if (assigned.Count == 0)
                    return ADMENTRYSTATE.NONE;
                if (assigned.Exists(e => (e.State & ADMENTRYSTATE.USERDEFINED) == ADMENTRYSTATE.USERDEFINED))
                    return ADMENTRYSTATE.USERDEFINED;
                if (assigned.TrueForAll(e => (e.State & ADMENTRYSTATE.BLUE) == ADMENTRYSTATE.BLUE))
                    return ADMENTRYSTATE.BLUE;
                return ADMENTRYSTATE.GREEN;
            }
        }
        #endregion

        #region list building
        /// <summary>
        /// Builds the rows from the axis data: a row gets the drive slot named by its axis
        /// (CtrlNr, EncNrs), the DO whose hardware data carries that slot's I/O address, and that
        /// hardware data.
        /// </summary>
        public void GenerateADMEntryList()
        {
            lock (((ICollection)_entries).SyncRoot)
            {
                createAxisEntries();
                foreach (ADMBaseEntry ent in _entries)
                {
                    ent.DOData = getDODataOfAddrData(ent.AddrData);
                    ConnectHWDataToDOData(ent);
                }
                updateNonAxEntries();
            }
            UpdateStates();
        }

        /// <summary>
        /// Links the row to the hardware data at the bus, slave and slot of its DO.
        /// </summary>
        public void ConnectHWDataToDOData(ADMBaseEntry ent)
        {
            DOData dat = ent.DOData;
            ent.HWData = dat == null ? null : _hwDats.Find(hw => hw.Bus == dat.Bus && hw.Slave == dat.Slave && hw.Slot == dat.Slot);
        }

        /// <summary>
        /// DP number of every DO slot: the DOs in slot order (bus 3 first, see DOData.CompareTo)
        /// are numbered 1..31; 0 for those beyond.
        /// </summary>
        public Dictionary<DOData, uint> GetDPSlotList()
        {
            List<DOData> sorted = new List<DOData>(_doDats);
            sorted.Sort();
            Dictionary<DOData, uint> dpSlots = new Dictionary<DOData, uint>();
            for (int i = 0; i < sorted.Count; i++)
            {
                if (!dpSlots.ContainsKey(sorted[i]))
                    dpSlots.Add(sorted[i], i < _addrDats.Length ? (uint)(i + 1) : 0);
            }
            return dpSlots;
        }

        /// <summary>
        /// Blue assignment: the row's DO gets the drive slot of its DP number.
        /// </summary>
        public void AssignAddrDataBlue(ADMBaseEntry ent)
        {
            uint dpNr = 0;
            if (ent.DOData != null)
                GetDPSlotList().TryGetValue(ent.DOData, out dpNr);
            ent.AddrData = getAddrData(dpNr);
            copyHWDataToAddrData(ent);
            ent.State = (ent.State & ADMENTRYSTATE.USERDEFINED) | (ent.AddrData != null ? ADMENTRYSTATE.BLUE : ADMENTRYSTATE.NONE);
        }

        /// <summary>
        /// Green assignment: the row's DO gets the lowest drive slot that no other controller row
        /// uses.
        /// </summary>
        public void AssignAddrDataGreen(ADMBaseEntry ent)
        {
            ent.AddrData = ent.DOData == null ? null :
                _addrDats.FirstOrDefault(addr => !_entries.Exists(e => e != ent && e is ADMCtrlEntry && e.AddrData == addr));
            copyHWDataToAddrData(ent);
            ent.State = (ent.State & ADMENTRYSTATE.USERDEFINED) | (ent.AddrData != null ? ADMENTRYSTATE.GREEN : ADMENTRYSTATE.NONE);
        }

        /// <summary>
        /// Encoder rows follow the drives: an encoder row with a DO uses the drive slot of the
        /// controller row of that DO. The axis data then take the drive numbers of their rows, and
        /// a DO that an axis row took over loses its non-axis row.
        /// </summary>
        public void UpdateEncEntryDats()
        {
            lock (((ICollection)_entries).SyncRoot)
            {
                foreach (ADMEncEntry enc in _entries.OfType<ADMEncEntry>())
                {
                    ADMBaseEntry drive = enc.DOData == null ? null :
                        _entries.Find(e => e is ADMCtrlEntry && e.DOData == enc.DOData && e.AddrData != null);
                    enc.AddrData = drive == null ? null : drive.AddrData;
                    ConnectHWDataToDOData(enc);
                }
                syncAxDats();
                updateNonAxEntries();
            }
        }

        /// <summary>
        /// A row with a drive slot is BLUE when the slot is the DP number of its DO, else GREEN;
        /// without a slot it is NONE. USERDEFINED is kept. The non-axis rows follow the DOs.
        /// </summary>
        public void UpdateStates()
        {
            lock (((ICollection)_entries).SyncRoot)
            {
                Dictionary<DOData, uint> dpSlots = GetDPSlotList();
                foreach (ADMBaseEntry ent in _entries)
                {
                    ADMENTRYSTATE state = ent.State & ADMENTRYSTATE.USERDEFINED;
                    if (ent.AddrData != null)
                    {
                        uint dpNr;
                        state |= ent.DOData != null && dpSlots.TryGetValue(ent.DOData, out dpNr) && dpNr == ent.AddrData.Nr
                            ? ADMENTRYSTATE.BLUE : ADMENTRYSTATE.GREEN;
                    }
                    ent.State = state;
                }
                updateNonAxEntries();
            }
        }

        /// <summary>
        /// The axis row of a row (the controller row of its axis), found by value so that rows of
        /// a copy resolve to the rows of this table; a non-axis row resolves to the row of the same
        /// DO variable.
        /// </summary>
        public ADMBaseEntry GetAxEntry(ADMBaseEntry ent)
        {
            if (ent == null)
                return null;
            if (ent.AxNr.HasValue)
                return _entries.Find(e => e is ADMCtrlEntry && e.AxNr == ent.AxNr);
            string varName = ent.DOVar == null ? null : ent.DOVar.Name;
            return _entries.Find(e => e is ADMNonAxEntry && e.DOVar != null && e.DOVar.Name == varName);
        }
        #endregion

        #region verification
        /// <summary>
        /// The DO list of an archive (p978) must name each DO number of a slave once and agree
        /// with the DO numbers of the topology.
        /// </summary>
        public bool Check978Valide()
        {
            foreach (DOData dat in _doDats.FindAll(d => d.DONrImport978 != 0))
            {
                bool twice = _doDats.Exists(d => d != dat && d.Bus == dat.Bus && d.Slave == dat.Slave && d.DONrImport978 == dat.DONrImport978);
                bool differs = dat.DOVar != null && dat.DOVar.DONr.HasValue && dat.DOVar.DONr.Value != dat.DONrImport978;
                if (twice || differs)
                {
                    _msg.ErrorHandler(string.Format("DO list (p978) of bus {0}, slave {1} does not fit DO {2}.", dat.Bus, dat.Slave, dat.DONrImport978));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the axis rows: a DO may drive one axis only, and a row's DO variable must exist.
        /// </summary>
        public List<VerifyResult> Verify()
        {
            List<VerifyResult> results = new List<VerifyResult>();
            List<ADMBaseEntry> ctrls = _entries.FindAll(e => e is ADMCtrlEntry && e.DOData != null);
            foreach (ADMBaseEntry ent in ctrls)
            {
                ADMBaseEntry first = ctrls.Find(e => e.DOData == ent.DOData);
                if (first != ent && ent.DOVar != null)
                {
                    results.Add(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DO_INVALIDE,
                        StringsUPT.VerifyMultipleDOVarMsg,
                        StringsUPT.VerifyMultipleDOVarInfoFormat(ent.DOVar.Name, first.AxIdentComplete), ent));
                }
            }
            foreach (ADMBaseEntry ent in _entries.FindAll(e => e.DOVar != null && e.DOVar.IsVarWithoutBase))
            {
                results.Add(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DOVARREF_NOT_EXISTS,
                    StringsUPT.VerifyDOVarRefNotExistsMsg,
                    StringsUPT.VerifyDOVarRefNotExistsInfoFormat(ent.DOVar.Name), ent));
            }
            return results;
        }

        /// <summary>
        /// Puts the ERROR texts of the results whose first argument is an ADM row onto the rows of
        /// this table (rows of a copy are resolved by axis, encoder index or DO variable).
        /// </summary>
        public void SetErrors(List<VerifyResult> vrs)
        {
            Dictionary<ADMBaseEntry, string> oldErrs = new Dictionary<ADMBaseEntry, string>();
            foreach (ADMBaseEntry ent in _entries)
            {
                oldErrs.Add(ent, ent.RowErrorText);
                ent.ErrorMsgs.Clear();
            }
            foreach (VerifyResult vr in vrs)
            {
                if (vr.Level == VERIFY_LEVEL.ERROR && vr.Args != null && vr.Args.Length > 0 && vr.Args[0] is ADMBaseEntry)
                {
                    ADMBaseEntry own = findOwnEntry(vr.Args[0] as ADMBaseEntry);
                    if (own != null)
                        own.ErrorMsgs.Add(vr.LongDesc);
                }
            }
            foreach (ADMBaseEntry ent in _entries)
            {
                if (oldErrs[ent] != ent.RowErrorText)
                    OnNotifyUpdateUI(new UpdateUIEventArgs(ent));
            }
        }
        #endregion

        #region xml
        /// <summary>
        /// Appends the ADM data as an adm element: mode, axes with their encoders, drive slots
        /// with addresses, hardware data, DO slots and the row links. With withDOProps (UST files)
        /// the DO slots also carry DO number and name.
        /// </summary>
        public void ExportToXml(XmlElement parent, bool withDOProps)
        {
            XmlDocument doc = parent.OwnerDocument;
            lock (((ICollection)_entries).SyncRoot)
            {
                syncAxDats();
                XmlElement xAdm = doc.CreateElement("adm");
                xAdm.SetAttribute("mode", (ParentTopo != null ? ParentTopo.ADMMode : ADMMODE.NONE).ToString());
                foreach (AxData ax in _axDats)
                {
                    XmlElement xAx = doc.CreateElement("ax");
                    xAx.SetAttribute("nr", ax.AxNr.ToString());
                    if (!string.IsNullOrEmpty(ax.AxName))
                        xAx.SetAttribute("name", ax.AxName);
                    xAx.SetAttribute("ctrltype", ax.CtrlType.ToString());
                    xAx.SetAttribute("ctrlnr", ax.CtrlNr.ToString());
                    for (int i = 0; i < ax.EncTypes.Length; i++)
                    {
                        if (ax.EncTypes[i] != 0 || ax.EncNrs[i] != 0 || ax.EncInputNrs[i] != 0)
                        {
                            XmlElement xEnc = doc.CreateElement("enc");
                            xEnc.SetAttribute("idx", i.ToString());
                            xEnc.SetAttribute("type", ax.EncTypes[i].ToString());
                            xEnc.SetAttribute("nr", ax.EncNrs[i].ToString());
                            xEnc.SetAttribute("input", ax.EncInputNrs[i].ToString());
                            xAx.AppendChild(xEnc);
                        }
                    }
                    if (xAx.HasAttribute("name") || ax.CtrlType != 0 || ax.CtrlNr != 0 || xAx.HasChildNodes)
                        xAdm.AppendChild(xAx);
                }
                foreach (AddrData addr in _addrDats)
                {
                    if (addr.IOAddr != 0 || addr.SafetyAddr != 0 || addr.TelegramType != 0)
                    {
                        XmlElement xDrv = doc.CreateElement("drv");
                        xDrv.SetAttribute("nr", addr.Nr.ToString());
                        setAddrAttributes(xDrv, addr.IOAddr, addr.SafetyAddr, addr.TelegramType);
                        xAdm.AppendChild(xDrv);
                    }
                }
                foreach (HWData hw in _hwDats)
                {
                    XmlElement xHw = doc.CreateElement("hw");
                    setSlotAttributes(xHw, hw.Bus, hw.Slave, hw.Slot);
                    setAddrAttributes(xHw, hw.IOAddr, hw.SafetyAddr, hw.TelegramType);
                    xAdm.AppendChild(xHw);
                }
                for (int i = 0; i < _doDats.Count; i++)
                {
                    DOData dat = _doDats[i];
                    XmlElement xDo = doc.CreateElement("do");
                    if (dat.DOVarName != null)
                        xDo.SetAttribute("var", dat.DOVarName);
                    setSlotAttributes(xDo, dat.Bus, dat.Slave, dat.Slot);
                    if (withDOProps && dat.DOVar != null)
                    {
                        if (dat.DOVar.DONr.HasValue)
                            xDo.SetAttribute("donr", dat.DOVar.DONr.Value.ToString());
                        if (dat.DOVar.DOName != null)
                            xDo.SetAttribute("doname", dat.DOVar.DOName);
                    }
                    xAdm.AppendChild(xDo);
                }
                foreach (ADMBaseEntry ent in _entries)
                {
                    if (!(ent is ADMAxEntry) || (ent.DOData == null && ent.State == ADMENTRYSTATE.NONE))
                        continue;
                    XmlElement xEnt = doc.CreateElement("entry");
                    xEnt.SetAttribute("type", ent is ADMCtrlEntry ? "ctrl" : "enc");
                    xEnt.SetAttribute("ax", ent.AxNr.ToString());
                    if (ent is ADMEncEntry)
                        xEnt.SetAttribute("idx", (ent as ADMEncEntry).Idx.ToString());
                    int doIdx = ent.DOData == null ? -1 : _doDats.IndexOf(ent.DOData);
                    if (doIdx >= 0)
                        xEnt.SetAttribute("do", doIdx.ToString());
                    xEnt.SetAttribute("state", ((int)ent.State).ToString());
                    xAdm.AppendChild(xEnt);
                }
                parent.AppendChild(xAdm);
            }
        }

        /// <summary>
        /// Reads the adm element below parent, as written by ExportToXml, and sets the ADM mode of
        /// the topology. Without the element the data stay as they are.
        /// </summary>
        public void ImportFromXml(XmlElement parent)
        {
            XmlElement xAdm = parent["adm"];
            if (xAdm == null)
                return;
            ADMMODE mode;
            if (ParentTopo != null && Enum.TryParse(xAdm.GetAttribute("mode"), out mode))
                ParentTopo.ADMMode = mode;

            lock (((ICollection)_entries).SyncRoot)
            {
                initSlots();
                _hwDats.Clear();
                _doDats = new DODataList();
                foreach (XmlElement xEl in xAdm.ChildNodes.OfType<XmlElement>())
                {
                    switch (xEl.Name)
                    {
                        case "ax":
                            AxData ax = getAxData(getUInt(xEl, "nr"));
                            if (ax == null)
                                break;
                            ax.AxName = xEl.HasAttribute("name") ? xEl.GetAttribute("name") : null;
                            ax.CtrlType = getUInt(xEl, "ctrltype");
                            ax.CtrlNr = getUInt(xEl, "ctrlnr");
                            foreach (XmlElement xEnc in xEl.ChildNodes.OfType<XmlElement>().Where(x => x.Name == "enc"))
                            {
                                uint idx = getUInt(xEnc, "idx");
                                if (idx < ax.EncTypes.Length)
                                {
                                    ax.EncTypes[idx] = getUInt(xEnc, "type");
                                    ax.EncNrs[idx] = getUInt(xEnc, "nr");
                                    ax.EncInputNrs[idx] = getUInt(xEnc, "input");
                                }
                            }
                            break;
                        case "drv":
                            AddrData addr = getAddrData(getUInt(xEl, "nr"));
                            if (addr != null)
                            {
                                addr.IOAddr = getUInt(xEl, "ioaddr");
                                addr.SafetyAddr = getUInt(xEl, "safetyaddr");
                                addr.TelegramType = getUInt(xEl, "telegram");
                            }
                            break;
                        case "hw":
                            _hwDats.Add(new HWData()
                            {
                                Bus = getUInt(xEl, "bus"),
                                Slave = getUInt(xEl, "slave"),
                                Slot = getUInt(xEl, "slot"),
                                IOAddr = getUInt(xEl, "ioaddr"),
                                SafetyAddr = getUInt(xEl, "safetyaddr"),
                                TelegramType = getUInt(xEl, "telegram")
                            });
                            break;
                        case "do":
                            DOData dat = new DOData()
                            {
                                Bus = getUInt(xEl, "bus"),
                                Slave = getUInt(xEl, "slave"),
                                Slot = getUInt(xEl, "slot")
                            };
                            if (xEl.HasAttribute("var"))
                                dat.DOVarName = xEl.GetAttribute("var");
                            _doDats.Add(dat);
                            break;
                    }
                }
                createAxisEntries();
                foreach (XmlElement xEnt in xAdm.ChildNodes.OfType<XmlElement>().Where(x => x.Name == "entry"))
                {
                    uint axNr = getUInt(xEnt, "ax");
                    bool ctrl = xEnt.GetAttribute("type") == "ctrl";
                    int idx = (int)getUInt(xEnt, "idx");
                    ADMBaseEntry ent = _entries.Find(e => e.AxNr == axNr &&
                        (ctrl ? e is ADMCtrlEntry : e is ADMEncEntry && (e as ADMEncEntry).Idx == idx));
                    if (ent == null)
                        continue;
                    int doIdx;
                    if (int.TryParse(xEnt.GetAttribute("do"), out doIdx) && doIdx >= 0 && doIdx < _doDats.Count)
                        ent.DOData = _doDats[doIdx];
                    ent.State = (ADMENTRYSTATE)getUInt(xEnt, "state");
                    ConnectHWDataToDOData(ent);
                }
                updateNonAxEntries();
            }
        }
        #endregion

        #region TopoObject overrides
        public override void SetParents()
        {
            foreach (ADMBaseEntry ent in _entries)
            {
                ent.ParentObject = this;
                ent.SetParents();
            }
        }

        public override bool IsSubModified()
        {
            return _entries.Exists(e => e.Modified || e.IsSubModified());
        }

        public override void ResetModified()
        {
            base.ResetModified();
            _entries.ForEach(e => e.ResetModified());
        }
        #endregion

        #region private methods
        private void initSlots()
        {
            _axDats = new AxData[SLOT_COUNT];
            _addrDats = new AddrData[SLOT_COUNT];
            for (uint i = 0; i < SLOT_COUNT; i++)
            {
                _axDats[i] = new AxData(i + 1);
                _addrDats[i] = new AddrData(i + 1);
            }
        }

        /// <summary>
        /// One controller row and one row per encoder for each axis, with the drive slots named
        /// by the axis data; DOs are not linked.
        /// </summary>
        private void createAxisEntries()
        {
            _entries.Clear();
            foreach (AxData ax in _axDats)
            {
                _entries.Add(new ADMCtrlEntry(this) { AxData = ax, AddrData = getAddrData(ax.CtrlNr) });
                for (int i = 0; i < ax.EncNrs.Length; i++)
                {
                    _entries.Add(new ADMEncEntry(this) { AxData = ax, Idx = i, AddrData = getAddrData(ax.EncNrs[i]) });
                }
            }
        }

        /// <summary>
        /// Non-axis rows exist exactly for the DOs that no axis row uses.
        /// </summary>
        private void updateNonAxEntries()
        {
            _entries.RemoveAll(e => e is ADMNonAxEntry &&
                (e.DOData == null || !_doDats.Contains(e.DOData) || _entries.Exists(a => a is ADMAxEntry && a.DOData == e.DOData)));
            foreach (DOData dat in _doDats)
            {
                if (!_entries.Exists(e => e.DOData == dat))
                {
                    ADMNonAxEntry ent = new ADMNonAxEntry(this) { DOData = dat };
                    ConnectHWDataToDOData(ent);
                    _entries.Add(ent);
                }
            }
        }

        /// <summary>
        /// The axis data take the drive numbers of their controller and encoder rows.
        /// </summary>
        private void syncAxDats()
        {
            foreach (ADMBaseEntry ent in _entries)
            {
                if (ent is ADMCtrlEntry)
                    ent.AxData.CtrlNr = ent.AddrData == null ? 0 : ent.AddrData.Nr;
                else if (ent is ADMEncEntry)
                    ent.AxData.EncNrs[(ent as ADMEncEntry).Idx] = ent.AddrData == null ? 0 : ent.AddrData.Nr;
            }
        }

        private AxData getAxData(uint nr)
        {
            return nr >= 1 && nr <= _axDats.Length ? _axDats[nr - 1] : null;
        }

        private AddrData getAddrData(uint nr)
        {
            return nr >= 1 && nr <= _addrDats.Length ? _addrDats[nr - 1] : null;
        }

        /// <summary>
        /// The DO slot behind a drive slot: the hardware data with the slot's I/O address gives bus,
        /// slave and slot of the DO.
        /// </summary>
        private DOData getDODataOfAddrData(AddrData addr)
        {
            if (addr == null || addr.IOAddr == 0)
                return null;
            HWData hw = _hwDats.Find(h => h.IOAddr == addr.IOAddr);
            return hw == null ? null : _doDats.Find(d => d.Bus == hw.Bus && d.Slave == hw.Slave && d.Slot == hw.Slot);
        }

        private void copyHWDataToAddrData(ADMBaseEntry ent)
        {
            if (ent.AddrData != null && ent.HWData != null)
            {
                ent.AddrData.IOAddr = ent.HWData.IOAddr;
                ent.AddrData.SafetyAddr = ent.HWData.SafetyAddr;
                ent.AddrData.TelegramType = ent.HWData.TelegramType;
            }
        }

        private ADMBaseEntry findOwnEntry(ADMBaseEntry ent)
        {
            if (_entries.Contains(ent))
                return ent;
            if (ent is ADMEncEntry)
                return _entries.Find(e => e is ADMEncEntry && e.AxNr == ent.AxNr && (e as ADMEncEntry).Idx == (ent as ADMEncEntry).Idx);
            return GetAxEntry(ent);
        }

        private static uint getUInt(XmlElement el, string name)
        {
            uint value;
            return uint.TryParse(el.GetAttribute(name), out value) ? value : 0;
        }

        private static void setSlotAttributes(XmlElement el, uint bus, uint slave, uint slot)
        {
            el.SetAttribute("bus", bus.ToString());
            el.SetAttribute("slave", slave.ToString());
            el.SetAttribute("slot", slot.ToString());
        }

        private static void setAddrAttributes(XmlElement el, uint ioAddr, uint safetyAddr, uint telegram)
        {
            el.SetAttribute("ioaddr", ioAddr.ToString());
            el.SetAttribute("safetyaddr", safetyAddr.ToString());
            el.SetAttribute("telegram", telegram.ToString());
        }
        #endregion
    }
}
