/*
 * Bit flags that can be combined: GREEN is implicitly 1, so GREEN|USERDEFINED gives 0x11.
 */
using System;

namespace UPTData
{
	[Flags]
	public enum ADMENTRYSTATE
	{
		NONE,
		GREEN,
		BLUE = 2,
		USERDEFINED = 0x10
	}
}
