using System;
using System.Collections.Generic;
using System.Xml;

namespace UPTData
{
    /// <summary>
    ///   Hilfsfunktionen zum Konvertieren von UPTData-XML-Dateien
    /// </summary>
    public class UPTConvert
    {
        /// <summary>
        ///   Konvertiert eine XmlDocument-Struktur gemäß UPT 2.6 nach 4.4
        /// </summary>
        /// <param name="xmlDoc"> die zu konvertierende Struktur </param>
        /// <returns> true, falls veaendert </returns>
        public static bool Convert26To44(XmlDocument xmlDoc)
        {
            // True once any attribute, element or the root "lib" node is changed. The caller can
            // use this to decide whether to save.
            bool isModified = false;
            // Elements to rename are collected first. Replacing them while the live XmlNodeList
            // from GetElementsByTagName is being enumerated would change the list during
            // iteration. Dictionary.Add throws if the same element is queued twice.
            Dictionary<XmlElement, string> renames = new Dictionary<XmlElement, string>();

            // Umbenennungen unterhalb aller "slave"-Elemente
            foreach (XmlElement slave in xmlDoc.GetElementsByTagName("slave"))
            {
                // "*" matches every descendant element of the slave at any depth, but not the
                // slave element itself.
                foreach (XmlElement e in slave.GetElementsByTagName("*"))
                {
                    // Elementnamen "cliq" kommt als TraceResult vor (j44-4712)
                    if (e.Name == "cliq") continue;
                    // 1. Leere Attribute entfernen
                    for (int i = 0; i < e.Attributes.Count; i++)
                        if (String.IsNullOrEmpty(e.Attributes[i].Value))
                        {
                            // RemoveAttributeAt moves later attributes down one index.
                            // Decrementing i re-checks the same position, so two empty attributes
                            // next to each other are both removed.
                            e.RemoveAttributeAt(i);
                            i--;
                            isModified = true;
                        }
                    // 2a. Elementnamen umbenennen
                    if (e.Name == "culink") renames.Add(e, "cu_link");
                    // Only the element name is queued here. The rename itself runs after the loop,
                    // so the conditions below still see the old name.
                    if (e.Name == "voltage_sensor_module") renames.Add(e, "voltage_sensing_module");
                    // 2b. "control_unit" ist je nach Typ gemäß aktuellem Schema benannt
                    else if (e.Name == "control_unit")
                    {
                        // The address is read from the enclosing slave, not from the control_unit
                        // element.
                        XmlAttribute attSlaveAddr = slave.Attributes["address"];
                        // Subsystem "3" with slave address "3" gives control_unit_ncu, subsystem
                        // "3" with any other address or none gives control_unit_nx, and any other
                        // subsystem or a missing one gives control_unit_cu.
                        XmlAttribute attSubsys = slave.ParentNode.Attributes["subsystem"];
                        if ((attSubsys != null) && (attSubsys.Value == "3"))
                        {
                            if ((attSlaveAddr != null) && (attSlaveAddr.Value == "3"))
                                renames.Add(e, "control_unit_ncu");
                            else
                                renames.Add(e, "control_unit_nx");
                        }
                        else
                            renames.Add(e, "control_unit_cu");
                    }
                    // 3a. "nr" -> "compnr"
                    XmlAttribute att = e.Attributes["nr"];
                    if (att != null)
                    {
                        // SetAttribute overwrites an existing "compnr" with the value of "nr".
                        // Attributes that were empty have already been removed, so "nr" has a
                        // value here.
                        e.SetAttribute("compnr", att.Value);
                        // The old attribute is removed only after its value has been copied.
                        e.RemoveAttributeNode(att);
                        isModified = true;
                    }
                    // 3b. "nr2" -> "compnr2"
                    att = e.Attributes["nr2"];
                    if (att != null)
                    {
                        // Same handling as "nr": any existing "compnr2" is overwritten.
                        e.SetAttribute("compnr2", att.Value);
                        e.RemoveAttributeNode(att);
                        isModified = true;
                    }
                    // 3c. "type" wird entfernt
                    att = e.Attributes["type"];
                    if (att != null)
                    {
                        // "type" is dropped whatever its value.
                        e.RemoveAttributeNode(att);
                        isModified = true;
                    }
                }
            }

            // Umbenennungen erst nach dem Durchlauf ausführen
            foreach (KeyValuePair<XmlElement, string> rename in renames)
            {
                // Runs after the scan, so the node lists used above are no longer being
                // enumerated.
                renameElement(rename.Key, rename.Value);
                isModified = true;
            }

            // "lib" im Dokumentenroot wird ganz entfernt
            XmlNode nodeLib = xmlDoc.DocumentElement.SelectSingleNode("lib");
            if (nodeLib != null)
            {
                xmlDoc.DocumentElement.RemoveChild(nodeLib);
                isModified = true;
            }

            return isModified;
        }

        /// <summary>
        ///   Ersetzt ein Element durch ein neues mit anderem Namen, samt Kindknoten und Attributen
        /// </summary>
        private static XmlElement renameElement(XmlElement e, string newName)
        {
            // The new element is created in the same document, so children and attributes can be
            // moved to it without importing.
            XmlElement newElement = e.OwnerDocument.CreateElement(newName);
            // AppendChild takes the node away from its current parent. FirstChild therefore moves
            // forward each time, and the loop ends when e is empty.
            while (e.HasChildNodes)
                newElement.AppendChild(e.FirstChild);
            XmlAttributeCollection attributes = e.Attributes;
            // Append moves the attribute out of e's collection, so Count drops by one each pass
            // and index 0 always points to the next attribute.
            while (attributes.Count > 0)
                newElement.Attributes.Append(attributes[0]);
            XmlNode parent = e.ParentNode;
            // Inserting before the old element and then removing it keeps the new element in the
            // same place among its siblings.
            parent.InsertBefore(newElement, e);
            parent.RemoveChild(e);
            return newElement;
        }
    }
}
