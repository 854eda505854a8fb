namespace UPTData {
  
  
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и пр.
    /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
  public class ADMStrings {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
    private static global::System.Globalization.CultureInfo _resourceCulture;
        
    /// <summary>
        ///   Object returned by ResourceManager member will be used for internal synchronization.
        /// </summary>
        public static object InternalSyncObject {
      get {
        if ((_internalSyncObject == null)) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
        }
        return _internalSyncObject;
      }
    }
        
    /// <summary>
    ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
      get {
        if ((_resourceManager == null)) {
          global::System.Threading.Monitor.Enter(InternalSyncObject);
          try {
            if ((_resourceManager == null)) {
              global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("UPTData.ADMStrings", typeof(ADMStrings).Assembly));
            }
          }
          finally {
            global::System.Threading.Monitor.Exit(InternalSyncObject);
          }
        }
        return _resourceManager;
      }
    }
    
    /// <summary>
    ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
    ///   обращений к ресурсу с помощью этого класса ресурса со строгим типом.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
      get {
        return _resourceCulture;
      }
      set {
        _resourceCulture = value;
      }
    }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Алгоритмы.
        /// </summary>
        public static string AxIdentCategory {
            get {
                return ResourceManager.GetString("AxIdentCategory", _resourceCulture);
            }
        }

        /// <summary>
        /// Поиск локализованной строки, похожей на Алгоритм.
        /// </summary>
        public static string AxIdentDescription {
            get {
                return ResourceManager.GetString("AxIdentDescription", _resourceCulture);
            }
        }

        /// <summary>
        /// Поиск локализованной строки, похожей на Алг-м.
        /// </summary>
        public static string AxIdentDisplayName {
            get {
                return ResourceManager.GetString("AxIdentDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Алгоритмы.
        /// </summary>
        public static string AxNameCategory {
            get {
                return ResourceManager.GetString("AxNameCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Имя алгоритма.
        /// </summary>
        public static string AxNameDescription {
            get {
                return ResourceManager.GetString("AxNameDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Алгоритм.
        /// </summary>
        public static string AxNameDisplayName {
            get {
                return ResourceManager.GetString("AxNameDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Шина.
        /// </summary>
        public static string BusCategory {
            get {
                return ResourceManager.GetString("BusCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Шина Profibus.
        /// </summary>
        public static string BusDescription {
            get {
                return ResourceManager.GetString("BusDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Шина.
        /// </summary>
        public static string BusDisplayName {
            get {
                return ResourceManager.GetString("BusDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Каналы управления.
        /// </summary>
        public static string CtrlNrCategory {
            get {
                return ResourceManager.GetString("CtrlNrCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Каналы управления для управляющего элемента.
        /// </summary>
        public static string CtrlNrDescription {
            get {
                return ResourceManager.GetString("CtrlNrDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Канал упр.
        /// </summary>
        public static string CtrlNrDisplayName {
            get {
                return ResourceManager.GetString("CtrlNrDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Управляющий узел.
        /// </summary>
        public static string CtrlTypeCategory {
            get {
                return ResourceManager.GetString("CtrlTypeCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Тип управляющего узла.
        /// </summary>
        public static string CtrlTypeDescription {
            get {
                return ResourceManager.GetString("CtrlTypeDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Тип узла.
        /// </summary>
        public static string CtrlTypeDisplayName {
            get {
                return ResourceManager.GetString("CtrlTypeDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Выход.
        /// </summary>
        public static string DOCategory {
            get {
                return ResourceManager.GetString("DOCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Дискретный выход.
        /// </summary>
        public static string DODescription {
            get {
                return ResourceManager.GetString("DODescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Дискретный выход.
        /// </summary>
        public static string DODisplayName {
            get {
                return ResourceManager.GetString("DODisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Входы энкодера.
        /// </summary>
        public static string EncInputNrCategory {
            get {
                return ResourceManager.GetString("EncInputNrCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Входы ол4 энкодера.
        /// </summary>
        public static string EncInputNrDescription {
            get {
                return ResourceManager.GetString("EncInputNrDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Входы энкодера.
        /// </summary>
        public static string EncInputNrDisplayName {
            get {
                return ResourceManager.GetString("EncInputNrDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Энкодеры.
        /// </summary>
        public static string EncNrCategory {
            get {
                return ResourceManager.GetString("EncNrCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Номер энкодера.
        /// </summary>
        public static string EncNrDescription {
            get {
                return ResourceManager.GetString("EncNrDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Энкодер. НОМЕРА ВХОДОВ  ЭНКОДЕРОВ НАЧИНАЮТСЯ  С 1 !!!.
        /// </summary>
        public static string EncNrDisplayName {
            get {
                return ResourceManager.GetString("EncNrDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Тип энкодера.
        /// </summary>
        public static string EncTypeCategory {
            get {
                return ResourceManager.GetString("EncTypeCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Тип энкодера.
        /// </summary>
        public static string EncTypeDescription {
            get {
                return ResourceManager.GetString("EncTypeDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Тип энкодера.
        /// </summary>
        public static string EncTypeDisplayName {
            get {
                return ResourceManager.GetString("EncTypeDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Данные.
        /// </summary>
        public static string HasDataCategory {
            get {
                return ResourceManager.GetString("HasDataCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Наличие кодовых данных.
        /// </summary>
        public static string HasDataDescription {
            get {
                return ResourceManager.GetString("HasDataDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Данные.
        /// </summary>
        public static string HasDataDisplayName {
            get {
                return ResourceManager.GetString("HasDataDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адреса.
        /// </summary>
        public static string IOAddressCategory {
            get {
                return ResourceManager.GetString("IOAddressCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адрес выходов.
        /// </summary>
        public static string IOAddressDescription {
            get {
                return ResourceManager.GetString("IOAddressDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адрес.
        /// </summary>
        public static string IOAddressDisplayName {
            get {
                return ResourceManager.GetString("IOAddressDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Исполнительные модули.
        /// </summary>
        public static string ModNrCategory {
            get {
                return ResourceManager.GetString("ModNrCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Номер исполнительного модуля.
        /// </summary>
        public static string ModNrDescription {
            get {
                return ResourceManager.GetString("ModNrDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Исполнительный модуль.
        /// </summary>
        public static string ModNrDisplayName {
            get {
                return ResourceManager.GetString("ModNrDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Исполнительный элемент .
        /// </summary>
        public static string ModTypeCategory {
            get {
                return ResourceManager.GetString("ModTypeCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Тип исполнительного модуля.
        /// </summary>
        public static string ModTypeDescription {
            get {
                return ResourceManager.GetString("ModTypeDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Тип исполнительного элемента.
        /// </summary>
        public static string ModTypeDisplayName {
            get {
                return ResourceManager.GetString("ModTypeDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Соответствие.
        /// </summary>
        public static string MsIdxCategory {
            get {
                return ResourceManager.GetString("MsIdxCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Соответствие индекса данного объекта в модели и номера этого объекта на шине.
        /// </summary>
        public static string MsIdxDescription {
            get {
                return ResourceManager.GetString("MsIdxDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Модель&lt;-&gt;Шина.
        /// </summary>
        public static string MsIdxDisplayName {
            get {
                return ResourceManager.GetString("MsIdxDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на ЧПУ.
        /// </summary>
        public static string NCDRVCategory {
            get {
                return ResourceManager.GetString("NCDRVCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Драйвер ЧПУ, к которому подключен элемент.
        /// </summary>
        public static string NCDRVDescription {
            get {
                return ResourceManager.GetString("NCDRVDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на ЧПУ.
        /// </summary>
        public static string NCDRVDisplayName {
            get {
                return ResourceManager.GetString("NCDRVDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адреса.
        /// </summary>
        public static string SafetyAddressCategory {
            get {
                return ResourceManager.GetString("SafetyAddressCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адрес стробируемых выходов.
        /// </summary>
        public static string SafetyAddressDescription {
            get {
                return ResourceManager.GetString("SafetyAddressDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адрес стр.
        /// </summary>
        public static string SafetyAddressDisplayName {
            get {
                return ResourceManager.GetString("SafetyAddressDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адреса.
        /// </summary>
        public static string SlaveCategory {
            get {
                return ResourceManager.GetString("SlaveCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адрес slave-марки.
        /// </summary>
        public static string SlaveDescription {
            get {
                return ResourceManager.GetString("SlaveDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адрес.
        /// </summary>
        public static string SlaveDisplayName {
            get {
                return ResourceManager.GetString("SlaveDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Адреса.
        /// </summary>
        public static string SlotCategory {
            get {
                return ResourceManager.GetString("SlotCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Номер слота.
        /// </summary>
        public static string SlotDescription {
            get {
                return ResourceManager.GetString("SlotDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Слот.
        /// </summary>
        public static string SlotDisplayName {
            get {
                return ResourceManager.GetString("SlotDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Телеграмма.
        /// </summary>
        public static string TelegramTypeCategory {
            get {
                return ResourceManager.GetString("TelegramTypeCategory", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Тип телеграммы.
        /// </summary>
        public static string TelegramTypeDescription {
            get {
                return ResourceManager.GetString("TelegramTypeDescription", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Поиск локализованной строки, похожей на Телеграмма.
        /// </summary>
        public static string TelegramTypeDisplayName {
            get {
                return ResourceManager.GetString("TelegramTypeDisplayName", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Несильно типизированный список ресурсов для поиска локализованных строк и пр.
        /// </summary>
        public class ResourceNames {
            
            public const string AxIdentCategory = "AxIdentCategory";
            
            public const string AxIdentDescription = "AxIdentDescription";
            
            public const string AxIdentDisplayName = "AxIdentDisplayName";
            
            public const string AxNameCategory = "AxNameCategory";
            
            public const string AxNameDescription = "AxNameDescription";
            
            public const string AxNameDisplayName = "AxNameDisplayName";
            
            public const string BusCategory = "BusCategory";
            
            public const string BusDescription = "BusDescription";
            
            public const string BusDisplayName = "BusDisplayName";
            
            public const string CtrlNrCategory = "CtrlNrCategory";
            
            public const string CtrlNrDescription = "CtrlNrDescription";
            
            public const string CtrlNrDisplayName = "CtrlNrDisplayName";
            
            public const string CtrlTypeCategory = "CtrlTypeCategory";
            
            public const string CtrlTypeDescription = "CtrlTypeDescription";
            
            public const string CtrlTypeDisplayName = "CtrlTypeDisplayName";
            
            public const string DOCategory = "DOCategory";
            
            public const string DODescription = "DODescription";
            
            public const string DODisplayName = "DODisplayName";
            
            public const string EncInputNrCategory = "EncInputNrCategory";
            
            public const string EncInputNrDescription = "EncInputNrDescription";
            
            public const string EncInputNrDisplayName = "EncInputNrDisplayName";
            
            public const string EncNrCategory = "EncNrCategory";
            
            public const string EncNrDescription = "EncNrDescription";
            
            public const string EncNrDisplayName = "EncNrDisplayName";
            
            public const string EncTypeCategory = "EncTypeCategory";
            
            public const string EncTypeDescription = "EncTypeDescription";
            
            public const string EncTypeDisplayName = "EncTypeDisplayName";
            
            public const string HasDataCategory = "HasDataCategory";
            
            public const string HasDataDescription = "HasDataDescription";
            
            public const string HasDataDisplayName = "HasDataDisplayName";
            
            public const string IOAddressCategory = "IOAddressCategory";
            
            public const string IOAddressDescription = "IOAddressDescription";
            
            public const string IOAddressDisplayName = "IOAddressDisplayName";
            
            public const string ModNrCategory = "ModNrCategory";
            
            public const string ModNrDescription = "ModNrDescription";
            
            public const string ModNrDisplayName = "ModNrDisplayName";
            
            public const string ModTypeCategory = "ModTypeCategory";
            
            public const string ModTypeDescription = "ModTypeDescription";
            
            public const string ModTypeDisplayName = "ModTypeDisplayName";
            
            public const string MsIdxCategory = "MsIdxCategory";
            
            public const string MsIdxDescription = "MsIdxDescription";
            
            public const string MsIdxDisplayName = "MsIdxDisplayName";
            
            public const string NCDRVCategory = "NCDRVCategory";
            
            public const string NCDRVDescription = "NCDRVDescription";
            
            public const string NCDRVDisplayName = "NCDRVDisplayName";
            
            public const string SafetyAddressCategory = "SafetyAddressCategory";
            
            public const string SafetyAddressDescription = "SafetyAddressDescription";
            
            public const string SafetyAddressDisplayName = "SafetyAddressDisplayName";
            
            public const string SlaveCategory = "SlaveCategory";
            
            public const string SlaveDescription = "SlaveDescription";
            
            public const string SlaveDisplayName = "SlaveDisplayName";
            
            public const string SlotCategory = "SlotCategory";
            
            public const string SlotDescription = "SlotDescription";
            
            public const string SlotDisplayName = "SlotDisplayName";
            
            public const string TelegramTypeCategory = "TelegramTypeCategory";
            
            public const string TelegramTypeDescription = "TelegramTypeDescription";
            
            public const string TelegramTypeDisplayName = "TelegramTypeDisplayName";
        }
    }
}
