// Stand-in for UPRes.StringsUPT, the string resource class of the maker's UPRes library: the
// members the code calls, with plain English texts; the ...Format methods fill in their arguments.
namespace UPRes
{
    public static class StringsUPT
    {
        public static string ChoseBusNr { get { return "Bus number"; } }
        public static string ChoseBusNrDesc { get { return "Choose the bus number."; } }
        public static string ChoseCompNr { get { return "Component number"; } }
        public static string ChoseCompNrDesc { get { return "Choose the component number."; } }
        public static string ChoseSlaveAddress { get { return "Slave address"; } }
        public static string ChoseSlaveAddressDesc { get { return "Choose the slave address."; } }
        public static string ChoseSmNr { get { return "Sensor module number"; } }
        public static string ChoseSmNrDesc { get { return "Choose the sensor module number."; } }
        public static string CompNameMin { get { return "The component name must not be empty."; } }
        public static string Comps { get { return "Components"; } }
        public static string NoCatalogFound { get { return "No catalog found"; } }
        public static string ProjOpen { get { return "Opening project"; } }
        public static string ProjSave { get { return "Saving project"; } }
        public static string Sinumerik { get { return "CNC"; } }
        public static string TitleExortUTZ { get { return "Exporting topology"; } }
        public static string TopoPropExpand { get { return "Some components had no name; the names were filled in during the import."; } }
        public static string Topologie { get { return "Topology"; } }
        public static string UnknownDOVar { get { return "(unknown)"; } }
        public static string VerifyCatalogMissingInfo { get { return "No catalog is available for this control unit; the components are not checked against a catalog."; } }
        public static string VerifyCatalogMissingMsg { get { return "Catalog missing"; } }
        public static string VerifyCompNameStartsEndsBlankMsg { get { return "Component name starts or ends with a blank"; } }
        public static string VerifyCompNotExistsMsg { get { return "Component does not exist"; } }
        public static string VerifyCompNotInCatalogMsg { get { return "Component not in catalog"; } }
        public static string VerifyCompNrInvalideInfo { get { return "The component number must be 1 for a control unit and between 2 and 199 for every other component."; } }
        public static string VerifyCompNrInvalideMsg { get { return "Invalid component number"; } }
        public static string VerifyCompNrMissingInfo { get { return "The component has no component number."; } }
        public static string VerifyCompNrMissingMsg { get { return "Component number missing"; } }
        public static string VerifyCompNrMultipleMsg { get { return "Component number used more than once"; } }
        public static string VerifyDONameMsg { get { return "Invalid DO name"; } }
        public static string VerifyDONameStartsEndsBlankMsg { get { return "DO name starts or ends with a blank"; } }
        public static string VerifyDONrAtCUInfo { get { return "The DO number of a control unit must be 0 or 1."; } }
        public static string VerifyDONrAtCULinkInfo { get { return "The DO number of a CU link must be between 55 and 60."; } }
        public static string VerifyDONrForCUInfo { get { return "The DO number of a control unit must be 1."; } }
        public static string VerifyDONrMsg { get { return "Invalid DO number"; } }
        public static string VerifyDONrRangeInfo { get { return "The DO number must be between 2 and 54, or 61 or 62."; } }
        public static string VerifyDONrRangeOldInfo { get { return "The DO number must be between 1 and 54, or 61 or 62."; } }
        public static string VerifyDOVarRefNotExistsMsg { get { return "Referenced DO variable does not exist"; } }
        public static string VerifyDOVarWithoutADMEntryMsg { get { return "DO variable without ADM entry"; } }
        public static string VerifyInvalideCompMsg { get { return "Invalid component"; } }
        public static string VerifyInvalideConfigInfo { get { return "Invalid configuration"; } }
        public static string VerifyInvalideConfigNCwithoutADM { get { return "An NC topology needs an ADM mode."; } }
        public static string VerifyInvalideDOPropForComp { get { return "Invalid DO property for this component"; } }
        public static string VerifyInvalideDOTypeMsg { get { return "Invalid DO type"; } }
        public static string VerifyInvalideDOTypeOldHwInfo { get { return "This DO type is not supported by version 2.7."; } }
        public static string VerifyInvalideUseOfHFInfo { get { return "This component needs version 4.6 or later."; } }
        public static string VerifyInvalideUseOfHLAInfo { get { return "This component needs version 4.7 or later."; } }
        public static string VerifyInvalideUseOfTM120In2xInfo { get { return "This DO type of the terminal module needs version 4.4 or later."; } }
        public static string VerifyLinkDOVarFileNotExistsMsg { get { return "Linked DO variable file does not exist"; } }
        public static string VerifyMissingBusNrInfo { get { return "The bus has no subsystem number."; } }
        public static string VerifyMissingBusNrMsg { get { return "Bus number missing"; } }
        public static string VerifyMissingCUInfo { get { return "The bus has no slave; at least one control unit is needed."; } }
        public static string VerifyMissingCUMsg { get { return "Control unit missing"; } }
        public static string VerifyMissingDOCompForRefMsg { get { return "DO component for reference missing"; } }
        public static string VerifyMissingEncoderInfo { get { return "The sensor module has no motor encoder."; } }
        public static string VerifyMissingEncoderMsg { get { return "Encoder missing"; } }
        public static string VerifyMissingMotorInfo { get { return "The motor module has no motor."; } }
        public static string VerifyMissingMotorMsg { get { return "Motor missing"; } }
        public static string VerifyMissingSlaveAddInfo { get { return "The slave has no address."; } }
        public static string VerifyMissingSlaveAddMsg { get { return "Slave address missing"; } }
        public static string VerifyMlfbInvalideInfo { get { return "The order number may have at most 50 characters."; } }
        public static string VerifyMlfbInvalideMsg { get { return "Invalid order number"; } }
        public static string VerifyMultipleDONameMsg { get { return "DO name used more than once"; } }
        public static string VerifyMultipleDONrMsg { get { return "DO number used more than once"; } }
        public static string VerifyMultipleDOVarMsg { get { return "DO variable used more than once"; } }
        public static string VerifyMultipleSmXRefMsg { get { return "Sensor module number referenced more than once"; } }
        public static string VerifyNoDOVarDOCompMsg { get { return "DO component without DO variable"; } }
        public static string VerifyNoDOVarDORefMsg { get { return "DO reference without DO variable"; } }
        public static string VerifyNoExtendedFromACXData { get { return "The DO data of this topology were taken from ACX data; they contain no extended data."; } }
        public static string VerifyNoExtendedFromARDMsg { get { return "This topology was loaded from an ARD archive; it contains no extended data."; } }
        public static string VerifyNoExtendedMsg { get { return "No extended data"; } }
        public static string VerifySmNrMissingInfo { get { return "The sensor module has no sensor module number."; } }
        public static string VerifySmNrMissingMsg { get { return "Sensor module number missing"; } }
        public static string VerifySurplusSmRefInfo { get { return "A DO can reference at most two sensor modules."; } }
        public static string VerifySurplusSmRefMsg { get { return "Surplus sensor module reference"; } }
        public static string VerifyUnusedAxisMsg { get { return "Unused axis"; } }
        public static string VerifyWrongDOCompForRefMsg { get { return "Wrong DO component for reference"; } }
        public static string VersError { get { return "The version of the project file is invalid."; } }

