// Stand-in for UPRes.Strings, a general string resource class of the maker's UPRes library:
// the members the code calls, with plain English texts.
namespace UPRes
{
    public static class Strings
    {
        public static string HideMsg { get { return "Do not show this message again"; } }

        public static string FileUsedFormat(object arg0)
        {
            return string.Format("The file {0} cannot be opened; it may be in use by another program.", arg0);
        }

        public static string OutOfRangeFormat(object arg0, object arg1)
        {
            return string.Format("The value must lie between {0} and {1}.", arg0, arg1);
        }
    }
}
