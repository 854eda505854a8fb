using System;
using System.Collections.Generic;
using System.Text;

using UpControlLib;
using UPConfig;
using UPRes;

namespace UPTData {
  /// <summary>
  /// Конфигурация СУВВФл на землю
  /// </summary>
  [Serializable]
  [System.Xml.Serialization.XmlRoot("ADM")]
  public class ConfigADM : Config {
    public static string Identifier = "ADM";
    /// <summary>
    /// Все конфигурации (подгружается из файла)
    /// </summary>
    public static UPConfig.ConfigList All { 
      get { return UPConfig.ConfigList.Load(typeof(ConfigADM)); }
      set { UPConfig.ConfigList.Save(typeof(ConfigADM), value); }
    }
    /// <summary>
    /// Конфигурация с именем "name" (если не найдена, то первая с именем "Standard", а если и такой нет, создается новая)
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static ConfigADM GetConfig(string name) {
      // Each read of All loads the list from file again, so a miss here means both loops load it.
      foreach (ConfigADM item in All)
        if (name == item.Name)
          return item;
      // If the requested name is not found, the first entry named "Standard" is used.
      foreach(ConfigADM item in All)
        if(item.Name == "Standard")
          return item;
      // The fallback is built in memory only and is not added to All or saved.
      ConfigADM fallback = new ConfigADM();
      // A new instance starts with an empty PropList, so Init is needed to fill in the standard
      // set.
      fallback.Init();
      return fallback;
    }
    /// <summary>
    /// Проверка существования каталога с файлами обновлений и загрузки файлов обновлений и нового ini файла
    /// </summary>
    /// <returns>true если загрузки произведена</returns>
    public static bool CheckUpdates() {
      string updDir = StringsUPD.cfgUpdateDir;
      return Config.CheckUpdates(typeof(ConfigADM), updDir);
    }

    public ConfigADM() : base() {
      // This is the default name until a loaded or edited value replaces it.
      Name = "ConfigADM";
    }

    /// <summary>
    /// Содержит значения, по которым будет выполняться фильтрация для дискретных аппаратных выходов
    /// </summary>
    [System.Xml.Serialization.XmlElement("prop")]
    public List<PropCfg> PropList = new List<PropCfg>();

    /// <summary>
    /// Проверка установлен ли флаг для свойства
    /// </summary>
    /// <param name="propName">Имя свойтва без слова DisplayName (и регистр важен)</param>
    /// <returns></returns>
    public bool IsChecked(string propName) {
      // Matching is exact and case-sensitive. The result is false when no entry has this name or
      // when the entry exists but is unchecked.
      return PropList.Exists((prop) => { return propName == prop.Name && prop.Checked;} );
    }

    /// <summary>
    /// Инициализация списка свойств
    /// (Настроить начальное отображение выбранных свойств ДО)
    /// </summary>
    public void Init() {

      // The order here sets the grid row order. The second argument is the initial Checked value
      // and the third is Checkable. AxIdent starts checked and the user cannot toggle it.
      PropList.Add(new PropCfg(getPropName("AxIdentDisplayName"), true, false));
      PropList.Add(new PropCfg(getPropName("AxNameDisplayName"), true, true));
      PropList.Add(new PropCfg(getPropName("ModTypeDisplayName"), true, true));
      PropList.Add(new PropCfg(getPropName("EncInputNrDisplayName"), false, true));
      PropList.Add(new PropCfg(getPropName("NCDRVDisplayName"), true, true));
      PropList.Add(new PropCfg(getPropName("TelegramTypeDisplayName"), false, true));
      PropList.Add(new PropCfg(getPropName("IOAddressDisplayName"), false, true));
      PropList.Add(new PropCfg(getPropName("SafetyAddressDisplayName"), false, true));
      PropList.Add(new PropCfg(getPropName("BusDisplayName"), false, true));
      PropList.Add(new PropCfg(getPropName("SlaveDisplayName"), false, true));
      PropList.Add(new PropCfg(getPropName("SlotDisplayName"), false, true));
      PropList.Add(new PropCfg(getPropName("DODisplayName"), true, true));

    }

