namespace UPTData.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Serializable]
    [global::UpControlLib.UpGlobalizedTypeAttribute("GraphSettings")]
    [global::System.ComponentModel.TypeConverter(typeof(global::UpControlLib.UpPropertiesTypeConverter))]
    [global::System.Configuration.SettingsProvider(typeof(global::UpControlLib.UPSettingProvider))]
    public class GraphSettings : global::System.Configuration.ApplicationSettingsBase {
        private static GraphSettings _instance;
        
        public static GraphSettings Default {
            get {
                return _instance ?? (_instance = new GraphSettings());
            }
        }
        
        // Topo

        [global::UpControlLib.UpGlobalizedPropertyAttribute(BaseName="GraphSettings")]
        [global::UpControlLib.UpCategoryOrderAttribute(0)]
        [global::UpControlLib.UpPropertyOrderAttribute(0)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        public global::System.Drawing.Color ColorTopo {
            get {
                return ((global::System.Drawing.Color)(this["ColorTopo"]));
            }
            set {
                this["ColorTopo"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(1)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Brown")]
        public global::System.Drawing.Color ColorTopoSelect {
            get {
                return ((global::System.Drawing.Color)(this["ColorTopoSelect"]));
            }
            set {
                this["ColorTopoSelect"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        [global::UpControlLib.UpPropertyOrderAttribute(2)]
        public global::System.Drawing.Color ColorTopoText {
            get {
                return ((global::System.Drawing.Color)(this["ColorTopoText"]));
            }
            set {
                this["ColorTopoText"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("2")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthTopo {
            get {
                return ((float)(this["LineWidthTopo"]));
            }
            set {
                this["LineWidthTopo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("1.5")]
        [global::System.ComponentModel.Browsable(false)]
        public float SelLineFactorTopo {
            get {
                return ((float)(this["SelLineFactorTopo"]));
            }
            set {
                this["SelLineFactorTopo"] = value;
            }
        }
        
        // Bus

        [global::UpControlLib.UpGlobalizedPropertyAttribute(BaseName="GraphSettings")]
        [global::UpControlLib.UpCategoryOrderAttribute(1)]
        [global::UpControlLib.UpPropertyOrderAttribute(0)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        public global::System.Drawing.Color ColorBus {
            get {
                return ((global::System.Drawing.Color)(this["ColorBus"]));
            }
            set {
                this["ColorBus"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(1)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Maroon")]
        public global::System.Drawing.Color ColorBusSelect {
            get {
                return ((global::System.Drawing.Color)(this["ColorBusSelect"]));
            }
            set {
                this["ColorBusSelect"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(2)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        public global::System.Drawing.Color ColorBusText {
            get {
                return ((global::System.Drawing.Color)(this["ColorBusText"]));
            }
            set {
                this["ColorBusText"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("2")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthBus {
            get {
                return ((float)(this["LineWidthBus"]));
            }
            set {
                this["LineWidthBus"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("1.5")]
        [global::System.ComponentModel.Browsable(false)]
        public float SelLineFactorBus {
            get {
                return ((float)(this["SelLineFactorBus"]));
            }
            set {
                this["SelLineFactorBus"] = value;
            }
        }
        
        // Slave

        [global::UpControlLib.UpGlobalizedPropertyAttribute(BaseName="GraphSettings")]
        [global::UpControlLib.UpCategoryOrderAttribute(2)]
        [global::UpControlLib.UpPropertyOrderAttribute(0)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        public global::System.Drawing.Color ColorSlave {
            get {
                return ((global::System.Drawing.Color)(this["ColorSlave"]));
            }
            set {
                this["ColorSlave"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(1)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Olive")]
        public global::System.Drawing.Color ColorSlaveSelect {
            get {
                return ((global::System.Drawing.Color)(this["ColorSlaveSelect"]));
            }
            set {
                this["ColorSlaveSelect"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(2)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        public global::System.Drawing.Color ColorSlaveText {
            get {
                return ((global::System.Drawing.Color)(this["ColorSlaveText"]));
            }
            set {
                this["ColorSlaveText"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("2")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthSlave {
            get {
                return ((float)(this["LineWidthSlave"]));
            }
            set {
                this["LineWidthSlave"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("1.5")]
        [global::System.ComponentModel.Browsable(false)]
        public float SelLineFactorSlave {
            get {
                return ((float)(this["SelLineFactorSlave"]));
            }
            set {
                this["SelLineFactorSlave"] = value;
            }
        }

        // Comp

        [global::UpControlLib.UpCategoryOrderAttribute(3)]
        [global::UpControlLib.UpPropertyOrderAttribute(0)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gainsboro")]
        public global::System.Drawing.Color ColorCompBack {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompBack"]));
            }
            set {
                this["ColorCompBack"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(1)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("WhiteSmoke")]
        public global::System.Drawing.Color ColorCompBackSelect {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompBackSelect"]));
            }
            set {
                this["ColorCompBackSelect"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(2)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Black")]
        public global::System.Drawing.Color ColorCompFrame {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompFrame"]));
            }
            set {
                this["ColorCompFrame"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(3)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color ColorCompFrameSelect {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompFrameSelect"]));
            }
            set {
                this["ColorCompFrameSelect"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(4)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Black")]
        public global::System.Drawing.Color ColorCompText {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompText"]));
            }
            set {
                this["ColorCompText"] = value;
            }
        }

        [global::UpControlLib.UpPropertyOrderAttribute(10)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("MediumOrchid")]
        public global::System.Drawing.Color ColorCompTextBackCU {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompTextBackCU"]));
            }
            set {
                this["ColorCompTextBackCU"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(11)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color ColorCompTextBackLM {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompTextBackLM"]));
            }
            set {
                this["ColorCompTextBackLM"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(12)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("DeepSkyBlue")]
        public global::System.Drawing.Color ColorCompTextBackServo {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompTextBackServo"]));
            }
            set {
                this["ColorCompTextBackServo"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(13)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gold")]
        public global::System.Drawing.Color ColorCompTextBackServoHLA {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompTextBackServoHLA"]));
            }
            set {
                this["ColorCompTextBackServoHLA"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(14)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Gray")]
        public global::System.Drawing.Color ColorCompTextBackRest {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompTextBackRest"]));
            }
            set {
                this["ColorCompTextBackRest"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(20)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Red")]
        public global::System.Drawing.Color ColorCompError {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompError"]));
            }
            set {
                this["ColorCompError"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(21)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("LightGray")]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Drawing.Color ColorCompDeactive {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompDeactive"]));
            }
            set {
                this["ColorCompDeactive"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(22)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("255, 222, 164")]
        public global::System.Drawing.Color ColorCompDOMark {
            get {
                return ((global::System.Drawing.Color)(this["ColorCompDOMark"]));
            }
            set {
                this["ColorCompDOMark"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("30")]
        [global::System.ComponentModel.Browsable(false)]
        public int WidthComp {
            get {
                return ((int)(this["WidthComp"]));
            }
            set {
                this["WidthComp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("1")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthComp {
            get {
                return ((float)(this["LineWidthComp"]));
            }
            set {
                this["LineWidthComp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("3")]
        [global::System.ComponentModel.Browsable(false)]
        public float SelLineFactorComp {
            get {
                return ((float)(this["SelLineFactorComp"]));
            }
            set {
                this["SelLineFactorComp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("2, 2, 2, 2")]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Windows.Forms.Padding MarginComp {
            get {
                return ((global::System.Windows.Forms.Padding)(this["MarginComp"]));
            }
            set {
                this["MarginComp"] = value;
            }
        }
        
        // Cliq

        [global::UpControlLib.UpCategoryOrderAttribute(4)]
        [global::UpControlLib.UpPropertyOrderAttribute(0)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("White")]
        public global::System.Drawing.Color ColorCliqBack {
            get {
                return ((global::System.Drawing.Color)(this["ColorCliqBack"]));
            }
            set {
                this["ColorCliqBack"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(1)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("White")]
        public global::System.Drawing.Color ColorCliqBackSelect {
            get {
                return ((global::System.Drawing.Color)(this["ColorCliqBackSelect"]));
            }
            set {
                this["ColorCliqBackSelect"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(2)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Black")]
        public global::System.Drawing.Color ColorCliqFrame {
            get {
                return ((global::System.Drawing.Color)(this["ColorCliqFrame"]));
            }
            set {
                this["ColorCliqFrame"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(3)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color ColorCliqFrameSelect {
            get {
                return ((global::System.Drawing.Color)(this["ColorCliqFrameSelect"]));
            }
            set {
                this["ColorCliqFrameSelect"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(4)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Black")]
        public global::System.Drawing.Color ColorCliqText {
            get {
                return ((global::System.Drawing.Color)(this["ColorCliqText"]));
            }
            set {
                this["ColorCliqText"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("10, 10")]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Drawing.Size SizeCliq {
            get {
                return ((global::System.Drawing.Size)(this["SizeCliq"]));
            }
            set {
                this["SizeCliq"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("1")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthCliq {
            get {
                return ((float)(this["LineWidthCliq"]));
            }
            set {
                this["LineWidthCliq"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("1.5")]
        [global::System.ComponentModel.Browsable(false)]
        public float SelLineFactorCliq {
            get {
                return ((float)(this["SelLineFactorCliq"]));
            }
            set {
                this["SelLineFactorCliq"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("0, 7, 0, 7")]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Windows.Forms.Padding MarginCliq {
            get {
                return ((global::System.Windows.Forms.Padding)(this["MarginCliq"]));
            }
            set {
                this["MarginCliq"] = value;
            }
        }
        
        // Conn

        [global::UpControlLib.UpCategoryOrderAttribute(5)]
        [global::UpControlLib.UpPropertyOrderAttribute(12)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Black")]
        public global::System.Drawing.Color ColorConnCliq {
            get {
                return ((global::System.Drawing.Color)(this["ColorConnCliq"]));
            }
            set {
                this["ColorConnCliq"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(13)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("OrangeRed")]
        public global::System.Drawing.Color ColorConnPower {
            get {
                return ((global::System.Drawing.Color)(this["ColorConnPower"]));
            }
            set {
                this["ColorConnPower"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(14)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("LimeGreen")]
        public global::System.Drawing.Color ColorConnAnalog {
            get {
                return ((global::System.Drawing.Color)(this["ColorConnAnalog"]));
            }
            set {
                this["ColorConnAnalog"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(15)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("LightGray")]
        public global::System.Drawing.Color ColorConnMech {
            get {
                return ((global::System.Drawing.Color)(this["ColorConnMech"]));
            }
            set {
                this["ColorConnMech"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(16)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("DarkGray")]
        public global::System.Drawing.Color ColorConnOptionSlot {
            get {
                return ((global::System.Drawing.Color)(this["ColorConnOptionSlot"]));
            }
            set {
                this["ColorConnOptionSlot"] = value;
            }
        }
        
        [global::UpControlLib.UpPropertyOrderAttribute(17)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("Magenta")]
        public global::System.Drawing.Color ColorConnSelect {
            get {
                return ((global::System.Drawing.Color)(this["ColorConnSelect"]));
            }
            set {
                this["ColorConnSelect"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("1.5")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthConnCliq {
            get {
                return ((float)(this["LineWidthConnCliq"]));
            }
            set {
                this["LineWidthConnCliq"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("2")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthConnAnalog {
            get {
                return ((float)(this["LineWidthConnAnalog"]));
            }
            set {
                this["LineWidthConnAnalog"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("2")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthConnPower {
            get {
                return ((float)(this["LineWidthConnPower"]));
            }
            set {
                this["LineWidthConnPower"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("2")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthConnMech {
            get {
                return ((float)(this["LineWidthConnMech"]));
            }
            set {
                this["LineWidthConnMech"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("1.5")]
        [global::System.ComponentModel.Browsable(false)]
        public float SelLineFactorConn {
            get {
                return ((float)(this["SelLineFactorConn"]));
            }
            set {
                this["SelLineFactorConn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("20")]
        [global::System.ComponentModel.Browsable(false)]
        public float LineWidthConnOptionSlot {
            get {
                return ((float)(this["LineWidthConnOptionSlot"]));
            }
            set {
                this["LineWidthConnOptionSlot"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("2, 2, 2, 2")]
        [global::System.ComponentModel.Browsable(false)]
        public global::System.Windows.Forms.Padding MarginConn {
            get {
                return ((global::System.Windows.Forms.Padding)(this["MarginConn"]));
            }
            set {
                this["MarginConn"] = value;
            }
        }
        
        // Legend

        [global::UpControlLib.UpCategoryOrderAttribute(6)]
        [global::UpControlLib.UpPropertyOrderAttribute(18)]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValue("DarkViolet")]
        public global::System.Drawing.Color ColorLegend {
            get {
                return ((global::System.Drawing.Color)(this["ColorLegend"]));
            }
            set {
                this["ColorLegend"] = value;
            }
        }

        private GraphSettings() {
        }

        static GraphSettings() {
        }
    }
}
