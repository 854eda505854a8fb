// Stand-in for UPConfig.ConfigList of the maker's UPConfig library: the stored list of the
// configurations of one type, kept as an XML file per type (named by the type's static
// Identifier, else by the type name) in the user's application-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace UPConfig
{
    [XmlRoot("configs")]
    public class ConfigList : List<Config>
    {
        static readonly Dictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

        static string StoreDir
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UPTData", "Config"); }
        }

        /// <summary>
        /// The list stored for the type; an empty list if nothing is stored yet.
        /// </summary>
        public static ConfigList Load(Type configType)
        {
            string file = Path.Combine(StoreDir, GetFileName(configType));
            if (!File.Exists(file))
                return new ConfigList();
            return Read(configType, file);
        }

        public static void Save(Type configType, ConfigList list)
        {
            Directory.CreateDirectory(StoreDir);
            using (FileStream fs = File.Create(Path.Combine(StoreDir, GetFileName(configType))))
                GetSerializer(configType).Serialize(fs, list ?? new ConfigList());
        }

        internal static ConfigList Read(Type configType, string file)
        {
            using (FileStream fs = File.OpenRead(file))
                return (ConfigList)GetSerializer(configType).Deserialize(fs);
        }

        internal static string GetFileName(Type configType)
        {
            FieldInfo fi = configType.GetField("Identifier", BindingFlags.Public | BindingFlags.Static);
            string id = fi != null ? fi.GetValue(null) as string : null;
            return (string.IsNullOrEmpty(id) ? configType.Name : id) + ".xml";
        }

        // One serializer per type: each new XmlSerializer with extra types builds a new assembly.
        static XmlSerializer GetSerializer(Type configType)
        {
            lock (_serializers)
            {
                XmlSerializer xs;
                if (!_serializers.TryGetValue(configType, out xs))
                    _serializers[configType] = xs = new XmlSerializer(typeof(ConfigList), new Type[] { configType });
                return xs;
            }
        }
    }
}