    private string getPropName(string s) {
      // Every occurrence is removed, so "AxIdentDisplayName" becomes "AxIdent". Names are stored
      // without the suffix, and CellObjects adds it back.
      return s.Replace("DisplayName", "");
    }

    /// <summary>
    /// Класс настроек для таблицы с именами свойств
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("prop")]
    public class PropCfg: IDataGridViewRowAdapter {
      /// <summary>
      /// Имя свойства (без слова DisplayName)
      /// </summary>
      [System.Xml.Serialization.XmlAttribute("name")]
      public string Name;
      /// <summary>
      /// Установка флага фильтрации
      /// </summary>
      [System.Xml.Serialization.XmlAttribute("checked")]
      public bool Checked;
      /// <summary>
      /// редактируемость
      /// </summary>
      [System.Xml.Serialization.XmlAttribute("checkable")]
      public bool Checkable;

      public PropCfg(string name, bool check, bool checkable) {
        Checked = check;
        Name = name;
        Checkable = checkable;
      }
      /// <summary>
      /// XmlSerializer needs a public parameterless constructor to read the "prop" elements back.
      /// </summary>
      public PropCfg() {
      }

      #region IDataGridViewRowAdapter Members
      [System.Xml.Serialization.XmlIgnore]
      public VIEW_ITEM_SHAPE_MASKS SHAPE { 
        // The row never carries shape flags, and assignments are ignored.
        get { return VIEW_ITEM_SHAPE_MASKS.DEFAULT; }
        set { }
      }
      [System.Xml.Serialization.XmlIgnore]
      public Type[] CellTypes { get { return new Type[] {typeof(bool), typeof(string)}; } }
      [System.Xml.Serialization.XmlIgnore]
      public object[] CellObjects {
        get {
          // The caption key is the name plus the suffix, so "DO" becomes "DODisplayName". Lookups
          // use the current UI culture.
          string dispName = Name + "DisplayName";
          // ADMStrings is searched first, then DOVarStrings, then TopoElementStrings, and the
          // first non-null result wins. If no table has the key, the caption stays null.
          string text = ADMStrings.ResourceManager.GetString(dispName);
          if (text == null)
            text = DOVarStrings.ResourceManager.GetString(dispName);
          if (text == null)
            text = TopoElementStrings.ResourceManager.GetString(dispName);
          return new object[] { Checked, text };
        } 
      }
      [System.Xml.Serialization.XmlIgnore]
      public object[] CellTags { get { return null; } }
      [System.Xml.Serialization.XmlIgnore]
      public System.Windows.Forms.DataGridViewCellStyle RowDefaultCellStyle { get { return null; } }
      [System.Xml.Serialization.XmlIgnore]
      public System.Windows.Forms.DataGridViewCellStyle[] CellStyles { get { return null; } }
      [System.Xml.Serialization.XmlIgnore]
      public bool RowReadOnlyState { get { return false; } }
      [System.Xml.Serialization.XmlIgnore]
      public bool[] CellReadOnlyStates { get { return new bool[] { !Checkable, true }; } }
      [System.Xml.Serialization.XmlIgnore]
      public bool RowVisible { get { return true; } set { } }
      [System.Xml.Serialization.XmlIgnore]
      public string RowHeaderText { get { return string.Empty; } }
      [System.Xml.Serialization.XmlIgnore]
      public object[][] ComboCellsItems { get { return null; } }
      [System.Xml.Serialization.XmlIgnore]
      string IDataGridViewRowAdapter.RowErrorText { get { return null; } }
      [System.Xml.Serialization.XmlIgnore]
      int? IDataGridViewRowAdapter.RowDividerHeight { get { return null; } }
      [System.Xml.Serialization.XmlIgnore]
      string[] IDataGridViewRowAdapter.CellErrorTexts { get { return null; } }
      [System.Xml.Serialization.XmlIgnore]
      System.Windows.Forms.DataGridViewComboBoxDisplayStyle[] IDataGridViewRowAdapter.ComboCellsDisplayStyle { get { return null; } }
      
      #endregion
    }

  }
}
