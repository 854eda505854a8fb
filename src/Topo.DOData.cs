/*
 * Keeps a topology's drive-object (DO) data in step with its buses, slaves and components.
 * GetDODataList derives bus/slave/slot records from the hardware tree, and UpdateADM merges them
 * into ADMData: it re-addresses changed entries and drops records whose DO variable left the
 * topology. UpdateDODat rebinds stored DO variables to the current variable library by name.
 * UpdateADMEntRefs links motor and sensor modules to controller and encoder entries. UpdateNCDO
 * mirrors buses, slaves, DOs and axes into NCData. Catalog loading, version mapping and
 * property-grid hooks read Mode to pick between UST and non-UST behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;
using AcxASCIIDoc;
using UPTX;
using UpControlLib;

namespace UPTData
{
  public partial class Topo : TopoContainerElement, IListViewItemAdapter, IDataGridViewRowAdapter
  {
    #region Public  Methodes

    /// <summary>
    /// Gives each motor module a controller entry, then each sensor module an encoder entry. The
    /// motor pass must come first, because the sensor pass reads the ADMCtrlEntry it assigns.
    /// </summary>
    public void UpdateADMEntRefs(ComponentList comps)
    {
      comps.FindAll(comp => comp is MotorModuleBase).ForEach(comp =>
      {
        // Candidates share the module's DO variable, or its name when the module's variable is not
        // an archive variable. A module with no DO variable gets an empty list and ends with a
        // null entry.
        List<ADMBaseEntry> admCtrlEntList = ADMData.ADMEntries.FindAll(entry => (entry is ADMCtrlEntry) &&
          entry.DOVar != null && ((comp as DOCompBase).DOVar != null) &&
          ((comp as DOCompBase).DOVar.Equals(entry.DOVar) ||
          (!(comp as DOCompBase).DOVar.IsArcVar && ((comp as DOCompBase).DOVar.Name).Equals((entry.DOVar).Name))));
        // The current entry is kept only if a candidate has the same axis number. Otherwise the
        // fallbacks below apply in order: first candidate with a non-zero module type, then the
        // first candidate at all.
        if ((comp as MotorModuleBase).ADMCtrlEntry != null)  // Ctrl-List Entry noch vorhanden ?
        {
          (comp as MotorModuleBase).ADMCtrlEntry = admCtrlEntList.Find(entry =>
            entry.AxNr == (comp as MotorModuleBase).ADMCtrlEntry.AxNr) as ADMCtrlEntry;
        }
        if ((comp as MotorModuleBase).ADMCtrlEntry == null)
        {
          (comp as MotorModuleBase).ADMCtrlEntry = admCtrlEntList.Find(entry => entry.ModType != null &&
            (entry.ModType != 0)) as ADMCtrlEntry;
        }
        if ((comp as MotorModuleBase).ADMCtrlEntry == null)
        {
          (comp as MotorModuleBase).ADMCtrlEntry = admCtrlEntList.FirstOrDefault() as ADMCtrlEntry;
        }
      });

      comps.FindAll(comp => comp is SensorModule).ForEach(comp =>
      {
        // A sensor can only be resolved through a motor module on the same DO variable that
        // already has a controller entry; without one its encoder entry is cleared.
        var mmComp = comps.FindAll(c => (c is MotorModuleBase) &&
          ((c as MotorModuleBase).ADMCtrlEntry != null) && (c as MotorModuleBase).DOVar == (comp as SensorModule).DOVar);
        if (mmComp.Count > 0)
        {
          // Prefers the motor module whose axis number matches the sensor's current encoder entry
          // and falls back to the first match. The encoder entry must share that axis data and
          // have input number SmNr.
          MotorModuleBase mmC = mmComp.Find(c => ((comp as SensorModule).ADMEncEntry != null) &&
            (c as MotorModuleBase).ADMCtrlEntry.AxNr == (comp as SensorModule).ADMEncEntry.AxNr) as MotorModuleBase;
          (comp as SensorModule).ADMEncEntry = ADMData.ADMEntries.Find(entry => (entry is ADMEncEntry) &&
            entry.AxData == ((mmC ?? mmComp[0]) as MotorModuleBase).ADMCtrlEntry.AxData &&
            (entry as ADMEncEntry).EncInputNr == (comp as SensorModule).SmNr) as ADMEncEntry;
        }
        else
        {
          (comp as SensorModule).ADMEncEntry = null;
        }
      });
    }

    /// <summary>
    /// Repairs DO variable references after variables were renamed or deleted, matching purely by
    /// name. The variable-library lock is taken before the ADM-entry lock, so other code taking
    /// both must use the same order.
    /// </summary>
    public void UpdateDODat()
    {
      lock (((ICollection)VarHandler.VarLib.Vars).SyncRoot)
      {
        // Adjust DOVar to changed (renamed) Global Var
        List<DOData> l_DODatListWithVar = this.ADMData.DODats.FindAll(dat => dat.DOVar != null);
        foreach (DOData dat in l_DODatListWithVar)
        {
          TopoDOVar l_DatVar = VarHandler.VarLib.Vars.GetVarByVarName(dat.DOVar.Name) as TopoDOVar;
          // A name with no variable in the library leaves the old object in place, flagged
          // IsVarWithoutBase, so the reference is kept rather than dropped.
          if (l_DatVar != null)
          {
            if (!dat.DOVar.Equals(l_DatVar))
              dat.DOVar = l_DatVar;
          } // Variable DOVar verschwunden
          else if (!dat.DOVar.IsVarWithoutBase)
            dat.DOVar.IsVarWithoutBase = true;
        }
        lock (((ICollection)this.ADMData.ADMEntries).SyncRoot)
        {
          // Adjust DOVar to changed Global Var
          List<ADMBaseEntry> l_EntrListWithVar = this.ADMData.ADMEntries.FindAll(ent => ent.DOVar != null);
          foreach (ADMBaseEntry ent in l_EntrListWithVar)
          {
            TopoDOVar l_EntVar = VarHandler.VarLib.Vars.GetVarByVarName(ent.DOVar.Name) as TopoDOVar;
            if (l_EntVar != null)
            {
              if (!ent.DOData.DOVar.Equals(l_EntVar))
                ent.DOData.DOVar = l_EntVar;
            } // Variable DOVar verschwunden
            else if (!ent.DOData.DOVar.IsVarWithoutBase)
            {
              ent.DOData.DOVar.IsVarWithoutBase = true;
              // Only the ADM-entry path raises a change notification when a variable goes missing;
              // DO data records are flagged silently.
              ent.NotifySubChange(this, ent.DOData.DOVar);
            }
          }
        }
      }
    }

    public void UpdateADM()
    {
      UpdateADM(true);
    }

    /// <summary>
    /// Merges the freshly derived DO records into ADMData.DODats under the ADM-entry lock. Existing
    /// records get bus, slave and slot updates, new ones are added, and stale ones are removed,
    /// after which the list is sorted.
    /// </summary>
    public void UpdateADM(bool withEncDats)
    {
      sWatch.ReStart();

      var topoDats = GetDODataList();
      lock (((ICollection)this.ADMData.ADMEntries).SyncRoot)
      {
        // Exact equality on the combined flags: a DO type with any further flag set is not
        // re-addressed here.
        var datsWithAdr = topoDats.FindAll(dat => (dat.DOVar.DOType == (DOTYPE.DO_MM | DOTYPE.HW_RES)) ||
                                                  (dat.DOVar.DOType == (DOTYPE.DO_CTRLSTRU | DOTYPE.HW_RES)));
        foreach (DOData dat in datsWithAdr)
        {
          DOData datFound = this.ADMData.DODats.Find(datlist => dat.DOVar == datlist.DOVar);
          if (datFound != null)
          {
            bool dodatModified = false;
            if (datFound.Bus != dat.Bus)
            {
              datFound.Bus = dat.Bus;
              dodatModified = true;
            }
            if (datFound.Slave != dat.Slave)
            {
              datFound.Slave = dat.Slave;
              dodatModified = true;
            }
            if (datFound.Slot != dat.Slot)
            {
              datFound.Slot = dat.Slot;
              dodatModified = true;
            }
            if (dodatModified)
            {
              ADMBaseEntry ent = this.ADMData.ADMEntries.Find(e => (e.DOData == datFound));
              if (ent != null)
              {
                // Re-addressing depends on the state. When both the entry and ADMData are BLUE, a
                // controller entry is moved to a slot of the address table. Otherwise its address
                // is cleared and rebuilt from hardware data, with controller entries receiving a
                // green address.
                if ((ent.State & ADMENTRYSTATE.BLUE) == ADMENTRYSTATE.BLUE && ADMData.State == ADMENTRYSTATE.BLUE)
                {
                  var dpSlotList = ADMData.GetDPSlotList();
                  if (ent is ADMCtrlEntry && ent.DOData != null)
                  {
                    uint dpNr = 0;
                    if (dpSlotList.ContainsKey(ent.DOData))
                    {
                      dpNr = dpSlotList[ent.DOData];
                    }
                    // Only DP numbers 1 to 31 map to the address table, zero-based: dpNr 3 selects
                    // AddrDats[2]. A DO missing from the slot list keeps dpNr 0 and its entry is
                    // left unchanged.
                    if (dpNr >= 1 && dpNr <= 31)
                    {
                      ent.AddrData = ADMData.AddrDats[(int)dpNr - 1]; // Zuweisung auf Addresstabelle 
                      if (ent.HWData != null)
                      {
                        ent.AddrData.IOAddr = ent.HWData.IOAddr;
                        ent.AddrData.SafetyAddr = ent.HWData.SafetyAddr;
                        ent.AddrData.TelegramType = ent.HWData.TelegramType;
                      }
                      ent.SetModified();
                    }
                  }
                }
                else
                {
                  ent.AddrData = null;
                  ADMData.ConnectHWDataToDOData(ent);
                  if (ent is ADMCtrlEntry)
                  {
                    ADMData.AssignAddrDataGreen(ent);
                  }
                }
              }
            }
          }
          else if (!this.ADMData.DODats.Exists(d => dat.DOVar == d.DOVar))
            this.ADMData.DODats.Add(dat);
        }
        // Encoder data is refreshed only on request and never when the topology is read-only.
        if (withEncDats && !ReadOnly)
        {
          ADMData.UpdateEncEntryDats();
        }
        for (int i = 0; i < this.ADMData.DODats.Count; i++)
        {
          var dat = this.ADMData.DODats[i];
          if (!topoDats.Exists(d => dat.DOVar == d.DOVar))
          {
            // Index is decremented after RemoveAt so the element shifted into slot i is checked on
            // the next pass; without it every entry following a removed one would be skipped.
            // The DO's non-axis row goes with it, and its axis rows are emptied.
            this.ADMData.ADMEntries.RemoveAll(e => e is ADMNonAxEntry && e.DOData == dat);
            this.ADMData.ADMEntries.FindAll(e => e.DOData == dat).ForEach(e => e.Clear(false));
            this.ADMData.DODats.RemoveAt(i--);
          }
        }
        this.ADMData.DODats.Sort();
      }
    }

    /// <summary>
    /// Rebuilds the NC bus/slave/DO tree and the axis array from the topology; with no NCData it
    /// does nothing. Adding entries comes first, then stale DO numbers are pruned, and finally
    /// buses and slaves absent from the topology are deleted.
    /// </summary>
    public void UpdateNCDO()
    {
      sWatch.ReStart();

      if (NCData != null)
      {
        // Generate BUS_x slave_x Entries for NC ini
        foreach (Bus bus in Busses.FindAll(bus => bus.Subsystem.HasValue))
        {
          if (!NCData.BUSES.Any(b => b.Key == bus.Subsystem.Value))
          {
            NCData.BUSES.Add(bus.Subsystem.Value, new UPDData.DPBus());
          }
          foreach (Slave slave in bus.Slaves.FindAll(slave => slave.Address.HasValue))
          {
            if (!NCData.BUSES[bus.Subsystem.Value].SLAVES.Any(s => s.Key == slave.Address.Value))
            {
              NCData.BUSES[bus.Subsystem.Value].SLAVES.Add(slave.Address.Value, new UPDData.DPBus.Slave());
            }
            Dictionary<TopoDOVar, ComponentList> dos = slave.GetDOs();
            // Only a slave that already has DO entries is pruned, so one seen for the first time
            // skips straight to adding.
            if (NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value].DOs.Count > 0)
            {
              for (int i = 0; i <= (NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value].DOs.Count > 0 ?
                NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value].DOs.Max(s => s.Key) : 0); i++)
              {
                if (NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value].DOs.ContainsKey(i))
                {
                  if (!dos.Keys.Any(dokey => dokey.Name.Equals(NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value].DOs[i].VarName) &&
                    dokey.DONr == i))
                  {
                    // The entry registered under i stays only while a DO variable of its name has
                    // that DO number.
                    // Removing key i and stepping i back re-tests the same DO number; the loop
                    // bound is re-evaluated each pass, so it shrinks once the highest DO number is
                    // removed.
                    NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value].DOs.Remove(i--);
                  }
                }
              }
            }
            foreach (TopoDOVar dovar in dos.Keys)
            {
              // A new DO number takes the variable's DataList object itself and labels it. Bus 3,
              // slave 10, DO 2 gives section "[B3_S10_PS2]". An existing entry under that number
              // keeps its DataList and labels.
              if (dovar.DONr != null && !NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value].DOs.ContainsKey((int)dovar.DONr.Value))
              {
                NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value].DOs.Add((int)dovar.DONr.Value, dovar.DataList);
                dovar.DataList.Section = String.Format(@"[B{0}_S{1}_PS{2}]", bus.Subsystem.Value, slave.Address.Value, dovar.DONr.Value);
                dovar.DataList.Scope = "PS";
              }
              if (dovar.DONr != null)
              {
                // The DO name is written for every numbered DO, including those already present.
                NCData.SetDoName(NCData.BUSES[bus.Subsystem.Value].SLAVES[slave.Address.Value], (int)dovar.DONr.Value, dovar.DOName);
              }
            }
          }
        }
        // Generate M-system Entries for NC ini
        for (int x = 0; x < NCData.M.A.Length; x++)
        {
          // Axis x gets the data list of AxDats[x], and its name is set under the one-based number
          // x + 1. Slots beyond the ADM axis count are reset to empty lists.
          if (this.ADMData.AxDats.Length > x)
          {
            NCData.M.A[x] = this.ADMData.AxDats[x].DataList;

            NCData.SetAxName(x + 1, this.ADMData.AxDats[x].AxName);
          }
          else
          {
            NCData.M.A[x] = new UPDData.DataList();
          }
        }
        // Remove BUS_x slave_x in NC ini
        for (int i = 0; i < NCData.BUSES.Keys.Count; i++)
        {
          Bus bus = Busses.Find(b => b.Subsystem == NCData.BUSES.Keys[i]);
          if (bus == null)
          {
            // Stepping the index back after RemoveAt keeps the next key from being skipped; the
            // slave loop below does the same.
            NCData.BUSES.RemoveAt(i--);
          }
          else
          {
            for (int j = 0; j < NCData.BUSES[bus.Subsystem.Value].SLAVES.Keys.Count; j++)
            {
              if (!bus.Slaves.Exists(slave => slave.Address == NCData.BUSES[bus.Subsystem.Value].SLAVES.Keys[j]))
              {
                NCData.BUSES[bus.Subsystem.Value].SLAVES.RemoveAt(j--);
              }
            }
          }
        }
      }
    }

    public void ExtendDOProps()
    {
      extendDOProps();
    }

    public void Indicate()
    {
      foreach (Bus bus in Busses)
      {
        bus.Indicate();
      }
    }

    /// <summary>
    /// Builds records only for buses with a subsystem and slaves with an address. Within a slave,
    /// only DO variables that have a motor module get a slot, numbered from 1 in dictionary
    /// enumeration order.
    /// </summary>
    public DODataList GetDODataList()
    {
      DODataList datList = new DODataList();
      foreach (Bus bus in _busses.FindAll(b => b.Subsystem.HasValue))
      {
        foreach (Slave slave in bus.Slaves.FindAll(s => s.Address.HasValue))
        {
          int slotCount = 1;
          Dictionary<TopoDOVar, ComponentList> dovarLink = slave.GetDOs();
          foreach (var key in dovarLink.Keys)
          {
            // At most six slots per slave: with eight qualifying DOs, the first six get slots 1 to
            // 6 and the last two get no record.
            if (dovarLink[key].Exists(comp => comp is MotorModuleBase) && slotCount <= 6)
            {
              DOData newDODat = new DOData()
              {
                DOVar = key,
                Bus = bus.Subsystem.Value,
                Slave = slave.Address.Value,
                Slot = (uint)slotCount++
              };
              datList.Add(newDODat);
            }
          }
        }
      }
      return datList;
    }

    public override bool CanConnect(TopoElement el)
    {
      return el is Bus;
    }

    public override bool CanConnectType(string format)
    {
      return Bus.Format.Name.Equals(format);
    }

    /// <summary>
    /// Picks a catalog line name for each slave's control unit and loads that catalog. A slave
    /// whose control unit matches no case, or has none, gets a null catalog.
    /// </summary>
    public void LoadCatalogs()
    {
      // Declared once outside the per-slave loop, so each slave uses the last version assigned,
      // possibly one set for an earlier slave.
      Version catalogVersion = new Version();
      // NX units follow the master: if any slave on any bus has a PPU unit, NX units take the PPU
      // line, otherwise the NCU line.
      bool bMasterIs828 = Busses.Exists(b => b.Slaves.Exists(s => s.Cu is PPUModule));
      Busses.ForEach(bus => bus.Slaves.ForEach(sl =>
      {
        string sinumerikLine = null;
        if (sl.Cu is PPUModule || (sl.Cu is NXModule && bMasterIs828))
          sinumerikLine = "SINUMERIK 828D";
        else if (sl.Cu is NCUModule || (sl.Cu is NXModule && !bMasterIs828))
          sinumerikLine = "SINUMERIK 840D sl";
        else if (sl.Cu is CUModule)
        {
          if (sl.Cu.Device is CU305) sinumerikLine = "CU305";
          else if (sl.Cu.Device is CU310) sinumerikLine = "CU310-2";
          else sinumerikLine = "CU320-2";
        }
        // In UST mode the catalog loads with a default Version instead of one derived from the
        // control unit; a slave without a control unit loads none.
        if (Mode != TOPOMODE.UST && sl.Cu != null)
        {
          catalogVersion = GetSinumerikVersionFromUtzVers(sl.Cu.UTZVersion);
        }
        sl.Catalog = sinumerikLine != null ? SinCatalog.Load(catalogVersion, sinumerikLine, false, true) : null;
        if (sl.Catalog != null)
        {
          sl.Catalog.GenerateTopoComps(false);
        }
      }));
    }

    public Version GetSinamicsVersionFromUtzVers(UTZVERS utzVers)
    {
      // Unlisted values, such as UTZUnknown, fall through to Vers52.
      Version vers = Vers52;
      switch (utzVers)
      {
        case UTZVERS.UTZ27:
          vers = Vers27;
          break;
        case UTZVERS.UTZ44:
          vers = Vers44;
          break;
        case UTZVERS.UTZ45:
          vers = Vers45;
          break;
        case UTZVERS.UTZ46:
          vers = Vers46;
          break;
        case UTZVERS.UTZ47:
          vers = Vers47;
          break;
        case UTZVERS.UTZ48:
          vers = Vers51;
          break;
        case UTZVERS.UTZ492:
          vers = Vers52;
          break;
      }
      return vers;
    }

    public UTZVERS GetUTZVersFromSinamicsVers(uint sinVers, Slave slave)
    {
      // Integer division keeps the leading digits: 4700000 becomes 47 and selects UTZ47.
      sinVers /= 100000;
      UTZVERS utzVers = UTZVERS.UTZ48;
      switch (sinVers)
      {
        case 27:
          utzVers = UTZVERS.UTZ27;
          break;
        case 44:
          utzVers = UTZVERS.UTZ44;
          break;
        case 45:
          utzVers = UTZVERS.UTZ45;
          break;
        case 46:
          utzVers = UTZVERS.UTZ46;
          break;
        case 47:
          utzVers = UTZVERS.UTZ47;
          break;
        case 49:
        case 51:
          utzVers = UTZVERS.UTZ48;
          break;
        case 52:
          utzVers = UTZVERS.UTZ492;
          break;
        // Unknown versions keep UTZ48 and report the value as major.minor. For 53, that is 53 / 10
        // = 5 and 53 % 10 = 3, giving "5.3".
        default:
          // In case of unknown value -> UTZ48            
          _msg.InformationHandler.Invoke(UPRes.StringsUPT.SinamicsVersionNotSupportedFormat(slave.ParentBus.Subsystem, slave.Address, 
            string.Format("{0}.{1}", sinVers / 10, sinVers % 10), UPLocalizedEnumConverter.ConvertToString(utzVers)));
          break;
      }
      return utzVers;
    }

    public Version GetSinumerikVersionFromUtzVers(UTZVERS utzVers)
    {
      // Unlisted values, such as UTZUnknown, fall through to Vers492.
      Version vers = Vers492;
      switch (utzVers)
      {
        case UTZVERS.UTZ27:
          vers = Vers27;
          break;
        case UTZVERS.UTZ44:
          vers = Vers44;
          break;
        case UTZVERS.UTZ45:
          vers = Vers45;
          break;
        case UTZVERS.UTZ46:
          vers = Vers46;
          break;
        case UTZVERS.UTZ47:
          vers = Vers47;
          break;
        case UTZVERS.UTZ48:
          vers = Vers48;
          break;
        case UTZVERS.UTZ492:
          vers = Vers492;
          break;
      }
      return vers;
    }
    /// <summary>
    /// Regenerates a DO's default parameter file and data list, replacing the current DataList. It
    /// acts only when the DO has a number and linked components, and its slave has both a bus
    /// subsystem and an address.
    /// </summary>
    public void LoadDefaultDOData(TopoDOVar var, Slave slave)
    {
      if (var.DONr != null && var.LinkedComps.Count > 0)
      {
        if (slave.ParentBus.Subsystem != null)
        {
          if (slave.Address != null)
          {
            if (File.Exists(var.DataPathAbs))
            {
              // The old file is deleted before regeneration; an empty path skips generation, but
              // the in-memory list below is still rebuilt.
              File.Delete(var.DataPathAbs);
            }
            if (!string.IsNullOrEmpty(var.DataPathAbs))
            {
              var.GenerateDefaultPsFile(var.DataPathAbs);
            }
            IPsDocument psDoc = generateDefaultPsDocFromDO(var);
            var.DataList = NCData.loadDataSinamics(psDoc, null, slave.ParentBus.Subsystem.Value, slave.Address.Value, (int)var.DONr.Value);
            if (var.DataList != null)
            {
              foreach (UPDData.Data data in var.DataList)
              {
                if (data != null)
                {
                  // Every parameter of the freshly loaded list is flagged as a default.
                  data.Default = true;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds the default parameters missing from a DO's existing data list and flags entries that
    /// still hold their default value. It uses the given topo's document generator and a new NC
    /// instance rather than NCData. A null DataList leaves everything unchanged.
    /// </summary>
    public void MergeDefaultDataToDataList(Topo topo, TopoDOVar var, Slave slave)
    {
      if (var.DONr != null)
      {
        if (slave.ParentBus.Subsystem != null)
        {
          if (slave.Address != null)
          {
            IPsDocument psDoc = topo.generateDefaultPsDocFromDO(var);
            UPDData.NC nc = new UPDData.NC();
            UPDData.DataList missingDefaults = new UPDData.DataList();
            UPDData.DataList datLDef = nc.loadDataSinamics(psDoc, null, slave.ParentBus.Subsystem.Value, slave.Address.Value, (int)var.DONr.Value);
            // Creating default DataList and merge with existing datalist's entries
            if (var.DataList != null)
            {
              foreach (UPDData.Data datDefault in datLDef)
              {
                // Parameters match on both number and index, so the same number under another
                // index counts as missing.
                UPDData.Data datFound = var.DataList.Find(d => d.Nr == datDefault.Nr && d.Idx == datDefault.Idx);
                if (datFound != null)
                {
                  // An existing parameter (same number and index) is marked default only if its
                  // value equals the default value.
                  if (datFound.Value == datDefault.Value)
                    datFound.Default = true;
                }
                else
                {
                  missingDefaults.Add(datDefault);
                  datDefault.Default = true;
                }
              }
              // Missing defaults are appended only after the loop, so Find above searches just the
              // original entries.
              var.DataList.AddRange(missingDefaults);
            }
          }
        }
      }
    }

    #endregion Public Methodes

    #region Virtual Methodes

    /// <summary>
    /// Regex.IsMatch tests for a substring, so any property name containing UTZVersion is shown
    /// only outside UST mode. Names containing USTVersion are shown only in UST mode. Subscribers
    /// to OnDynProps may then adjust the attributes further.
    /// </summary>
    public virtual void DynamicPropertyAttributesProvider(UpPropertyAttributes attributes)
    {
      if (Regex.IsMatch(attributes.Name, "(UTZVersion)"))
        attributes.IsBrowsable = (this.Mode != TOPOMODE.UST);
      if (Regex.IsMatch(attributes.Name, "(USTVersion)"))
        attributes.IsBrowsable = (this.Mode == TOPOMODE.UST);
      OnDynProps(new DynPropsEventArgs(attributes));
    }

    /// <summary>
    /// Limits the UTZVersion dropdown to values below UTZUnknown, while the property can still
    /// display UTZUnknown when read.
    /// </summary>
    public virtual void DynamicPropertyEnumValueProvider(PropertyDescriptor attributes)
    {
      // check for UTZVersion property, which is the one to modify
      if (attributes.Name.Equals(PropertyHandler.GetPropertyName<UTZVERS>(() => this.UTZVersion)))
      {
        // the current valid allowed values is the list we want to remove - or modify
        AttributeCollection atrColl = attributes.Attributes;
        foreach (Attribute atr in atrColl)
        {
          // Search for UpPropertyEnumAllowedValsAttribute
          if (atr.GetType().Equals(typeof(UpPropertyEnumAllowedValsAttribute)))
          {
            // modify the allowed values	but leave the unknown value. The unknown value is only read, not saved
            List<object> enumVals = new List<object>();
            foreach (object enumVal in Enum.GetValues(typeof(UTZVERS)))
            {
              // Relies on numeric enum order: Enum.GetValues returns values sorted by value, and
              // everything at or above UTZUnknown is excluded.
              if ((UTZVERS)enumVal < UTZVERS.UTZUnknown)
                enumVals.Add((UTZVERS)enumVal);
            }
            (atr as UpPropertyEnumAllowedValsAttribute).AllowedVals = enumVals.ToArray(); // save the changed enumeration
          }
        }
      }
    }
    #endregion Virtual Methodes
  }
}
