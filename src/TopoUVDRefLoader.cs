/*
 * Reference loader whose own TopoDOVarLib, named "Ref", holds the variables loaded from a
 * referenced file.
 */
using System;
using UPTX;
using static UzLib.Uz;

namespace UPTData {
    [Serializable]
    public class TopoUVDRefLoader : UVDRefLoader {
        #region -- Constructs --
        public TopoUVDRefLoader(TopoObject parent)
            : base(parent) {
            _varLib = new TopoDOVarLib(this);
            _varLib.Name = "Ref";
        }
        #endregion
    }
}
