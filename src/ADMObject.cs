/*
 * Abstract serializable subclass of UPTX.TopoObject that adds only a protected constructor.
 */
using System;

namespace UPTData
{
    [Serializable]
    public abstract class ADMObject : UPTX.TopoObject
    {
        #region -- Constructors --
        /// <summary>
        /// Protected, so only derived classes can call it; it just runs the base constructor.
        /// </summary>
        protected ADMObject() : base() {         
        }
        
        #endregion // -- Constructors --
    }
}
