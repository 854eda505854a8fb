// Stand-in for UpControlLib.UpSerial of the maker's UpControlLib library: deep copies through
// binary serialization and XML elements through XmlSerializer.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;

namespace UpControlLib
{
    public static class UpSerial
    {
        /// <summary>Deep copy of a [Serializable] object graph.</summary>
        public static T Clone<T>(T obj)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream()) {
                formatter.Serialize(stream, obj);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>The object serialized as type <paramref name="type"/> into an element of a new document.</summary>
        public static XmlElement ToXmlTag(object obj, Type type)
        {
            XmlDocument doc = new XmlDocument();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            using (XmlWriter writer = doc.CreateNavigator().AppendChild())
                new XmlSerializer(type).Serialize(writer, obj, ns);
            return doc.DocumentElement;
        }

        /// <summary>The object of type <paramref name="type"/> read from the element.</summary>
        public static object FromXmlTag(XmlElement element, Type type)
        {
            using (XmlNodeReader reader = new XmlNodeReader(element))
                return new XmlSerializer(type).Deserialize(reader);
        }
    }
}
