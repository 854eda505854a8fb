// Stand-in for the enums DOTYPE, ComponentType and DEVICETYPE of the maker's model-base library
// UPTX. The numbers are chosen from what the code relies on (its comments, range tests and the
// types each component accepts); names the code uses for the same kind of object share a value.
namespace UPTX
{
    /// <summary>
    /// Drive-object type; the number is also the number of the parameter-description file.
    /// Layout: 0 = not set; 1..9 control units (number 1, no DO state, LM..MASTER); from 10
    /// (DRVDEV_CU_CTRL) drive devices: 10/20/30/3003 infeeds, 11/70 drives, 150 hub, 151 option
    /// board, 200..207 and 3006 terminal modules; 254 the CU link, whose DO number is set by the
    /// program (55..60) and is therefore NONE for the generic checks; from 3000 old hardware.
    /// Values between CU_MAX and DRV_OA record their own type in the PS file.
    /// </summary>
    public enum DOTYPE : uint
    {
        UNKNOWN = 0,
        UNKNONW = UNKNOWN,

        // control units
        LM = 1,
        CU320 = 1,
        CLIQ = CU320,
        CU = CU320,
        ANALOGOUT = CU320,
        HW_RES = 2,
        MasterControlUnit = 3,
        NCU = MasterControlUnit,
        DIGITALOUT = MasterControlUnit,
        ControlUnitNX = 4,
        NX = ControlUnitNX,
        DOUSER = ControlUnitNX,
        CU310 = 5,
        DI = CU310,
        CU305 = CU310,
        CU410 = 6,
        IOMODUL = CU410,
        CU310_IEC = 7,
        CU320_2 = 8,
        ENCODER = CU320_2,
        MASTER = 9,
        CU_MAX = MASTER,

        // drive devices
        DRVDEV_CU_CTRL = 10,
        LineModuleSupplySmall = 10,
        ALM = LineModuleSupplySmall,
        AIF = LineModuleSupplySmall,
        INFEED = LineModuleSupplySmall,
        VALVECTRL = LineModuleSupplySmall,
        DRIVLIB_DOBJ_TYPE_S32 = LineModuleSupplySmall,
        MotorModule = 11,
        SERVO = MotorModule,
        DRIVE_MOT = MotorModule,
        DRIVE_OBJECT = MotorModule,
        DC_CTRL = MotorModule,
        DO_MM = MotorModule,
        DrvVar = MotorModule,
        DGPERIF = MotorModule,
        MEASHW = MotorModule,
        F_LAYOUT_MODULE = 12,
        LineModuleRegenerative = 20,
        BLM = LineModuleRegenerative,
        VECTOR = LineModuleRegenerative,
        ALIGNMENT = LineModuleRegenerative,
        DOEMIF = LineModuleRegenerative,
        LineModuleSupplySmallInternal = 30,
        SLM = LineModuleSupplySmallInternal,
        DCBRAKE = LineModuleSupplySmallInternal,
        FEINTERFACE = LineModuleSupplySmallInternal,
        DOEMIF_FLOAT = LineModuleSupplySmallInternal,
        MotorModuleValvesCabinetInBook = 70,
        SERVO_HLA = MotorModuleValvesCabinetInBook,
        DRIVE_HLA = MotorModuleValvesCabinetInBook,
        DRIVE_DATASET = MotorModuleValvesCabinetInBook,
        DC_CTRL_PPU = MotorModuleValvesCabinetInBook,
        DO_CTRLSTRU = MotorModuleValvesCabinetInBook,
        DrvVarWoBase = MotorModuleValvesCabinetInBook,
        FM_SUP = MotorModuleValvesCabinetInBook,
        PWMHFOUT = MotorModuleValvesCabinetInBook,
        GLM_MODULE = 80,
        VMX_SWITCHING_UNIT = 81,
        DRV_OA = 100,
        HUB = 150,
        MEA_MON = 151,
        CbVar = MEA_MON,
        TB30 = MEA_MON,
        BaseboardVar = 152,

        // terminal modules
        LINE_SUPPLY_AC = 200,
        FREEIO = LINE_SUPPLY_AC,
        TM31 = LINE_SUPPLY_AC,
        DRIVLIB_DOBJ_TYPE_U8 = LINE_SUPPLY_AC,
        BRAKE = 201,
        TM15 = BRAKE,
        MOTCRTL = 202,
        TM41 = MOTCRTL,
        STG = 203,
        TM54F_MA = STG,
        CBP = 204,
        TM54F_SL = CBP,
        CTT = 207,
        TM120 = CTT,
        FACTORY_LARGE = CTT,

        // CU link
        NONE = 254,
        CU_LINK = NONE,
        CULINK = NONE,
        CuLink = NONE,
        OTHER = NONE,
        SHORTCUT = NONE,

        // old hardware; DRIVLIB_DOBJ_TYPE_S16/U16 are replaced by S32/U8 for old firmware
        LineModule = 3003,
        LMHW = LineModule,
        FACTORY_SMALL = LineModule,
        VSUNIT = LineModule,
        PROFIBUS = LineModule,
        DRIVLIB_DOBJ_TYPE_S16 = LineModule,
        FACTORY_MED = 3006,
        TM = FACTORY_MED,
        TMHW = FACTORY_MED,
        DRIVLIB_DOBJ_TYPE_U16 = FACTORY_MED,
    }

    /// <summary>
    /// Type numbers of components without a number range of their own. CuLink has the number of
    /// the generic control unit, which the UVDX reader turns into a CU link under a CULINK object.
    /// </summary>
    public enum ComponentType : ushort
    {
        CuLink = 3001,
        SineFilterModule = 3040,
        Option = 3050,
        HLACylinder = 3071,
        HLAValve = 3072,
        Motor = 4000,
        Encoder = 4001,
    }

    /// <summary>
    /// Type numbers of CLiQ devices, each inside the number range of its class.
    /// </summary>
    public enum DEVICETYPE : ushort
    {
        SM = 512,
        SMI25 = 513,
        VSM = 608,
        TM = 768,
        HUB = 896,
    }
}
