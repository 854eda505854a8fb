/*
 * States stored as uint; XmlEnum makes XML serialization write and read them as the digits "0" to
 * "3".
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace UPTData
{
	[TypeConverter(typeof(UPTEnumConverter))]
	public enum COMPSTATE : uint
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
