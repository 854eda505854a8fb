/*
 * Five values, T0 to T4, numbered 0 to 4 and shown through UPTEnumConverter.
 */
using System.ComponentModel;

namespace UPTData
{
	[TypeConverter(typeof(UPTEnumConverter))]
	public enum CTRLTYPE : uint
	{
		T0,
		T1,
		T2,
		T3,
		T4
	}
}
