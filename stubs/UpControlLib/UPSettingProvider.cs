// Stand-in for UpControlLib.UPSettingProvider of the maker's UpControlLib library: a settings
// provider that keeps user settings in an XML file per settings class in the user's
// application-data folder (<AppData>\<ApplicationName>\<settings class>.xml).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Xml;

namespace UpControlLib
{
    public class UPSettingProvider : SettingsProvider
    {
        private string _applicationName = "UPTData";

        public override string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            // The settings class passes no name.
            base.Initialize(string.IsNullOrEmpty(name) ? "UPSettingProvider" : name, config);
        }

        /// <summary>The stored values; a property with no stored value gets its DefaultValue.</summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            Dictionary<string, string> stored = load(filePath(context));
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection) {
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                string text;
                value.SerializedValue = stored.TryGetValue(property.Name, out text) ? text : property.DefaultValue;
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            string path = filePath(context);
            Dictionary<string, string> stored = load(path);
            foreach (SettingsPropertyValue value in collection) {
                string text = value.SerializedValue as string;
                if (text == null)
                    stored.Remove(value.Name);
                else
                    stored[value.Name] = text;
            }
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("settings");
            doc.AppendChild(root);
            foreach (KeyValuePair<string, string> entry in stored) {
                XmlElement setting = doc.CreateElement("setting");
                setting.SetAttribute("name", entry.Key);
                setting.InnerText = entry.Value;
                root.AppendChild(setting);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            doc.Save(path);
        }

        private string filePath(SettingsContext context)
        {
            string group = context["GroupName"] as string;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationName,
                (string.IsNullOrEmpty(group) ? "settings" : group) + ".xml");
        }

        private static Dictionary<string, string> load(string path)
        {
            Dictionary<string, string> stored = new Dictionary<string, string>();
            if (File.Exists(path)) {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlElement setting in doc.DocumentElement.SelectNodes("setting"))
                    stored[setting.GetAttribute("name")] = setting.InnerText;
            }
            return stored;
        }
    }
}
