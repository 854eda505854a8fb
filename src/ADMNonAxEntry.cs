/*
 * Entry without axis-specific behaviour. It inherits everything from ADMBaseEntry, so its row and
 * every cell stay read-only.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using UPRes;
using UPTD;
using UPTX;

namespace UPTData
{
  [Serializable]
  public class ADMNonAxEntry : ADMBaseEntry
  {
    //---------------------------------------
    // Constructors
    //---------------------------------------
    public ADMNonAxEntry() {
    }

    public ADMNonAxEntry(ADMData dat)
      : base(dat) {
    }
  }
}
