// Stand-in for the namespaces UPTD, UPTD.UPRes and UPTD.Extensions of the maker's UPTD library.
// The code imports them; of their types it uses only the converter of the drive and axis table
// entries. The two markers only let the other imports resolve.
using System;
using System.ComponentModel;
using System.Globalization;
using UPTX;

namespace UPTD
{
    /// <summary>
    /// Shows an entry of the drive and axis table with its display text.
    /// </summary>
    public class ADMEntryTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            TopoObject obj = value as TopoObject;
            if (destinationType == typeof(string) && obj != null)
                return obj.ObjectText;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

namespace UPTD.UPRes
{
    public static class UPResMarker
    {
    }
}

namespace UPTD.Extensions
{
    public static class ExtensionsMarker
    {
    }
}