        public static string ADMPreConfigImportAxAlreadyAssignetToOtherDOFormat(object arg0, object arg1, object arg2)
        {
            return string.Format("Axis {0} is already assigned to {1}. The existing assignment is kept and the axis is not assigned to {2}.", arg0, arg1, arg2);
        }

        public static string AddressInvalideFormat(object arg0)
        {
            return string.Format("The address {0} is invalid.", arg0);
        }

        public static string BusNrInvalideFormat(object arg0)
        {
            return string.Format("The bus number {0} is invalid.", arg0);
        }

        public static string CompExistsInProjektetCompsFormat(object arg0, object arg1)
        {
            return string.Format("A component named {0} already exists among the projected components of {1}.", arg0, arg1);
        }

        public static string CompExistsInTopoFormat(object arg0)
        {
            return string.Format("A component named {0} already exists in the topology.", arg0);
        }

        public static string CompNameMaxFormat(object arg0)
        {
            return string.Format("The component name {0} is too long (at most 50 characters).", arg0);
        }

        public static string CompNrInvalideFormat(object arg0)
        {
            return string.Format("The component number {0} is invalid.", arg0);
        }

        public static string CompNrNotDefaultFormat(object arg0)
        {
            return string.Format("The component number differs from the default {0}. Set it to {0}?", arg0);
        }

