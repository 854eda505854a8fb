/*
 * Holds a project's device components and answers lookups over them: by instance or name through
 * COMPEQUALKIND flags, by component number, by device, and by linked data-object variable.
 * Component numbers come from ListUsedCompNrs, which feeds GetNextFreeCompNr, which GenerateCompNr
 * uses to fill each number slot of a component. The nested comparer orders components by their
 * first number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using UPTX;

namespace UPTData
{
    /// <summary>
    /// Liste von Ger√§tekomponenten
    /// </summary>
    [Serializable()]
    public class ComponentList : List<Component>
    {
        /// <summary>
        /// DataFormats.GetFormat registers the format under the class's full type name if it is not
        /// registered yet, so every use shares one format id.
        /// </summary>
        public static readonly DataFormats.Format Format =  DataFormats.GetFormat(typeof(ComponentList).FullName);

        public ComponentList Clone()
        {
            return UpControlLib.UpSerial.Clone<ComponentList>(this);
        }

        /// <summary>
        /// Erzeugt eine Liste von Vergleichskomponenten
        /// </summary>
        /// <param name="si">Komponente welche verglichen werden soll.</param>
        /// <param name="equality">Art des Vergleichs.</param>
        /// <returns>Nur Komponenten welche auf die Bedinung passen.</returns>
        public virtual ComponentList GetComps(Component si, COMPEQUALKIND equality)
        {
            ComponentList list = new ComponentList();
            foreach (Component comp in this)
            {
                // Each flag that is set narrows the result, and flags that are not set do not
                // filter. With no flags every component passes, and with INSTANCE and NOTINSTANCE
                // both set none can pass.
                if (((equality & COMPEQUALKIND.INSTANCE) != COMPEQUALKIND.INSTANCE || comp.Equals(si))
                    && ((equality & COMPEQUALKIND.NOTINSTANCE) != COMPEQUALKIND.NOTINSTANCE || !comp.Equals(si))
                    && ((equality & COMPEQUALKIND.NAME) != COMPEQUALKIND.NAME || comp.NameEquals(si)))
                    list.Add(comp);
            }
            return list;
        }

        public List<Component> GetComps(ushort? compNr)
        {
            // A null compNr matches nothing because HasValue is false. A component matches if any
            // of its number slots holds the value.
            return FindAll(delegate(Component comp) { return compNr.HasValue && comp.CompNrs.Contains(compNr); });
        }

        public Component GetComp(ushort? compNr)
        {
            // Same test as the list overload, but only the first match is returned, or null if
            // none matches.
            return Find(delegate(Component comp) { return compNr.HasValue && comp.CompNrs.Contains(compNr); });
        }

        public Component GetComp(string name)
        {
            return Find(comp => comp.NameEquals(name));
        }

        public bool ContainsComp(string name)
        {
            return GetComp(name) != null;
        }

        /// <summary>
        /// Liefert die Ger√§tereferenzen der Komponentenliste.
        /// </summary>
        /// <returns></returns>
        public List<Device> GetDevices()
        {
            // Devices come back in the order they first appear, each only once, and components
            // without a device are skipped.
            List<Device> devices = new List<Device>();
            foreach (Component comp in this)
                if (comp.Device != null && !devices.Contains(comp.Device))
                    devices.Add(comp.Device);
            return devices;
        }

        /// <summary>
        /// Liefert alle mit Variablen verkn√ºpften Komponenten in der Komponentenliste.
        /// </summary>
        /// <returns>Variablen</returns>
        public DOVarList GetLinkedVars()
        {
            DOVarList vars = new DOVarList();
            foreach (Component comp in this)
            {
                // Only DOCompBase components with a variable count, and a variable shared by
                // several components is listed once.
                if (comp is DOCompBase && (comp as DOCompBase).DOVar != null && !vars.Contains((DOVar)(comp as DOCompBase).DOVar))
                    vars.Add((DOVar)(comp as DOCompBase).DOVar);
            }
            return vars;
        }




        /// <summary>
        /// All DOComp components are grouped before any DORefComp, so within each list the DOComp
        /// entries come first. Without nameEqual the key is the variable object itself.
        /// </summary>
        public Dictionary<TopoDOVar, ComponentList> GetLinkedDOs(bool nameEqual)
        {
            Dictionary<TopoDOVar, ComponentList> dic = new Dictionary<TopoDOVar, ComponentList>();
            foreach (Component c in FindAll(c => c as DOComp != null))
            {
                DOComp varComp = c as DOComp;
                if (varComp != null && varComp.DOVar != null)
                {
                    // With nameEqual, the first variable seen for a name becomes the key, and a
                    // later variable with the same name adds its component under that key.
                    if (!nameEqual && !dic.ContainsKey(varComp.DOVar))
                        dic.Add(varComp.DOVar, new ComponentList());
                    else if (nameEqual && !dic.Keys.Any(v => v.Name == varComp.DOVar.Name))
                        dic.Add(varComp.DOVar, new ComponentList());

                    // Example: with nameEqual, variables V1 and V2 both named "X" give one key V1
                    // whose list holds both components.
                    dic[nameEqual ? dic.Keys.First(v => v.Name == varComp.DOVar.Name) : varComp.DOVar].Add((Component)varComp);
                }
            }

            foreach (Component c in FindAll(c => c as DORefComp != null))
            {
                DORefComp varComp = c as DORefComp;
                if (varComp != null && varComp.DOVar != null)
                {
                    if (!nameEqual && !dic.ContainsKey(varComp.DOVar))
                        dic.Add(varComp.DOVar, new ComponentList());
                    else if (nameEqual && !dic.Keys.Any(v => v.Name == varComp.DOVar.Name))
                        dic.Add(varComp.DOVar, new ComponentList());

                    dic[nameEqual ? dic.Keys.First(v => v.Name == varComp.DOVar.Name) : varComp.DOVar].Add((Component)varComp);
                }
            }
            return dic;
        }

        /// <summary>
        /// Liefert die n√§chste freie Komponentenadresse.
        /// </summary>
        /// <param name="nrStart"></param>
        /// <returns></returns>
        public ushort GetNextFreeCompNr(ushort nrStart)
        {
            // Walks the sorted used numbers and stops at the first gap at or above nrStart.
            // Example: used 1, 2, 3, 5 and nrStart 2 gives 3, then 4, then breaks at 5 and returns
            // 4. Zero entries are skipped, and if nrStart is 0 the loop never breaks and the
            // result is the highest number plus one.
            List<ushort> nrList = ListUsedCompNrs();
            ushort nextNr = nrStart;
            for (int i = 0; i < nrList.Count; i++)
            {
                if (nextNr != 0 && nextNr < nrList[i])
                    break;
                else if (nrList[i] != 0)
                    nextNr = Math.Max(nextNr,(ushort)(nrList[i]+1));
            }
            return nextNr;
        }

        /// <summary>
        /// Liefert eine sortierte Liste der benutzen Komponentenadressen.
        /// </summary>
        /// <returns></returns>
        public List<ushort> ListUsedCompNrs()
        {
            // Null slots are skipped, duplicates are kept, and the list is sorted ascending.
            List<ushort> list = new List<ushort>();
            foreach (Component comp in this)
                foreach (ushort? nr in comp.CompNrs)
                    if (nr.HasValue)
                        list.Add(nr.Value);
            list.Sort();
            return list;
        }

        /// <summary>
        /// Komponentenadresse generieren.
        /// </summary>
        /// <param name="comp">Komponente</param>
        /// <param name="force">Adressen neu generieren (Aufruf von ClearCompNrs auf die Komponente)</param>
        public void GenerateCompNr(Component comp, bool force)
        {
            // Numbering for other components starts at 2, because a ControlUnit always takes 1.
            ushort nr = 2;
            if (force)
                comp.ClearCompNrs();
            bool gen = false;
            if (comp is ControlUnit)
            {
                if (comp.CompNr != 1)
                {
                    comp.CompNr = 1;
                    gen = true;
                }
            }
            else
            {
                for (int i = 0; i < comp.CompNrs.Length; i++)
                {
                    // A slot keeps its number when it is set, nonzero and used by at most one
                    // component in comp.GetComps(); otherwise it gets a new one.
                    if (comp.CompNrs[i] != null && comp.CompNrs[i] != 0 && comp.GetComps().GetComps(comp.CompNrs[i]).Count <= 1)
                        continue;
                    // The search starts from nr, which moves past each number handed out, so the
                    // second slot gets a higher number than the first.
                    nr = GetNextFreeCompNr(nr);
                    if ((comp.CompNrs[i] == null || comp.CompNrs[i] != nr))
                    {
                        // Slot 0 is written through CompNr, and any later slot only through
                        // CompNr2 on a HubModule.
                        if (i == 0)
                            comp.CompNr = nr;
                        else if (comp is HubModule)
                            (comp as HubModule).CompNr2 = nr;
                        gen = true;
                    }
                    nr++;
                }
            }

            // The component is marked modified only if some number actually changed.
            if (gen)
                comp.SetModified();
        }

        /// <summary>
        /// Sortiert die Komponentenliste nach der Komponentenadresse.
        /// </summary>
        public class CompNrComparer : IComparer<Component>
        {
            public int Compare(Component x, Component y)
            {
                // Components without a number sort before numbered ones.
                if (x.CompNr == null && y.CompNr == null)
                    return 0;
                if (x.CompNr == null)
                    return -1;
                if (y.CompNr == null)
                    return 1;
                // Example: numbers 5 and 3 give 2, so the component numbered 5 sorts after the one
                // numbered 3.
                return (int)(x.CompNr - y.CompNr);
            }
        }
    }
}
