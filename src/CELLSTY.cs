namespace UPTData
{
	/// <summary>
	/// Column indexes of the 9-column type row (TopoElement.CellTypes).
	/// </summary>
	public enum CELLSTY
	{
		COMPSTATE = 5
	}
}
