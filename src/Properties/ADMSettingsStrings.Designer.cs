namespace UPTData.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public class ADMSettingsStrings {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        public ADMSettingsStrings() {
        }
        
        public static object InternalSyncObject {
            get {
                if ((_internalSyncObject == null)) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((_resourceManager == null)) {
                    System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if ((_resourceManager == null)) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("UPTData.Properties.ADMSettingsStrings", typeof(ADMSettingsStrings).Assembly));
                        }
                    }
                    finally {
                        System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }

        public static string ColorAddressCategory {
            get {
                return ResourceManager.GetString("ColorAddressCategory", _resourceCulture);
            }
        }
        
        public static string ColorAddressDescription {
            get {
                return ResourceManager.GetString("ColorAddressDescription", _resourceCulture);
            }
        }
        
        public static string ColorAddressDisplayName {
            get {
                return ResourceManager.GetString("ColorAddressDisplayName", _resourceCulture);
            }
        }
        
        public static string ColorAXCategory {
            get {
                return ResourceManager.GetString("ColorAXCategory", _resourceCulture);
            }
        }
        
        public static string ColorAXDescription {
            get {
                return ResourceManager.GetString("ColorAXDescription", _resourceCulture);
            }
        }
        
        public static string ColorAXDisplayName {
            get {
                return ResourceManager.GetString("ColorAXDisplayName", _resourceCulture);
            }
        }
        
        public static string ColorDOCategory {
            get {
                return ResourceManager.GetString("ColorDOCategory", _resourceCulture);
            }
        }
        
        public static string ColorDODescription {
            get {
                return ResourceManager.GetString("ColorDODescription", _resourceCulture);
            }
        }
        
        public static string ColorDODisplayName {
            get {
                return ResourceManager.GetString("ColorDODisplayName", _resourceCulture);
            }
        }
        
        public static string ColorHWCategory {
            get {
                return ResourceManager.GetString("ColorHWCategory", _resourceCulture);
            }
        }
        
        public static string ColorHWDescription {
            get {
                return ResourceManager.GetString("ColorHWDescription", _resourceCulture);
            }
        }
        
        public static string ColorHWDisplayName {
            get {
                return ResourceManager.GetString("ColorHWDisplayName", _resourceCulture);
            }
        }
        
        public static string ColorInactiveCategory {
            get {
                return ResourceManager.GetString("ColorInactiveCategory", _resourceCulture);
            }
        }
        
        public static string ColorInactiveDescription {
            get {
                return ResourceManager.GetString("ColorInactiveDescription", _resourceCulture);
            }
        }
        
        public static string ColorInactiveDisplayName {
            get {
                return ResourceManager.GetString("ColorInactiveDisplayName", _resourceCulture);
            }
        }

        public class ResourceNames {
            
            public const string ColorAddressCategory = "ColorAddressCategory";
            
            public const string ColorAddressDescription = "ColorAddressDescription";
            
            public const string ColorAddressDisplayName = "ColorAddressDisplayName";
            
            public const string ColorAXCategory = "ColorAXCategory";
            
            public const string ColorAXDescription = "ColorAXDescription";
            
            public const string ColorAXDisplayName = "ColorAXDisplayName";
            
            public const string ColorDOCategory = "ColorDOCategory";
            
            public const string ColorDODescription = "ColorDODescription";
            
            public const string ColorDODisplayName = "ColorDODisplayName";
            
            public const string ColorHWCategory = "ColorHWCategory";
            
            public const string ColorHWDescription = "ColorHWDescription";
            
            public const string ColorHWDisplayName = "ColorHWDisplayName";
            
            public const string ColorInactiveCategory = "ColorInactiveCategory";
            
            public const string ColorInactiveDescription = "ColorInactiveDescription";
            
            public const string ColorInactiveDisplayName = "ColorInactiveDisplayName";
        }
    }
}
