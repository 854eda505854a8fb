namespace UPTData
{
	/// <summary>
	/// Variants reuse a base's low bits: ANALOG_HLA 0x12 is 0x10|ANALOG and POWER_HLA 0x14 is
	/// 0x10|POWER.
	/// </summary>
	public enum CONNECTIONTYPE : ushort
	{
		NONE = 0,
		DQ = 1,
		ANALOG = 2,
		ANALOG_HLA = 0x12,
		ANALOG_HF = 0x22,
		OPTION = 0x42,
		POWER = 4,
		POWER_HLA = 0x14,
		MECHANISCH = 8,
		/// <summary>
		/// Keeps the base bits, drops the variant bits.
		/// </summary>
		MASK_INDIRECTION = 0x0F
	}
}
