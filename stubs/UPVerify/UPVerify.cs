// Stand-in for the maker's UPVerify library: the result type of a topology check, its levels and
// codes, and the progress callback that the caller hands in.
using System.Xml.Serialization;

namespace UPVerify
{
    public enum VERIFY_LEVEL
    {
        OK,
        INFO,
        WARNING,
        WARNING_INFO,
        ERROR,
        ERROR_INFO,
    }

    public enum VERIFY_CODE
    {
        NONE,
        ADM_MISSING_CONF,
        BUS_SUBSYSTEM_NR_MISSING,
        CATALOG_MISSING,
        COMPNAME_BLANK,
        COMP_INVALIDE,
        COMP_NOT_EXISTS,
        COMP_NR_INVALIDE,
        COMP_NR_MISSING,
        COMP_NR_MULTI,
        CULINK_DONR_INVALIDE,
        DMI_INCOMPLETE,
        DONAME_INVALIDE,
        DONR,
        DONR_INVALIDE,
        DOPROP_INVALIDE,
        DOREF_MISSING,
        DOVARREF_NOT_EXISTS,
        DO_INVALIDE,
        DO_INVALIDE_FOR_DOREF,
        DO_INVALIDE_TYPE,
        DO_INVALIDE_TYPE_OLD_HW,
        DO_MISSING,
        DO_NOT_EXIST,
        MLFBxx_MAXLEN,
        NC_AXIS_WITHOUT_PARAMETER,
        SLAVE_ADDRESS_MISSING,
        SLAVE_CU_MISSING,
        SM_DO_INVALIDE_REF,
        SM_DO_SURPLUS_REF,
        SM_NR_MISSING,
        TM_DO_INVALIDE_TYPE,
        TOPOCONFIG_ERROR,
        TOPOCONFIG_INVALIDE,
        TOPO_GLOBAL_INFO,
        VAR_DATA_MISSING,
    }

    /// <summary>One finding of a check; written to the log as XML.</summary>
    public class VerifyResult
    {
        public VerifyResult()
        {
        }

        public VerifyResult(VERIFY_LEVEL level, VERIFY_CODE code, string shortDesc, string longDesc, params object[] args)
        {
            Level = level;
            Code = code;
            ShortDesc = shortDesc;
            LongDesc = longDesc;
            Args = args;
        }

        public VERIFY_LEVEL Level { get; set; }
        public VERIFY_CODE Code { get; set; }
        public string ShortDesc { get; set; }
        public string LongDesc { get; set; }

        /// <summary>The objects concerned (a topology object, optionally a property).</summary>
        [XmlIgnore]
        public object[] Args { get; set; }
    }

    /// <summary>The caller's progress list of a check.</summary>
    public interface IVerifyProgressCallback
    {
        void Begin();
        void End(bool stopped);
        bool IsAborting { get; }
        void AddResult(string group, VerifyResult result);
        void UpdateResult(VerifyResult result);
        void SetDescription(string text);
    }
}
