// Stand-in for the property-grid attributes of the maker's UpControlLib library and their helpers
// (UpPropertyAttributes, PropertyHandler, the order constants). UpPropertiesTypeConverter reads
// them when it builds the property list of an object.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace UpControlLib
{
    /// <summary>Position of a property inside its category (lower first).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpPropertyOrderAttribute : Attribute
    {
        public UpPropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    /// <summary>Position of a property's category (lower first).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpCategoryOrderAttribute : Attribute
    {
        public UpCategoryOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    /// <summary>
    /// Takes the texts of a property from the resource <c>&lt;namespace&gt;.&lt;BaseName&gt;Strings</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpGlobalizedPropertyAttribute : Attribute
    {
        public string BaseName { get; set; }
    }

    /// <summary>
    /// Takes the texts of all properties of a class from the resource
    /// <c>&lt;namespace of the class&gt;.&lt;baseName&gt;Strings</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class UpGlobalizedTypeAttribute : Attribute
    {
        public UpGlobalizedTypeAttribute(string baseName)
        {
            BaseName = baseName;
        }

        public string BaseName { get; private set; }
    }

    /// <summary>
    /// Names the instance method <c>void M(UpPropertyAttributes)</c> that decides at run time
    /// whether the property is read-only or shown.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpPropertyAttributesProviderAttribute : Attribute
    {
        public UpPropertyAttributesProviderAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }

    /// <summary>
    /// Names the instance method <c>void M(PropertyDescriptor)</c> that may change the
    /// <see cref="UpPropertyEnumAllowedValsAttribute"/> of the property before its values are listed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpPropertyEnumValueProviderAttribute : Attribute
    {
        private readonly string _methodName;

        public UpPropertyEnumValueProviderAttribute(string methodName)
        {
            _methodName = methodName;
        }

        /// <summary>The named method of the instance, or null when it has none.</summary>
        public MethodInfo GetPropertyAttributesProvider(object instance)
        {
            if (instance == null)
                return null;
            return instance.GetType().GetMethod(_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new Type[] { typeof(PropertyDescriptor) }, null);
        }
    }

    /// <summary>The values offered for an enum property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpPropertyEnumAllowedValsAttribute : Attribute
    {
        public UpPropertyEnumAllowedValsAttribute(params object[] allowedVals)
        {
            AllowedVals = allowedVals;
        }

        public object[] AllowedVals { get; set; }
    }

    /// <summary>Makes the child properties of an expandable property read-only (or not).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UpChildsReadOnlyAttribute : Attribute
    {
        public UpChildsReadOnlyAttribute(bool childsReadOnly)
        {
            ChildsReadOnly = childsReadOnly;
        }

        public bool ChildsReadOnly { get; private set; }
    }

    /// <summary>
    /// What an attributes provider may change of one property. Filled by the converter with the
    /// property's static state before the provider runs.
    /// </summary>
    public class UpPropertyAttributes
    {
        internal UpPropertyAttributes(string name, bool isReadOnly, bool isBrowsable, bool childsReadOnly)
        {
            Name = name;
            IsReadOnly = isReadOnly;
            IsBrowsable = isBrowsable;
            ChildsReadOnly = childsReadOnly;
        }

        public string Name { get; private set; }
        public bool IsReadOnly { get; set; }
        public bool IsBrowsable { get; set; }
        public bool ChildsReadOnly { get; set; }
    }

    public static class PropertyHandler
    {
        /// <summary>Name of the member read by the expression, e.g. "CompNr" for () =&gt; (x as Y).CompNr.</summary>
        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            Expression body = property.Body;
            while (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked || body.NodeType == ExpressionType.TypeAs)
                body = ((UnaryExpression)body).Operand;
            return ((MemberExpression)body).Member.Name;
        }
    }

    /// <summary>Property orders shared by several classes.</summary>
    public static class UpPropOrder
    {
        public static class Component
        {
            public const int CompState = 20;
        }

        public static class HubModule
        {
            public const int CompNr2 = 4;
        }

        public static class SensorModule
        {
            public const int SmNr = 4;
        }

        public static class Ax
        {
            public const int StandardAxisStructure = 1;
        }
    }

    /// <summary>Category orders shared by several classes.</summary>
    public static class UpCategOrder
    {
        public const int Ax = 4;
    }
}
