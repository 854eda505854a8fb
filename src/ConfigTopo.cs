/*
 * Stores a named set of topology properties as XML configs, each property with a checked and a
 * checkable flag. Lookup by name falls back to the config named "Standard" and then to a freshly
 * initialized default. The nested PropCfg also acts as a two-column grid row: a checkbox and a
 * display name resolved from resource tables.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using UPTData;
using UpControlLib;
using UPRes;

namespace UPTData
{
    [Serializable]
    [XmlRoot("topo")]
    public class ConfigTopo : UPConfig.Config
    {
        public static UPConfig.ConfigList All
        {
            // Each read reloads the list from storage, so GetConfig loads it again for each of its
            // two loops.
            get { return UPConfig.ConfigList.Load(typeof(ConfigTopo)); }
            set { UPConfig.ConfigList.Save(typeof(ConfigTopo), value); }
        }

        /// <summary>
        /// Tries an exact name match first, then the config named "Standard". If neither exists, it
        /// builds a new config with the default property list, which is not saved.
        /// </summary>
        public static ConfigTopo GetConfig(string name)
        {
            foreach (ConfigTopo cfg in All)
            {
                if (name == cfg.Name) return cfg;
            }

            foreach (ConfigTopo cfg in All)
            {
                if (cfg.Name == "Standard") return cfg;
            }

            ConfigTopo fallback = new ConfigTopo();
            fallback.Init();
            return fallback;
        }

        public static bool CheckUpdates()
        {
            string updateDirPath = StringsUPD.cfgUpdateDir;
            return CheckUpdates(typeof(ConfigTopo), updateDirPath);
        }

        public static string Identifier = @"topo";
        [XmlElement("prop")]
        public List<PropCfg> PropList = new List<PropCfg>();
        public ConfigTopo() { Name = "ConfigTopo"; }

        public bool IsChecked(string propName) {
            // Unknown names and unchecked entries both give false.
            return PropList.Exists(prop => { return propName == prop.Name && prop.Checked; });
        }
        
        /// <summary>
        /// Appends 21 default properties without clearing PropList, so calling it twice duplicates
        /// them. Entries with checkable false are fixed.
        /// </summary>
        public void Init()
        {
            PropList.Add(new PropCfg(getPropName("SubsystemDisplayName"), true, true));
            PropList.Add(new PropCfg(getPropName("AddressDisplayName"), true, true));
            PropList.Add(new PropCfg(getPropName("DeviceClassDisplayName"), true, false));
            PropList.Add(new PropCfg(getPropName("NameDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("MlfbDisplayName"), true, true));
            PropList.Add(new PropCfg(getPropName("CompNrDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("CompStateDisplayName"), true, true));
            PropList.Add(new PropCfg(getPropName("OemIdDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("DOVarDisplayName"), true, true));
            PropList.Add(new PropCfg(getPropName("DOTypeDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("DONrDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("DONameDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("DOStateDisplayName"), true, true));
            PropList.Add(new PropCfg(getPropName("SmNrDisplayName"), true, true));
            PropList.Add(new PropCfg(getPropName("AxIdentDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("AxNameDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("CtrlTypeDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("CtrlNrDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("IOAddressDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("SafetyAddressDisplayName"), false, true));
            PropList.Add(new PropCfg(getPropName("SlotDisplayName"), false, true));
        }

        private string getPropName(string s)
        { return s.Replace(@"DisplayName", ""); }

        #region nested types
        [Serializable]
        [XmlRoot("prop")]
        public class PropCfg : UpControlLib.IDataGridViewRowAdapter
        {
            [XmlAttribute("name")]
            public string Name;
            [XmlAttribute("checked")]
            public bool Checked;
            [XmlAttribute("checkable")]
            public bool Checkable;

            public PropCfg(string name, bool check, bool checkable)
            {
                Checked = check;
                Name = name;
                Checkable = checkable;
            }
            /// <summary>
            /// The empty constructor is needed so that XmlSerializer can recreate entries.
            /// </summary>
            public PropCfg() { }

            #region IDataGridViewRowAdapter
            [XmlIgnore]
            public VIEW_ITEM_SHAPE_MASKS SHAPE { get => VIEW_ITEM_SHAPE_MASKS.DEFAULT; set { } }
            [XmlIgnore]
            public Type[] CellTypes
            {
                get { return new Type[2] { typeof(bool), typeof(string) }; }
            }

            [XmlIgnore]
            public object[] CellObjects
            {
                get
                {
                    // Looks in the topology, DOVar and ADM resource tables in that order, and the
                    // first hit wins; if none has the key, the name cell is null.
                    string resName = Name + @"DisplayName";
                    string displayName = TopoElementStrings.ResourceManager.GetString(resName);
                    if (displayName == null) displayName = DOVarStrings.ResourceManager.GetString(resName);
                    if (displayName == null) displayName = ADMStrings.ResourceManager.GetString(resName);

                    return new Object[2] { Checked, displayName };
                }
            }
            [XmlIgnore]
            public object[] CellTags
            {
                get { return null; }
            }

            [XmlIgnore]
            public DataGridViewCellStyle RowDefaultCellStyle
            {
                get
                {
                    System.Windows.Forms.DataGridViewCellStyle style = new DataGridViewCellStyle();
                    // Non-checkable rows get the read-only background, which matches
                    // RowReadOnlyState.
                    if (!Checkable) style.BackColor = UPColors.BackReadOnly;
                    return style;
                }
            }

            [XmlIgnore]
            public DataGridViewCellStyle[] CellStyles
            {
                get
                {
                    return null;
                }
            }
            [XmlIgnore]
            public bool RowReadOnlyState
            {
                get { return !Checkable; }
            }

            [XmlIgnore]
            public bool[] CellReadOnlyStates
            {
                get
                {
                    // The checkbox is editable only for checkable entries, and the name column is
                    // always read-only.
                    return new[]
                    {
                        !Checkable, true
                    };
                }
            }

            [XmlIgnore]
            public bool RowVisible
            {
                get { return true; }
                set { }
            }

            [XmlIgnore]
            public string RowHeaderText
            {
                get { return string.Empty; }
            }

            [XmlIgnore]
            string IDataGridViewRowAdapter.RowErrorText { get { return null; } }
            [XmlIgnore]
            int? IDataGridViewRowAdapter.RowDividerHeight { get { return null; } }
 
            [XmlIgnore]
            string[] IDataGridViewRowAdapter.CellErrorTexts { get { return null; } }

            [XmlIgnore]
            public object[][] ComboCellsItems
            {
                get { return null; }
            }

            DataGridViewComboBoxDisplayStyle[] IDataGridViewRowAdapter.ComboCellsDisplayStyle { get => null; }

            #endregion IDataGridViewRowAdapter
        }
        #endregion nested types
    }
}
