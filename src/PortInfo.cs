/*
 * Plain data holder pairing a connection type with optional numbering and an identifier.
 */
using System;

using UzLib.Lib;

namespace UPTData
{
	public class PortInfo
	{
		public CONNECTIONTYPE Type;
		/// <summary>
		/// Nullable, so null means no index or sub-component number was set.
		/// </summary>
		public uint? Idx;
		public uint? SubCompNr;
		public string Identifier;
	}
}
