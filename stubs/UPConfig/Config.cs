// Stand-in for UPConfig.Config of the maker's UPConfig library: the base class of the named,
// XML-serialised configurations (e.g. the column configurations of the data model).
using System;
using System.IO;

namespace UPConfig
{
    [Serializable]
    public class Config
    {
        public string Name { get; set; }

        /// <summary>
        /// Loads the update file of the configuration type from updateDir, if there is one. It has
        /// the form and file name of the stored list (see ConfigList); its entries replace the
        /// stored entries of the same name or are added. True if an entry was loaded.
        /// </summary>
        public static bool CheckUpdates(Type configType, string updateDir)
        {
            if (string.IsNullOrEmpty(updateDir))
                return false;
            string file = Path.Combine(updateDir, ConfigList.GetFileName(configType));
            if (!File.Exists(file))
                return false;

            ConfigList updates = ConfigList.Read(configType, file);
            if (updates.Count == 0)
                return false;
            ConfigList list = ConfigList.Load(configType);
            foreach (Config cfg in updates)
            {
                list.RemoveAll(c => c.Name == cfg.Name);
                list.Add(cfg);
            }
            ConfigList.Save(configType, list);
            return true;
        }
    }
}
