namespace Galtarix.CEBPM.Server.Repository.ProjectManager;

/// <summary>
/// Internal TaldeRo project XML tag and attribute names
/// </summary>
static class XmlNames
{
    /// <summary>
    /// Locator extraction method name element
    /// </summary>
    internal const string LocatorExtractionMethodNameElement = "extrname";

    /// <summary>
    /// Locator vertical offset attribute
    /// </summary>
    internal const string LocatorOffsetAttribute = "offset";

    /// <summary>
    /// Galtarix TaldeRo project field type mode attribute
    /// </summary>
    internal const string FieldTypeAttribute = "type";

    /// <summary>
    /// Field description attribute
    /// </summary>
    internal const string FieldDescrAttribute = "descr";

    /// <summary>
    /// Table column attribute indicating whether the column is global
    /// </summary>
    internal const string TableModelGlobalColumnAttribute = "glbcol";

    /// <summary>
    /// Table model default attribute
    /// </summary>
    internal const string TableModelDefaultAttribute = "deflt";

    /// <summary>
    /// Table columns setting column name attribute
    /// </summary>
    internal const string TableColumnsSettingColumnNameAttribute = "colname";

    /// <summary>
    /// Node of global merged table column
    /// </summary>
    internal const string GlobalColumnNode = "glbcol";

    /// <summary>
    /// Name of global merged table column
    /// </summary>
    internal const string GlobalColumnNameAttribute = "dcolheaderlocalization";

    /// <summary>
    /// Type identifier of global merged table column
    /// </summary>
    internal const string GlobalColumnIdAttribute = "gcid";

    /// <summary>
    /// Attribute always valid for GlobalColumn
    /// </summary>
    internal const string AlwaysValidAttribute = "alwval";

    /// <summary>
    /// Attribute manual confirmation required for GlobalColumn
    /// </summary>
    internal const string ManualConfirmationRequiredAttribute = "confirm";

    /// <summary>
    /// XML true value
    /// </summary>
    internal const string TrueValue = "1";

    /// <summary>
    /// XML false value
    /// </summary>
    internal const string FalseValue = "0";

    /// <summary>
    /// Project or class globally unique identifier attribute
    /// </summary>
    internal const string GuidAttribute = "guid";

    /// <summary>
    /// Project or class source name attribute
    /// </summary>
    internal const string NameAttribute = "name";

    /// <summary>
    /// Project or class UI name attribute
    /// </summary>
    internal const string DnameAttribute = "dname";

    /// <summary>
    /// Derived field flag attribute
    /// </summary>
    internal const string DerivedAttribute = "derived";

    /// <summary>
    /// Derived field formula attribute
    /// </summary>
    internal const string ScriptAttribute = "script";

    /// <summary>
    /// Composite field display name attribute
    /// </summary>
    internal const string GroupNameAttribute = "gname";

    /// <summary>
    /// XML file format version
    /// </summary>
    internal const string VersionAttribute = "version";

    /// <summary>
    /// Field locator
    /// </summary>
    internal const string LocatorAttribute = "locator";

    /// <summary>
    /// SubField index within table
    /// </summary>
    internal const string LocatorSubFieldAttribute = "locsubf";

    /// <summary>
    /// Default recognition result attribute
    /// </summary>
    internal const string DefaultResultAttribute = "defres";

    /// <summary>
    /// Field cleanup assigned format name (for extraction formatting)
    /// </summary>
    internal const string FieldFormatterAttribute = "fldfrmt";

    /// <summary>
    /// Monitor class for automatic online (incremental) training attribute
    /// </summary>
    internal const string MonitorForAutomaticOnlineLearning = "autotra";

    /// <summary>
    /// Project element name
    /// </summary>
    internal const string ProjectElement = "project";

    /// <summary>
    /// Class element name
    /// </summary>
    internal const string ClassElement = "class";

    /// <summary>
    /// Folder element name
    /// </summary>
    internal const string FolderElement = "folder";

    /// <summary>
    /// Class field element name
    /// </summary>
    internal const string ClassFieldElement = "field";

    /// <summary>
    /// Class composite field element name
    /// </summary>
    internal const string ClassFieldGroupElement = "fgroup";

    /// <summary>
    /// Locator element name
    /// </summary>
    internal const string LocatorElement = "locator";

    /// <summary>
    /// Folder field element name
    /// </summary>
    internal const string FolderFieldElement = "FldField";

    /// <summary>
    /// Field table model definition element name
    /// </summary>
    internal const string TableModelElement = "tablemod";

    /// <summary>
    /// Attribute identifying table model
    /// </summary>
    internal const string TableModelAttribute = "tablemod";

    /// <summary>
    /// Attribute for table model GUID
    /// </summary>
    internal const string TableModelGuidAttribute = "tmGuid";

    /// <summary>
    /// Class event validation form script element name
    /// </summary>
    internal const string ValFormElement = "valform";

    /// <summary>
    /// Class event validation rule script element name
    /// </summary>
    internal const string ValRuleElement = "valrule";

