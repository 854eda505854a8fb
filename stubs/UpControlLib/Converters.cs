// Stand-in for the type converters of the maker's UpControlLib library: the expandable converter
// that applies the Up* property attributes (order, resource texts, run-time read-only and
// visibility), the nullable, localized-enum and yes/no converters.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace UpControlLib
{
    /// <summary>
    /// Expandable converter. Lists the properties ordered by <see cref="UpCategoryOrderAttribute"/>
    /// and <see cref="UpPropertyOrderAttribute"/>, with display name, description and category from
    /// the resource named by <see cref="UpGlobalizedTypeAttribute"/> or
    /// <see cref="UpGlobalizedPropertyAttribute"/> (keys <c>&lt;Prop&gt;DisplayName</c>,
    /// <c>&lt;Prop&gt;Description</c>, <c>&lt;Prop&gt;Category</c>), and lets the method named by
    /// <see cref="UpPropertyAttributesProviderAttribute"/> decide read-only and visibility.
    /// </summary>
    public class UpPropertiesTypeConverter : ExpandableObjectConverter
    {
        private static readonly Dictionary<string, ResourceManager> _resources = new Dictionary<string, ResourceManager>();

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (value == null)
                return PropertyDescriptorCollection.Empty;
            Type type = value.GetType();
            // Visibility is decided below, after the provider had its say.
            Attribute[] filter = attributes == null ? null : attributes.Where(a => !(a is BrowsableAttribute)).ToArray();
            ResourceManager typeResources = getTypeResources(type);

            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value, filter)) {
                UpChildsReadOnlyAttribute childsReadOnly = find<UpChildsReadOnlyAttribute>(pd);
                UpPropertyAttributes state = new UpPropertyAttributes(pd.Name, pd.IsReadOnly, pd.IsBrowsable, childsReadOnly != null && childsReadOnly.ChildsReadOnly);
                UpPropertyAttributesProviderAttribute provider = find<UpPropertyAttributesProviderAttribute>(pd);
                if (provider != null) {
                    MethodInfo method = type.GetMethod(provider.MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                        null, new Type[] { typeof(UpPropertyAttributes) }, null);
                    if (method != null)
                        method.Invoke(value, new object[] { state });
                }
                if (!state.IsBrowsable)
                    continue;

                ResourceManager res = typeResources;
                UpGlobalizedPropertyAttribute globalized = find<UpGlobalizedPropertyAttribute>(pd);
                if (globalized != null && globalized.BaseName != null)
                    res = getResources(pd.ComponentType, globalized.BaseName);
                // The keys start with the DisplayNameAttribute's text, the property name without one.
                string key = pd.DisplayName;
                props.Add(new UpPropertyDescriptor(pd,
                    getText(res, key + "DisplayName") ?? pd.DisplayName,
                    getText(res, key + "Description") ?? pd.Description,
                    getText(res, key + "Category") ?? pd.Category,
                    state.IsReadOnly, state.ChildsReadOnly));
            }
            PropertyDescriptor[] ordered = props
                .OrderBy(p => { UpCategoryOrderAttribute o = find<UpCategoryOrderAttribute>(p); return o == null ? int.MaxValue : o.Order; })
                .ThenBy(p => { UpPropertyOrderAttribute o = find<UpPropertyOrderAttribute>(p); return o == null ? int.MaxValue : o.Order; })
                .ToArray();
            return new PropertyDescriptorCollection(ordered, true);
        }

        private static T find<T>(PropertyDescriptor pd) where T : Attribute
        {
            return pd.Attributes.OfType<T>().LastOrDefault();
        }

        /// <summary>Resources of the class in the hierarchy that carries UpGlobalizedTypeAttribute.</summary>
        private static ResourceManager getTypeResources(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType) {
                UpGlobalizedTypeAttribute attr = (UpGlobalizedTypeAttribute)Attribute.GetCustomAttribute(t, typeof(UpGlobalizedTypeAttribute), false);
                if (attr != null)
                    return getResources(t, attr.BaseName);
            }
            return null;
        }

        /// <summary>The resource &lt;namespace of owner&gt;.&lt;baseName&gt;Strings, null when the assembly lacks it.</summary>
        private static ResourceManager getResources(Type owner, string baseName)
        {
            string name = (string.IsNullOrEmpty(owner.Namespace) ? "" : owner.Namespace + ".") + baseName + "Strings";
            Assembly assembly = owner.Assembly;
            string key = assembly.FullName + "|" + name;
            lock (_resources) {
                ResourceManager res;
                if (!_resources.TryGetValue(key, out res)) {
                    res = assembly.GetManifestResourceNames().Contains(name + ".resources") ? new ResourceManager(name, assembly) : null;
                    _resources[key] = res;
                }
                return res;
            }
        }

        private static string getText(ResourceManager res, string key)
        {
            if (res == null)
                return null;
            try {
                return res.GetString(key);
            }
            catch (MissingManifestResourceException) {
                return null;
            }
        }
    }

    /// <summary>A property as listed by UpPropertiesTypeConverter: own texts and read-only state.</summary>
    internal class UpPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor _inner;
        private readonly string _displayName;
        private readonly string _description;
        private readonly string _category;
        private readonly bool _readOnly;
        private readonly bool _childsReadOnly;

        public UpPropertyDescriptor(PropertyDescriptor inner, string displayName, string description, string category, bool readOnly, bool childsReadOnly)
            : base(inner)
        {
            _inner = inner;
            _displayName = displayName;
            _description = description;
            _category = category;
            _readOnly = readOnly;
            _childsReadOnly = childsReadOnly;
        }

        public override string DisplayName { get { return _displayName; } }
        public override string Description { get { return _description; } }
        public override string Category { get { return _category; } }
        public override bool IsReadOnly { get { return _readOnly; } }
        public override Type ComponentType { get { return _inner.ComponentType; } }
        public override Type PropertyType { get { return _inner.PropertyType; } }
        public override bool SupportsChangeEvents { get { return _inner.SupportsChangeEvents; } }

        public override TypeConverter Converter
        {
            get { return _childsReadOnly ? new ReadOnlyChildsConverter(_inner.Converter) : _inner.Converter; }
        }

        public override object GetEditor(Type editorBaseType)
        {
            return _inner.GetEditor(editorBaseType);
        }

        public override bool CanResetValue(object component)
        {
            return !_readOnly && _inner.CanResetValue(component);
        }

        public override object GetValue(object component)
        {
            return _inner.GetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            _inner.SetValue(component, value);
        }

        public override void ResetValue(object component)
        {
            _inner.ResetValue(component);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _inner.ShouldSerializeValue(component);
        }

        public override void AddValueChanged(object component, EventHandler handler)
        {
            _inner.AddValueChanged(component, handler);
        }

        public override void RemoveValueChanged(object component, EventHandler handler)
        {
            _inner.RemoveValueChanged(component, handler);
        }
    }

    /// <summary>Wraps the converter of a property whose child properties are read-only.</summary>
    internal class ReadOnlyChildsConverter : TypeConverter
    {
        private readonly TypeConverter _inner;

        public ReadOnlyChildsConverter(TypeConverter inner)
        {
            _inner = inner;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return _inner.GetPropertiesSupported(context);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection props = _inner.GetProperties(context, value, attributes);
            if (props == null)
                return null;
            PropertyDescriptor[] readOnly = props.Cast<PropertyDescriptor>()
                .Select(p => (PropertyDescriptor)new UpPropertyDescriptor(p, p.DisplayName, p.Description, p.Category, true, true))
                .ToArray();
            return new PropertyDescriptorCollection(readOnly, true);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return _inner.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return _inner.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return _inner.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return _inner.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return _inner.GetStandardValuesSupported(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return _inner.GetStandardValuesExclusive(context);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _inner.GetStandardValues(context);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return _inner.IsValid(context, value);
        }
    }

    /// <summary>Converter of a nullable property: null is shown as empty text and empty text gives null.</summary>
    public class UpNullableConverter : NullableConverter
    {
        public UpNullableConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string && ((string)value).Trim().Length == 0)
                return null;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null && destinationType == typeof(string))
                return string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Enum converter whose texts come from a resource: key
    /// <c>&lt;converter class name&gt;_&lt;enum type name&gt;_&lt;member name&gt;</c>, the member name
    /// when the key is missing.
    /// </summary>
    public class UPLocalizedEnumConverter : EnumConverter
    {
        private readonly ResourceManager _resourceManager;

        public UPLocalizedEnumConverter(Type type, ResourceManager resourceManager)
            : base(type)
        {
            _resourceManager = resourceManager;
        }

        /// <summary>
        /// The text of an enum value as the converter declared on its type shows it (the member name
        /// when the type declares none).
        /// </summary>
        public static string ConvertToString(Enum value)
        {
            return TypeDescriptor.GetConverter(value.GetType()).ConvertToString(value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType) {
                string name = Enum.GetName(EnumType, value);
                if (name != null)
                    return getText(name) ?? name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null) {
                text = text.Trim();
                foreach (string name in Enum.GetNames(EnumType)) {
                    if (text == getText(name))
                        return Enum.Parse(EnumType, name);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        private string getText(string memberName)
        {
            if (_resourceManager == null)
                return null;
            try {
                return _resourceManager.GetString(GetType().Name + "_" + EnumType.Name + "_" + memberName);
            }
            catch (MissingManifestResourceException) {
                return null;
            }
        }
    }

    /// <summary>Boolean converter showing Yes and No.</summary>
    public class UPYesNoBoolConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
                return (bool)value ? "Yes" : "No";
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null) {
                if (string.Equals(text.Trim(), "Yes", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(text.Trim(), "No", StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>Converter of plain text properties.</summary>
    public class StrConverter : StringConverter
    {
    }
}
