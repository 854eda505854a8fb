/*
 * Stands for a component whose type is not yet known. It keeps a process-wide map from each DO
 * type to the concrete component classes that accept it, built once by reflection, and uses
 * DOTypeForNewComp to pick which class names the type-view grid offers in its type column. In the
 * type view it builds its own row values, styles, read-only flags and combo lists, leaving only
 * columns 2 and 7 editable; in the instance view it defers to the base. An optional extra
 * connection can be attached, and GetConnections then reports it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using UPRes;
using UpControlLib;
using UPTX;
using Drawing = System.Drawing;

namespace UPTData
{
    [Serializable]
    public class UnidentifiedComp : Component
    {
        #region static
        /// <summary>
        /// Null until DoTypesWithValideCompTypes is first read, then reused for every later read.
        /// </summary>
        static Dictionary<DOTYPE, List<KeyValuePair<Type, string>>> _doTypesWithValideCompTypes = null;
        /// <summary>
        /// Dictionary with key DOTYPE
        /// DOTypes with all valide CompTypes (in list with <Type,CompClass>)
        /// CompClass could be used to display in combobox,
        /// Type could be used tor factories to create Instance
        /// </summary>
        public static Dictionary<DOTYPE, List<KeyValuePair<Type, string>>> DoTypesWithValideCompTypes
        {
            get
            {
                if (_doTypesWithValideCompTypes == null)
                {
                    _doTypesWithValideCompTypes = new Dictionary<DOTYPE, List<KeyValuePair<Type, string>>>();
                    // Candidates are non-abstract classes in this assembly that derive from
                    // Component and implement IDOVarComp, either directly or through a base class.
                    foreach (Type t in Assembly.GetExecutingAssembly().GetTypes()
                        .Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(Component)) && t.GetInterfaces().Contains(typeof(IDOVarComp))))
                    {
                        // Classes without a public parameterless constructor are skipped. Each of
                        // the others is instantiated once, only to read ValideDOTypes and
                        // CompClass.
                        ConstructorInfo constr = t.GetConstructor(Type.EmptyTypes);
                        if (constr != null)
                        {
                            Component comp = constr.Invoke(null) as Component;
                            IDOVarComp varComp = comp as IDOVarComp;
                            // For example, CUModule's constructor lists CLIQ and DI, so it is
                            // entered under both keys with class name "CU". The Any check keeps
                            // each class to at most one entry per key.
                            foreach (DOTYPE type in varComp.ValideDOTypes)
                            {
                                if (!_doTypesWithValideCompTypes.ContainsKey(type))
                                    _doTypesWithValideCompTypes.Add(type, new List<KeyValuePair<Type, string>>());
                                if (!_doTypesWithValideCompTypes[type].Any(p => p.Key == t))
                                    _doTypesWithValideCompTypes[type].Add(new KeyValuePair<Type, string>(t, comp.CompClass));
                            }
                        }
                    }
                }
                return _doTypesWithValideCompTypes;
            }
        }
        #endregion

        #region NonCliqConn
        /// <summary>
        /// Optional, and added to the connection list only when set.
        /// </summary>
        Connection _nonCliqConn;

        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public Connection NonCliqConn
        {
            get { return _nonCliqConn; }
            set { _nonCliqConn = value; }
        }
        #endregion

        #region DOTypeForNewComp - apply when new object of UnidendifiedComp was created, if UnidString is valide DO-Type string
        /// <summary>
        /// Read by ComboCellsItems to choose which class names are offered; a DO type that no class
        /// accepts yields an empty list.
        /// </summary>
        public DOTYPE DOTypeForNewComp;
        #endregion

        public UnidentifiedComp()
            : base()
        {
        }

        #region GetConnections()
        public override List<Connection> GetConnections()
        {
            List<Connection> lConns = base.GetConnections();
            if (NonCliqConn != null)
                lConns.Add(NonCliqConn);
            return lConns;
        }
        #endregion

        #region CellObjects
        /// <summary>
        /// Displayed values in DataGridView
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override object[] CellObjects
        {
            get
            {
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    // The type-view row holds the device image, its own image, an empty type cell,
                    // Name, CompNr, two empty cells, Desc, and whether a parent topology exists.
                    string devImgKey = Device != null ? Device.GetImageKey() : null;
                    return new object[]
                    {
                        devImgKey != null ? Images.ResourceManager.GetObject(devImgKey) as Image: null,
                        Images.ResourceManager.GetObject(GetImageKey()) as Image,
                        null,
                        Name, CompNr,null, null, Desc,
                        ParentTopo != null };
                }
                else
                {
                    return base.CellObjects;
                }
            }
        }
        #endregion

        #region CellStyles
        /// <summary>
        /// Displayed styles in DataGridView
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override System.Windows.Forms.DataGridViewCellStyle[] CellStyles
        {
            get
            {
                System.Windows.Forms.DataGridViewCellStyle[] styles = base.CellStyles;
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    // Every style is replaced with a new 9-point Arial style, and column 2 gets
                    // the normal background only when ro is false. For example, with ro false
                    // column 2 is normal and column 0 is read-only; with ro true every column is
                    // read-only.
                    bool ro = ParentTopo != null && ParentTopo.ParentLib != null && ParentTopo.VarHandler != null &&
                        ParentTopo.VarHandler.IsRef && !ParentTopo.VarHandler.RefLoader.EditMode;
                    for (int i = 0; i < styles.Length; i++)
                    {
                        styles[i] = new System.Windows.Forms.DataGridViewCellStyle();
                        styles[i].Font = new Font("Arial", 9);
                        styles[i].BackColor = ro || i != 2 ? UPColors.BackReadOnly : UPColors.BackNormal;
                    }
                }
                return styles;
            }
        }
        #endregion

        #region RowReadOnlyState
        /// <summary>
        /// Flag if row  is readonly (e.g. labels...), default=false
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override bool RowReadOnlyState
        {
            get
            {
                // A type-view row is never read-only as a whole, which lets CellReadOnlyStates
                // reach its type-view branch.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                    return false;
                else
                    return base.RowReadOnlyState;
            }
        }
        #endregion

        #region CellReadOnlyStates
        /// <summary>
        /// Array of readonly states of Cells to display, the same labels used to edit table
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public override bool[] CellReadOnlyStates
        {
            get
            {
                // Rows that are read-only as a whole keep the base flags.
                if (RowReadOnlyState)
                    return base.CellReadOnlyStates;
                else if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                    return new bool[] //true for not editable table 
                    {
                        true,    //0:Name  
                        true,    //1:Cnr 
                        false,  //2:Type
                        true,    //3:Class
                        true,    //4:Info 
                        true,    //5:COMPSTATE
                        true,    //6:DOName
                        false, //7:Main-Comp
                        true    //8:Description
                    };
                else
                    return base.CellReadOnlyStates;
            }
        }
        #endregion

        /// <summary>
        /// Combobox items in cells, - Representation in table as array of objects:
        /// null -not allowed to edit in combobox
        /// objkect[] - values to edit in combobox, normal sage with switch
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Browsable(false)]
        public override object[][] ComboCellsItems
        {
            get
            {
                List<object> addComps = new List<object>();
                // The type-view combo array has seven entries, and only column 2 carries values.
                if ((_shapeMask & TopoObject.SHAPEMASKS.TYPE) == TopoObject.SHAPEMASKS.TYPE)
                {
                    Dictionary<DOTYPE, List<KeyValuePair<Type, string>>> doTypeDict = DoTypesWithValideCompTypes;
                    // A DO type with no registered class still yields an empty array for column 2
                    // rather than null.
                    if (doTypeDict.ContainsKey(DOTypeForNewComp))
                    {
                        foreach (KeyValuePair<Type, string> kvp in doTypeDict[DOTypeForNewComp])
                        {
                            addComps.Add(kvp.Value);
                        }
                    }
                    return new object[][]
                    {
                        null,//0:Name
                        null,//1:Cnr
                        addComps.ConvertAll<object>(x => (object)x).ToArray(), //2: Type, possible values same as TYPES, if null - readonly
                        null,//3:ClassTypes,possible values are  at Topology-config, if null - readonly
                        null,//4:Info, if null - readonly
                        null,//5:COMPSTATE
                        null,//6:DOName
                    };
                }
                else
                    return base.ComboCellsItems;
            }
        }
    }
}
