/*
 * Holds hardware address and drive object records with bus, slave and slot positions. Both types
 * use the same sort order: bus 3 comes first, then buses in ascending order. Within one bus,
 * slaves are ascending, except on bus 3, where slave 3 comes first and the others are descending.
 * The slot decides the order last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace UPTData
{
	/// <summary>
	///HWData-Klasse
	/// HWDataList enthält eine generische Liste vom Typ HWData.
	/// </summary>
	[Serializable]
	public class HWData : IComparable<HWData>
	{
		public uint IOAddr
		{
			get {return _ioAddr;}
			set {_ioAddr=value;}
		}
		uint _ioAddr=0;

		public uint SafetyAddr
		{
			get {return _safetyAddr;}
			set {_safetyAddr=value;}
		}
		uint _safetyAddr=0;

		public uint TelegramType
		{
			get {return _telegramType;}
			set {_telegramType=value;}  
		}
		uint _telegramType=0;

 

		public uint Bus
		{
			get {return _bus;}
			set {_bus=value;}
		}
		uint _bus=0;

		public uint Slave
		{
			get {return _slave;}
			set {_slave=value;}
		}
		uint _slave=0;

		public uint Slot
		{
			get {return _slot;}
			set {_slot=value;}
		}
		uint _slot=0;

        /// <summary>
        /// For example, on bus 3 the slaves 4, 3 and 5 sort as 3, 5, 4. On bus 1 the same slaves
        /// sort as 3, 4, 5.
        /// </summary>
        public int CompareTo(HWData other)
        {
            if (Equals(other)) return 0;
            if (Bus != other.Bus)
            {
                if (Bus == 3) return -1;
                if (other.Bus == 3) return 1;
                return Bus.CompareTo(other.Bus);
            }
            else if (Slave != other.Slave)
            {
                if (Bus == 3)
                {
                    if (Slave == 3) return -1;
                    if (other.Slave == 3) return 1;
                    // Subtracting in reverse gives descending order: Slave 4 against other 5 gives
                    // 1, so 5 sorts before 4.
                    return (int)(other.Slave-Slave);
                }
                return Slave.CompareTo(other.Slave);
            }
            else return Slot.CompareTo(other.Slot);
        }

    }

	/// <summary>
	/// DOData-Klasse
	/// DODataList enthält eine generische Liste vom Typ DOData.
	/// </summary>
	[Serializable]
    [System.Diagnostics.DebuggerDisplay("{this.GetType()} Var={DOVar.Name}")]
    public class DOData : IComparable<DOData>
	{
		int _doNrImport978 =0;
		uint _telegram=0;

		TopoDOVar _doVar =null;

		/// <summary>
		/// The import fields and DOVar are XmlIgnore, so in XML the variable persists only through
		/// DOVarName.
		/// </summary>
		[XmlIgnore]
		public int DONrImport978 
		{
			get { return _doNrImport978; }
			set { _doNrImport978=value; }
		}

		[XmlIgnore]
		public uint TelegramImport922 
		{
			get { return _telegram; }
			set { _telegram=value; }
		}

		[XmlIgnore]
		public TopoDOVar DOVar
		{
			get { return _doVar; }
			set { _doVar=value; }
		}

		[Browsable(false)]
		public string DOVarName
		{
			get 
			{
				if(DOVar==null) return null;
				return DOVar.Name;
			}
			set
			{
				// Setting a name while DOVar is null creates a TopoDOVar first, so deserialization
				// can restore the variable from its name alone.
				if(DOVar==null) DOVar=new TopoDOVar();
				DOVar.Name=value;
			}
		}

		public uint Bus
		{
			get {return _bus;}
			set {_bus=value;}
		}
		uint _bus=0;

		public uint Slave
		{
			get {return _slave;}
			set {_slave=value;}
		}
	
		uint _slave=0;

		public uint Slot
		{
			get {return _slot;}
			set {_slot=value;}
		}

		uint _slot=0;

        /// <summary>
        /// Uses the same ordering rules as HWData.CompareTo, including the bus 3 and slave 3
        /// special cases.
        /// </summary>
        public int CompareTo(DOData other)
        {
            if (Equals(other)) return 0;
            if (Bus != other.Bus)
            {
                if (Bus == 3) return -1;
                if (other.Bus == 3) return 1;
                return Bus.CompareTo(other.Bus);
            }
            else if (Slave != other.Slave)
            {
                if (Bus == 3)
                {
                    if (Slave == 3) return -1;
                    if (other.Slave == 3) return 1;
                    return (int)(other.Slave - Slave);
                }
                return Slave.CompareTo(other.Slave);
            }
            else return Slot.CompareTo(other.Slot);

        }

    }

	[Serializable]
    public class HWDataList : List<HWData>
	{
		/// <summary>
		/// A flag on the list itself, false unless set.
		/// </summary>
		public bool Default
		{
			get {return _default;}
			set {_default=value;}

		}
		bool _default =false;
	}

	[Serializable]
    public class DODataList : List<DOData>
    {
	}
}