        public static string CompNrUsedFormat(object arg0, object arg1, object arg2)
        {
            return string.Format("Component number {0} on slave {1} is already used by {2}. Use it anyway?", arg0, arg1, arg2);
        }

        public static string DelEncConectMotEncFormat(object arg0, object arg1, object arg2, object arg3)
        {
            return string.Format("{0} is connected to the encoder {1}. Connecting {2} of {3} removes this connection. Continue?", arg0, arg1, arg2, arg3);
        }

        public static string DelMotConectSMIFormat(object arg0, object arg1, object arg2, object arg3)
        {
            return string.Format("{0} is connected to the motor {1}. Connecting {2} of {3} removes this connection. Continue?", arg0, arg1, arg2, arg3);
        }

        public static string EncAlreadyExistsFormat(object arg0, object arg1)
        {
            return string.Format("{0} of {1} already has an encoder.", arg0, arg1);
        }

        public static string ErrorInSdxFormat(object arg0)
        {
            return string.Format("The file {0} contains errors.", arg0);
        }

        public static string ExpertExeMissingFormat(object arg0)
        {
            return string.Format("The expert program was not found in {0}.", arg0);
        }

        public static string ExpertReturnedErrorFormat(object arg0)
        {
            return string.Format("The expert program ended with error code {0}.", arg0);
        }

        public static string FileProtectedFormat(object arg0)
        {
            return string.Format("The file {0} is write-protected.", arg0);
        }

        public static string NoTopoInfoFormat(object arg0)
        {
            return string.Format("The file {0} contains no topology information.", arg0);
        }

        public static string PdFileMissingFormat(object arg0)
        {
            return string.Format("The parameter description file for the DO type {0} is missing.", arg0);
        }

        public static string PrintCompNrIndexFormat(object arg0)
        {
            return string.Format("No. {0}", arg0);
        }

        public static string SinamicsVersionNotSupportedFormat(object arg0, object arg1, object arg2, object arg3)
        {
            return string.Format("Bus {0}, slave {1}: the drive version {2} is not supported; version {3} is used instead.", arg0, arg1, arg2, arg3);
        }

        public static string SmNrExistsFormat(object arg0, object arg1)
        {
            return string.Format("{0} already has a sensor module with the number {1}.", arg0, arg1);
        }

        public static string VerifyCompNameStartsEndsBlankInfoFormat(object arg0)
        {
            return string.Format("The component name \"{0}\" starts or ends with a blank.", arg0);
        }

        public static string VerifyCompNotExistsInfoFormat(object arg0)
        {
            return string.Format("The component {0} does not exist.", arg0);
        }

        public static string VerifyCompNotInCatalogInfoFormat(object arg0)
        {
            return string.Format("The component class {0} is not in the catalog.", arg0);
        }

        public static string VerifyCompNrMultipleInfoFormat(object arg0, object arg1, object arg2)
        {
            return string.Format("Component number {0} on slave {1} is also used by {2}.", arg0, arg1, arg2);
        }

