// Stand-in for UPDData.NC and UPDData.DPBus of the maker's NC/drive data library: the in-memory
// model of an NC archive directory (NC machine data and drive parameter sets).
using System;
using System.Collections.Generic;
using AcxASCIIDoc;

namespace UPDData
{
    /// <summary>
    /// NC and drive data of one archive directory.
    /// </summary>
    public class NC
    {
        /// <summary>
        /// Machine data: axis data and channel data.
        /// </summary>
        public class MSystem
        {
            public DataList[] A { get; private set; }
            public IEnumerable<DataList> C { get { throw new NotImplementedException(); } }
        }

        private SortedList<uint, DPBus> _buses = new SortedList<uint, DPBus>();
        private MSystem _m = new MSystem();

        public SortedList<uint, DPBus> BUSES { get { return _buses; } }
        public MSystem M { get { return _m; } }
        public string FilePath { get; set; }
        public string UnpackPath { get; set; }

        public void SetDoName(DPBus.Slave slave, int doNr, string name) { throw new NotImplementedException(); }
        public void SetAxName(int axNr, string name) { throw new NotImplementedException(); }
        public DataList loadDataSinamics(IPsDocument doc, AcxPdDocument pdDoc, uint bus, uint slave, int doNr) { throw new NotImplementedException(); }
        public void LoadDataSinamics(string drvDir) { throw new NotImplementedException(); }
        public void LoadDataFromIniFile(string file, ref bool abort) { throw new NotImplementedException(); }
        public void LoadDataFromArc(string name, string arcDir, ref bool abort) { throw new NotImplementedException(); }
        public DataList LoadDataFromTeaFile(string teaFile, int bus, int slave, int doNr) { throw new NotImplementedException(); }
        public bool SaveNCDataToArcDir() { throw new NotImplementedException(); }
        public bool SaveNCDataToArcDir(string dir) { throw new NotImplementedException(); }
        public void ResetModified() { throw new NotImplementedException(); }
    }

    /// <summary>
    /// One bus with its slaves.
    /// </summary>
    public class DPBus
    {
        /// <summary>
        /// One slave with the data lists of its drive objects by DO number.
        /// </summary>
        public class Slave
        {
            private SortedList<int, DataList> _dos = new SortedList<int, DataList>();

            public SortedList<int, DataList> DOs { get { return _dos; } }
        }

        private SortedList<uint, Slave> _slaves = new SortedList<uint, Slave>();

        public SortedList<uint, Slave> SLAVES { get { return _slaves; } }
    }
}
