namespace UPTData.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Serializable]
    [global::UpControlLib.UpGlobalizedTypeAttribute("ADMSettings")]
    [global::System.ComponentModel.TypeConverter(typeof(global::UpControlLib.UpPropertiesTypeConverter))]
    [global::System.Configuration.SettingsProvider(typeof(global::UpControlLib.UPSettingProvider))]
    public class ADMSettings : global::System.Configuration.ApplicationSettingsBase {
        private static ADMSettings _instance;
        
        public static ADMSettings Default {
            get {
                return _instance ?? (_instance = new ADMSettings());
            }
        }
        
        [global::UpControlLib.UpGlobalizedPropertyAttribute(BaseName="ADMSettings")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Configuration.DefaultSettingValue("Standard")]
        public string ConfigADM {
            get {
                return ((string)(this["ConfigADM"]));
            }
            set {
                this["ConfigADM"] = value;
            }
        }
        
        
        [global::UpControlLib.UpCategoryOrderAttribute(0)]
        [global::UpControlLib.UpPropertyOrderAttribute(0)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("White")]
        public global::System.Drawing.Color ColorAX {
            get {
                return ((global::System.Drawing.Color)(this["ColorAX"]));
            }
            set {
                this["ColorAX"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(1)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("White")]
        public global::System.Drawing.Color ColorAddress {
            get {
                return ((global::System.Drawing.Color)(this["ColorAddress"]));
            }
            set {
                this["ColorAddress"] = value;
            }
        }

        [global::UpControlLib.UpPropertyOrderAttribute(2)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("White")]
        public global::System.Drawing.Color ColorDO {
            get {
                return ((global::System.Drawing.Color)(this["ColorDO"]));
            }
            set {
                this["ColorDO"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(3)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Cyan")]
        public global::System.Drawing.Color ColorHW {
            get {
                return ((global::System.Drawing.Color)(this["ColorHW"]));
            }
            set {
                this["ColorHW"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(4)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gainsboro")]
        public global::System.Drawing.Color ColorInactive {
            get {
                return ((global::System.Drawing.Color)(this["ColorInactive"]));
            }
            set {
                this["ColorInactive"] = value;
            }
        }

        [global::UpControlLib.UpPropertyOrderAttribute(10)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("TRUE")]
        [global::System.ComponentModel.Browsable(false)]
        public bool ShowADMAutoGreen {
            get {
                return ((bool)(this["ShowADMAutoGreen"]));
            }
            set {
                this["ShowADMAutoGreen"] = value;
            }
        }

        [global::UpControlLib.UpPropertyOrderAttribute(11)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("TRUE")]
        [global::System.ComponentModel.Browsable(false)]
        public bool ShowADMAutoBlue {
            get {
                return ((bool)(this["ShowADMAutoBlue"]));
            }
            set {
                this["ShowADMAutoBlue"] = value;
            }
        }

        private ADMSettings() {
        }

        static ADMSettings() {
        }
    }
}
