/*
 * Modes stored as uint and displayed through UPTEnumConverter; NONE is 0.
 */
using System.ComponentModel;

namespace UPTData
{
	[TypeConverter(typeof(UPTEnumConverter))]
	public enum ADMMODE : uint
	{
		NONE,
		ONLINE
	}
}
