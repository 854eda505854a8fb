namespace UPTData
{
	/// <summary>
	/// Column indexes of the 22-column component row (TopoElement.CellTypes).
	/// </summary>
	public enum CELLS
	{
		CNR = 5,
		COMPSTATE = 7,
		DOSTATE = 8
	}
}
