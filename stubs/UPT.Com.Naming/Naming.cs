// Stand-in for UPT.Com.Naming of the maker's naming library: categories of object pointers and a
// registry that hands out device ids per category.
using System;
using System.Collections.Generic;

namespace UPT.Com.Naming
{
    public enum PointerCategory : ushort
    {
        FFFF = 0xFFFF,
    }

    /// <summary>
    /// Registry of objects per category. An object registered as the n-th of its category has the
    /// id n; GetNextDeviceId gives the id the next registered object gets. Ids are not reused.
    /// The registrations are not serialised; a copy starts empty.
    /// </summary>
    [Serializable]
    public class DeviceIds
    {
        [NonSerialized]
        private Dictionary<PointerCategory, List<object>> _ptrs;

        private List<object> getList(PointerCategory category)
        {
            if (_ptrs == null)
                _ptrs = new Dictionary<PointerCategory, List<object>>();
            List<object> list;
            if (!_ptrs.TryGetValue(category, out list))
                _ptrs.Add(category, list = new List<object>());
            return list;
        }

        /// <summary>
        /// The id the next object registered in category gets. The flag is accepted for the
        /// callers' signature; it changes nothing.
        /// </summary>
        public uint GetNextDeviceId(PointerCategory category, bool flag)
        {
            return (uint)getList(category).Count + 1;
        }

        /// <summary>
        /// Registers obj in category; an object already registered keeps its place.
        /// </summary>
        public void AddCompIdxPtr(object obj, PointerCategory category)
        {
            List<object> list = getList(category);
            if (!list.Contains(obj))
                list.Add(obj);
        }
    }
}
