/*
 * Holds the settings of one axis: number, name, controller type and number, and two slots each for
 * encoder type, number and input number. It also holds a DataList.
 */
using System;
using System.Xml.Serialization;

using UPDData;

namespace UPTData
{
	/// <summary>
	/// Data die einer Achse zugeordnet sind
	/// </summary>
	[Serializable]
	public class AxData
	{
		private uint			_axNr				=	0;
		private string			_axName				=	null;
		private uint			_ctrlType			=	0;
		private uint			_ctrlNr				=	0;

		private uint[]			_encTypes			=	new uint[2];				
		private uint[]			_encNrs				=	new uint[2];				
		private uint[]			_encInputNrs		=	new uint[2];				

		private DataList		_dataList			=	null;


		public AxData(uint nr)
		{
			_axNr		= nr;
			// The DataList gets the axis number, a pattern for lines with an optional "N<digits> "
			// prefix followed by "$MA", and the text "CHANDATA(1)".
			_dataList	= new DataList((int)(nr), @"^(N[0-9]+ )?\$MA.+", $@"CHANDATA({(int)(1)})");
		}

		public uint AxNr 
		{
			get {return _axNr;}
			set {_axNr=value;}
		}

		public string AxName 
		{
			get {return _axName;}
			set {_axName=value;}
		}

		public uint CtrlType
		{
			get {return _ctrlType;}
			set {_ctrlType=value;}
		}

		public uint CtrlNr 
		{
			get {return _ctrlNr;}
			set {_ctrlNr=value;}
		}

		public uint[] EncTypes
		{
			get {return _encTypes;}
			set {_encTypes=value;}
		}

		public uint[] EncNrs 
		{
			get {return _encNrs;}
			set {_encNrs=value;}
		}

		public uint[] EncInputNrs
		{
			get {return _encInputNrs;}
			set {_encInputNrs=value;}
		}

		public DataList DataList
		{
			get {return _dataList;}
			set {_dataList=value;}
		}

		public bool HasData
		{
			get 
			{
				// True only when the list exists, is not empty and at least one item has a
				// non-null Value.
				return (_dataList!=null && _dataList.Count>0 && _dataList.Exists(dat=>dat.Value!=null));
			}
		}

	}
}
