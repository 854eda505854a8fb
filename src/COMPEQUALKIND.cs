/*
 * Combinable flags: NAME|INSTANCE gives 0x11, and NAME|NOTINSTANCE gives 0x21.
 */
using System;

namespace UPTData
{
	[Flags]
	public enum COMPEQUALKIND
	{
		INSTANCE = 0x10,
		NOTINSTANCE = 0x20,
		NAME = 0x1
	}
}
