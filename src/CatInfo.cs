using System.Xml.Serialization;

namespace UPTData
{
    public class CatInfo
    {
        /// <summary>
        /// Name of a catalog class group; Classes holds that group's catalog classes. Both are
        /// stored as passed, without copying.
        /// </summary>
        public string Group;
        public string[] Classes;

        /// <summary>
        /// Erzeugt Katalogklasseninformationen.
        /// </summary>
        /// <param name="group">Katalogklassengruppe</param>
        /// <param name="classes">Katalogklassen der Gruppe</param>
        public CatInfo(string group, params string[] classes)
        {
            Group = group;
            Classes = classes;
        }
    }
}
