/*
 * Holds one numbered address record with an IO address, a safety address and a telegram type, all
 * unsigned. The parameterless constructor lets XmlSerializer create it. Nr is hidden from property
 * grids.
 */
using System;

using System.ComponentModel;
using System.Xml.Serialization;


namespace UPTData
{
    [Serializable]
    public class AddrData
    {
        public AddrData() { }
        public AddrData(uint nr) => _nr = nr;

        uint _nr;
        uint _ioAddr;
        uint _safetyAddr;
        uint _telegramType;

        [Browsable(false)]
        public uint Nr 
        { 
            get { return _nr; }
            set { _nr = value; }
        }

        public uint IOAddr
        {
            get { return _ioAddr; }
            set { _ioAddr = value; }
        }

        public uint SafetyAddr
        {
            get { return _safetyAddr; }
            set { _safetyAddr = value; }
        }

        public uint TelegramType
        {
            get { return _telegramType; }
            set { _telegramType = value; }
        }

    }
}