        public static string VerifyDONameEmtyInfoUVDXFormat(object arg0)
        {
            return string.Format("The DO variable {0} has no DO name.", arg0);
        }

        public static string VerifyDONameStartsEndsBlankInfoFormat(object arg0)
        {
            return string.Format("The DO name \"{0}\" starts or ends with a blank.", arg0);
        }

        public static string VerifyDOVarRefNotExistsInfoFormat(object arg0)
        {
            return string.Format("The referenced DO variable {0} does not exist.", arg0);
        }

        public static string VerifyDOVarWithoutADMEntryInfoFormat(object arg0, object arg1)
        {
            return string.Format("The component {0} with the DO variable {1} has no ADM entry.", arg0, arg1);
        }

        public static string VerifyInvalideDOTypeInfoFormat(object arg0, object arg1)
        {
            return string.Format("The component class {0} allows only the DO types {1}.", arg0, arg1);
        }

        public static string VerifyLastModifiedFormat(object arg0)
        {
            return string.Format("Last modified: {0}", arg0);
        }

        public static string VerifyLinkDOVarFileNotExistsInfoFormat(object arg0)
        {
            return string.Format("The linked DO variable file {0} does not exist.", arg0);
        }

        public static string VerifyMissingDOCompForRefInfoFormat(object arg0, object arg1, object arg2)
        {
            return string.Format("Slave {0}: the DO {1} referenced by {2} has no DO component.", arg0, arg1, arg2);
        }

        public static string VerifyMultipleDONameInfoFormat(object arg0, object arg1, object arg2)
        {
            return string.Format("The DO name {0} on slave {1} is also used by {2}.", arg0, arg1, arg2);
        }

        public static string VerifyMultipleDONameInfoUVDXFormat(object arg0)
        {
            return string.Format("The DO name {0} is used more than once.", arg0);
        }

        public static string VerifyMultipleDONrInfoFormat(object arg0, object arg1, object arg2)
        {
            return string.Format("The DO number {0} on slave {1} is also used by {2}.", arg0, arg1, arg2);
        }

        public static string VerifyMultipleDOVarInfoFormat(object arg0, object arg1)
        {
            return string.Format("The DO variable {0} is also used by {1}.", arg0, arg1);
        }

        public static string VerifyMultipleSmXRefInfoFormat(object arg0)
        {
            return string.Format("The sensor module number {0} is referenced more than once.", arg0);
        }

        public static string VerifyNoDOVarDOCompInfoFormat(object arg0)
        {
            return string.Format("The DO component {0} has no DO variable.", arg0);
        }

        public static string VerifyNoDOVarDORefInfoFormat(object arg0)
        {
            return string.Format("The DO reference {0} has no DO variable.", arg0);
        }

        public static string VerifyTopoFormat(object arg0)
        {
            return string.Format("Topology {0}", arg0);
        }

        public static string VerifyUnusedAxisInfoFormat(object arg0)
        {
            return string.Format("The axis {0} is not used by any NC axis.", arg0);
        }

        public static string VerifyWrongDOCompForRefInfoFormat(object arg0, object arg1, object arg2)
        {
            return string.Format("Slave {0}: the DO {1} referenced by {2} belongs to a component of the wrong kind.", arg0, arg1, arg2);
        }

        public static string VersConvertPackageFormat(object arg0, object arg1)
        {
            return string.Format("The project {0} was saved with version {1} and must be converted. Convert it now?", arg0, arg1);
        }

        public static string VersConvertPackageUnknownVersFormat(object arg0)
        {
            return string.Format("The project {0} was saved with an unknown version and must be converted. Convert it now?", arg0);
        }

        public static string VersProjNewFormat(object arg0, object arg1)
        {
            return string.Format("The project was saved with the newer version {0}; this program supports version {1}.", arg0, arg1);
        }
    }
}
