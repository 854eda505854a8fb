/*
 * Internal selector with two values: Left is 0 and Right is 1.
 */
namespace UPTData
{
	internal enum DiffSide
	{
		Left,
		Right
	}
}
