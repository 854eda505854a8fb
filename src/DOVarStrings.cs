/*
 * Gives typed, static access to the localized strings in the "UPTData.DOVarStrings" resource set
 * of this assembly. Every string property passes its own key to one shared ResourceManager,
 * together with the culture held in Culture. The ResourceManager is created on first use, under a
 * lock on a lazily created sync object, so concurrent first callers all end up with the same
 * instance. ResourceNames repeats the same keys as constants. The keys come in Category,
 * Description and DisplayName groups for each named item.
 */
namespace UPTData
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class DOVarStrings
    {
        /// <summary>
        /// Stays null until InternalSyncObject is first read, and is then fixed for the life of the
        /// process.
        /// </summary>
        static object _internalSyncObject;
        public static object InternalSyncObject
        {
            get
            {
                if ((_internalSyncObject == null))
                {
                    // CompareExchange stores the new object only if the field is still null. If
                    // two threads race here, one object wins and the other is dropped, so every
                    // caller locks on the same object.
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                // Reads the field again instead of returning a local, so a thread that lost the
                // race still gets the stored winner.
                return _internalSyncObject;
            }
        }

        /// <summary>
        /// Null until ResourceManager is first read; every string property depends on it.
        /// </summary>
        static global::System.Resources.ResourceManager _resourceManager;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((_resourceManager == null))
                {
                    // The unlocked null check skips the lock on every call after the first. The
                    // lock is needed only while the manager is still being created.
                    lock (InternalSyncObject)
                    {
                        // Checked again inside the lock: another thread may have created the
                        // manager between the first check and taking the lock. Without this, a
                        // second manager would replace the first.
                        if ((_resourceManager == null))
                        {
                            // The base name must match the name of the embedded resources. If it
                            // does not, the constructor still succeeds, and a
                            // MissingManifestResourceException appears on the first GetString
                            // instead.
                            System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("UPTData.DOVarStrings", typeof(DOVarStrings).Assembly));
                        }
                    }
                }

                return _resourceManager;
            }
        }

        /// <summary>
        /// Null by default, which makes ResourceManager use the calling thread's CurrentUICulture
        /// for each lookup.
        /// </summary>
        static global::System.Globalization.CultureInfo _resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return _resourceCulture;
            }
            set
            {
                // The field is static and set without locking, so a new value changes the language
                // of every later lookup from every thread.
                _resourceCulture = value;
            }
        }

        /// <summary>
        /// Exposes the lookup keys as compile-time constants, so they can be used where a literal
        /// is required, such as in attribute arguments. Each value is identical to its constant's
        /// name.
        /// </summary>
        public class ResourceNames
        {
            public const string DODescCategory = "DODescCategory";

            public const string DODescDescription = "DODescDescription";

            public const string DODescDisplayName = "DODescDisplayName";

            public const string DONameCategory = "DONameCategory";

            public const string DONameDescription = "DONameDescription";

            public const string DONameDisplayName = "DONameDisplayName";

            public const string DONrCategory = "DONrCategory";

            public const string DONrDescription = "DONrDescription";

            public const string DONrDisplayName = "DONrDisplayName";

            public const string DOStateCategory = "DOStateCategory";

            public const string DOStateDescription = "DOStateDescription";

            public const string DOStateDisplayName = "DOStateDisplayName";

            public const string DOTypeCategory = "DOTypeCategory";

            public const string DOTypeDescription = "DOTypeDescription";

            public const string DOTypeDisplayName = "DOTypeDisplayName";

            public const string DOVarNameCategory = "DOVarNameCategory";

            public const string DOVarNameDescription = "DOVarNameDescription";

            public const string DOVarNameDisplayName = "DOVarNameDisplayName";

            public const string HasDataCategory = "HasDataCategory";

            public const string HasDataDescription = "HasDataDescription";

            public const string HasDataDisplayName = "HasDataDisplayName";
        }

        public static string DODescCategory
        {
            get
            {
                // GetString falls back from the requested culture to the neutral resources. It
                // returns null when no resource set holds the key, so a renamed key shows up as a
                // null string, not an exception.
                return ResourceManager.GetString("DODescCategory", _resourceCulture);
            }
        }

        public static string DODescDescription
        {
            get
            {
                return ResourceManager.GetString("DODescDescription", _resourceCulture);
            }
        }

        public static string DODescDisplayName
        {
            get
            {
                return ResourceManager.GetString("DODescDisplayName", _resourceCulture);
            }
        }

        public static string DONameCategory
        {
            get
            {
                return ResourceManager.GetString("DONameCategory", _resourceCulture);
            }
        }

        public static string DONameDescription
        {
            get
            {
                return ResourceManager.GetString("DONameDescription", _resourceCulture);
            }
        }

        public static string DONameDisplayName
        {
            get
            {
                return ResourceManager.GetString("DONameDisplayName", _resourceCulture);
            }
        }

        public static string DONrCategory
        {
            get
            {
                return ResourceManager.GetString("DONrCategory", _resourceCulture);
            }
        }

        public static string DONrDescription
        {
            get
            {
                return ResourceManager.GetString("DONrDescription", _resourceCulture);
            }
        }

        public static string DONrDisplayName
        {
            get
            {
                return ResourceManager.GetString("DONrDisplayName", _resourceCulture);
            }
        }

        public static string DOStateCategory
        {
            get
            {
                return ResourceManager.GetString("DOStateCategory", _resourceCulture);
            }
        }

        public static string DOStateDescription
        {
            get
            {
                return ResourceManager.GetString("DOStateDescription", _resourceCulture);
            }
        }

        public static string DOStateDisplayName
        {
            get
            {
                return ResourceManager.GetString("DOStateDisplayName", _resourceCulture);
            }
        }

        public static string DOTypeCategory
        {
            get
            {
                return ResourceManager.GetString("DOTypeCategory", _resourceCulture);
            }
        }

        public static string DOTypeDescription
        {
            get
            {
                return ResourceManager.GetString("DOTypeDescription", _resourceCulture);
            }
        }

        public static string DOTypeDisplayName
        {
            get
            {
                return ResourceManager.GetString("DOTypeDisplayName", _resourceCulture);
            }
        }

        public static string DOVarNameCategory
        {
            get
            {
                return ResourceManager.GetString("DOVarNameCategory", _resourceCulture);
            }
        }

        public static string DOVarNameDescription
        {
            get
            {
                return ResourceManager.GetString("DOVarNameDescription", _resourceCulture);
            }
        }

        public static string DOVarNameDisplayName
        {
            get
            {
                return ResourceManager.GetString("DOVarNameDisplayName", _resourceCulture);
            }
        }

        public static string HasDataCategory
        {
            get
            {
                return ResourceManager.GetString("HasDataCategory", _resourceCulture);
            }
        }

        public static string HasDataDescription
        {
            get
            {
                return ResourceManager.GetString("HasDataDescription", _resourceCulture);
            }
        }

        public static string HasDataDisplayName
        {
            get
            {
                // Uses the same lookup as every other property here: only the key differs.
                return ResourceManager.GetString("HasDataDisplayName", _resourceCulture);
            }
        }
    }
}
