// Stand-in for the revision-info types of the maker's UpControlLib library: the marker interface
// ISciRevisionInfo (no member is used) and SciRevisionInfoHelp, which writes local times as
// sortable UTC text and reads them back.
using System;
using System.Globalization;

namespace UpControlLib
{
    public interface ISciRevisionInfo
    {
    }

    public static class SciRevisionInfoHelp
    {
        /// <summary>The local time as UTC text "yyyy-MM-dd HH:mm:ssZ".</summary>
        public static string GetUtcSortableStringFromLocalDateTime(this DateTime localTime)
        {
            return localTime.ToUniversalTime().ToString("u", CultureInfo.InvariantCulture);
        }

        /// <summary>The local time of a UTC text written by GetUtcSortableStringFromLocalDateTime.</summary>
        public static DateTime GetLocalDateTimeFromUtcString(string utc)
        {
            return DateTime.ParseExact(utc, "u", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal).ToLocalTime();
        }
    }
}
