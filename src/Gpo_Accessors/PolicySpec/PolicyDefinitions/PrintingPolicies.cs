/*
 * Exposes the printing policy settings as typed read-only properties on a PolicySettingsBase
 * subclass, along with the enums those properties return. Each property is tagged with a
 * PolicySetting attribute giving its phase, path, value name, default and secure default, and its
 * getter calls FindSetting with the type to read. Instances come either from the static Initialize
 * methods, which build the one shared Settings object, or from the public constructors, which set
 * a session, session key, or locking and caching mode first. Every constructor that calls Init
 * sets those fields before the call, so Init runs with them in place.
 */
namespace Obrotro.GroupPolicy.GpfxObjects
{
    using Obrotro.GroupPolicy.Accessors;
    using System.Collections.Generic;

    /// <summary>
    /// Every property is a getter over FindSetting, and the attribute on each one carries its
    /// configuration. In every entry shown, Default and SecureDefault hold the same value.
    /// </summary>
    public class PrintingAccessors : PolicySettingsBase
    {
        /// <summary>
        /// Stays null until Initialize runs. The private setter means only the Initialize methods
        /// in this class can assign it.
        /// </summary>
        public static PrintingAccessors Settings { get; private set; }

        public static void Initialize()
        {
            // Same as calling Initialize(false), which keeps whatever caching mode the private
            // constructor leaves.
            Initialize(false);
        }

        public static void Initialize(bool preload)
        {
            // A second call throws instead of replacing the shared instance. Settings is assigned
            // before Init runs, so if Init fails, a later Initialize call still throws here.
            if (Settings != null)
            {
                throw new System.InvalidOperationException("PrintingAccessors.Initialize called repeatedly");
            }

            // The private constructor does not call Init, so Caching can be changed before
            // initialization runs.
            Settings = new PrintingAccessors();

            if (preload)
            {
                // Preload has to be set before Init below, or Init runs with the default caching
                // mode instead.
                Settings.Caching = CacheSetting.Preload;
            }

            // This is the only point where the shared instance gets initialized, and it comes
            // after the caching choice above.
            Settings.Init();
        }

        public PrintingAccessors(int sessionId)
        {
            ExplicitSession = sessionId;
            // ExplicitSession is set before Init so that Init runs with it already in place.
            Init();
        }

        public PrintingAccessors(System.Guid sessionKey)
        {
            // The session key is set before Init, following the same ordering as the session-id
            // constructor.
            ExplicitSessionKey = sessionKey;
            Init();
        }

        public PrintingAccessors(LockSetting locking, CacheSetting caching)
        {
            Locking = locking;
            Caching = caching;
            // Locking and Caching are both assigned before Init, so Init runs with the caller's
            // choices.
            Init();
        }

        /// <summary>
        /// Only the static Initialize path calls this constructor. It skips Init on purpose so the
        /// caller can configure the instance first.
        /// </summary>
        private PrintingAccessors()
        {
        }

        /// <summary>
        /// Returns the sequence FindSetting gives back. The attribute default is an empty array,
        /// not null.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"PrinterAssignments", Default = new string[] { }, SecureDefault = new string[] { })]
        public IEnumerable<string> PrinterAssignments { get { return FindSetting<IEnumerable<string>>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"AutoCreateClientPrinters", Default = AutoCreateClientPrintersEnum.All, SecureDefault = AutoCreateClientPrintersEnum.All)]
        public AutoCreateClientPrintersEnum AutoCreateClientPrinters { get { return FindSetting<AutoCreateClientPrintersEnum>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"ClientPrinterNames", Default = ClientPrinterNamesEnum.StandardPrinterNames, SecureDefault = ClientPrinterNamesEnum.StandardPrinterNames)]
        public ClientPrinterNamesEnum ClientPrinterNames { get { return FindSetting<ClientPrinterNamesEnum>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"RetainPrinterProperties", Default = RetainPrinterPropertiesEnum.FallbackToHost, SecureDefault = RetainPrinterPropertiesEnum.FallbackToHost)]
        public RetainPrinterPropertiesEnum RetainPrinterProperties { get { return FindSetting<RetainPrinterPropertiesEnum>(); } }

