/*
 * Holds two user-scoped flags, both False by default, that hide hint messages; they are stored
 * through UPSettingProvider and reached through the single Default instance.
 */
namespace UPTData.Properties {
    
    
    /// <summary>
    /// User choices to hide the hints shown when a topology without extended data is inserted
    /// (TopoLib.InsertTopo).
    /// </summary>
    [global::System.Serializable]
    [global::System.Configuration.SettingsProvider(typeof(global::UpControlLib.UPSettingProvider))]
    public class SuppressMsgSettings : global::System.Configuration.ApplicationSettingsBase {
        private static SuppressMsgSettings _instance;
        
        public static SuppressMsgSettings Default {
            get {
                // Built on first read of Default; the private constructor leaves Default as the
                // only way to get an instance.
                return _instance ?? (_instance = new SuppressMsgSettings());
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool SuppressMsgNoEvtWithArd {
            get {
                // Values are read and written by key through the ApplicationSettingsBase indexer;
                // each key matches its property name, and the cast expects a bool to be stored.
                return ((bool)(this["SuppressMsgNoEvtWithArd"]));
            }
            set {
                this["SuppressMsgNoEvtWithArd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool SuppressMsgNoEvtWithAcx {
            get {
                return ((bool)(this["SuppressMsgNoEvtWithAcx"]));
            }
            set {
                this["SuppressMsgNoEvtWithAcx"] = value;
            }
        }

        private SuppressMsgSettings() {
        }

        static SuppressMsgSettings() {
        }
    }
}
