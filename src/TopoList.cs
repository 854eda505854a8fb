/*
 * Keeps the topologies of a project in a list, finds them by name, and flattens their components,
 * devices and linked variables across all topologies in list order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UpControlLib;
using UPTX;
namespace UPTData
{
    /// <summary>
    /// 拓扑列表类。
    /// 需要指定拓扑结构的名称为唯一。
    /// </summary>
    [Serializable]
    public class TopoList : List<Topo>
    {
        #region Fields

        private UPTProject _parentProject;

        #endregion

        #region Proreties

        /// <summary>
        /// 获取或设置该拓扑列表关联的工程。
        /// </summary>
        public UPTProject ParentProject
        {
            get { return _parentProject; }
            set { _parentProject = value; }
        }

        #endregion

        #region Methods

        public Topo GetTopo(string name)
        {
            // Returns the first topology whose name equals the given one, ordinal and
            // case-sensitive, or null if none matches; a stored topology with a null Name throws
            // here.
            return Find(t => t.Name.Equals(name));
        }

        public Topo GetTopo(Topo topo, bool excludeEqual)
        {
            // With excludeEqual true, topo itself is skipped, so a hit means another entry uses
            // its name; with false, topo itself counts as a match.
            return Find(t => t.Name.Equals(topo.Name) && (!t.Equals(topo) || !excludeEqual));
        }

        public bool ContainsTopo(string name)
        {
            return GetTopo(name) != null;
        }
        
        public bool ContainsTopo(Topo topo, bool excludeEqual)
        {
            return GetTopo(topo, excludeEqual) != null;
        }
        
        public ComponentList GetComps(bool excludeCuLink = false)
        {
            ComponentList result = new ComponentList();
            foreach(Topo topo in this)
            {
                // With excludeCuLink true, CuLink components are dropped; otherwise the predicate
                // keeps every component. Components are appended topology by topology.
                result.AddRange(topo.GetComps().FindAll(c => excludeCuLink ? !(c is CuLink) : true));
            }
            return result;
        }

        public List<Device> GetDevices()
        {
            List<Device> result = new List<Device>();
            foreach(Topo topo in this)
            {
                // Devices are appended in topology order, and nothing removes duplicates.
                result.AddRange(topo.GetDevices());
            }

            return result;
        }

        public DOVarList GetLinkedVars()
        {
            // Works on the full component list, CuLink entries included.
            return GetComps().GetLinkedVars();
        }

        #endregion
    }
}