        /// <summary>
        /// The value is read as an int and turned into a bool by testing for non-zero. For example,
        /// a stored 1 or 2 gives true and 0 gives false, even though the attribute default is
        /// written as true. The other bool properties below work the same way.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"AllowDirectConnectToPrintServer", Default = true, SecureDefault = true)]
        public bool AllowDirectConnectToPrintServer { get { return FindSetting<int>() != 0; } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"AllowInboxDriverAutoInstall", Default = true, SecureDefault = true)]
        public bool AllowInboxDriverAutoInstall { get { return FindSetting<int>() != 0; } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"UPDUsage", Default = UPDUsageEnum.FallbackToUPD, SecureDefault = UPDUsageEnum.FallbackToUPD)]
        public UPDUsageEnum UPDUsage { get { return FindSetting<UPDUsageEnum>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"DefaultClientPrinter", Default = @"ClientDefault", SecureDefault = @"ClientDefault")]
        public string DefaultClientPrinter { get { return FindSetting<string>(); } }

        /// <summary>
        /// Empty-array default, the same shape as PrinterAssignments.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"SessionPrinters", Default = new string[] { }, SecureDefault = new string[] { })]
        public IEnumerable<string> SessionPrinters { get { return FindSetting<IEnumerable<string>>(); } }

        /// <summary>
        /// The default is a two-element array. The first element holds semicolon-separated entries,
        /// each a name pattern with a trailing wildcard followed by a comma and an action word. The
        /// second element is an empty string. The getter passes the list back without parsing it.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"DriverMappingList", Default = new string[] { @"Microsoft XPS Document Writer *,Deny;Send to Microsoft OneNote *,Deny", @"" }, SecureDefault = new string[] { @"Microsoft XPS Document Writer *,Deny;Send to Microsoft OneNote *,Deny", @"" })]
        public IEnumerable<string> DriverMappingList { get { return FindSetting<IEnumerable<string>>(); } }

        /// <summary>
        /// A single semicolon-separated string that the getter returns as is. Any splitting or
        /// ordering by preference happens wherever the string is used.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"UPDDriverPreference", Default = @"EMF;XPS;PCL5c;PCL4;PS;PDF", SecureDefault = @"EMF;XPS;PCL5c;PCL4;PS;PDF")]
        public string UPDDriverPreference { get { return FindSetting<string>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"AutoCreateGenericUPDPrinter", Default = false, SecureDefault = false)]
        public bool AutoCreateGenericUPDPrinter { get { return FindSetting<int>() != 0; } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"ErrorLoggingPreference", Default = ErrorLoggingPreferenceEnum.LogErrorsAndWarnings, SecureDefault = ErrorLoggingPreferenceEnum.LogErrorsAndWarnings)]
        public ErrorLoggingPreferenceEnum ErrorLoggingPreference { get { return FindSetting<ErrorLoggingPreferenceEnum>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"UniversalPrintingPreviewPreference", Default = UniversalPrintingPreviewPreferenceEnum.GenericOffAutoCreatedOff, SecureDefault = UniversalPrintingPreviewPreferenceEnum.GenericOffAutoCreatedOff)]
        public UniversalPrintingPreviewPreferenceEnum UniversalPrintingPreviewPreference { get { return FindSetting<UniversalPrintingPreviewPreferenceEnum>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"SynchronousCreate", Default = false, SecureDefault = false)]
        public bool SynchronousCreate { get { return FindSetting<int>() != 0; } }

        /// <summary>
        /// Unlimited is the enum's zero member and also the default here.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"DPILimit", Default = DPILimitEnum.Unlimited, SecureDefault = DPILimitEnum.Unlimited)]
        public DPILimitEnum DPILimit { get { return FindSetting<DPILimitEnum>(); } }

        /// <summary>
        /// The default is LosslessCompression, which is 0 in ImageCompressionTypeEnum.
        /// NoCompression sits below it at -1.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"ImageCompressionLimit", Default = ImageCompressionTypeEnum.LosslessCompression, SecureDefault = ImageCompressionTypeEnum.LosslessCompression)]
        public ImageCompressionTypeEnum ImageCompressionLimit { get { return FindSetting<ImageCompressionTypeEnum>(); } }

        /// <summary>
        /// A comma-separated list of Key=Value pairs, kept as one raw string. Nothing in this class
        /// parses it.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"UPDCompressionDefaults", Default = @"ImageCompression=StandardQuality,HeavyweightCompression=False,ImageCaching=True,FontCaching=True,AllowNonAdminsToModify=False", SecureDefault = @"ImageCompression=StandardQuality,HeavyweightCompression=False,ImageCaching=True,FontCaching=True,AllowNonAdminsToModify=False")]
        public string UPDCompressionDefaults { get { return FindSetting<string>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"EMFProcessingMode", Default = EMFProcessingModeTypeEnum.SpoolDirectlyToPrinter, SecureDefault = EMFProcessingModeTypeEnum.SpoolDirectlyToPrinter)]
        public EMFProcessingModeTypeEnum EMFProcessingMode { get { return FindSetting<EMFProcessingModeTypeEnum>(); } }

        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"AutoCreatePDFPrinter", Default = false, SecureDefault = false)]
        public bool AutoCreatePDFPrinter { get { return FindSetting<int>() != 0; } }

        /// <summary>
        /// This port is read as a string, while the ports below are read as int.
        /// </summary>
        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpsCgpPort", Default = @"7229", SecureDefault = @"7229")]
        public string UpsCgpPort { get { return FindSetting<string>(); } }

        /// <summary>
        /// From here on, most settings are tagged Phase.start instead of Phase.connect.
        /// UpsPrintStreamInputBandwidthLimit is the exception.
        /// </summary>
        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpsHttpPort", Default = 8080, SecureDefault = 8080)]
        public int UpsHttpPort { get { return FindSetting<int>(); } }

        /// <summary>
        /// The property name differs from its Value entry, UPClientOutputBandwidthLimit. The getter
        /// returns whatever FindSetting yields for this property.
        /// </summary>
        [PolicySetting(Phase = Phase.connect, Path = @"PrintingPolicies", Value = @"UPClientOutputBandwidthLimit", Default = 0, SecureDefault = 0)]
        public int UpsPrintStreamInputBandwidthLimit { get { return FindSetting<int>(); } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpsEnable", Default = EnableUPSenum.UpsDisabled, SecureDefault = EnableUPSenum.UpsDisabled)]
        public EnableUPSenum UpsEnable { get { return FindSetting<EnableUPSenum>(); } }

        /// <summary>
        /// Empty-array default, like the other list settings.
        /// </summary>
        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"LoadBalancedPrintServers", Default = new string[] { }, SecureDefault = new string[] { })]
        public IEnumerable<string> LoadBalancedPrintServers { get { return FindSetting<IEnumerable<string>>(); } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"PrintServersOutOfServiceThreshold", Default = 180, SecureDefault = 180)]
        public int PrintServersOutOfServiceThreshold { get { return FindSetting<int>(); } }

        /// <summary>
        /// Read as an int and tested for non-zero, like the other bool settings.
        /// </summary>
        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcSslEnable", Default = false, SecureDefault = false)]
        public bool UpcSslEnable { get { return FindSetting<int>() != 0; } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcSslFips", Default = false, SecureDefault = false)]
        public bool UpcSslFips { get { return FindSetting<int>() != 0; } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcSslComplianceMode", Default = CryptoComplianceModeEnum.OPEN, SecureDefault = CryptoComplianceModeEnum.OPEN)]
        public CryptoComplianceModeEnum UpcSslComplianceMode { get { return FindSetting<CryptoComplianceModeEnum>(); } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcSslProtocolVersion", Default = SslProtocolVersionEnum.TLS12, SecureDefault = SslProtocolVersionEnum.TLS12)]
        public SslProtocolVersionEnum UpcSslProtocolVersion { get { return FindSetting<SslProtocolVersionEnum>(); } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcSslCipherSuite", Default = SslCipherSuiteEnum.ALL, SecureDefault = SslCipherSuiteEnum.ALL)]
        public SslCipherSuiteEnum UpcSslCipherSuite { get { return FindSetting<SslCipherSuiteEnum>(); } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcSslHttpsPort", Default = 8443, SecureDefault = 8443)]
        public int UpcSslHttpsPort { get { return FindSetting<int>(); } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcSslCgpPort", Default = 443, SecureDefault = 443)]
        public int UpcSslCgpPort { get { return FindSetting<int>(); } }

        /// <summary>
        /// UpcHttpReceiveTimeout, UpcHttpConnectTimeout and UpcHttpSendTimeout all default to 10
        /// and are returned as plain ints.
        /// </summary>
        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcHttpReceiveTimeout", Default = 10, SecureDefault = 10)]
        public int UpcHttpReceiveTimeout { get { return FindSetting<int>(); } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcHttpConnectTimeout", Default = 10, SecureDefault = 10)]
        public int UpcHttpConnectTimeout { get { return FindSetting<int>(); } }

        [PolicySetting(Phase = Phase.start, Path = @"PrintingPolicies", Value = @"UpcHttpSendTimeout", Default = 10, SecureDefault = 10)]
        public int UpcHttpSendTimeout { get { return FindSetting<int>(); } }
    }

    /// <summary>
    /// The members run from 0 to 3. All, the last one, is the default used by
    /// AutoCreateClientPrinters.
    /// </summary>
    public enum AutoCreateClientPrintersEnum
    {
        None = 0,
        DefaultOnly = 1,
        LocalOnly = 2,
        All = 3
    }

    public enum ClientPrinterNamesEnum
    {
        StandardPrinterNames = 0,
        LegacyPrinterNames = 1
    }

    /// <summary>
    /// FallbackToHost (2) is the default for RetainPrinterProperties, not the zero member OnClient.
    /// </summary>
    public enum RetainPrinterPropertiesEnum
    {
        OnClient = 0,
        OnHost = 1,
        FallbackToHost = 2,
        DoNotRetain = 3
    }

    /// <summary>
    /// FallbackToUPD (2) is the default for UPDUsage.
    /// </summary>
    public enum UPDUsageEnum
    {
        NoUPD = 0,
        UPDOnly = 1,
        FallbackToUPD = 2,
        FallbackToStandard = 3
    }

    public enum ErrorLoggingPreferenceEnum
    {
        LogErrorsOnly = 0,
        LogErrorsAndWarnings = 1,
        DoNotLog = 2
    }

    /// <summary>
    /// The four members cover every On/Off pairing of the two flags in the names, with values 0
    /// through 3.
    /// </summary>
    public enum UniversalPrintingPreviewPreferenceEnum
    {
        GenericOffAutoCreatedOff = 0,
        GenericOffAutoCreatedOn = 1,
        GenericOnAutoCreatedOff = 2,
        GenericOnAutoCreatedOn = 3
    }

    /// <summary>
    /// NoCompression is -1, which puts LosslessCompression at 0 so that it becomes the zero value.
    /// </summary>
    public enum ImageCompressionTypeEnum
    {
        NoCompression = -1,
        LosslessCompression = 0,
        MinimumCompression = 1,
        MediumCompression = 2,
        MaximumCompression = 3
    }

    /// <summary>
    /// The members are declared out of numeric order. SpoolDirectlyToPrinter is 0 and is the
    /// default.
    /// </summary>
    public enum EMFProcessingModeTypeEnum
    {
        ReprocessEMFsForPrinter = 1,
        SpoolDirectlyToPrinter = 0
    }

    /// <summary>
    /// Unlimited is 0, and every other member has a positive value that rises in declaration order
    /// from 150 to 1200.
    /// </summary>
    public enum DPILimitEnum
    {
        Draft = 150,
        LowResolution = 300,
        MediumResolution = 600,
        HighResolution = 1200,
        Unlimited = 0
    }

    /// <summary>
    /// UpsDisabled is 0 and is the default for UpsEnable.
    /// </summary>
    public enum EnableUPSenum
    {
        UpsDisabled = 0,
        UpsEnabledWithFallback = 1,
        UpsOnlyEnabled = 2
    }
    /// <summary>
    /// Both ALL and the numbered members are distinct values. TLS12 (3) is the default used by
    /// UpcSslProtocolVersion.
    /// </summary>
    public enum SslProtocolVersionEnum
    {
        ALL = 0,
        TLS1 = 1,
        TLS11 = 2,
        TLS12 = 3,
        TLS13 = 4
    }

    /// <summary>
    /// ALL is 0 and is the default for UpcSslCipherSuite.
    /// </summary>
    public enum SslCipherSuiteEnum
    {
        ALL = 0,
        COM = 1,
        GOV = 2
    }

    /// <summary>
    /// OPEN is 0 and is the default for UpcSslComplianceMode.
    /// </summary>
    public enum CryptoComplianceModeEnum
    {
        OPEN = 0,
        SP800_52 = 1
    }
}
