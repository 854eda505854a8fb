// Stand-in for the property-grid converters and the editor of the maker's model-base library UPTX
// that the model classes name in their TypeConverter and Editor attributes.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;

namespace UPTX
{
    /// <summary>
    /// Shows a component expandable, with its name as text, and lists its properties as
    /// UpPropertiesTypeConverter does.
    /// </summary>
    public class SiComponentTypeConverter : UpControlLib.UpPropertiesTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            TopoObject obj = value as TopoObject;
            if (destinationType == typeof(string) && obj != null)
                return obj.Name;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Editor of the internal components of a device; they are shown, not edited.
    /// </summary>
    public class InternalComponentEditor : UITypeEditor
    {
    }

    /// <summary>
    /// Shows a drive-object variable expandable, with its variable name as text.
    /// </summary>
    public class DOVarTypeConverter : SiComponentTypeConverter
    {
    }
}
