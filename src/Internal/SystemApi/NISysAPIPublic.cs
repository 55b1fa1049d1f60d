using System;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.Internal.SystemApi
{
#pragma warning disable SA1602 // Enumeration items must be documented

    #region Enums

    /// <summary>
    /// Defines whether an item: is present or not, is being queried for its presence state, or
    /// does not support part detection.
    /// </summary>
    public enum IsPresentStatus
    {
        /// <summary>
        /// The negative values carry no presence answer: Initializing means the query is still
        /// running, and Unknown means part detection is not supported. Only NotPresent and Present
        /// describe the item, so a check like value &gt; 0 treats both negative states as absent.
        /// </summary>
        Initializing = -2,
        Unknown = -1,
        NotPresent = 0,
        Present = 1,
    }

    /// <summary>
    /// Defines various Operational States.
    /// </summary>
    [Flags]
    public enum OperationalState : uint
    {
        /// <summary>
        /// Unknown is zero, so HasFlag(OperationalState.Unknown) is true for every value. Test for
        /// it with == instead.
        /// </summary>
        Unknown = 0x00000000,

        // Normal
        Normal = 0x00000001,

        // Warnings
        Degraded = 0x00000100,
        /// <summary>
        /// Warning flags stay inside WarningMask, so more than one warning can be set at once.
        /// </summary>
        ConfigWarning = 0x00000200,
        PredictiveFailure = 0x00000400,

        // Errors
        RecoverableErrorProgrammatic = 0x00010000,
        /// <summary>
        /// Error flags stay inside ErrorMask and can be combined with warning flags in one value.
        /// </summary>
        RecoverableErrorUserAction = 0x00020000,
        NonRecoverableError = 0x00040000,

        // Condition masks
        NormalMask = 0x000000FF,
        /// <summary>
        /// Each mask covers one byte of the state: NormalMask bits 0-7, WarningMask bits 8-15,
        /// ErrorMask bits 16-23. A combined state can be classified by AND-ing with a mask. For
        /// example, Degraded | RecoverableErrorUserAction is 0x00020100, AND WarningMask gives
        /// 0x100 and AND ErrorMask gives 0x20000, so it has both a warning and an error. A new flag
        /// must sit inside the byte of its category, or the mask tests will misclassify it.
        /// </summary>
        WarningMask = 0x0000FF00,
        ErrorMask = 0x00FF0000
    }

    /// <summary>
    /// Flags lets one value combine colours and blink states. Off is zero and has no bit, so it is
    /// reported only when no other flag is set.
    /// </summary>
    [Flags]
    public enum LedState : uint
    {
        Off = 0,
        SolidGreen = 0x00000001,
        SolidYellow = 0x00000002,
        BlinkingGreen = 0x00000004,
        BlinkingYellow = 0x00000008,
    }

    /// <summary>
    /// There is no zero member, so a default-initialized value matches neither link type.
    /// </summary>
    public enum SyncLinkType : uint
    {
        RTSI = 1u,
        PXI_TRIG = 2u,
    }

    /// <summary>
    /// None is zero, so a default-initialized reservation reads as None.
    /// </summary>
    public enum SyncReservationType : uint
    {
        None = 0u,
        Explicit = 1u,
        Implicit = 2u,
    }

    /// <summary>
    /// Disabled is zero, so a default-initialized switch reads as Disabled.
    /// </summary>
    public enum SwitchState : uint
    {
        Disabled = 0u,
        Enabled = 1u
    }

    /// <summary>
    /// A module can report several program modes at once. None is zero and appears only when no
    /// mode bit is set.
    /// </summary>
    [Flags]
    public enum ModuleProgramMode : uint
    {
        None = 0x00000000,
        RealtimeCpu = 0x00000001,
        RealtimeScan = 0x00000002,
        LabVIEWFpga = 0x00000004,
    }

    /// <summary>
    /// The values are ordinal codes, not speeds: GT5_0 is 1, not 5. Unknown is -1, so ordering
    /// comparisons put it below every real speed.
    /// </summary>
    public enum PciPxiLinkSpeed
    {
        Unknown = -1,
        GT2_5 = 0,
        GT5_0 = 1,
        GT8_0 = 2
    }

    /// <summary>
    /// The numeric values identify property types, so reordering or renumbering them changes which
    /// type a number means.
    /// </summary>
    public enum PropertyType
    {
        Unknown = 0,
        Bool = 1,
        Int = 2,
        UnsignedInt = 3,
        Double = 4,
        Guid = 5,
        UnicodeString = 6,
        Timestamp = 7
    }

    /// <summary>
    /// Unknown is -1, so a default-initialized field reads as DuplicationAllowed (0), not Unknown.
    /// </summary>
    public enum UniqueAliasRequirement
    {
        Unknown = -1,
        DuplicationAllowed = 0,
        RequireUniqueness = 1
    }
    #endregion
#pragma warning restore SA1602

    #region Published Interop API - Types and Enumerations

    /// <summary>
    /// Defines the health state detected by a sensor.
    /// </summary>
    public enum SensorHealthState
    {
        /// <summary>Indicates the health state is unknown.</summary>
        Unknown = -1,
        /// <summary>Indicates detected state is normal.</summary>
        Normal = 0,
        /// <summary>Indicates the user-defined threshold is exceeded.</summary>
        ExceedsUserDefinedThreshold = 1,
        /// <summary>Indicates out-of-spec is detected.</summary>
        OutOfSpec = 2,
        /// <summary>Indicates risk of damage detected.</summary>
        RiskOfDamage = 3
    }

    /// <summary>
    /// Defines the value for ResourceProperty.SelfTestMode and DeviceManager.
    /// PerformDiagnosticSelfTest methods to determine the type of self-test
    /// to run on the device.
    /// </summary>
    [Flags]
    public enum SelfTestModes : uint
    {
        /// <summary>No self-test will be run on the device.</summary>
        None = 0,
        /// <summary>Basic self-test routines will be run.</summary>
        Basic = 0x00000001,
        /// <summary>Some intermediate self-test routines will be run.</summary>
        Intermediate = 0x00000002,
        /// <summary>Full suite of self-test routines will be run.</summary>
        Full = 0x00000004
    }

    /// <summary>
    /// The tag of a service item, used to locate that service item.  Services are components
    /// of the software stack that are connected by messages, but do not necessarily correspond
    /// 1:1 with .conf entries or daemons.
    /// </summary>
    /// <remarks>
    /// The values in this enum are intended to be consistent across platforms.  Some may be
    /// unused on some platforms or have a different implementation.
    /// </remarks>
    public enum ServiceType : uint
    {
        /// <summary>A TCP service registered by Multicast DNS.</summary>
        mDnsNiTcp = 0,
        /// <summary>A RT Endpoint service registered by Multicast DNS.</summary>
        mDnsNiRealtime = 1,
        /// <summary>The System API service registered by Multicast DNS.</summary>
        mDnsNiSysapi = 2,
        /// <summary>An HTTP service registered by Multicast DNS.</summary>
        mDnsNiHttp = 3,
        /// <summary>The tag corresponding to the SysCfg Actual item.</summary>
        LocalSystem = 4,
        /// <summary>The tag corresponding to the NetIf service and store.</summary>
        LocalNetInterface = 5,
        /// <summary>The tag corresponding to the Time Keeper service and store.</summary>
        LocalTimeKeeper = 6,
        /// <summary>The tag corresponding to the Time Source service and store.</summary>
        LocalTimeSource = 7,
        /// <summary>A service registered by Multicast DNS for an LXI Web page.</summary>
        mDnsLxi = 8,
        /// <summary>The tag corresponding to the FPGA Status store.</summary>
        LocalFpga = 9
    }

    /// <summary>Defines the value for ResourceProperty.ShutdownCause.</summary>
    public enum ShutdownType : uint
    {
        /// <summary>The system performed a normal shutdown.</summary>
        Normal = 0,
        /// <summary>The system performed an abnormal shutdown.</summary>
        Abnormal = 1,
        /// <summary>The system performed an abnormal but temperature-related shutdown.</summary>
        AbnormalTemp = 2
    }

    #endregion
}

namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// Defines informational constants that are used in the System API.
    /// </summary>
    [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "By design we have the list of constants in alphabetical order grouped by commands and parameters.")]
    internal static class Constants
    {
        #region WebService Commands
        /// <summary>
        /// Default name of System API web service.
        /// </summary>
        public const string SysAPIWebServiceName = "nisysapi";

        /// <summary>
        /// Default command for accessing System API web service.
        /// </summary>
        public const string SysAPIWebServiceCmd = "server";

        /// <summary>
        /// The string values are the command names sent to the service. The constant names can be
        /// renamed freely, but changing the text changes the request.
        /// </summary>
        public const string BeginFirmwareChange = "BeginFirmwareChange";
        public const string CheckFirmwareStatus = "CheckFirmwareStatus";
        public const string DeleteItem = "DeleteItem";
        public const string DiagnosticSelfCalibrate = "DiagnosticSelfCalibrate";
        public const string DiagnosticSelfTest = "DiagnosticSelfTest";
        public const string EnumSystemExperts = "EnumSystemExperts";
        public const string EraseFirmware = "EraseFirmware";
        public const string GetPropertiesOfItem = "GetPropertiesOfItem";
        public const string PerformDeviceReset = "PerformDeviceReset";
        public const string PersistPropertyChanges = "PersistPropertyChanges";
        public const string PopulateOrRefreshProperties = "PopulateOrRefreshProperties";
        public const string RegisterNotifications = "RegisterNotifications";
        public const string RenameAlias = "RenameAlias";
        public const string SearchForItemNames = "SearchForItemNames";
        public const string SearchForItemsAndProperties = "SearchForItemsAndProperties";
        public const string UnregisterNotifications = "UnregisterNotifications";
        public const string UpdateFirmwareImage = "UpdateFirmwareImage";
        public const string UpdateFirmwareVersion = "UpdateFirmwareVersion";
        public const string WaitForNotification = "WaitForNotification";

        #endregion

        #region Element and Attribute names
        /// <summary>
        /// LINQ to XML compares element and attribute names case-sensitively. These values must
        /// match the service's response exactly, or lookups return nothing.
        /// </summary>
        public const string ResultsElementName = "NISysAPI_Results";
        public const string HRESULTAttributeName = "hr";
        public const string VersionAttributeName = "version";
        public const string PropertyBagsElementName = "PropertyBags";
        public const string PropertyBagElementName = "PropertyBag";
        public const string PropertyElementName = "Property";
        public const string PropertyTagAttributeName = "tag";
        public const string PropertyTypeAttributeName = "type";
        public const string SystemExpertsElementName = "SystemExperts";
        public const string ExpertInfoElementName = "ExpertInfo";
        public const string ProductIDAttributeName = "productID";
        public const string ProductDisplayNameAttributeName = "productDisplayName";
        public const string ProductVersionAttributeName = "productVersion";
        public const string ProgrammaticNameAttributeName = "programmaticName";
        public const string URIsElementName = "URIs";
        public const string URIElementName = "URI";
        public const string DetailedResultElementName = "DetailedResult";
        public const string NotifyReasonElementName = "NotifyReason";
        public const string NotifyReasonAttributeName = "reason";
        public const string NotificationContextElementName = "NotificationContext";
        public const string NotificationContextAttributeName = "context";
        public const string PersistChangesElementName = "PersistChanges";
        public const string RenameAliasResultElementName = "RenameAliasResult";
        public const string ConflictExistedAttributeName = "conflictExisted";
        public const string RequiresRestartAttributeName = "requiresRestart";
        public const string DebugInformationElementName = "DebugInformation";
        public const string InvalidCharElementName = "InvalidChar";
        public const string ItemAttributeName = "item";
        public const string PositionAttributeName = "position";
        public const string CheckFirmwareResultElementName = "CheckFirmwareResult";
        public const string CheckFirmwareStateAttributeName = "state";
        public const string CheckFirmwarePercentAttributeName = "percentComplete";
        public const string CheckFirmwareVersionAttributeName = "firmwareVersion";
        public const string DeleteItemElementName = "DeleteResult";
        public const string DeleteItemOthersDeletedAttributeName = "otherItemsDeleted";
        #endregion

        #region GET Command Input Names
        /// <summary>
        /// This separator joins the inputs of one GET request. The _Fmt names below use
        /// printf-style %lu placeholders rather than .NET {0} placeholders, so string.Format leaves
        /// them unchanged. The numbers must be put in some other way, giving for example Tag_0_1
        /// for bag 0 and property 1.
        /// </summary>
        public const string ParameterSeparator = "&";
        public const string VersionInputName = "Version";
        public const string FunctionInputName = "Function";
        public const string PluginsInputName = "Plugins";
        public const string ItemsInputName = "Items";

        /// <summary>A string representing a total number of PropertyBags.</summary>
        public const string NbrPropertyBagsInputName = "NbrBags";

        /// <summary>A format string representing a total number of property tags present inside a PropertyBag.</summary>
        public const string NbrPropertyTagsInputName_Fmt = "NbrTags_%lu";

        /// <summary>A format string representing the tag of a property in a given PropertyBag.</summary>
        public const string PropertyTagInputName_Fmt = "Tag_%lu_%lu";

        /// <summary>A format string representing the type of a property in a given PropertyBag.</summary>
        public const string PropertyTypeInputName_Fmt = "Type_%lu_%lu";

        /// <summary>A format string representing the value of a property in a given PropertyBag.</summary>
        public const string PropertyValueInputName_Fmt = "Value_%lu_%lu";

        public const string FilterModeInputName = "FilterMode";
        public const string DiagnosticModeInputName = "DiagnosticMode";

        #region SetPropertyValues SHOW ONLY - The properties whose values needs to be set
        /// <summary>A string representing a total number of properties present inside a PropertyBag.</summary>
        public const string NbrTagsInputName = "NbrTags";

        /// <summary>A format string representing the tag of a property.</summary>
        public const string TagInputName = "Tag_";

        /// <summary>A format string representing the type of a property.</summary>
        public const string TypeInputName = "Type_";

        /// <summary>A format string representing the value of a property.</summary>
        public const string PropertyValueInputName = "Value_";
        #endregion

        public const string AllowAsyncNotificationInputName = "AllowAsyncNotification";
        public const string ItemNameInputName = "ItemName";
        public const string RenameValidationModeInputName = "RenameValidationMode";
        public const string NotificationContextInputName = "Context";
        /// <summary>
        /// This input name marks a request that is checked but not saved.
        /// </summary>
        public const string ValidateButDoNotSave = "ValidateOnly";
        /// <summary>
        /// This input takes Utf8EncodingName as its value to select the response encoding.
        /// </summary>
        public const string ResponseEncodingName = "response_encoding";
        public const string Utf8EncodingName = "UTF-8";

        // Only for "BeginFirmwareChange"
        public const string BeginFirmwareChangeStopTasksName = "StopTasks";
        /// <summary>
        /// The length of the firmware image, given when the change begins.
        /// </summary>
        public const string BeginFirmwareChangeImageLengthName = "ImageLength";

        // BeginFirmwareChange and UpdateFirmware
        public const string FirmwareRequestTokenName = "RequestToken";

        // Only for "UpdateFirmwareImage"
        public const string UpdateFirmwareOverwriteName = "Overwrite";

        // Only for "UpdateFirmwareVersion"
        public const string UpdateFirmwareVersionName = "FirmwareVersion";

        public const string DeleteModeInputName = "DeleteMode";

        #endregion
    }
}
