/*
 * Callback signature that takes the TopoElement concerned and returns nothing.
 */
namespace UPTData
{
	public delegate void DelegateRename(TopoElement el);
}
