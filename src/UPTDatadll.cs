/*
 * Declares the contracts through which a project, its UI, topology views and components expose
 * parent links, selection, printing and state, plus enums for version codes, topology modes, print
 * options and encoder types. The sub-element interfaces stack so that each deeper level adds one
 * more parent accessor to those it inherits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using UpControlLib;
using UPTD;
using UPTX;

namespace UPTData {
    public interface IUPTProject
    {
        TopoLib TopoLib { get; }

        IUPTProjectUI UI { get; }

        UPTData.DelegateRename Rename { get; set; }
    }
    public interface ISubTopoElement
    {
        Topo ParentTopo { get; }
    }
    public interface ISubBusElement:ISubTopoElement 
    {
        Bus ParentBus { get; }

    }
    public interface ISubSlaveElement : ISubBusElement, ISubTopoElement
    {
        Slave ParentSlave { get; }
    }

    public interface ISubCompElement : ISubSlaveElement, ISubBusElement,ISubTopoElement 
    {
        Component ParentComp { get; }
    }

    /// <summary>
    /// Because this extends IDOVarComp, implementers also expose DOVar, ValideDOTypes and the three
    /// parent accessors.
    /// </summary>
    public interface IADMComp:IDOVarComp
    {
        ADMBaseEntry ADMEntry { get; set; }
    }

    

    /// <summary>
    /// These parent members repeat those of ISubCompElement with the same signatures, so a class
    /// implementing both interfaces can satisfy both with one public property each.
    /// </summary>
    public interface IDOVarComp
    {
        TopoDOVar DOVar { get; }
        List<DOTYPE> ValideDOTypes { get; }
        Component ParentComp { get; }
        Topo ParentTopo { get; }
        Slave ParentSlave { get; }
    }
    public interface ISmNrComp
    {
        /// <summary>
        /// Nullable, so an implementer can report that no value is set.
        /// </summary>
        ushort? SmNr { get; set; }
    }

    public interface ITopoView
    {
        Topo Topology { get; }
        TopoElement SelectedElement { get; }

        bool Focused { get; }

        bool SelectElement(TopoElement element);

        /// <summary>
        /// UPTPrintMode is a flags enum, so one call can combine several modes.
        /// </summary>
        void Print(UPTPrintMode mode);

        DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects);

    }

    public interface ITopoViewPrinter
    {
        void Print();
    }

    public interface IDOStateComp
    {
        DOSTATE DOState { get; set; }
    }
    public interface ICompStateComp
    {
        COMPSTATE CompState { get; set; }
    }

    public interface IMotorParentComp
    {
        MotorComp Mot { get; set; }
        ushort? CompNr { get; set; }
    }

     

    public interface ISinCatalogBaseElement
    {
        string ID { get; set; }
    }

    public interface IUPTProjectUI
    {
        ISearchWindow SearchWindow { get; }
        ISciIdleProvider IdleProvider { get; }
        IImageProvider ImageProvider { get; }
        Msg Msg { get; }
        UPTProject Project { get; }
        Boolean CompareMode { get; }
        IntPtr Handle { get; }
        UpOnlineManager OnlineManager { get; }

        void SelectTopoElement(TopoObject el, Control sender);
        TopoElement SelectedTopoElement { get; }
        Topo FocusedTopo { get; }

        void SelectInCatalog(Device device);

        Boolean QuerrySelectCompFromDO(Component targetComp,TopoDOVar var, Dictionary<Component, Component> dict);

        Boolean ReplaceComps(TopoDOVarHandler varHandler, TopoDOVar var, Dictionary<Component, Component> dict);
    }

    [TypeConverter(typeof(UPTEnumConverter))]
    public enum UTZVERS : uint
    {
        UTZ27 = 27,
        UTZ44 = 44,
        UTZ45 = 45,
        UTZ46 = 46,
        UTZ47 = 47,
        UTZ48 = 48,
        /// <summary>
        /// The value is 49, not the digits in the name.
        /// </summary>
        UTZ492 = 49,
        /// <summary>
        /// Read but not offered for selection; UNKNOWN is the same value.
        /// </summary>
        UTZUnknown = 50,
        UNKNOWN = UTZUnknown,
        /// <summary>
        /// Set at the top of the uint range so it can never collide with a real version number.
        /// </summary>
        MIX = uint.MaxValue,
    }

    [TypeConverter(typeof(UPTEnumConverter))]
    public enum USTVERS : uint
    {
        UST = 48
    }

    [TypeConverter(typeof(UPTEnumConverter))]
    public enum TOPOMODE
    {
        /// <summary>
        /// Numbering starts at 1, so default(TOPOMODE), which is zero, matches no named member.
        /// </summary>
        UST=1,
        UTZ=2,
        NC=3
    }

    /// <summary>
    /// ARCLEGEND equals LEGEND | ARC, so HasFlag(LEGEND) is true for it; HasFlag(NORMAL) is true
    /// for any value because NORMAL is zero.
    /// </summary>
    [Flags]
    public enum UPTPrintMode
    {
        NORMAL=0x00,
        LEGEND=0x01,
        ARC=0x02,
        ARCLEGEND=0x03, 
    }

    [TypeConverter(typeof(UPTEnumConverter))]
    public enum ENCTYPE : uint
    {
        /// <summary>
        /// The members take the implicit values 0 to 5.
        /// </summary>
        T0,
        T1,
        T2,
        T3,
        T4,
        T5
    }
}
