// Stand-in for UPRes.UPColors of the maker's UPRes library: the colours of grid cells and tree
// entries.
using System.Drawing;

namespace UPRes
{
    public static class UPColors
    {
        public static Color BackNormal { get { return Color.White; } }
        public static Color BackReadOnly { get { return Color.Gainsboro; } }
        public static Color Error { get { return Color.Red; } }
        public static Color Ok { get { return Color.Black; } }
        public static Color Ref { get { return Color.Blue; } }
    }
}
