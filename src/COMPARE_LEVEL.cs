/*
 * Six levels, ERROR as 0 through GROUP_OK as 5; the group variants follow the plain ones.
 */
namespace UPTData
{
	public enum COMPARE_LEVEL
	{
		ERROR,
		WARNING,
		INFO,
		GROUP_ERROR,
		GROUP_WARN,
		GROUP_OK
	}
}
