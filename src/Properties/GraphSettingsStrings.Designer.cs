namespace UPTData.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0"),
     global::System.Diagnostics.DebuggerNonUserCodeAttribute(),
     global::System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    public class GraphSettingsStrings
    {
        private static global::System.Resources.ResourceManager resourceManager = null;
        private static volatile object _internalSyncObject = null;
        private static global::System.Globalization.CultureInfo resourceCulture = null;

        public class ResourceNames
        {
            public const string ColorBusCategory = "ColorBusCategory";

            public const string ColorBusDescription = "ColorBusDescription";

            public const string ColorBusDisplayName = "ColorBusDisplayName";

            public const string ColorBusSelectCategory = "ColorBusSelectCategory";

            public const string ColorBusSelectDescription = "ColorBusSelectDescription";

            public const string ColorBusSelectDisplayName = "ColorBusSelectDisplayName";

            public const string ColorBusTextCategory = "ColorBusTextCategory";

            public const string ColorBusTextDescription = "ColorBusTextDescription";

            public const string ColorBusTextDisplayName = "ColorBusTextDisplayName";

            public const string ColorCliqBackCategory = "ColorCliqBackCategory";

            public const string ColorCliqBackDescription = "ColorCliqBackDescription";

            public const string ColorCliqBackDisplayName = "ColorCliqBackDisplayName";

            public const string ColorCliqBackSelectCategory = "ColorCliqBackSelectCategory";

            public const string ColorCliqBackSelectDescription = "ColorCliqBackSelectDescription";

            public const string ColorCliqBackSelectDisplayName = "ColorCliqBackSelectDisplayName";

            public const string ColorCliqFrameCategory = "ColorCliqFrameCategory";

            public const string ColorCliqFrameDescription = "ColorCliqFrameDescription";

            public const string ColorCliqFrameDisplayName = "ColorCliqFrameDisplayName";

            public const string ColorCliqFrameSelectCategory = "ColorCliqFrameSelectCategory";

            public const string ColorCliqFrameSelectDescription = "ColorCliqFrameSelectDescription";

            public const string ColorCliqFrameSelectDisplayName = "ColorCliqFrameSelectDisplayName";

            public const string ColorCliqTextCategory = "ColorCliqTextCategory";

            public const string ColorCliqTextDescription = "ColorCliqTextDescription";

            public const string ColorCliqTextDisplayName = "ColorCliqTextDisplayName";

            public const string ColorCompBackCategory = "ColorCompBackCategory";

            public const string ColorCompBackDescription = "ColorCompBackDescription";

            public const string ColorCompBackDisplayName = "ColorCompBackDisplayName";

            public const string ColorCompBackSelectCategory = "ColorCompBackSelectCategory";

            public const string ColorCompBackSelectDescription = "ColorCompBackSelectDescription";

            public const string ColorCompBackSelectDisplayName = "ColorCompBackSelectDisplayName";

            public const string ColorCompDeactiveCategory = "ColorCompDeactiveCategory";

            public const string ColorCompDeactiveDescription = "ColorCompDeactiveDescription";

            public const string ColorCompDeactiveDisplayName = "ColorCompDeactiveDisplayName";

            public const string ColorCompDOMarkCategory = "ColorCompDOMarkCategory";

            public const string ColorCompDOMarkDescription = "ColorCompDOMarkDescription";

            public const string ColorCompDOMarkDisplayName = "ColorCompDOMarkDisplayName";

            public const string ColorCompErrorCategory = "ColorCompErrorCategory";

            public const string ColorCompErrorDescription = "ColorCompErrorDescription";

            public const string ColorCompErrorDisplayName = "ColorCompErrorDisplayName";

            public const string ColorCompFrameCategory = "ColorCompFrameCategory";

            public const string ColorCompFrameDescription = "ColorCompFrameDescription";

            public const string ColorCompFrameDisplayName = "ColorCompFrameDisplayName";

            public const string ColorCompFrameSelectCategory = "ColorCompFrameSelectCategory";

            public const string ColorCompFrameSelectDescription = "ColorCompFrameSelectDescription";

            public const string ColorCompFrameSelectDisplayName = "ColorCompFrameSelectDisplayName";

            public const string ColorCompSelectCategory = "ColorCompSelectCategory";

            public const string ColorCompTextBackCUCategory = "ColorCompTextBackCUCategory";

            public const string ColorCompTextBackCUDescription = "ColorCompTextBackCUDescription";

            public const string ColorCompTextBackCUDisplayName = "ColorCompTextBackCUDisplayName";

            public const string ColorCompTextBackLMCategory = "ColorCompTextBackLMCategory";

            public const string ColorCompTextBackLMDescription = "ColorCompTextBackLMDescription";

            public const string ColorCompTextBackLMDisplayName = "ColorCompTextBackLMDisplayName";

            public const string ColorCompTextBackRestCategory = "ColorCompTextBackRestCategory";

            public const string ColorCompTextBackRestDescription = "ColorCompTextBackRestDescription";

            public const string ColorCompTextBackRestDisplayName = "ColorCompTextBackRestDisplayName";

            public const string ColorCompTextBackServoCategory = "ColorCompTextBackServoCategory";

            public const string ColorCompTextBackServoDescription = "ColorCompTextBackServoDescription";

            public const string ColorCompTextBackServoDisplayName = "ColorCompTextBackServoDisplayName";

            public const string ColorCompTextBackServoHLACategory = "ColorCompTextBackServoHLACategory";

            public const string ColorCompTextBackServoHLADescription = "ColorCompTextBackServoHLADescription";

            public const string ColorCompTextBackServoHLADisplayName = "ColorCompTextBackServoHLADisplayName";

            public const string ColorCompTextCategory = "ColorCompTextCategory";

            public const string ColorCompTextDescription = "ColorCompTextDescription";

            public const string ColorCompTextDisplayName = "ColorCompTextDisplayName";

            public const string ColorConnAnalogCategory = "ColorConnAnalogCategory";

            public const string ColorConnAnalogDescription = "ColorConnAnalogDescription";

            public const string ColorConnAnalogDisplayName = "ColorConnAnalogDisplayName";

            public const string ColorConnCliqCategory = "ColorConnCliqCategory";

            public const string ColorConnCliqDescription = "ColorConnCliqDescription";

            public const string ColorConnCliqDisplayName = "ColorConnCliqDisplayName";

            public const string ColorConnMechCategory = "ColorConnMechCategory";

            public const string ColorConnMechDescription = "ColorConnMechDescription";

            public const string ColorConnMechDisplayName = "ColorConnMechDisplayName";

            public const string ColorConnOptionSlotCategory = "ColorConnOptionSlotCategory";

            public const string ColorConnOptionSlotDescription = "ColorConnOptionSlotDescription";

            public const string ColorConnOptionSlotDisplayName = "ColorConnOptionSlotDisplayName";

            public const string ColorConnPowerCategory = "ColorConnPowerCategory";

            public const string ColorConnPowerDescription = "ColorConnPowerDescription";

            public const string ColorConnPowerDisplayName = "ColorConnPowerDisplayName";

            public const string ColorConnSelectCategory = "ColorConnSelectCategory";

            public const string ColorConnSelectDescription = "ColorConnSelectDescription";

            public const string ColorConnSelectDisplayName = "ColorConnSelectDisplayName";

            public const string ColorLegendCategory = "ColorLegendCategory";

            public const string ColorLegendDescription = "ColorLegendDescription";

            public const string ColorLegendDisplayName = "ColorLegendDisplayName";

            public const string ColorSlaveCategory = "ColorSlaveCategory";

            public const string ColorSlaveDescription = "ColorSlaveDescription";

            public const string ColorSlaveDisplayName = "ColorSlaveDisplayName";

            public const string ColorSlaveSelectCategory = "ColorSlaveSelectCategory";

            public const string ColorSlaveSelectDescription = "ColorSlaveSelectDescription";

            public const string ColorSlaveSelectDisplayName = "ColorSlaveSelectDisplayName";

            public const string ColorSlaveTextCategory = "ColorSlaveTextCategory";

            public const string ColorSlaveTextDescription = "ColorSlaveTextDescription";

            public const string ColorSlaveTextDisplayName = "ColorSlaveTextDisplayName";

            public const string ColorTopoCategory = "ColorTopoCategory";

            public const string ColorTopoDescription = "ColorTopoDescription";

            public const string ColorTopoDisplayName = "ColorTopoDisplayName";

            public const string ColorTopoSelectCategory = "ColorTopoSelectCategory";

            public const string ColorTopoSelectDescription = "ColorTopoSelectDescription";

            public const string ColorTopoSelectDisplayName = "ColorTopoSelectDisplayName";

            public const string ColorTopoTextCategory = "ColorTopoTextCategory";

            public const string ColorTopoTextDescription = "ColorTopoTextDescription";

            public const string ColorTopoTextDisplayName = "ColorTopoTextDisplayName";
        }

        public static object InternalSyncObject
        {
            get
            {
                if ((_internalSyncObject == null))
                {
                    object tmpNewObject = new object();
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, tmpNewObject, null);
                }
                return _internalSyncObject;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceManager == null))
                {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try
                    {
                        if ((resourceManager == null))
                        {
                            global::System.Threading.Interlocked.Exchange(ref resourceManager, new global::System.Resources.ResourceManager("UPTData.Properties.GraphSettingsStrings", typeof(GraphSettingsStrings).Assembly));
                        }
                    }
                    finally
                    {
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return resourceManager;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string ColorBusCategory => ResourceManager.GetString("ColorBusCategory", resourceCulture);

        public static string ColorBusDescription => ResourceManager.GetString("ColorBusDescription", resourceCulture);

        public static string ColorBusDisplayName => ResourceManager.GetString("ColorBusDisplayName", resourceCulture);

        public static string ColorBusSelectCategory => ResourceManager.GetString("ColorBusSelectCategory", resourceCulture);

        public static string ColorBusSelectDescription => ResourceManager.GetString("ColorBusSelectDescription", resourceCulture);

        public static string ColorBusSelectDisplayName => ResourceManager.GetString("ColorBusSelectDisplayName", resourceCulture);

        public static string ColorBusTextCategory => ResourceManager.GetString("ColorBusTextCategory", resourceCulture);

        public static string ColorBusTextDescription => ResourceManager.GetString("ColorBusTextDescription", resourceCulture);

        public static string ColorBusTextDisplayName => ResourceManager.GetString("ColorBusTextDisplayName", resourceCulture);

        public static string ColorCliqBackCategory => ResourceManager.GetString("ColorCliqBackCategory", resourceCulture);

        public static string ColorCliqBackDescription => ResourceManager.GetString("ColorCliqBackDescription", resourceCulture);

        public static string ColorCliqBackDisplayName => ResourceManager.GetString("ColorCliqBackDisplayName", resourceCulture);

        public static string ColorCliqBackSelectCategory => ResourceManager.GetString("ColorCliqBackSelectCategory", resourceCulture);

        public static string ColorCliqBackSelectDescription => ResourceManager.GetString("ColorCliqBackSelectDescription", resourceCulture);

        public static string ColorCliqBackSelectDisplayName => ResourceManager.GetString("ColorCliqBackSelectDisplayName", resourceCulture);

        public static string ColorCliqFrameCategory => ResourceManager.GetString("ColorCliqFrameCategory", resourceCulture);

        public static string ColorCliqFrameDescription => ResourceManager.GetString("ColorCliqFrameDescription", resourceCulture);

        public static string ColorCliqFrameDisplayName => ResourceManager.GetString("ColorCliqFrameDisplayName", resourceCulture);

        public static string ColorCliqFrameSelectCategory => ResourceManager.GetString("ColorCliqFrameSelectCategory", resourceCulture);

        public static string ColorCliqFrameSelectDescription => ResourceManager.GetString("ColorCliqFrameSelectDescription", resourceCulture);

        public static string ColorCliqFrameSelectDisplayName => ResourceManager.GetString("ColorCliqFrameSelectDisplayName", resourceCulture);

        public static string ColorCliqTextCategory => ResourceManager.GetString("ColorCliqTextCategory", resourceCulture);

        public static string ColorCliqTextDescription => ResourceManager.GetString("ColorCliqTextDescription", resourceCulture);

        public static string ColorCliqTextDisplayName => ResourceManager.GetString("ColorCliqTextDisplayName", resourceCulture);

        public static string ColorCompBackCategory => ResourceManager.GetString("ColorCompBackCategory", resourceCulture);

        public static string ColorCompBackDescription => ResourceManager.GetString("ColorCompBackDescription", resourceCulture);

        public static string ColorCompBackDisplayName => ResourceManager.GetString("ColorCompBackDisplayName", resourceCulture);

        public static string ColorCompBackSelectCategory => ResourceManager.GetString("ColorCompBackSelectCategory", resourceCulture);

        public static string ColorCompBackSelectDescription => ResourceManager.GetString("ColorCompBackSelectDescription", resourceCulture);

        public static string ColorCompBackSelectDisplayName => ResourceManager.GetString("ColorCompBackSelectDisplayName", resourceCulture);

        public static string ColorCompDeactiveCategory => ResourceManager.GetString("ColorCompDeactiveCategory", resourceCulture);

        public static string ColorCompDeactiveDescription => ResourceManager.GetString("ColorCompDeactiveDescription", resourceCulture);

        public static string ColorCompDeactiveDisplayName => ResourceManager.GetString("ColorCompDeactiveDisplayName", resourceCulture);

        public static string ColorCompDOMarkCategory => ResourceManager.GetString("ColorCompDOMarkCategory", resourceCulture);

        public static string ColorCompDOMarkDescription => ResourceManager.GetString("ColorCompDOMarkDescription", resourceCulture);

        public static string ColorCompDOMarkDisplayName => ResourceManager.GetString("ColorCompDOMarkDisplayName", resourceCulture);

        public static string ColorCompErrorCategory => ResourceManager.GetString("ColorCompErrorCategory", resourceCulture);

        public static string ColorCompErrorDescription => ResourceManager.GetString("ColorCompErrorDescription", resourceCulture);

        public static string ColorCompErrorDisplayName => ResourceManager.GetString("ColorCompErrorDisplayName", resourceCulture);

        public static string ColorCompFrameCategory => ResourceManager.GetString("ColorCompFrameCategory", resourceCulture);

        public static string ColorCompFrameDescription => ResourceManager.GetString("ColorCompFrameDescription", resourceCulture);

        public static string ColorCompFrameDisplayName => ResourceManager.GetString("ColorCompFrameDisplayName", resourceCulture);

        public static string ColorCompFrameSelectCategory => ResourceManager.GetString("ColorCompFrameSelectCategory", resourceCulture);

        public static string ColorCompFrameSelectDescription => ResourceManager.GetString("ColorCompFrameSelectDescription", resourceCulture);

        public static string ColorCompFrameSelectDisplayName => ResourceManager.GetString("ColorCompFrameSelectDisplayName", resourceCulture);

        public static string ColorCompSelectCategory => ResourceManager.GetString("ColorCompSelectCategory", resourceCulture);

        public static string ColorCompTextBackCUCategory => ResourceManager.GetString("ColorCompTextBackCUCategory", resourceCulture);

        public static string ColorCompTextBackCUDescription => ResourceManager.GetString("ColorCompTextBackCUDescription", resourceCulture);

        public static string ColorCompTextBackCUDisplayName => ResourceManager.GetString("ColorCompTextBackCUDisplayName", resourceCulture);

        public static string ColorCompTextBackLMCategory => ResourceManager.GetString("ColorCompTextBackLMCategory", resourceCulture);

        public static string ColorCompTextBackLMDescription => ResourceManager.GetString("ColorCompTextBackLMDescription", resourceCulture);

        public static string ColorCompTextBackLMDisplayName => ResourceManager.GetString("ColorCompTextBackLMDisplayName", resourceCulture);

        public static string ColorCompTextBackRestCategory => ResourceManager.GetString("ColorCompTextBackRestCategory", resourceCulture);

        public static string ColorCompTextBackRestDescription => ResourceManager.GetString("ColorCompTextBackRestDescription", resourceCulture);

        public static string ColorCompTextBackRestDisplayName => ResourceManager.GetString("ColorCompTextBackRestDisplayName", resourceCulture);

        public static string ColorCompTextBackServoCategory => ResourceManager.GetString("ColorCompTextBackServoCategory", resourceCulture);

        public static string ColorCompTextBackServoDescription => ResourceManager.GetString("ColorCompTextBackServoDescription", resourceCulture);

        public static string ColorCompTextBackServoDisplayName => ResourceManager.GetString("ColorCompTextBackServoDisplayName", resourceCulture);

        public static string ColorCompTextBackServoHLACategory => ResourceManager.GetString("ColorCompTextBackServoHLACategory", resourceCulture);

        public static string ColorCompTextBackServoHLADescription => ResourceManager.GetString("ColorCompTextBackServoHLADescription", resourceCulture);

        public static string ColorCompTextBackServoHLADisplayName => ResourceManager.GetString("ColorCompTextBackServoHLADisplayName", resourceCulture);

        public static string ColorCompTextCategory => ResourceManager.GetString("ColorCompTextCategory", resourceCulture);

        public static string ColorCompTextDescription => ResourceManager.GetString("ColorCompTextDescription", resourceCulture);

        public static string ColorCompTextDisplayName => ResourceManager.GetString("ColorCompTextDisplayName", resourceCulture);

        public static string ColorConnAnalogCategory => ResourceManager.GetString("ColorConnAnalogCategory", resourceCulture);

        public static string ColorConnAnalogDescription => ResourceManager.GetString("ColorConnAnalogDescription", resourceCulture);

        public static string ColorConnAnalogDisplayName => ResourceManager.GetString("ColorConnAnalogDisplayName", resourceCulture);

        public static string ColorConnCliqCategory => ResourceManager.GetString("ColorConnCliqCategory", resourceCulture);

        public static string ColorConnCliqDescription => ResourceManager.GetString("ColorConnCliqDescription", resourceCulture);

        public static string ColorConnCliqDisplayName => ResourceManager.GetString("ColorConnCliqDisplayName", resourceCulture);

        public static string ColorConnMechCategory => ResourceManager.GetString("ColorConnMechCategory", resourceCulture);

        public static string ColorConnMechDescription => ResourceManager.GetString("ColorConnMechDescription", resourceCulture);

        public static string ColorConnMechDisplayName => ResourceManager.GetString("ColorConnMechDisplayName", resourceCulture);

        public static string ColorConnOptionSlotCategory => ResourceManager.GetString("ColorConnOptionSlotCategory", resourceCulture);

        public static string ColorConnOptionSlotDescription => ResourceManager.GetString("ColorConnOptionSlotDescription", resourceCulture);

        public static string ColorConnOptionSlotDisplayName => ResourceManager.GetString("ColorConnOptionSlotDisplayName", resourceCulture);

        public static string ColorConnPowerCategory => ResourceManager.GetString("ColorConnPowerCategory", resourceCulture);

        public static string ColorConnPowerDescription => ResourceManager.GetString("ColorConnPowerDescription", resourceCulture);

        public static string ColorConnPowerDisplayName => ResourceManager.GetString("ColorConnPowerDisplayName", resourceCulture);

        public static string ColorConnSelectCategory => ResourceManager.GetString("ColorConnSelectCategory", resourceCulture);

        public static string ColorConnSelectDescription => ResourceManager.GetString("ColorConnSelectDescription", resourceCulture);

        public static string ColorConnSelectDisplayName => ResourceManager.GetString("ColorConnSelectDisplayName", resourceCulture);

        public static string ColorLegendCategory => ResourceManager.GetString("ColorLegendCategory", resourceCulture);

        public static string ColorLegendDescription => ResourceManager.GetString("ColorLegendDescription", resourceCulture);

        public static string ColorLegendDisplayName => ResourceManager.GetString("ColorLegendDisplayName", resourceCulture);

        public static string ColorSlaveCategory => ResourceManager.GetString("ColorSlaveCategory", resourceCulture);

        public static string ColorSlaveDescription => ResourceManager.GetString("ColorSlaveDescription", resourceCulture);

        public static string ColorSlaveDisplayName => ResourceManager.GetString("ColorSlaveDisplayName", resourceCulture);

        public static string ColorSlaveSelectCategory => ResourceManager.GetString("ColorSlaveSelectCategory", resourceCulture);

        public static string ColorSlaveSelectDescription => ResourceManager.GetString("ColorSlaveSelectDescription", resourceCulture);

        public static string ColorSlaveSelectDisplayName => ResourceManager.GetString("ColorSlaveSelectDisplayName", resourceCulture);

        public static string ColorSlaveTextCategory => ResourceManager.GetString("ColorSlaveTextCategory", resourceCulture);

        public static string ColorSlaveTextDescription => ResourceManager.GetString("ColorSlaveTextDescription", resourceCulture);

        public static string ColorSlaveTextDisplayName => ResourceManager.GetString("ColorSlaveTextDisplayName", resourceCulture);

        public static string ColorTopoCategory => ResourceManager.GetString("ColorTopoCategory", resourceCulture);

        public static string ColorTopoDescription => ResourceManager.GetString("ColorTopoDescription", resourceCulture);

        public static string ColorTopoDisplayName => ResourceManager.GetString("ColorTopoDisplayName", resourceCulture);

        public static string ColorTopoSelectCategory => ResourceManager.GetString("ColorTopoSelectCategory", resourceCulture);

        public static string ColorTopoSelectDescription => ResourceManager.GetString("ColorTopoSelectDescription", resourceCulture);

        public static string ColorTopoSelectDisplayName => ResourceManager.GetString("ColorTopoSelectDisplayName", resourceCulture);

        public static string ColorTopoTextCategory => ResourceManager.GetString("ColorTopoTextCategory", resourceCulture);

        public static string ColorTopoTextDescription => ResourceManager.GetString("ColorTopoTextDescription", resourceCulture);

        public static string ColorTopoTextDisplayName => ResourceManager.GetString("ColorTopoTextDisplayName", resourceCulture);
    }
}
