/*
 * The XML text is the digits "0" to "3", so renaming a member does not change stored files.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace UPTData
{
	[TypeConverter(typeof(UPTEnumConverter))]
	public enum DOSTATE : uint
	{
		[XmlEnum("0")]
		INACTIVE,
		[XmlEnum("1")]
		ACTIVE,
		[XmlEnum("2")]
		MISSING,
		/// <summary>
		/// Not present (offline view).
		/// </summary>
		[XmlEnum("3")]
		NOTEXIST
	}
}
