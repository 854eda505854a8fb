/*
 * Orders ADMBaseEntry items by axis number and puts entries without axis data last. Within one
 * axis, ADMCtrlEntry comes before ADMEncEntry, and two ADMEncEntry items are ordered by Idx.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

using UpControlLib;
using System.Resources;

namespace UPTData
{
    public class ADMAxEntryComparer : IComparer<ADMBaseEntry>
    {
        public int Compare(ADMBaseEntry x, ADMBaseEntry y)
        {
            if (x.Equals(y)) return 0;

            if (x.AxData == null) return y.AxData == null ? 0 : 1;
            if (y.AxData == null) return -1;

            // The uint difference wraps, and the int cast brings back the sign; for example, AxNr
            // 2 minus 5 casts to -3.
            int diff = (int)(x.AxData.AxNr - y.AxData.AxNr);
            if (diff == 0)
            {
                if (x is ADMCtrlEntry && y is ADMEncEntry) return -1;
                if (y is ADMCtrlEntry && x is ADMEncEntry) return 1;

                if (y is ADMEncEntry && x is ADMEncEntry)
                    return (x as ADMEncEntry).Idx-(y as ADMEncEntry).Idx;

                return 0;
            }
            return diff;
        }
    }
}