    /// <summary>
    /// Folder event validation form script element name
    /// </summary>
    internal const string FolderValFormElement = "FolValPanel";

    /// <summary>
    /// Composite field subfield count attribute
    /// </summary>
    internal const string SubFieldCountAttr = "sfcount";

    /// <summary>
    /// Derived field (script) element name
    /// </summary>
    internal const string ScriptElement = "script";

    /// <summary>
    /// Foldering enabled attribute
    /// </summary>
    internal const string FolderingEnabledAttr = "FldEnbl";

    /// <summary>
    /// Common settings element name
    /// </summary>
    internal const string SettingsElement = "settings";

    /// <summary>
    /// Class returned by recognition element name
    /// </summary>
    internal const string ClsElement = "__cls";

    /// <summary>
    /// Project description
    /// </summary>
    internal const string ProjectDescAttributeName = "desc";

    /// <summary>
    /// Class description
    /// </summary>
    internal const string ClassDescAttributeName = "desc";

    /// <summary>
    /// Locator extraction method element
    /// </summary>
    internal const string LocatorExtractionElement = "extrname";

    /// <summary>
    /// Project database settings element
    /// </summary>
    internal const string DatabaseElement = "dtbase";

    /// <summary>
    /// Name of database in external library
    /// </summary>
    internal const string DatabaseNameAttribute = "DBName";

    /// <summary>
    /// Database fields count
    /// </summary>
    internal const string DatabaseFieldCountAttribute = "fcount";

    /// <summary>
    /// Database field base attribute
    /// </summary>
    internal const string DatabaseFieldBaseAttribute = "field";

    /// <summary>
    /// Database fields collection element
    /// </summary>
    internal const string DatabaseFieldsElement = "dbColumns";

    /// <summary>
    /// Database field element
    /// </summary>
    internal const string DatabaseFieldElement = "dbColumn";

    /// <summary>
    /// Database type
    /// </summary>
    internal const string DatabaseTypeElement = "dbtyp";

    /// <summary>
    /// Database type value - local database with fuzzy search
    /// </summary>
    internal const string DatabaseTypeLocalFuzzy = "0";

    /// <summary>
    /// Database type value - relational database
    /// </summary>
    internal const string DatabaseTypeRelational = "1";

    /// <summary>
    /// Database type value - remote database with fuzzy search
    /// </summary>
    internal const string DatabaseTypeRemoteFuzzy = "2";

    /// <summary>
    /// Database type value - undefined
    /// </summary>
    internal const string DatabaseTypeUndefined = "3";

    /// <summary>
    /// Database type value - associative search database
    /// </summary>
    internal const string DatabaseTypeAssociativeSearch = "4";

    /// <summary>
    /// Database column, which can be used as database filter
    /// </summary>
    internal const string DatabaseFieldIsFilterableAttribute = "isFilterable";

    /// <summary>
    /// Database column type
    /// </summary>
    internal const string DatabaseColumnTypeAttribute = "type";

    /// <summary>
    /// Database host element for remote fuzzy database
    /// </summary>
    internal const string DatabaseHostElement = "host";

    /// <summary>
    /// Database port attribute
    /// </summary>
    internal const string DatabasePortAttribute = "port";

    /// <summary>
    /// Database mode attribute
    /// </summary>
    internal const string DatabaseModeAttribute = "mode";

    /// <summary>
    /// Recognition profiles element for main OCR engine
    /// </summary>
    internal const string RecognitionProfilesElement = "RecogProfiles";

    /// <summary>
    /// Recognition profile element for main OCR engine
    /// </summary>
    internal const string RecognitionProfileElement = "RecogProfile";

    /// <summary>
    /// Recognition profile class attribute
    /// </summary>
    internal const string RecogProfileClassAttribute = "Class";

    /// <summary>
    /// Document review method element
    /// </summary>
    internal const string DocumenReviewMethodElement = "strmeth";

    /// <summary>
    /// Document structure rule element
    /// </summary>
    internal const string DocumentStructRuleElement = "strucrul";

    /// <summary>
    /// Correction settings element
    /// </summary>
    internal const string CorrectionSettingsElement = "corrset";

    /// <summary>
    /// Table field column confirm required element
    /// </summary>
    internal const string TableFieldColumnConfirmElement = "confirm";

    /// <summary>
    /// Table field column always vailid element
    /// </summary>
    internal const string TableFieldColumnAlwaysValidElement = "colvalid";

    /// <summary>
    /// Table field column name element
    /// </summary>
    internal const string TableFieldColumnNameElement = "colname";

    /// <summary>
    /// Table model merged column identifier element
    /// </summary>
    internal const string TableModelColumn = "modcol";

    /// <summary>
    /// Table model merged column visibility element
    /// </summary>
    internal const string TableModelColunmVisible = "visible";

    /// <summary>
    /// Country sets element (for ML driver)
    /// </summary>
    internal const string CountrySet = "cntryset";

