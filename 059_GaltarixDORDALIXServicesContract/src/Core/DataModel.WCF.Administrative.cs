/*
 * Contract classes for the administrative and client services, mostly property bags with no logic,
 * plus typed validation of field values. AdminDestinationField carries a value, a default and a
 * user value, each an AdminDestinationFieldValue, with a FieldType and optional constraints.
 * AdminDestinationFieldType is a string-named type with fixed static instances and equality by
 * name; GetDestinationSchemaType pairs it with constraints in a DestinationSchemaType, whose
 * IsValid parses a string in the invariant culture and checks length and numeric range. Many
 * responses report failure through ErrorCode and ErrorMessage properties.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Administrative
{
    /// <summary>
    /// Visibility is kept as three independent flags, one per kind of client, and
    /// AdvancedPermission is a list of strings; AuthUser and AuthPassword sit beside
    /// UseAuthenticatedUserCredentials as separate properties.
    /// </summary>
    public class AdminDestination
    {
        /// <summary>
        /// DestinationType is a string here, while AdminDestinationConfigRequest carries a whole
        /// AdminDestinationType object.
        /// </summary>
        public string DestinationType { get; set; }
        public string CustomIcon { get; set; }
        public string AuthUser { get; set; }
        public string Name { get; set; }
        public bool IsVisibleOnThinClient { get; set; }
        public bool IsVisibleOnMFP { get; set; }
        public bool IsVisibleOnMobile { get; set; }
        public global::System.Collections.Generic.List<string> AdvancedPermission { get; set; }
        public bool UseAuthenticatedUserCredentials { get; set; }
        public global::System.Guid ID { get; set; }
        public string AuthPassword { get; set; }
    }

    /// <summary>
    /// One field holds three values, Value, DefaultValue and UserValue, each an
    /// AdminDestinationFieldValue with its own IsValid flag, plus SuggestedValues as a list of
    /// choices; all four start null.
    /// </summary>
    public class AdminDestinationField
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationFieldValue Value { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// FieldType is compared by name, so a field whose type arrived as a new instance still
        /// matches static instances such as StringDataType.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationFieldType FieldType { get; set; }
        public bool IsObscured { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationFieldValue DefaultValue { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationFieldValue UserValue { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationFieldValue> SuggestedValues { get; set; }
        public bool IsVisibleInThinClient { get; set; }
        public bool IsVisibleOnMfp { get; set; }
        public bool IsVisibleOnMobile { get; set; }
        public bool IsVisibleOnSummary { get; set; }
        public bool IsDynamic { get; set; }
        public bool IsManualEntryAllowed { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsRequired { get; set; }
        public bool IsValidated { get; set; }
        /// <summary>
        /// LookupType is plain text; the two read-only properties below compare it ordinally and
        /// case-sensitively, so "addressbook" counts as neither lookup, and a null LookupType gives
        /// false for both.
        /// </summary>
        public string LookupType { get; set; }
        /// <summary>The field looks up e-mail addresses (its lookup list is the address book).</summary>
        public bool IsEmailLookup { get { return LookupType == "AddressBook"; } }
        /// <summary>The field looks up fax numbers.</summary>
        public bool IsFaxLookup { get { return LookupType == "FaxNumbers"; } }
        /// <summary>
        /// Constraints may be null; DestinationSchemaType then applies no length or range limit and
        /// checks only the type's format.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.AdminDestinationFieldConstraints Constraints { get; set; }
        public bool IsLabel { get; set; }
        public string Color { get; set; }
    }

    /// <summary>
    /// The data type of an index field, known by its name.
    /// </summary>
    public sealed class AdminDestinationFieldType : global::System.IEquatable<AdminDestinationFieldType>
    {
        /// <summary>
        /// Each static instance is built by the private constructor with its own field name as the
        /// Name text; equality, and so GetDestinationSchemaType and DestinationSchemaType.IsValid,
        /// match against these names.
        /// </summary>
        public static readonly AdminDestinationFieldType BooleanDataType = new AdminDestinationFieldType("BooleanDataType");
        public static readonly AdminDestinationFieldType IntegerDataType = new AdminDestinationFieldType("IntegerDataType");
        public static readonly AdminDestinationFieldType PathDataType = new AdminDestinationFieldType("PathDataType");
        public static readonly AdminDestinationFieldType StringDataType = new AdminDestinationFieldType("StringDataType");
        public static readonly AdminDestinationFieldType DateDataType = new AdminDestinationFieldType("DateDataType");
        public static readonly AdminDestinationFieldType FloatDataType = new AdminDestinationFieldType("FloatDataType");
        public static readonly AdminDestinationFieldType DoubleDataType = new AdminDestinationFieldType("DoubleDataType");
        public static readonly AdminDestinationFieldType LongDataType = new AdminDestinationFieldType("LongDataType");
        public static readonly AdminDestinationFieldType EmailAddressDataType = new AdminDestinationFieldType("EmailAddressDataType");
        public static readonly AdminDestinationFieldType PhoneNumberDataType = new AdminDestinationFieldType("PhoneNumberDataType");
        public static readonly AdminDestinationFieldType URLDataType = new AdminDestinationFieldType("URLDataType");
        public static readonly AdminDestinationFieldType TimeDataType = new AdminDestinationFieldType("TimeDataType");

        /// <summary>
        /// The public constructor leaves Name null, so such an instance equals no static until Name
        /// is set; the public setter allows Name to be filled after construction.
        /// </summary>
        public AdminDestinationFieldType()
        {
        }

        private AdminDestinationFieldType(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Equality and the hash code both read Name, so changing Name on an instance already
        /// stored as a dictionary key or set member leaves it under the wrong hash.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Equal when the Name strings match ordinally and case-sensitively: an instance built with
        /// Name "IntegerDataType" equals IntegerDataType, while "integerdatatype" does not, and two
        /// instances with null Name equal each other.
        /// </summary>
        public bool Equals(AdminDestinationFieldType other)
        {
            return !ReferenceEquals(other, null) && string.Equals(Name, other.Name);
        }

        /// <summary>
        /// Anything that is not this type, including null, becomes null through the as cast and so
        /// compares false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as AdminDestinationFieldType);
        }

        /// <summary>
        /// A null Name hashes to 0, matching Equals, which treats two null names as equal.
        /// </summary>
        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }

        /// <summary>
        /// A default-constructed instance returns null here until Name is set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Whether a value (invariant format) is a value of this type.
        /// </summary>
        public bool IsValid(string value)
        {
            // Builds a schema type with null constraints, so only the format is checked and no
            // length or range limit applies; since DestinationSchemaType.IsValid isn't virtual,
            // this call runs that method even when a subclass is returned.
            return GetDestinationSchemaType(null).IsValid(value);
        }

        /// <summary>
        /// Picks the schema class by comparing this instance by name against the statics in order;
        /// Date and Time share one class. Integer, Long, Float, Double and Boolean, and any unknown
        /// or null name, fall through to the base DestinationSchemaType. For example, a type named
        /// "TimeDataType" yields a Common.Setup.DateDataType, given this type and the constraints
        /// unchanged.
        /// </summary>
        public DestinationSchemaType GetDestinationSchemaType(global::Galtarix.DORDALIX.DataModel.WCF.Legacy.AdminDestinationFieldConstraints constraints)
        {
            if (this == DateDataType || this == TimeDataType) return new global::Galtarix.DORDALIX.DataModel.Common.Setup.DateDataType(this, constraints);
            if (this == StringDataType) return new global::Galtarix.DORDALIX.DataModel.Common.Setup.StringDataType(this, constraints);
            if (this == EmailAddressDataType) return new global::Galtarix.DORDALIX.DataModel.Common.Setup.EmailAddressDataType(this, constraints);
            if (this == PhoneNumberDataType) return new global::Galtarix.DORDALIX.DataModel.Common.Setup.PhoneNumberDataType(this, constraints);
            if (this == URLDataType) return new global::Galtarix.DORDALIX.DataModel.Common.Setup.URLDataType(this, constraints);
            if (this == PathDataType) return new global::Galtarix.DORDALIX.DataModel.Common.Setup.PathDataType(this, constraints);
            return new DestinationSchemaType(this, constraints);
        }

        /// <summary>
        /// Null on the left is handled here because left.Equals would throw on it; null equals only
        /// null, and otherwise Equals decides by Name.
        /// </summary>
        public static bool operator ==(AdminDestinationFieldType left, AdminDestinationFieldType right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(AdminDestinationFieldType left, AdminDestinationFieldType right)
        {
            return !(left == right);
        }
    }

    /// <summary>
    /// Validation state travels with each value, so the value, default and user value of one field
    /// can each be marked valid or not with their own message.
    /// </summary>
    public class AdminDestinationFieldValue
    {
        /// <summary>
        /// IsValid and ValidationErrorMessage are plain settable state, not computed from Value;
        /// nothing here reruns a schema check when Value changes.
        /// </summary>
        public bool IsValid { get; set; }
        public string ValidationErrorMessage { get; set; }
        public string Value { get; set; }
        public string DisplayValue { get; set; }
        /// <summary>
        /// Every constructor chains to this one, so a new value always starts with IsValid true and
        /// a null ValidationErrorMessage.
        /// </summary>
        public AdminDestinationFieldValue() { IsValid = true; }
        /// <summary>
        /// With one argument, DisplayValue copies Value: new AdminDestinationFieldValue("5") has
        /// both set to "5".
        /// </summary>
        public AdminDestinationFieldValue(string value) : this() { Value = value; DisplayValue = value; }
        public AdminDestinationFieldValue(string value, string displayValue) : this() { Value = value; DisplayValue = displayValue; }
    }

    public class AdminForm
    {
        public global::System.Guid ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The created object and the error fields are independent properties; ErrorCode reads 0 when
    /// never set.
    /// </summary>
    public class AdminObjectCreateResponse<T>
    {
        public T AdminObject { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AdminObjectDeleteResponse<T>
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AdminObjectInfoResponse<T>
    {
        public string ErrorMessage { get; set; }
    }

    public class AdminObjectListRequest<T>
    {
    }

    /// <summary>
    /// AdminObjects is null until set, so an empty result and an unset one look different to the
    /// reader.
    /// </summary>
    public class AdminObjectListResponse<T>
    {
        public global::System.Collections.Generic.IList<T> AdminObjects { get; set; }
    }

    /// <summary>
    /// ScanSettingsCommon is an AdminScanSettingFlags, one bool per scan setting, carried beside
    /// the ScanSettings values for the objects listed in ObjectIDs.
    /// </summary>
    public class AdminObjectMulitpleInfoResponse
    {
        public global::System.Collections.Generic.List<string> ObjectIDs { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSettingFlags ScanSettingsCommon { get; set; }
    }

    /// <summary>
    /// Each settings object travels with a Changed object whose bools share the setting names, for
    /// example ScanSettingsChanged.ScanDpi goes with ScanSettings.ScanDpi; ObjectIDs is an
    /// IEnumerable, so it may be any sequence, including a lazy one.
    /// </summary>
    public class AdminObjectUpdateMulitpleRequest
    {
        public global::System.Collections.Generic.IEnumerable<global::System.Guid> ObjectIDs { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        public AdminExportSettingsChanged ExportSettingsChanged { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public AdminScanSettingsChanged ScanSettingsChanged { get; set; }
    }

    /// <summary>
    /// Which scan settings an update of several objects changes.
    /// </summary>
    public class AdminScanSettingsChanged
    {
        public bool InheritFromDestination { get; set; }
        public bool ScanColorMode { get; set; }
        public bool ScanDpi { get; set; }
        public bool SideMode { get; set; }
        public bool PaperSize { get; set; }
        public bool PageOrientation { get; set; }
        public bool FeederSource { get; set; }
        public bool ShortEdgeLength { get; set; }
        public bool LongEdgeLength { get; set; }
        public bool MaximizeQualityOverSpeedEnabled { get; set; }
        public bool SaveOriginalImagesBeforeProcessing { get; set; }
        public bool AutoCropEnabled { get; set; }
        public bool AutoOrientationEnabled { get; set; }
        public bool BlankPageRemovalEnabled { get; set; }
        public bool DeskewEnabled { get; set; }
        public bool EVRSSettings { get; set; }
    }

    /// <summary>
    /// Which export settings an update of several objects changes.
    /// </summary>
    public class AdminExportSettingsChanged
    {
        public bool InheritFromDestination { get; set; }
        public bool UserOverrideEnabled { get; set; }
        public bool ConversionFileType { get; set; }
        public bool JpegQuality { get; set; }
        public bool TiffMultipage { get; set; }
        public bool TiffCompressionMode { get; set; }
        public bool PdfVersion { get; set; }
        public bool PdfOcrEnabled { get; set; }
        public bool PdfOcrLanguage { get; set; }
        public bool PdfOcrTextPlacement { get; set; }
        public bool PdfOcrAccuracy { get; set; }
        public bool PdfCompliance { get; set; }
        public bool PdfCompressionFormat { get; set; }
    }

    public class AdminPackage
    {
        public int Version { get; set; }
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class AdminPackageCreateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminPackage AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AssociatedDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
    }

    /// <summary>
    /// ArchivePath, AdminObject and the two Associated lists have the same names and types as in
    /// AdminPackageUploadResponse; ImportMode is a bare int.
    /// </summary>
    public class AdminPackageImportRequest
    {
        public string ArchivePath { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminPackage AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AssociatedDestinations { get; set; }
        public int ImportMode { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
    }

    /// <summary>
    /// Results is a list of string pairs, and ErrorCode and ErrorLevel are two separate ints, both
    /// 0 when never set.
    /// </summary>
    public class AdminPackageImportResponse
    {
        public global::System.Collections.Generic.IList<global::System.Collections.Generic.KeyValuePair<string, string>> Results { get; set; }
        public int ErrorCode { get; set; }
        public int ErrorLevel { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Destinations and shortcuts each come as an Available list and an Associated list.
    /// </summary>
    public class AdminPackageInfoResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminPackage AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AvailableDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AssociatedDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AvailableShortcuts { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
    }

    public class AdminPackageUpdateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminPackage AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AssociatedDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
    }

    public class AdminPackageUploadResponse
    {
        public int ErrorCode { get; set; }
        public int ErrorLevel { get; set; }
        public string ErrorMessage { get; set; }
        public string ArchivePath { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminPackage AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AssociatedDestinations { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AssociatedShortcuts { get; set; }
    }

    public class AdminProfile
    {
        public bool AllowLogon { get; set; }
        public string ID { get; set; }
        public string Name { get; set; }
    }

    public class AdminProfileCreateRequest
    {
        public AdminProfile AdminObject { get; set; }
    }

    public class AdminProfileInfoResponse
    {
        public AdminProfile AdminObject { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AdminProfileUpdateRequest
    {
        public AdminProfile AdminObject { get; set; }
    }

    /// <summary>
    /// Most options are AdminDestinationField objects, so each carries its own value, default and
    /// suggestions, while EVRSSettings is a plain string and the four UserChangeable properties are
    /// plain bools.
    /// </summary>
    public class AdminScanSetting
    {
        public bool InheritFromDestination { get; set; }
        public AdminDestinationField ShortEdgeLength { get; set; }
        public AdminDestinationField LongEdgeLength { get; set; }
        public AdminDestinationField SaveOriginalImagesBeforeProcessing { get; set; }
        public string EVRSSettings { get; set; }
        public bool ColorModeUserChangeable { get; set; }
        public bool ResolutionUserChangeable { get; set; }
        public bool SidesUserChangeable { get; set; }
        public bool PageSizeUserChangeable { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField ScanColorMode { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField ScanDpi { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField PaperSize { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField SideMode { get; set; }
        public AdminDestinationField MaximizeQualityOverSpeedEnabled { get; set; }
        public AdminDestinationField DeskewEnabled { get; set; }
        public AdminDestinationField AutoCropEnabled { get; set; }
        public AdminDestinationField BlankPageRemovalEnabled { get; set; }
        public AdminDestinationField AutoOrientationEnabled { get; set; }
        public AdminDestinationField FeederSource { get; set; }
        public AdminDestinationField PageOrientation { get; set; }
    }

    public class AdminScanSettingFlags
    {
        public bool MaximizeQualityOverSpeedEnabled { get; set; }
        public bool PageOrientation { get; set; }
        public bool PaperSize { get; set; }
        public bool SaveOriginalImagesBeforeProcessing { get; set; }
        public bool ScanColorMode { get; set; }
        public bool ScanDpi { get; set; }
        public bool ShortEdgeLength { get; set; }
        public bool SideMode { get; set; }
        public bool AutoCropEnabled { get; set; }
        public bool AutoOrientationEnabled { get; set; }
        public bool BlankPageRemovalEnabled { get; set; }
        public bool DeskewEnabled { get; set; }
        public bool EVRSSettings { get; set; }
        public bool FeederSource { get; set; }
        public bool InheritFromDestination { get; set; }
        public bool LongEdgeLength { get; set; }
    }

    /// <summary>
    /// DestinationID is a string while AdminDestination.ID is a Guid, so matching a shortcut to its
    /// destination needs a conversion between the two.
    /// </summary>
    public class AdminShortcut
    {
        public string DisplayName { get; set; }
        public string DestinationID { get; set; }
        public string CustomIcon { get; set; }
        public bool IsVisibleOnThinClient { get; set; }
        public bool IsVisibleOnMFP { get; set; }
        public bool IsVisibleOnMobile { get; set; }
        public global::System.Collections.Generic.List<string> AdvancedPermission { get; set; }
        public string Name { get; set; }
        public global::System.Guid ID { get; set; }
    }

    /// <summary>
    /// Fields is an ICollection here, unlike the List in AdminDestinationConfigRequest, so callers
    /// may pass any collection.
    /// </summary>
    public class AdminShortcutConfigRequest
    {
        public string DestinationID { get; set; }
        public global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField CurrentField { get; set; }
    }

    /// <summary>
    /// Unlike AdminDestinationConfigResponse, this one derives from ResponseBase and also returns
    /// the scan and export settings and HasValidationScript.
    /// </summary>
    public class AdminShortcutConfigResponse : global::Galtarix.DORDALIX.DataModel.WCF.ResponseBase
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSetting { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSetting { get; set; }
        public bool AllowCustomExportSettings { get; set; }
        public bool AllowEVRSExportSettings { get; set; }
        public bool HasValidationScript { get; set; }
    }

    public class AdminShortcutCreateRequest
    {
        public bool HasValidationScript { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> AssociatedProfiles { get; set; }
        public string CustomIcon { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
    }

    public class AdminShortcutInfoResponse : global::Galtarix.DORDALIX.DataModel.WCF.ResponseBase
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut AdminObject { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> AvailableProfiles { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> AssociatedProfiles { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AvailableGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AvailableDestinations { get; set; }
        public bool AllowCustomExportSettings { get; set; }
        public bool AllowEVRSExportSettings { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        public string CustomIcon { get; set; }
        public bool HasValidationScript { get; set; }
    }

    public class AdminShortcutListResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut> AdminObjects { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestination> AvailableDestinations { get; set; }
    }

    public class AdminShortcutUpdateRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminShortcut AdminObject { get; set; }
        public string CustomIcon { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public bool HasValidationScript { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Security.AdminGroup> AssociatedGroups { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminProfile> AssociatedProfiles { get; set; }
    }

    public class AppInfoResponse
    {
        public int activeCount { get; set; }
        public int historyCount { get; set; }
    }

    /// <summary>
    /// Carries both the admin-side ScanSettings and a ClientScanSetting wrapper, plus three
    /// validation flags, with error state in ErrorCode and ErrorMessage.
    /// </summary>
    public class ButtonConfigResponse
    {
        public string ActivitiesPermission { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.Settings.AdminExportSetting ExportSettings { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public bool IsValid { get; set; }
        public bool IsValidationFields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public bool ValidateBeforeSubmit { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.ScanSettingResponse ClientScanSetting { get; set; }
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }
    }

    public class ClientConfigurationRequest
    {
    }

    public class CoversheetRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
    }

    /// <summary>
    /// CreatedDate is a string, and the barcode image height and width are plain ints that read 0
    /// when never set.
    /// </summary>
    public class CoversheetResponse
    {
        public string CoversheetID { get; set; }
        public string UserName { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
        public string CreatedDate { get; set; }
        public int barcodeImageHeight { get; set; }
        public int barcodeImageWidth { get; set; }
    }

    public class DeleteSelectedResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public int itemsDeleted { get; set; }
    }

    public class DisplaySettingsRequest
    {
        public global::Galtarix.DORDALIX.DataStorage.Settings.DisplaySettings DisplaySettings { get; set; }
    }

    public class DisplaySettingsResponse
    {
        public global::Galtarix.DORDALIX.DataStorage.Settings.DisplaySettings DisplaySettings { get; set; }
    }

    public class GetDocumentListResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Thinclient.ContentTransaction> Transactions { get; set; }
    }


    public class GetTransactionHistoryListResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Setup.TransactionHistory> JobHistory { get; set; }
    }

    public class GridDisplaySettingsRequest
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.GridSetting GridDisplaySettings { get; set; }
    }

    public class GridDisplaySettingsResponse
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.GridSetting GridDisplaySettings { get; set; }
    }

    /// <summary>
    /// SaveOnly, Locale and TransactionUniqueID travel with the button and field values as separate
    /// properties.
    /// </summary>
    public class JobSubmitRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public string TransactionUniqueID { get; set; }
        public bool SaveOnly { get; set; }
        public string Locale { get; set; }
    }

    public class LastSyncTimeResponse
    {
        public string LastSyncTimeText { get; set; }
    }

    public class LocalizeResponse
    {
        public global::System.Collections.Generic.IList<global::System.Collections.Generic.KeyValuePair<string, string>> localizedData { get; set; }
        public string decimalPoint { get; set; }
        public string thousandsSeparator { get; set; }
    }

    /// <summary>
    /// SelectedPages is an IEnumerable of Guids, so it may be any sequence, including a lazy one.
    /// </summary>
    public class PageSubmitRequest
    {
        public global::System.Collections.Generic.IEnumerable<global::System.Guid> SelectedPages { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Fields { get; set; }
        public bool SaveOnly { get; set; }
    }

    public class PreferenceScanSettingsRequest
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.PreferenceScanSetting ClientScanSettings { get; set; }
    }

    public class PreferenceScanSettingsResponse
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.PreferenceScanSetting ClientScanSettings { get; set; }
    }

    /// <summary>
    /// The port is an int that reads 0 when never set, and ErrorCode sits beside the proxy values.
    /// </summary>
    public class ProxyServerSettingResponse
    {
        public string ProxyServer { get; set; }
        public int ProxyServerPort { get; set; }
        public string ProxyServerProtocol { get; set; }
        public string ProxyServerPath { get; set; }
        public int ErrorCode { get; set; }
    }

    public class ScanSettingResponse
    {
        public global::Galtarix.DORDALIX.DataModel.Common.Settings.Image.ScanSettings Settings { get; set; }
    }

    /// <summary>
    /// Timeout and KeepAliveInterval are plain ints, with their unit set by the code that fills
    /// them.
    /// </summary>
    public class SessionIDResponse
    {
        public string sessionID { get; set; }
        public string UserName { get; set; }
        public bool IsTaldeRoEnvironment { get; set; }
        public string TaldeRoDeviceOnlineHelp { get; set; }
        public bool AzureEnv { get; set; }
        public int Timeout { get; set; }
        public int KeepAliveInterval { get; set; }
    }

    public class SyncDataRequest
    {
    }

    /// <summary>
    /// The statistics and the error fields are separate properties; ErrorCode reads 0 when never
    /// set.
    /// </summary>
    public class SyncDataResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Synchronization.SyncStatistics SyncStatistics { get; set; }
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// A stored object that packages export and import (destinations, shortcuts).
    /// </summary>
    public abstract class SyncableDataModel : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
    }

    public class ThinclientConfigurationResponse
    {
        public global::System.Collections.Generic.List<string> PermissionList { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Thinclient.ThinclientButton> Buttons { get; set; }
    }

    public class TransactionUpdateRequest
    {
        public string ID { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton Button { get; set; }
    }



    public class WebScanGetLicenseResponse
    {
        public string key { get; set; }
        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// Same shape as AdminObjectCreateResponse: the updated object plus ErrorCode and ErrorMessage,
    /// all independent settable properties.
    /// </summary>
    public class AdminObjectUpdateResponse<T>
    {
        public T AdminObject { get; set; }
        public string ErrorMessage { get; set; }
        public int ErrorCode { get; set; }
    }


    /// <summary>
    /// The data type of a field with its constraints (length and range), which checks values.
    /// </summary>
    public class DestinationSchemaType
    {
        /// <summary>
        /// All parsing below uses the invariant culture, so "1.5" parses as a number and "1,5"
        /// doesn't, whatever the culture of the running process.
        /// </summary>
        private static readonly global::System.Globalization.CultureInfo Invariant = global::System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Constraints may be null, which turns off the length and range checks; with a null or
        /// unknown Type, every branch below is skipped, so any value that passes the length check
        /// is valid.
        /// </summary>
        public DestinationSchemaType(AdminDestinationFieldType type, global::Galtarix.DORDALIX.DataModel.WCF.Legacy.AdminDestinationFieldConstraints constraints)
        {
            Type = type;
            Constraints = constraints;
        }

        public AdminDestinationFieldType Type { get; private set; }

        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.AdminDestinationFieldConstraints Constraints { get; private set; }

        /// <summary>
        /// Checks run in a fixed order: empty input, then length, then a parse chosen by type. With
        /// MaxLength 3 and IntegerDataType, "12" passes, "1234" fails on length before any parse,
        /// and "1.5" fails the integer parse.
        /// </summary>
        public bool IsValid(string value)
        {
            // Null and empty pass for every type, so this method never enforces that a value is
            // present; IsRequired on the field is a separate flag.
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // A MaxLength that isn't above zero means no limit; the length is that of the raw
            // string, before any trimming.
            if (Constraints != null && Constraints.MaxLength > 0 && value.Length > Constraints.MaxLength)
            {
                return false;
            }

            double number;
            // Integer and Long share one path: the text must parse as a 64-bit integer, where
            // NumberStyles.Integer allows a sign and surrounding spaces but no decimal point or
            // thousands separator, and then lie within Min and Max. For example, " -42 " passes
            // and "1,000" fails.
            if (Type == AdminDestinationFieldType.IntegerDataType || Type == AdminDestinationFieldType.LongDataType)
            {
                long whole;
                // Text too large for a long, such as a 20-digit number, fails the parse rather
                // than overflowing; the parsed value is widened to double for the range check.
                return long.TryParse(value, global::System.Globalization.NumberStyles.Integer, Invariant, out whole) && InRange(whole);
            }

            // NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
            // separator, so "2.5e3" parses as 2500 and then goes to the range check.
            if (Type == AdminDestinationFieldType.FloatDataType || Type == AdminDestinationFieldType.DoubleDataType)
            {
                return double.TryParse(value, global::System.Globalization.NumberStyles.Float, Invariant, out number) && InRange(number);
            }

            // bool.TryParse accepts only "true" or "false", ignoring case and surrounding spaces,
            // so "1" and "yes" fail.
            if (Type == AdminDestinationFieldType.BooleanDataType)
            {
                bool flag;
                return bool.TryParse(value, out flag);
            }

            // Date and Time share one check: parsing with the invariant culture and no style
            // flags, so formats specific to one culture may fail.
            if (Type == AdminDestinationFieldType.DateDataType || Type == AdminDestinationFieldType.TimeDataType)
            {
                global::System.DateTime date;
                return global::System.DateTime.TryParse(value, Invariant, global::System.Globalization.DateTimeStyles.None, out date);
            }

            if (Type == AdminDestinationFieldType.EmailAddressDataType)
            {
                return global::System.Text.RegularExpressions.Regex.IsMatch(value, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
            }

            if (Type == AdminDestinationFieldType.URLDataType)
            {
                global::System.Uri uri;
                return global::System.Uri.TryCreate(value, global::System.UriKind.Absolute, out uri);
            }

            // String, Path and PhoneNumber types reach here with no format rule, so after the
            // length check any text passes.
            return true;
        }

        /// <summary>
        /// Min and Max are parsed from text on every call; a bound that is null or not a number is
        /// ignored, and both bounds are inclusive. With Min "1" and Max "10", 1 and 10 pass while 0
        /// and 10.5 fail; with Max "abc", only the lower bound applies.
        /// </summary>
        private bool InRange(double value)
        {
            double bound;
            if (Constraints != null && double.TryParse(Constraints.Min, global::System.Globalization.NumberStyles.Float, Invariant, out bound) && value < bound)
            {
                return false;
            }

            // A null Constraints object lets every value through, and a value equal to Max passes
            // because of the <= comparison.
            return Constraints == null || !double.TryParse(Constraints.Max, global::System.Globalization.NumberStyles.Float, Invariant, out bound) || value <= bound;
        }
    }
}
