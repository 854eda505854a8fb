/*
 * Checks a topology for configuration errors and collects the findings as VerifyResult entries,
 * either on the calling thread (DoVerify) or through an asynchronous delegate call (BeginVerify)
 * that raises EndVerify when it completes. Both entry points reset the result list and verify a
 * clone of the topology. doVerify adds a summary entry first, then runs the topology-wide checks,
 * each bus, each slave and each component, and finally sets the summary's level from the findings.
 * Every finding passes through addResult, which stores it, forwards it to the optional progress
 * callback and logs it as XML. When a callback is present, its abort flag is polled after each
 * bus, slave and component; the static methods run single-variable conflict checks outside a full
 * run.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Threading;

using System.Linq;
using System.Linq.Expressions;
using static UPTData.SinCatalog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UPVerify;
using UpControlLib;
using UPTX;
using UzLib;
using UPRes;

using DevCompNr = System.UInt16;
using UPDData;

namespace UPTData
{
    /// <summary> Überprüft Topologie gem. CT-TDATA </summary>	
    public class UPTVerify
    {
        /// <summary>
        /// Optional progress callback; null is allowed, and every use is guarded, so a run without
        /// a UI only fills the result list and the log.
        /// </summary>
        private IVerifyProgressCallback _verifyUI;
        /// <summary>
        /// Global message handler fetched once in the constructor; addResult writes every result to
        /// it as an XML tag.
        /// </summary>
        private UpControlLib.Msg _msg;
        /// <summary>
        /// The cloned topology of the last started run, set in doVerify before the checks begin; it
        /// is null until the first run.
        /// </summary>
        private Topo _topo;
        /// <summary>
        /// Catalog components of the slave being checked, replaced in verifySlave before its
        /// components are checked and read by the catalog check in verifyComp.
        /// </summary>
        private List<Comp> _catalogComps = new List<Comp>();
        /// <summary>
        /// Results of the current run; the public entry points replace this list rather than
        /// clearing it.
        /// </summary>
        private List<VerifyResult> _verifyResults= new List<VerifyResult>();
 
        #region <<--- c'tor & p'tys --->>
        /// <summary> Konstruktor </summary>	
        public UPTVerify(IVerifyProgressCallback verifyUI)
        {
            // Kept as given; the same callback object is used by every later run of this instance.
            _verifyUI = verifyUI;
            _msg = UpStuff.GetGlobalMessageHandler();
        }

        /// <summary>
        /// Counted from the result list on each read, so the value reflects results added so far,
        /// including during an asynchronous run.
        /// </summary>
        public int CountErrors => _verifyResults.Count(vr => vr.Level == VERIFY_LEVEL.ERROR);
        public int CountWarnings => _verifyResults.Count(vr => vr.Level == VERIFY_LEVEL.WARNING);
        public Topo Topo => _topo;

        /// <summary>
        /// Exposes the live list itself, not a copy.
        /// </summary>
        public List<VerifyResult> VerifyResults => _verifyResults;
        #endregion

        #region <<--- Public methods --->>
        /// <summary> Die Überprüfung starten </summary>	
        /// <param name="topo"> Topologie </param>	
        /// <returns> </returns>	
        public bool BeginVerify(Topo topo)
        {
            // The message is shown only when a progress callback exists here, while DoVerify shows
            // it unconditionally.
            if(_verifyUI != null)
            {
                UPNerv.ShowNervMsg();
            }

            // A new list so results from an earlier run are not mixed in and the summary entry
            // added by doVerify is its first element.
            _verifyResults = new List<VerifyResult>();
            
            // Returns right after starting the asynchronous check, so the true result says only
            // that the run was started; the outcome arrives through EndVerify and VerifyResults.
            beginVerify(topo, ref _verifyUI);
            return true;
        }

        /// <summary> Synchrone Überprüfung der Topologie </summary>	
        /// <param name="topo"> Topologie </param>	
        /// <returns> </returns>	
        public bool DoVerify(Topo topo)
        {
            UPNerv.ShowNervMsg();
            // Like BeginVerify, a new list takes the results of this run only.
            _verifyResults = new List<VerifyResult>();
            // Runs on the calling thread and returns doVerify's result, false when the callback
            // reports an abort; unlike BeginVerify it does not call callback.Begin and does not
            // raise EndVerify.
            return doVerify(topo.Clone(true), ref _verifyUI, Thread.CurrentThread.CurrentUICulture);
        }
        #endregion

        #region EndVerify event
        /// <summary>
        /// Attributes for a property grid or designer: category and description text shown for the
        /// event.
        /// </summary>
        [Category("SCI-Property"),
        Description("Tritt auf, wenn die Überprüfung beendet ist.")]
        public event EndVerifyEventHandler EndVerify;
        /// <summary>
        /// The CancelEventArgs passed to handlers carries the abort flag in its Cancel property.
        /// </summary>
        public delegate void EndVerifyEventHandler(object sender, CancelEventArgs e);

        /// <summary> Löst EndVerify aus </summary>	
        protected virtual void OnEndVerify(System.ComponentModel.CancelEventArgs e)
        {
            // Raised only when at least one handler is attached.
            if(EndVerify != null)
                EndVerify(this, e);
        }
        #endregion
        
		#region <<--- Interne Überprüfungsmethoden --->>
        /// <summary>
        /// Same signature as doVerify so that the delegate's BeginInvoke and EndInvoke can carry
        /// the ref callback and the UI culture.
        /// </summary>
        private delegate bool delegateVerify(Topo topo, ref IVerifyProgressCallback callback, CultureInfo uiCulture);

        /// <summary> Beginnt Überprüfung der Topologie </summary>	
        /// <param name="topo"> Topologie </param>	
        /// <param name="callback"> Callback für visuelle Darstellung </param>	
        private void beginVerify(Topo topo, ref IVerifyProgressCallback callback)
        {
            // The delegate wraps the instance method, so the background run writes into this
            // object's fields.
            delegateVerify deleg = new delegateVerify(doVerify);
            // Begin is called on the starting thread before the background work is queued.
            if(callback != null)
                callback.Begin();

            // Passes a clone of the topology and the caller's UI culture; endVerify is the
            // completion callback and runs when doVerify has returned.
            deleg.BeginInvoke(topo.Clone(true), ref callback, Thread.CurrentThread.CurrentUICulture, endVerify, null);
        }

        /// <summary> Überprüfungsmethode </summary>
        private bool doVerify(Topo topo, ref IVerifyProgressCallback callback, CultureInfo uiCulture)
        {
            // Applies the caller's UI culture on the thread doing the work, so the localized texts
            // from StringsUPT match the caller's language.
            Thread.CurrentThread.CurrentUICulture = uiCulture;

            // Summary entry for the whole run, created as INFO and reclassified at the end once
            // all checks have added their results.
            VerifyResult vr = new VerifyResult(VERIFY_LEVEL.INFO, VERIFY_CODE.TOPO_GLOBAL_INFO,
                StringsUPT.VerifyTopoFormat(topo.Name), StringsUPT.VerifyLastModifiedFormat(topo.LastChange));
            addResult(vr);

            // Stored before the checks so the Topo property points to the clone being verified.
            _topo = topo;

            verifyTopo(_topo);

            // Position of the summary entry; with both entry points resetting the list first this
            // is 0, and the scan below starts there.
            int i = _verifyResults.IndexOf(vr);
            if(!isAborting())
            {
                // Scans only when at least one result follows the summary entry.
                if(_verifyResults.Count -1 > i)
                {
                    // The scan includes the summary itself (still INFO), then each later result in
                    // order.
                    for(var j=i; j<_verifyResults.Count; j++)
                    {
                        // An error anywhere wins and ends the scan; a warning only sets
                        // WARNING_INFO and scanning continues, so [summary, warning, error] ends
                        // as ERROR_INFO.
                        if(_verifyResults[j].Level == VERIFY_LEVEL.ERROR)
                        {
                            vr.Level = VERIFY_LEVEL.ERROR_INFO;
                            break;
                        }
                        if(_verifyResults[j].Level == VERIFY_LEVEL.WARNING)
                            vr.Level = VERIFY_LEVEL.WARNING_INFO;
                    }
                }

                // No warning or error found, including the case of no other results: the summary
                // becomes OK with ", ok" appended; otherwise ", nok" is appended and the INFO
                // level from the scan is kept.
                if(vr.Level == VERIFY_LEVEL.INFO)
                {
                    vr.ShortDesc += ", ok";
                    vr.Level = VERIFY_LEVEL.OK;
                }
                else
                    vr.ShortDesc += ", nok";

                // The summary was already sent to the callback by addResult, so here it is only
                // updated in place.
                updateResult(vr);
            }
            else // abgebrochen
            {
                // On abort the summary keeps its INFO level and text and is not updated.
                return false;
            }

            return true;
        }

        /// <summary> Ende Überprüfung </summary>	
        private void endVerify(IAsyncResult ar)
        {
            // The IAsyncResult handed to the callback is an AsyncResult, from which the delegate
            // that started the call is recovered.
            delegateVerify dlgtVerify = ((AsyncResult) ar).AsyncDelegate as delegateVerify;
            IVerifyProgressCallback callback = null;
            // EndInvoke completes the asynchronous call, returns the ref argument and rethrows any
            // exception raised in doVerify; its bool result is discarded.
            dlgtVerify.EndInvoke(ref callback, ar);
            // Called after EndInvoke, so EndVerify is raised only when doVerify has finished.
            endVerify();
        }

        /// <summary> Überprüfung stoppen </summary>	
        private void stopVerify()
        {
            // Ends the progress display with true, while the normal end in endVerify passes false.
            if(_verifyUI != null)
                _verifyUI.End(true);
        }

        /// <summary> Ende Überprüfung </summary>	
        private void endVerify()
        {
            // Without a callback there is no abort source, so handlers always receive Cancel =
            // false.
            bool bAbort = false;
            if(_verifyUI != null)
            {
                // End(false) is called before the abort flag is read, and that flag is passed on
                // to EndVerify handlers.
                _verifyUI.End(false);
                bAbort = _verifyUI.IsAborting;
            }
            
            OnEndVerify(new System.ComponentModel.CancelEventArgs(bAbort));
        }

        /// <summary> Ergebnis hinzufügen </summary>	
        /// <param name="vr"> Ergebnis </param>	
        private void addResult(VerifyResult vr)
        {
            // Order: stored first, then shown in the UI with an empty first argument, then logged
            // as serialized XML.
            _verifyResults.Add(vr);

            if(_verifyUI != null)
                _verifyUI.AddResult(string.Empty, vr);

            _msg.Log(UpSerial.ToXmlTag(vr, typeof(VerifyResult)));
        }

        /// <summary> Ergebnisse hinzufügen </summary>	
        /// <param name="vrlist"> Ergebnisse </param>	
        private void addResults(List<VerifyResult> vrlist)
        {
            // Tolerates null, so Verify methods that return no list add nothing.
            if(vrlist == null)
                return;

            foreach (var vr in vrlist)
            {
                addResult(vr);
            }
        }

        /// <summary> Status Ergebnis aktualisieren </summary>	
        private void updateResult(VerifyResult vr)
        {
            // Only informs the UI; the list already holds the same object, so changes to it are
            // visible there.
            if(_verifyUI != null)
                _verifyUI.UpdateResult(vr);
        }

        /// <summary> Beschreibung für aktuelle Überprüfung setzen </summary>	
        /// <param name="desc"> Beschreibung </param>	
        private void setDescription(string desc)
        {
            // Only visible with a progress callback; otherwise the text is dropped.
            if(_verifyUI != null)
                _verifyUI.SetDescription(desc);
        }
        
        /// <summary> Prüfen ob Überprüfung abgebrochen wurde </summary>	
        private bool isAborting()
        {
            // Without a callback a run can never be aborted.
            if(_verifyUI != null)
                return _verifyUI.IsAborting;

            return false;
        }

        #endregion
        
		#region <<--- Topo --->>
        /// <summary> Prüfung Topologie </summary>	
        private void verifyTopo(Topo topo)
        {
            // These first checks report errors for TOPOMODE.NC combined with an ARD topology, with
            // DO data lists taken from ACX, or without an ADM mode.
            if(topo.Mode == TOPOMODE.NC && topo.IsARD)
            {
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.TOPOCONFIG_ERROR, 
                    StringsUPT.VerifyNoExtendedMsg, StringsUPT.VerifyNoExtendedFromARDMsg, topo));
            }

            if(topo.Mode == TOPOMODE.NC && 
                topo.GetDOs().Any(p=> p.Key.DataList != null && p.Key.DataList.FromAcx))
            {
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.TOPOCONFIG_ERROR, 
                    StringsUPT.VerifyNoExtendedMsg, StringsUPT.VerifyNoExtendedFromACXData, topo));
            }

            // Property info for ADMMode, resolved by name through the expression, attached to the
            // result so the UI can point to the property in error.
            var propADM = topo.GetType().GetProperty(PropertyHandler.GetPropertyName<ADMMODE>(() => topo.ADMMode));
            if(topo.Mode == TOPOMODE.NC && topo.ADMMode == ADMMODE.NONE)
            {
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.TOPOCONFIG_INVALIDE, 
                    StringsUPT.VerifyInvalideConfigInfo, StringsUPT.VerifyInvalideConfigNCwithoutADM, topo, propADM));
            }

            #region Busse 
            // Buses are checked first; an abort after any bus skips all remaining topology-level
            // checks.
            foreach (var bus in topo.Busses)
            {
                verifyBus(bus);
                if(isAborting())
                    return;
            }
            #endregion


            List<Component> comps = topo.GetComps();
            #region Slaves: DO-Var: Uabh. von UTZ-Version auf verschiedenen Ports
            #region Mehrere DO-Vars auf verschiedenen Bus-Slaves: Fehler
            // Groups DO components that have a DO variable by variable name; each group with more
            // than one member is a name used on several components.
            foreach (var dovarg in comps.FindAll(c => c is DOComp && ((c as DOComp).DOVar != null)).GroupBy(c => (c as DOComp).DOVarName))
            {
                var dovars = dovarg.ToList();
                // A group made only of line modules is allowed and skipped.
                if (dovars.All(c => c is LineModule))
                    continue;

                // Every member but the first is reported against the first; a name on three
                // components gives two errors, for the third and the second.
                for (int i = dovars.Count - 1; i > 0; i--)
                {
                    addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DO_INVALIDE,
                        StringsUPT.VerifyMultipleDOVarMsg,
                        StringsUPT.VerifyMultipleDOVarInfoFormat((dovars[0] as DOComp).DOVarName, (dovars[0] as DOComp).Name), dovars[i],
                        dovars[i].GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => (dovars[i] as DOComp).DOVar))));
                }
            }
            #endregion
            #endregion

            #region ADM
            // ADM-Eintrag fehlt
            if(topo.ADMMode != ADMMODE.NONE)
            {
                // Only DO components that also have an ADM entry slot, a DO variable and no ADM
                // entry are reported, as warnings.
                foreach (var c in comps.FindAll(c => c is IADMComp && c is DOComp && (c as DOComp).DOVar != null && (c as IADMComp).ADMEntry == null))
                {
                    addResult(new VerifyResult(VERIFY_LEVEL.WARNING, VERIFY_CODE.ADM_MISSING_CONF, 
                        StringsUPT.VerifyDOVarWithoutADMEntryMsg, 
                        StringsUPT.VerifyDOVarWithoutADMEntryInfoFormat(c.Name, (c as IDOVarComp).DOVar.Name), c,
                        c.GetType().GetProperty(PropertyHandler.GetPropertyName<ADMBaseEntry>(() => (c as IADMComp).ADMEntry))));
                }
            }
            #endregion
            
            // Variables
            if(topo.VarHandler != null && topo.VarHandler.IsRef && !File.Exists(topo.VarHandler.RefFileEntry.FullName))
            {
                // When the referenced variables file is missing, the linked variables are not
                // checked at all; with no VarHandler the else branch runs.
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.VAR_DATA_MISSING, 
                    StringsUPT.VerifyLinkDOVarFileNotExistsMsg,
                    StringsUPT.VerifyLinkDOVarFileNotExistsInfoFormat(topo.VarHandler.RefFileEntry.FullName)));
            }
            else
            {
                // Null variables and variables without a base are skipped; each remaining one
                // reports through its own Verify method.
                topo.GetLinkedVars().FindAll(var => var != null && !((TopoDOVar)var).IsVarWithoutBase).ForEach(var => verifyDOVar(var));
            }

            // ADM
            addResults(topo.ADMData.Verify());

            #region NC-DATA
            if(topo.Mode == TOPOMODE.NC)
            {
                // For NC mode, axis numbers are 1-based: index i stands for axis i+1, also used in
                // the text "AX" + number.
                for(var i = 0; i < topo.NCData.M.A.Length; i++)
                {
                    // The axis is examined only if an ADM control entry exists for that axis
                    // number with a non-empty axis name and DO data.
                    if(topo.ADMData.ADMEntries.Any(ent => ent is ADMCtrlEntry && 
                        ent.AxNr == (i+1) &&
                        !string.IsNullOrEmpty(ent.AxName) && ent.DOData != null))
                    {
                        // Stays true unless some $MC_AXCONF_MACHAX_USED entry in any data list of
                        // C has the axis number as its value; for i = 2 it looks for the string
                        // "3".
                        bool bUsed = true;
                        foreach (UPDData.DataList dl in topo.NCData.M.C)
                        {
                            foreach (Data d in dl.FindAll((Data d) => { return d.Id.StartsWith("$MC_AXCONF_MACHAX_USED"); }))
                            {
                                if(d.Value == (i+1).ToString())
                                {
                                    bUsed = false;
                                    // Leaves the inner loop; the check after it leaves the outer
                                    // loop too, since one match is enough.
                                    break;
                                }
                            }
                            if(!bUsed)
                                break;
                        }

                        // Warns when no such entry was found for an axis that has an ADM control
                        // entry.
                        if(bUsed)
                            addResult(new VerifyResult(VERIFY_LEVEL.WARNING, VERIFY_CODE.NC_AXIS_WITHOUT_PARAMETER, 
                                StringsUPT.VerifyUnusedAxisMsg,
                                StringsUPT.VerifyUnusedAxisInfoFormat("AX" + (i+1).ToString())));
                    }
                }
            }
            #endregion
        }

        /// <summary> Prüfung Bus </summary>	
        /// <param name="bus"> Bus </param>	
        private void verifyBus(Bus bus)
        {
            #region relativer Bus-Teilnehmer: Busadresse belegt
            // A missing subsystem number on a bus is an error with a link to the Subsystem
            // property.
            if(!bus.Subsystem.HasValue)
            {
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.BUS_SUBSYSTEM_NR_MISSING,
                    StringsUPT.VerifyMissingBusNrMsg, 
                    StringsUPT.VerifyMissingBusNrInfo, bus,
                    bus.GetType().GetProperty(PropertyHandler.GetPropertyName<uint?>(() => bus.Subsystem))));
            }
            #endregion

            #region Slaves: Mindestens 1 CU vorhanden
            // A bus with no slaves at all is reported as missing its control unit.
            if(bus.Slaves.Count == 0)
            {
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.SLAVE_CU_MISSING, 
                    StringsUPT.VerifyMissingCUMsg, StringsUPT.VerifyMissingCUInfo, bus));
            }
            
            #endregion

            #region Slaves
            // Each slave is checked in turn; an abort stops this bus and, through the check in
            // verifyTopo, the whole run.
            foreach (Slave sl in bus.Slaves)
            {
                verifySlave(sl);
                if(isAborting())
                    return;
            }
            #endregion
        }

        /// <summary> Prüfung Slave </summary>	
        /// <param name="sl"> Slave </param>	
        private void verifySlave(Slave sl)
        {
            // The slave's component list is read once here and reused for the component loop and
            // the cross-checks below.
            ComponentList slCompList = sl.GetComps();

            // Only checked catalog components that have a topology device are kept, so the catalog
            // check in verifyComp compares against those.
            if(sl.Catalog != null)
                _catalogComps = sl.Catalog.GetAllComps().FindAll(c => c.Checked && c.TopoDevice != null);
            else if(sl.ParentTopo.Mode != TOPOMODE.UST)
            {
                // Without a catalog outside UST mode the list is emptied, which disables the
                // catalog check in verifyComp, and an INFO result is added on the control unit.
                _catalogComps = new List<SinCatalog.Comp>();
                addResult(new VerifyResult(VERIFY_LEVEL.INFO, VERIFY_CODE.CATALOG_MISSING,
                    StringsUPT.VerifyCatalogMissingMsg,
                    StringsUPT.VerifyCatalogMissingInfo, sl.Cu));
            }
            #region Slave-Adresse belegt
            // A missing slave address is an error linked to the Address property.
            if(!sl.Address.HasValue)
            {
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.SLAVE_ADDRESS_MISSING, 
                    StringsUPT.VerifyMissingSlaveAddMsg, 
                    StringsUPT.VerifyMissingSlaveAddInfo, sl,
                    sl.GetType().GetProperty(PropertyHandler.GetPropertyName<uint?>(() => sl.Address))));
            }
            #endregion

            #region Komponenten
            // Components are checked individually before the cross-component checks below; an
            // abort stops the slave here.
            foreach (Component c in slCompList)
            {
                verifyComp(c);
                if(isAborting())
                    return;
            }
            #endregion

            // Komponenten mit gültigem DO-Var oder DORef sammeln
            List<Component> comps = slCompList.FindAll(c => c is DOCompBase && 
                ((c as DOCompBase).DOVar != null && !(c as DOCompBase).DOVar.IsVarWithoutBase));

            // Cross-checks run over DO components with a valid variable only; components whose
            // variable has no base were already reported in verifyComp.
            foreach (var c in comps)
            {
                if(c is DOComp)
                {
                    DOComp doComp = c as DOComp;

                    // Reference components whose variable has the same name as this DO component's
                    // variable, within this slave.
                    var refComps = comps.FindAll(c_ => c_ is DORefComp && 
                        (c_ as DORefComp).DOVar != null && (c_ as DORefComp).DOVar.NameEquals(doComp.DOVar));

                    #region Achsgruppe-Referenzen -> nur 2 max.
                    // For a motor module, at most two sensor modules may refer to it, and their
                    // sensor numbers must differ.
                    if(doComp is MotorModule)
                    {
                        foreach (var c_ in refComps)
                        {
                            var refComp = (DORefComp)c_;

                            if(refComp is SensorModule)
                            {
                                // All sensor modules among the references; with four of them,
                                // sms[2] and sms[3] are reported as surplus.
                                List<Component> sms = refComps.FindAll(c__ => c__ is SensorModule);
                                if(sms.Count > 2)
                                {
                                    for (int i=2; i<sms.Count; i++)
                                    {
                                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.SM_DO_SURPLUS_REF, 
                                            StringsUPT.VerifySurplusSmRefMsg, 
                                            StringsUPT.VerifySurplusSmRefInfo, sms[i],
                                            sms[i].GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => (sms[i] as SensorModule).DOVar))));
                                    }
                                    // Leaves the loop over references, so surplus references are
                                    // reported once per motor module and the duplicate-number
                                    // check is skipped.
                                    break;
                                }

                                // Only a set SmNr is compared; the first reference found sharing
                                // its number with another is reported and the loop ends.
                                if((refComp as SensorModule).SmNr.HasValue &&
                                    sms.Exists(c__ => !c__.Equals(refComp) && c__ is SensorModule &&
                                        (c__ as SensorModule).SmNr == (refComp as SensorModule).SmNr))
                                {
                                    addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.SM_DO_INVALIDE_REF, 
                                        StringsUPT.VerifyMultipleSmXRefMsg, 
                                        StringsUPT.VerifyMultipleSmXRefInfoFormat((refComp as SensorModule).SmNr), refComp,
                                        refComp.GetType().GetProperty(PropertyHandler.GetPropertyName<ushort?>(() => (refComp as SensorModule).SmNr))));
                                    break;
                                }
                            }
                        }
                    }
                    #endregion

                    // The DO variable was already required non-null by the filter above, so this
                    // branch is taken for each DO component here.
                    if(doComp.DOVar != null)
                    {
                        #region DO-Nr: relative Adresse
                        Component clash;
                        // Other DO components in this slave whose variable has a different name;
                        // components sharing the name are not conflicts.
                        List<Component> clist = comps.FindAll(c_1 => c_1 is DOComp && 
                            ((c_1 as DOComp).DOVar != null) && !(c_1 as DOComp).DOVar.NameEquals(doComp.DOVar));
                        
                        // DO numbers that are null or 0 never clash; a DO number equal to another
                        // component's gives an error naming the first clash found.
                        if((clash = clist.Find(c1 => (((c1 as DOComp).DOVar.DONr != null) && 
                            ((c1 as DOComp).DOVar.DONr != 0) && ((c1 as DOComp).DOVar.DONr == doComp.DONr)))) != null)
                        {
                            // The DO name is compared only when no DO number clash was found, so
                            // one component gets at most one of these two errors.
                            addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DONR_INVALIDE, 
                                StringsUPT.VerifyMultipleDONrMsg,
                                StringsUPT.VerifyMultipleDONrInfoFormat(doComp.DONr, doComp.ParentSlave.Address, clash.Name), doComp,
                                doComp.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => doComp.DOVar))));
                        }
                        else if((clash = clist.Find(c1 => (!string.IsNullOrEmpty((c1 as DOComp).DOVar.DOName) && 
                            (c1 as DOComp).DOVar.DOName == doComp.DOName))) != null)
                        {
                            // Empty DO names are ignored; equal non-empty names give an error
                            // naming the other component.
                            addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DONAME_INVALIDE, 
                                StringsUPT.VerifyMultipleDONameMsg,
                                StringsUPT.VerifyMultipleDONameInfoFormat(doComp.DOName, doComp.ParentSlave.Address, clash.Name), doComp,
                                doComp.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => doComp.DOVar))));
                        }
                        #endregion
                    }
                }
                else if(c is DORefComp)
                {
                    // A reference component must find a DO component with the same variable name
                    // in the same slave.
                    DORefComp refComp = c as DORefComp;

                    // DOComp mit gleichem DO-Var vorhanden ?
                    DOComp doComp = comps.Find(c_ => c_ is DOComp && ((c_ as DOComp).DOVar != null) && 
                        (c_ as DOComp).DOVar.NameEquals(refComp.DOVar)) as DOComp;

                    // No matching DO component in this slave: error, with the slave address and
                    // the reference in the text.
                    if( doComp == null)
                    {
                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DO_NOT_EXIST, 
                            StringsUPT.VerifyMissingDOCompForRefMsg,
                            StringsUPT.VerifyMissingDOCompForRefInfoFormat(sl.Address, refComp.DORef, refComp.Name), refComp,
                            refComp.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => refComp.DOVar))));
                    }
                    else if(refComp is SensorModule &&!(doComp is MotorModuleBase))
                    {
                        // A sensor module may only refer to a motor module base; any other DO
                        // component type is an error.
                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DO_INVALIDE_FOR_DOREF, 
                            StringsUPT.VerifyWrongDOCompForRefMsg, 
                            StringsUPT.VerifyWrongDOCompForRefInfoFormat(sl.Address, refComp.DORef, refComp.Name), 
                            refComp, refComp.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => refComp.DOVar))));
                    }
                }
            }
            #region Unterbaugruppe mit DO-Var
            // Iterates the slave's devices that have an uplink component; in UST mode they are
            // skipped and no result is added here.
            foreach (var device in sl.GetDevices())
            {
                if (device.GetUplinkComp() != null)
                {
                    if(sl.ParentTopo.Mode == TOPOMODE.UST)
                        continue;
                }
            }
            #endregion
        }
        
        /// <summary> Prüfung Komponente </summary>	
        /// <param name="comp"> Komponente </param>	
        private void verifyComp(Component comp)
        {
            // Serial means any mode except UST; most checks below run only then, and a DO variable
            // is mandatory only then.
            bool bSerial = comp.ParentTopo.Mode != TOPOMODE.UST;

            #region UVS-Referenz-File vorhanden, wenn auf uvz15-File zugegriffen wird
            // A component without a base is an error only when the variables come from a UVDX
            // reference file.
            if(comp.IsCompWithoutBase && comp.ParentTopo.VarHandler.IsRef && 
                comp.ParentTopo.VarHandler.IsUVDXRef)
            {
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.COMP_NOT_EXISTS, 
                    StringsUPT.VerifyCompNotExistsMsg, StringsUPT.VerifyCompNotExistsInfoFormat(comp.Name),
                    comp));
            }
            #endregion

            #region Komponenten mit DO-Var
            // DO components with a variable are checked for DO number, DO type and the existence
            // of the variable's base; without a variable, serial mode reports a missing one.
            if(comp is DOCompBase)
            {
                DOCompBase c = comp as DOCompBase;

                if(c.DOVar != null)
                {
                    // A variable without a base is reported and no further DO checks are done for
                    // this component.
                    if(c.DOVar.IsVarWithoutBase)
                    {
                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DOVARREF_NOT_EXISTS, 
                            StringsUPT.VerifyDOVarRefNotExistsMsg, StringsUPT.VerifyDOVarRefNotExistsInfoFormat(c.DOVar.Name),
                            c));
                    }
                    else
                    {
                        #region Komponenten mit DO-Nr
                        if(comp is DOComp)
                        {
                            DOComp dc = c as DOComp;

                            #region DO-Nr muss bei CU 1 bzw. 0 sein
                            // A control unit accepts DO number null, 0 or 1; 2 and above is an
                            // error.
                            if(dc is ControlUnit && (dc.DOVar.DONr != null) && (dc.DOVar.DONr > 1))
                            {
                                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DOPROP_INVALIDE, 
                                    StringsUPT.VerifyInvalideDOPropForComp,
                                    StringsUPT.VerifyDONrAtCUInfo,dc,
                                    dc.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => dc.DOVar))));
                            }
                            else if(dc is CuLink && dc.DOVar.DONr != null && (dc.DOVar.DONr < 55 || dc.DOVar.DONr > 60))
                            {
                                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.CULINK_DONR_INVALIDE, 
                                    StringsUPT.VerifyInvalideDOPropForComp,
                                    StringsUPT.VerifyDONrAtCULinkInfo,dc,
                                    dc.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => dc.DOVar))));
                            }
                            #endregion
                        }
                        #endregion

                        #region DO-Typ muss übereinstimmen
                        // DOTYPE.NONE is not checked against the component's valid types.
                        if(c.DOVar.DOType != DOTYPE.NONE)
                        {
                            if(!c.ValideDOTypes.Contains(c.DOVar.DOType))
                            {
                                string sValideDO = string.Empty;
                                List<DOTYPE> vdotypes = c.ValideDOTypes;
                                
                                // Builds the list of valid types for the message, separated by ",
                                // " with no separator after the last; three types give "A, B, C".
                                for (int i=0; i<vdotypes.Count; i++)
                                {
                                    sValideDO += vdotypes[i];
                                    if(i< vdotypes.Count -1)
                                        sValideDO += ", ";
                                }

                                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DO_INVALIDE_TYPE, 
                                    StringsUPT.VerifyInvalideDOTypeMsg, 
                                    StringsUPT.VerifyInvalideDOTypeInfoFormat(c.CompClass, sValideDO), c,
                                    c.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => c.DOVar))));
                            }
                            else if(bSerial && c.ParentSlave.Cu.UTZVersion == UTZVERS.UTZ27 &&
                                (int)c.DOVar.DOType >= 3000) // für alte Hardware
                            {
                                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DO_INVALIDE_TYPE_OLD_HW, 
                                    StringsUPT.VerifyInvalideDOTypeMsg, StringsUPT.VerifyInvalideDOTypeOldHwInfo, c,
                                    c.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => c.DOVar))));
                            }
                        }
                        #endregion

                    }
                }
                #region DO-Var nur bei Serial: Pflicht
                else if(bSerial)
                {
                    // A DO component without a variable is an error, a reference component without
                    // one only a warning.
                    if(c is DOComp)
                    {
                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DO_MISSING, 
                            StringsUPT.VerifyNoDOVarDOCompMsg, StringsUPT.VerifyNoDOVarDOCompInfoFormat(c.Name), c,
                            c.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => c.DOVar))));
                    }
                    else if(c is DORefComp)
                    {
                        addResult(new VerifyResult(VERIFY_LEVEL.WARNING, VERIFY_CODE.DOREF_MISSING,
                            StringsUPT.VerifyNoDOVarDORefMsg, StringsUPT.VerifyNoDOVarDORefInfoFormat(c.Name), c,
                            c.GetType().GetProperty(PropertyHandler.GetPropertyName<TopoDOVar>(() => c.DOVar))));
                    }
                }
                #endregion
            }
            #endregion

            #region Nur bel SL
            if(bSerial)
            {
                #region 2xx-Gerät: Unterstützung von HF bzw. HLA
                // HF motor modules and damping modules require a control unit version of at least
                // UTZ46, HLA motor modules at least UTZ47; the enum values are compared by order.
                if(comp is HFMotorModule || comp is DampingModule)
                {
                    if(comp.ParentSlave.Cu.UTZVersion < UTZVERS.UTZ46)
                    {
                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.COMP_INVALIDE, 
                            StringsUPT.VerifyInvalideCompMsg, StringsUPT.VerifyInvalideUseOfHFInfo, comp));
                    }
                } 
                if(comp is HLAMotorModule && comp.ParentSlave.Cu.UTZVersion < UTZVERS.UTZ47)
                {
                    addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.COMP_INVALIDE, 
                        StringsUPT.VerifyInvalideCompMsg, StringsUPT.VerifyInvalideUseOfHLAInfo, comp));
                }
                #endregion
            
                #region DMI unvollständig: Motor fehlt
                // A motor module without its own motor passes if some component with the same DO
                // variable in the slave is a motor component on an SMI or S120M device.
                if(comp is MotorModule && (comp as MotorModule).Mot == null)
                {
                    if(comp.ParentSlave.GetIDOComps((comp as MotorModule).DOVar)
                        .Find(c_ => c_ is MotorComp && (c_.Device is SMI || c_.Device is S120M)) == null)
                    {
                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DMI_INCOMPLETE, 
                            StringsUPT.VerifyMissingMotorMsg, StringsUPT.VerifyMissingMotorInfo, comp));
                    }
                }
                #endregion
            
                #region DMI unvollständig: Geber fehlt
                // Likewise a sensor module without its own encoder passes if an encoder component
                // on a MotEnc device shares its DO variable.
                if(comp is SensorModule && (comp as SensorModule).Enc == null)
                {
                    if(comp.ParentSlave.GetIDOComps((comp as SensorModule).DOVar)
                        .Find(c_ => c_ is EncoderComp && c_.Device is MotEnc) == null)
                    {
                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DMI_INCOMPLETE, 
                            StringsUPT.VerifyMissingEncoderMsg, StringsUPT.VerifyMissingEncoderInfo, comp));
                    }
                }
                #endregion

                #region TM120: Classic 620.S300 i.V. vs. Compact
                // The TM120 DO type on a terminal module is an error when the control unit version
                // is below UTZ44.
                if(comp.ParentSlave.Cu.UTZVersion < UTZVERS.UTZ44 && (comp is TerminalModule) && 
                    ((comp as DOComp).DOVar != null) && (comp as DOComp).DOVar.DOType == DOTYPE.TM120)
                {
                    addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.TM_DO_INVALIDE_TYPE,
                        StringsUPT.VerifyInvalideDOTypeMsg, StringsUPT.VerifyInvalideUseOfTM120In2xInfo, 
                        comp));
                }
                #endregion

                #region Catalog: Komp vorhanden ?
                // CU links are exempt; every other component's type must appear among the internal
                // components of some catalog device.
                if(!(comp is CuLink))
                {
                    // An empty catalog list skips this check, so a slave without a catalog reports
                    // no catalog errors here.
                    if(_catalogComps.Count > 0 && !_catalogComps.Exists(cc =>
                    {
                        if(cc.TopoDevice == null)
                            return false;

                        return cc.TopoDevice.GetInternalComps().Exists(c_ => c_.GetType() == comp.GetType());
                    }))
                    {
                        addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.COMP_INVALIDE, 
                            StringsUPT.VerifyCompNotInCatalogMsg,
                            StringsUPT.VerifyCompNotInCatalogInfoFormat(comp.CompClass), comp));
                    }
                }
                #endregion
            }
            #endregion

            #region Mlfb: max. 50 Zeichen
            // Up to 50 characters pass; a 51-character Mlfb is an error, and null is not checked.
            if(comp.Mlfb != null && comp.Mlfb.Length > 50)
            {
                addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.MLFBxx_MAXLEN, 
                    StringsUPT.VerifyMlfbInvalideMsg, StringsUPT.VerifyMlfbInvalideInfo, comp,
                    comp.GetType().GetProperty(PropertyHandler.GetPropertyName<string>(() => comp.Mlfb))));
            }
            #endregion

            #region Name 
            if(comp.Name != null)
            {
                // Only the space character counts here; a name with a leading or trailing tab is
                // not reported.
                if(comp.Name.StartsWith(" ") || comp.Name.EndsWith(" "))
                {
                    addResult(new VerifyResult(VERIFY_LEVEL.WARNING, VERIFY_CODE.COMPNAME_BLANK, 
                        StringsUPT.VerifyCompNameStartsEndsBlankMsg,
                        StringsUPT.VerifyCompNameStartsEndsBlankInfoFormat(comp.Name), comp,
                        comp.GetType().GetProperty(PropertyHandler.GetPropertyName<string>(() => comp.Name))));
                }
            }
            #endregion

            #region Interne Nr   
            if(bSerial)
            {
                #region CompNr vorhanden
                // Hub modules need a second component number as well; either one missing is a
                // single error.
                if(!comp.CompNr.HasValue || (comp is HubModule && !(comp as HubModule).CompNr2.HasValue))
                {
                    addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.COMP_NR_MISSING, 
                        StringsUPT.VerifyCompNrMissingMsg, StringsUPT.VerifyCompNrMissingInfo, comp,
                        comp.GetType().GetProperty(PropertyHandler.GetPropertyName<ushort?>(() => comp.CompNr))));
                }
                #endregion
            
                #region Interne Nr im erlaubten Bereich
                // Allowed ranges: 1 for a control unit, 2 to 199 otherwise, and 2 to 199 for a
                // hub's second number; lifted comparisons are false for null, except that a
                // control unit with no number also fails the != 1 test.
                if(comp.CompNr > 199 || (comp is ControlUnit && comp.CompNr != 1) || (!(comp is ControlUnit) && comp.CompNr < 2) ||
                    (comp is HubModule && ((comp as HubModule).CompNr2 > 199 || (comp as HubModule).CompNr2 < 2)))
                {
                    addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.COMP_NR_INVALIDE, 
                        StringsUPT.VerifyCompNrInvalideMsg, StringsUPT.VerifyCompNrInvalideInfo, comp, 
                        comp.GetType().GetProperty(PropertyHandler.GetPropertyName<ushort?>(() => comp.CompNr))));
                }
                #endregion
            
                #region Gerätenr max. 4 (Hub)
                // Each of the component's numbers must be unique within the slave and within the
                // component's own number list.
                for (int i=0; i < comp.CompNrs.Length; i++)
                {
                    DevCompNr? nr = comp.CompNrs[i];
                    if(nr != null)
                    {
                        // First looks for another component in the slave that holds this number.
                        Component clash = comp.ParentSlave.GetComps().GetComps(nr).Find(c => !c.Equals(comp));

                        // A number repeated in the component's own list makes the component its
                        // own clash; for CompNrs {5, 5} both positions report an error.
                        for(int j=0; j< comp.CompNrs.Length; j++)
                        {
                            if(i!=j && comp.CompNrs[j] == nr)
                            {
                                clash = comp;
                                break;
                            }
                        }

                        // One error per clashing number, naming the last clash found, always
                        // attached to the CompNr property.
                        if(clash != null)
                        {
                            addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.COMP_NR_MULTI, 
                                StringsUPT.VerifyCompNrMultipleMsg,
                                StringsUPT.VerifyCompNrMultipleInfoFormat(nr, comp.ParentSlave.Address, clash.Name), comp,
                                comp.GetType().GetProperty(PropertyHandler.GetPropertyName<ushort?>(() => comp.CompNr))));
                        }
                    }
                }
                #endregion

                #region SensorNr muss vorhanden sein, wenn DO-Var vorhanden
                // A sensor module with a DO variable needs a sensor number; without a variable the
                // missing number is not reported.
                if(comp is SensorModule && !(comp as SensorModule).SmNr.HasValue &&
                        ((comp as SensorModule).DOVar != null))
                {
                    addResult(new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.SM_NR_MISSING, 
                        StringsUPT.VerifySmNrMissingMsg, StringsUPT.VerifySmNrMissingInfo, comp,
                        comp.GetType().GetProperty(PropertyHandler.GetPropertyName<ushort?>(() => (comp as SensorModule).SmNr))));
                }
                #endregion
            }
            #endregion
        }
        #endregion
        
        #region <<--- p'ties/m'oden: Static --->>
        /// <summary>
        /// Returns an error when any DO component in the topology already uses the variable's name,
        /// compared as plain string equality on DOVarName; otherwise null. The result names no
        /// component.
        /// </summary>
        public static VerifyResult VerifyDOUsageInTopo(Topo topo, TopoDOVar var)
        {
            // Only the first component using the name is reported, even if several do.
            Component clash = topo.GetComps().FindAll(c => c is DOComp && ((c as DOComp).DOVar != null)).Find(c =>
                (c as DOComp).DOVarName == var.Name);

            if(clash != null)
            {
                return new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DO_INVALIDE,
                    StringsUPT.VerifyMultipleDOVarMsg,
                    StringsUPT.VerifyMultipleDOVarInfoFormat(var.Name, clash.Name), null);
            }
            return null;
        }

        /// <summary>
        /// Runs the slave-level DO number and DO name conflict check of verifySlave for one
        /// variable and returns the first conflict as a result, or null.
        /// </summary>
        public static VerifyResult VerifyDOPropUsageInSlave(Slave slave, TopoDOVar var)
        {
            // Same filter as in verifySlave: DO components with a variable that has a base.
            List<Component> comps = slave.GetComps().FindAll(c => (c is DOCompBase) && 
                ((c as DOCompBase).DOVar != null && !(c as DOCompBase).DOVar.IsVarWithoutBase));

            // Components sharing the variable's name are excluded, so the variable does not clash
            // with itself.
            List<Component> clist = comps.FindAll(c => c is DOComp && ((c as DOComp).DOVar != null) && 
                        !(c as DOComp).DOVar.NameEquals(var));

            Component clash;
            // As in verifySlave, a DO number of null or 0 never counts as a duplicate.
            if((clash = clist.Find(c => (((c as DOComp).DOVar.DONr != null) && ((c as DOComp).DOVar.DONr != 0) && 
                    ((c as DOComp).DOVar.DONr == var.DONr)))) != null)
            {
                return new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DONR_INVALIDE, 
                            StringsUPT.VerifyMultipleDONrMsg, StringsUPT.VerifyMultipleDONrInfoFormat(var.DONr, slave.Address, clash.Name), null);
            }
            else if((clash = clist.Find(c => (!string.IsNullOrEmpty((c as DOComp).DOVar.DOName) && 
                    (c as DOComp).DOVar.DOName == var.DOName))) != null)
            {
                // Checked only when no DO number clash exists; empty DO names never clash.
                return new VerifyResult(VERIFY_LEVEL.ERROR, VERIFY_CODE.DONAME_INVALIDE, 
                    StringsUPT.VerifyMultipleDONameMsg, StringsUPT.VerifyMultipleDONameInfoFormat(var.DOName, slave.Address, clash.Name), null);
            }
            // Null means no conflict was found in this slave.
            return null;
        }
        #endregion

        /// <summary>
        /// Adds whatever the variable's own Verify returns; a null list adds nothing.
        /// </summary>
        void verifyDOVar(DOVar var)
        {
            addResults(var.Verify());
        }
    }
}