    /// <summary>
    /// Databases automatic update time span attribute
    /// </summary>
    internal const string DatabasesAutomaticUpdateTimeSpanAttribute = "DbAutoUpdateTimeSpan";

    /// <summary>
    /// Dictionaries automatic update time span attribute
    /// </summary>
    internal const string DictionariesAutomaticUpdateTimeSpanAttribute = "DictAutoUpdateTimeSpan";

    /// <summary>
    /// SKB verification mode for field
    /// </summary>
    internal const string FieldVerificationModeAttribute = "verMod";

    /// <summary>
    /// SKB typing mode for database field
    /// </summary>
    internal const string DatabaseFieldTypeAttribute = "ftype";

    /// <summary>
    /// XML element for training sets
    /// </summary>
    internal const string DocSetsElement = "DocSets";

    /// <summary>
    /// Folder path attribute for document-based classification training
    /// </summary>
    internal const string ClassifyTrainingSetPathAttribute = "CfiDocSet";

    /// <summary>
    /// Folder path attribute for extraction training
    /// </summary>
    internal const string ExtractTrainingSetPathAttribute = "ExtDocSet";

    /// <summary>
    /// Folder path attribute for table training
    /// </summary>
    internal const string TableTrainingSetPathAttribute = "TabDocSet";

    /// <summary>
    /// XML element for authentication credentials, e.g. for authenticated network share access
    /// </summary>
    internal const string CredentialsElement = "Credentials";

    /// <summary>
    /// XML attribute for the credential's user name
    /// </summary>
    internal const string CredentialUserNameAttribute = "UserName";

    /// <summary>
    /// XML attribute for the credential's password
    /// </summary>
    internal const string CredentialPasswordAttribute = "Password";

    /// <summary>
    /// Data object check sum XML attribute name, which is used to check transport data integrity
    /// </summary>
    public const string CheckSum = "checksm";

    /// <summary>
    /// Project file check sum XML attribute name, which stores check sum of whole project recalculated after
    /// the last save (is used to check that its contents have been changed by non-CEBPM tool).
    /// </summary>
    public const string ProjectCheckSum = "prjchecksum";

    /// <summary>
    /// Shown in Validation attribute name for [Advanced Validation]
    /// </summary>
    public const string AvailableForManualClassification = "ShInVal";

    /// <summary>
    /// XML element for substitution pairs for advanced validation
    /// </summary>
    public const string SubstitutionPairElement = "SubPair";

    /// <summary>
    /// XML attribute for enumerating validation forms at class-level non-recursively
    /// </summary>
    internal const string ValidationInstancesAttribute = "valinst";

    /// <summary>
    /// Online (incremental) learning settings element
    /// </summary>
    internal const string OnlineLearningSettingsElement = "skbsettings";

    /// <summary>
    /// Online (incremental) learning enabled attribute (common for classification and recognition)
    /// </summary>
    internal const string OnlineLearningEnabledAttribute = "enabled";

    /// <summary>
    /// Online (incremental) classification trainings settings element
    /// </summary>
    internal const string ClsOnlineLearningSettingsElement = "clsolsettings";

    /// <summary>
    /// Max classification trainings count attribute
    /// </summary>
    internal const string ClsOnlineLearningMaxSampleCountAttribute = "clsmaxcount";

    /// <summary>
    /// Online (incremental) classification trainings enabled attribute
    /// </summary>
    internal const string ClsOnlineLearningEnabledAttribute = "on-classification";

    /// <summary>
    /// Classification monitor target class identifier
    /// </summary>
    internal const string ClsOnlineLearningMonitorClassAttribute = "MonitorForClsOl";

    /// <summary>
    /// Incremental recognition trainings enabled attribute
    /// </summary>
    internal const string ExtractionOnlineLearningEnabledAttribute = "on-spe";

    /// <summary>
    /// Incremental recognition automatic training by sign of missing extractions attribute
    /// </summary>
    internal const string ExtractionOnlineLearningAutomaticTraining = "auto";

    /// <summary>
    /// Incremental recognition trainings max count attribute
    /// </summary>
    internal const string ExtractionOnlineLearningMaxSampleCountAttribute = "maxcount";

    /// <summary>
    /// Common classification settings element
    /// </summary>
    internal const string ClassificationSettingsElement = "clssettings";

    /// <summary>
    /// Default class for classification attribute
    /// </summary>
    internal const string DefaultClassificationAttribute = "DefCls";

    /// <summary>
    /// Layout-based classification attribute
    /// </summary>
    internal const string LayoutClassificationTypeAttribute = "LClsTp";

    /// <summary>
    /// Content-based classification attribute
    /// </summary>
    internal const string ContentClassificationTypeAttribute = "CClsTp";

    /// <summary>
    /// Classification type value for classification without pages
    /// </summary>
    internal const string ClassificationTypeNoPage = "2";

    /// <summary>
    /// Automatic generative AI classification settings attribute
    /// </summary>
    internal const string GenerativeAIClassificationTypeAttribute = "GClsTp";
}
