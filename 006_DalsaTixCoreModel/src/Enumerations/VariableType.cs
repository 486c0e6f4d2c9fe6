/*
 * Defines the numeric type codes for variables as a data contract whose members serialize by name.
 * The low codes run from Empty 0 to Byte 17, with RobotHandler to MethodParameters at 120 to 122.
 * Array sits at 2000, Complex at 0x2004, and a block counts down from Xml 0x7fff. Most members
 * form runs of explicit decimal codes starting at 28672, 29500 and 32768. Many members are aliases
 * that reuse an earlier code, so one number can carry several names, and stored codes stay
 * meaningful only while existing numbers are left unchanged.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration type for variable
    /// </summary>
    [DataContract]
    public enum VariableType
    {
        /// <summary>
        /// Empty variable
        /// </summary>
        [EnumMember]
        Empty = 0,

        /// <summary>
        /// System variable
        /// </summary>
        [EnumMember]
        System = 1,

        /// <summary>
        /// The short
        /// </summary>
        [EnumMember]
        Short = 2,

        /// <summary>
        /// The long
        /// </summary>
        [EnumMember]
        Long = 3,

        /// <summary>
        /// The float
        /// </summary>
        [EnumMember]
        Float = 4,

        /// <summary>
        /// The double
        /// </summary>
        [EnumMember]
        Double = 5,

        /// <summary>
        /// The currency
        /// </summary>
        [EnumMember]
        Currency = 6,

        /// <summary>
        /// The date
        /// </summary>
        [EnumMember]
        Date = 7,

        /// <summary>
        /// The string
        /// </summary>
        [EnumMember]
        String = 8,

        /// <summary>
        /// The dispatch
        /// </summary>
        [EnumMember]
        Dispatch = 9,

        /// <summary>
        /// The bool
        /// </summary>
        [EnumMember]
        Bool = 11,

        /// <summary>
        /// The byte
        /// </summary>
        [EnumMember]
        Byte = 17,

        /// <summary>
        /// The decimal
        /// </summary>
        [EnumMember]
        Decimal = 14,

        /// <summary>
        /// The variant
        /// </summary>
        [EnumMember]
        Variant = 12,

        /// <summary>
        /// The array
        /// </summary>
        [EnumMember]
        Array = 2000,

        /// <summary>
        /// The 0x2004 - complex or object
        /// </summary>
        [EnumMember]
        Complex = 0x2004,

        /// <summary>
        /// The 0x7fff - xml
        /// </summary>
        [EnumMember]
        Xml = 0x7fff,

        /// <summary>
        /// The 0x7ffe - xmlexpression
        /// </summary>
        [EnumMember]
        XmlExpression = 0x7ffe,

        /// <summary>
        /// The 0x7ffd - text
        /// </summary>
        [EnumMember]
        Text = 0x7ffd,

        /// <summary>
        /// The 0x7ffc - checklist
        /// </summary>
        [EnumMember]
        Checklist = 0x7ffc,

        /// <summary>
        /// The 0x7ffb - nullable date
        /// </summary>
        [EnumMember]
        NullableDate = 0x7ffb,

        /// <summary>
        /// The 0x7ffa - nullable string
        /// </summary>
        [EnumMember]
        NullableString = 0x7ffa,

        /// <summary>
        /// The 0x7ff9 - entity
        /// </summary>
        [EnumMember]
        Entity = 0x7ff9,

        /// <summary>
        /// The 0x7ff8 - document
        /// </summary>
        [EnumMember]
        Document = 0x7ff8,

        /// <summary>
        /// The 0x7ff7 - folder
        /// </summary>
        [EnumMember]
        Folder = 0x7ff7,

        /// <summary>
        /// The 0x7fee - data backbone
        /// </summary>
        [EnumMember]
        DataBackbone = 0x7fee,

        /// <summary>
        /// The 0x7fed - json expression
        /// </summary>
        [EnumMember]
        JsonExpression = 0x7fed,

        /// <summary>
        /// The 0x7fec - data object
        /// </summary>
        [EnumMember]
        DataObject = 0x7fec,

        /// <summary>
        /// The 0x7feb - data model list field
        /// </summary>
        [EnumMember]
        DataModelListField = 0x7feb,

        /// <summary>
        /// The 0x78 - robot handler
        /// </summary>
        [EnumMember]
        RobotHandler = 0x78, //120

        /// <summary>
        /// The 0x79 - controller handler
        /// </summary>
        [EnumMember]
        ControllerHandler = 0x79, //121

        /// <summary>
        /// The 0x7a - method parameters
        /// </summary>
        [EnumMember]
        MethodParameters = 0x7a, //122
        /// <summary>
        /// ObjectType opens the first decimal run at 28672 (0x7000), well below DataModelListField
        /// 0x7feb, the lowest of the hex block. Up to Simple (28695), each member takes the next
        /// number unless it aliases an earlier code.
        /// </summary>
        [EnumMember]
        ObjectType = 28672,
        [EnumMember]
        Unknown = 28673,
        [EnumMember]
        DataTable = 28674,
        [EnumMember]
        DataList = 28675,
        [EnumMember]
        StringCollection = 28676,
        /// <summary>
        /// None = Empty gives 0 a second name and takes the 28677 position, so 28677 is undefined
        /// between StringCollection and NullableInt32.
        /// </summary>
        [EnumMember]
        None = Empty,
        [EnumMember]
        NullableInt32 = 28678,
        [EnumMember]
        NullableInt64 = 28679,
        [EnumMember]
        NullableInt16 = 28680,
        [EnumMember]
        NullableDecimal = 28681,
        [EnumMember]
        Reference = 28682,
        /// <summary>
        /// Boolean reuses Bool (11) and is not BOOLEAN (28791) or BooleanType (28698); since names
        /// here differ only by case, parse them case-sensitively.
        /// </summary>
        [EnumMember]
        Boolean = Bool,
        [EnumMember]
        Int = 28684,
        [EnumMember]
        Number = 28685,
        [EnumMember]
        Persona = 28686,
        [EnumMember]
        Table = 28687,
        [EnumMember]
        StringInIndexedFields = 28688,
        [EnumMember]
        VariableFolderName = 28689,
        [EnumMember]
        ComplexData = 28690,
        [EnumMember]
        DataField = 28691,
        /// <summary>
        /// DateTime resolves to Date (7), while DATETIME further down is the separate code 28808.
        /// </summary>
        [EnumMember]
        DateTime = Date,
        [EnumMember]
        EntityDateTime = 28693,
        [EnumMember]
        ExpressionValue = 28694,
        [EnumMember]
        Simple = 28695,
        /// <summary>
        /// CapturePage is 0x7ff6 (32758), just below Folder 0x7ff7 in the hex block; the decimal
        /// run resumes at 28696 on the next member.
        /// </summary>
        [EnumMember]
        CapturePage = 0x7ff6,
        // Members the repositories (017, 037, 054) name. Their values fit the Int16 VAR_TYPE column.
        [EnumMember] AssetData = 28696,
        [EnumMember] Attachment = 28697,
        [EnumMember] BooleanType = 28698,
        [EnumMember] BusinessData = 28699,
        [EnumMember] CCMDataBackboneVariable = 28700,
        [EnumMember] CSharpCaseBasedAssignmentVariable = 28701,
        [EnumMember] CaptureDataSynchronization = 28702,
        [EnumMember] CaptureDocumentData = 28703,
        [EnumMember] CaptureObject = 28704,
        [EnumMember] CaptureVerificationResults = 28705,
        [EnumMember] CaseData = 28706,
        /// <summary>
        /// ChecklistItemVariable, ChecklistQueryVariable and ChecklistVariable all equal Checklist
        /// (0x7ffc), so 28707 to 28709 hold no member and a cast from those integers gives an
        /// undefined value.
        /// </summary>
        [EnumMember] ChecklistItemVariable = Checklist,
        [EnumMember] ChecklistQueryVariable = Checklist,
        [EnumMember] ChecklistVariable = Checklist,
        [EnumMember] ComplexAsXml = 28710,
        [EnumMember] ComplexDefinition = 28711,
        /// <summary>
        /// ComplexValue and Dynamic both equal Complex (0x2004, that is 8196), so their positions
        /// 28712 and 28727 stay unused.
        /// </summary>
        [EnumMember] ComplexValue = Complex,
        [EnumMember] ComplexVariable = 28713,
        [EnumMember] CustomVariable = 28714,
        [EnumMember] DataObjectVariable = 28715,
        [EnumMember] DataSet = 28716,
        [EnumMember] DateTimeFixed = 28717,
        [EnumMember] DateTimeGMT = 28718,
        [EnumMember] DateTimeGMTRounded = 28719,
        [EnumMember] DesignTimeText = 28720,
        [EnumMember] DocumentClassification = 28721,
        [EnumMember] DocumentData = 28722,
        [EnumMember] DocumentFolder = 28723,
        [EnumMember] DocumentScanning = 28724,
        [EnumMember] DocumentSystemField = 28725,
        [EnumMember] DocumentVariable = 28726,
        [EnumMember] Dynamic = Complex,
        [EnumMember] EntityAttribute = 28728,
        [EnumMember] EntityList = 28729,
        [EnumMember] EntityVariable = 28730,
        [EnumMember] ErrorCodes = 28731,
        [EnumMember] Expression = 28732,
        [EnumMember] ExternalProcessVariableId = 28733,
        [EnumMember] Fax = 28734,
        [EnumMember] File = 28735,
        [EnumMember] FolderData = 28736,
        [EnumMember] FolderSystemField = 28737,
        [EnumMember] FolderVariable = 28738,
        [EnumMember] Form = 28739,
        [EnumMember] GlobalCaptureVar = 28740,
        [EnumMember] GlobalDateTime = 28741,
        [EnumMember] GlobalText = 28742,
        [EnumMember] Group = 28743,
        [EnumMember] InternalRegex = 28744,
        [EnumMember] InternalRegexList = 28745,
        [EnumMember] JSONDocument = 28746,
        [EnumMember] JobCriticalData = 28747,
        [EnumMember] JobVarEvent = 28748,
        [EnumMember] JobVariable = 28749,
        [EnumMember] Json = 28750,
        [EnumMember] JsonExpressionVariable = 28751,
        [EnumMember] LegacyDateTime = 28752,
        [EnumMember] ListLong = 28753,
        [EnumMember] ListString = 28754,
        [EnumMember] ListTable = 28755,
        [EnumMember] LongDate = 28756,
        [EnumMember] MultipleChoice = 28757,
        [EnumMember] Outcome = 28758,
        [EnumMember] PendingCapture = 28759,
        [EnumMember] ProcessCaptureVar = 28760,
        [EnumMember] ProcessHeader_DO_NOT_USE = 28761,
        [EnumMember] ProcessVariable = 28762,
        [EnumMember] Regex = 28763,
        [EnumMember] RegexList = 28764,
        [EnumMember] ResourceSettings = 28765,
        [EnumMember] SharedAssetData = 28766,
        [EnumMember] SqlDateTime = 28767,
        [EnumMember] StringFixed = 28768,
        [EnumMember] StringVariable = 28769,
        [EnumMember] SystemDynamicComplex = 28770,
        [EnumMember] TextArea = 28771,
        [EnumMember] Time = 28772,
        [EnumMember] TorrovioXmlExpression = 28773,
        [EnumMember] VarBytesLongString = 28774,
        [EnumMember] VarDate = 28775,
        [EnumMember] VarDateTime = 28776,
        [EnumMember] VariableDefinition = 28777,
        [EnumMember] XMLDocumentVariable = 28778,
        /// <summary>
        /// XmlDocument takes 28780 after XMLDocumentVariable 28778, so 28779 carries no member even
        /// though no alias sits there.
        /// </summary>
        [EnumMember] XmlDocument = 28780,
        [EnumMember] XmlExpressionVariable = 28781,
        /// <summary>
        /// XmlMemory is another name for Xml (0x7fff, 32767), the top of the hex block.
        /// </summary>
        [EnumMember] XmlMemory = Xml,
        [EnumMember] XmlVariable = 28783,
        [EnumMember] XmlVariablePathElement = 28784,
        [EnumMember] XmlVariables = 28785,
        /// <summary>
        /// ASDateTime is 28787 after XmlVariables 28785, leaving 28786 unused.
        /// </summary>
        [EnumMember]
        ASDateTime = 28787,
        [EnumMember]
        ASString = 28788,
        /// <summary>
        /// ArrayVariableType equals Array (2000), the only code between MethodParameters (122) and
        /// Complex (8196).
        /// </summary>
        [EnumMember]
        ArrayVariableType = Array,
        [EnumMember]
        Asset = 28790,
        [EnumMember] BOOLEAN = 28791,
        [EnumMember]
        Batch = 28792,
        [EnumMember]
        BigDecimal = 28793,
        [EnumMember]
        BuildInVariable = 28794,
        [EnumMember]
        ByteArray = 28795,
        [EnumMember]
        Char = 28796,
        [EnumMember]
        Checkbox = Bool,
        [EnumMember]
        ChecklistData = Checklist,
        [EnumMember]
        ChecklistVariableType = Checklist,
        [EnumMember]
        ClassificationSystem = 28800,
        [EnumMember]
        ClientImage = 28801,
        [EnumMember]
        Combo = 28802,
        [EnumMember]
        ComplexDynamic = 28803,
        /// <summary>
        /// ComplexJson and ComplexVariableType also equal Complex, so five names share 8196;
        /// ComplexDynamic and ComplexVariable have codes of their own.
        /// </summary>
        [EnumMember]
        ComplexJson = Complex,
        [EnumMember]
        ComplexVariableType = Complex,
        [EnumMember]
        ContinousInteger = 28806,
        [EnumMember]
        Custom = 28807,
        /// <summary>
        /// DATETIME is its own code 28808, distinct from DateTime, which equals Date (7).
        /// </summary>
        [EnumMember] DATETIME = 28808,
        [EnumMember]
        DCMDocument = 28809,
        /// <summary>
        /// DataBackboneVariable jumps to 28811 after DCMDocument 28809, leaving 28810 unused; it is
        /// also distinct from DataBackbone (0x7fee).
        /// </summary>
        [EnumMember]
        DataBackboneVariable = 28811,
        [EnumMember]
        DataObjectEntity = 28812,
        [EnumMember]
        DataObjectFieldFreeText = 28813,
        [EnumMember]
        DataObjectFieldText = 28814,
        [EnumMember]
        DataObjectFormContainer = 28815,
        [EnumMember]
        DataObjectListView = 28816,
        /// <summary>
        /// DataObjectVariableType equals DataObject (0x7fec) and is not DataObjectVariable (28715),
        /// which is a separate code.
        /// </summary>
        [EnumMember]
        DataObjectVariableType = DataObject,
        [EnumMember]
        DataRuleTable = 28818,
        [EnumMember]
        DataSource = 28819,
        [EnumMember]
        DataVariable = 28820,
        [EnumMember]
        DateGXT = 28821,
        [EnumMember]
        DateNoTimeZone = 28822,
        [EnumMember]
        DateTimeOffset = 28823,
        /// <summary>
        /// DocumentCollectionVariableType and FolderType equal Folder (0x7ff7), and DocumentType
        /// and DocumentVariableType equal Document (0x7ff8), so none of these four names has a code
        /// of its own.
        /// </summary>
        [EnumMember]
        DocumentCollectionVariableType = Folder,
        [EnumMember]
        DocumentDataComposite = 28825,
        [EnumMember]
        DocumentSetDocument = 28826,
        [EnumMember]
        DocumentSetFOLDER = 28827,
        [EnumMember]
        DocumentSingle = 28828,
        [EnumMember]
        DocumentType = Document,
        [EnumMember]
        DocumentVariableType = Document,
        [EnumMember]
        EmailAddress = 28831,
        [EnumMember]
        EmailInputMessage = 28832,
        [EnumMember]
        EncryptedText = 28833,
        /// <summary>
        /// EntityVariableType equals Entity (0x7ff9), unlike EntityVariable (28730), which has its
        /// own code.
        /// </summary>
        [EnumMember]
        EntityVariableType = Entity,
        [EnumMember]
        Epc = 28835,
        [EnumMember]
        ErrorCode = 28836,
        [EnumMember]
        Event = 28837,
        [EnumMember]
        ExtractionSystem = 28838,
        /// <summary>
        /// FileList is 28840 after ExtractionSystem 28838, leaving 28839 unused; File (28735) is a
        /// separate code.
        /// </summary>
        [EnumMember]
        FileList = 28840,
        [EnumMember]
        Fixed = 28841,
        /// <summary>
        /// FixedDecimal equals Decimal (14), while Fixed just above is the separate code 28841.
        /// </summary>
        [EnumMember]
        FixedDecimal = Decimal,
        [EnumMember]
        FolderFilter = 28843,
        [EnumMember]
        FolderList = 28844,
        [EnumMember]
        FolderObjectVariable = 28845,
        [EnumMember]
        FolderType = Folder,
        [EnumMember]
        FormField = 28847,
        [EnumMember]
        FormVariable = 28848,
        [EnumMember]
        GlobalVariable = 28849,
        [EnumMember]
        Guid = 28850,
        [EnumMember]
        HtmlString = 28851,
        [EnumMember]
        Image = 28852,
        [EnumMember]
        ImageFile = 28853,
        [EnumMember]
        Inherited = 28854,
        [EnumMember]
        Inset = 28855,
        [EnumMember]
        Instructions = 28856,
        /// <summary>
        /// Int16 and Integer both equal Short (2), and Int32 and LongInteger equal Long (3). These
        /// initializers name members of this enum, so Int16 and Int32 here are enum members, and
        /// Int64 below is the separate code 29509.
        /// </summary>
        [EnumMember]
        Int16 = Short,
        [EnumMember]
        Int32 = Long,
        [EnumMember]
        Integer = Short,
        [EnumMember]
        Java = 28860,
        [EnumMember]
        Job = 28861,
        [EnumMember]
        JsonArray = 28862,
        [EnumMember]
        JsonObject = 28863,
        [EnumMember]
        JsonReference = 28864,
        [EnumMember]
        JsonSchemaString = 28865,
        [EnumMember]
        JsonString = 28866,
        [EnumMember]
        KeyValuePairList = 28867,
        [EnumMember]
        Large = 28868,
        [EnumMember]
        LargeText = 28869,
        [EnumMember]
        LastModified = 28870,
        [EnumMember]
        ListControl = 28871,
        [EnumMember]
        ListItem = 28872,
        [EnumMember]
        ListSimpleText = 28873,
        [EnumMember]
        LongInteger = Long,
        [EnumMember]
        LongNumber = 28875,
        [EnumMember]
        LongString = 28876,
        [EnumMember]
        Lookup = 28877,
        [EnumMember]
        LookupVariable = 28878,
        [EnumMember]
        Memo = 28879,
        [EnumMember]
        MixedMediaAttachment = 28880,
        /// <summary>
        /// Money equals Currency (6).
        /// </summary>
        [EnumMember]
        Money = Currency,
        [EnumMember]
        MultiLineText = 28882,
        [EnumMember]
        MultiPicklistArray = 28883,
        [EnumMember]
        MultiTier = 28884,
        /// <summary>
        /// NUMBER is 28885, separate from Number (28685), NumberInt32 (28888) and Numeric (28889).
        /// </summary>
        [EnumMember] NUMBER = 28885,
        /// <summary>
        /// NotSpecified is a third name for 0, beside Empty and None, so default(VariableType) can
        /// print as any of the three.
        /// </summary>
        [EnumMember]
        NotSpecified = Empty,
        [EnumMember]
        Null = 28887,
        [EnumMember]
        NumberInt32 = 28888,
        [EnumMember]
        Numeric = 28889,
        [EnumMember]
        PasswordRuleTable = 28890,
        [EnumMember]
        Percentage = 28891,
        [EnumMember]
        Picklist = 28892,
        [EnumMember]
        PicklistArray = 28893,
        [EnumMember]
        ProcessValue = 28894,
        [EnumMember]
        QuestionnaireResponse = 28895,
        [EnumMember]
        RatingNumber = 28896,
        /// <summary>
        /// Real equals Double (5).
        /// </summary>
        [EnumMember]
        Real = Double,
        [EnumMember]
        Realtime = 28898,
        [EnumMember]
        RecordVariableType = 28899,
        [EnumMember]
        RuntimeData = 28900,
        [EnumMember]
        RuntimeDataObject = 28901,
        /// <summary>
        /// ShortNumber is 28903 after RuntimeDataObject 28901, leaving 28902 unused.
        /// </summary>
        [EnumMember]
        ShortNumber = 28903,
        [EnumMember]
        ShortNumeric = 28904,
        [EnumMember]
        ShortcutSelected = 28905,
        [EnumMember]
        StandardDateTime = 28906,
        [EnumMember]
        StandardDouble = 28907,
        /// <summary>
        /// Static equals the System member declared near the top (1); inside this enum body System
        /// names that member.
        /// </summary>
        [EnumMember]
        Static = System,
        [EnumMember]
        StringId = 28909,
        [EnumMember]
        StringList = 28910,
        [EnumMember]
        StructureTable = 28911,
        [EnumMember]
        StructuredDataType = 28912,
        [EnumMember]
        SupportList = 28913,
        [EnumMember]
        SystemDefaultVariable = 28914,
        [EnumMember]
        TargetNewDocumentId = 28915,
        [EnumMember]
        TargetNewFolderId = 28916,
        [EnumMember]
        TextArray = 28917,
        [EnumMember]
        TimeZone = 28918,
        [EnumMember]
        TranslatedText = 28919,
        [EnumMember]
        TriState = 28920,
        /// <summary>
        /// TrueFalse and Checkbox both equal Bool, so with Boolean four names share 11.
        /// </summary>
        [EnumMember]
        TrueFalse = Bool,
        [EnumMember]
        TypeEncryptedString = 28922,
        /// <summary>
        /// TypeString and Unstructured below both equal String (8).
        /// </summary>
        [EnumMember]
        TypeString = String,
        [EnumMember]
        Undefined = 28924,
        [EnumMember]
        Unstructured = String,
        [EnumMember]
        Url = 28926,
        [EnumMember]
        WFData = 28927,
        [EnumMember]
        WholeNumber = 28928,
        [EnumMember]
        WideString = 28929,
        /// <summary>
        /// XMLIndex is 28931 after WideString 28929, leaving 28930 unused.
        /// </summary>
        [EnumMember]
        XMLIndex = 28931,
        [EnumMember]
        XmlAsString = 28932,
        [EnumMember]
        XmlVariableType = Xml,
        [EnumMember]
        YesNo = 28934,
        [EnumMember]
        Internal = 28935,
        [EnumMember]
        DataModel = 28936,
        [EnumMember]
        DocumentID = 28937,
        [EnumMember]
        FolderID = 28938,
        /// <summary>
        /// CompositeJson to Choice (28939 to 28942) close the 28672 run, so the next free number
        /// there is 28943.
        /// </summary>
        [EnumMember] CompositeJson = 28939,
        [EnumMember] XmlType = 28940,
        [EnumMember] CaptureDocumentVariableDataTypeId = 28941,
        [EnumMember] Choice = 28942,
        /// <summary>
        /// TextVariable starts the second decimal run at 29500, leaving 28943 to 29499 free.
        /// </summary>
        [EnumMember]
        TextVariable = 29500,
        [EnumMember]
        OutcomeVariable = 29501,
        [EnumMember]
        MapVariable = 29502,
        [EnumMember]
        LogVariable = 29503,
        [EnumMember]
        ScriptVariable = 29504,
        [EnumMember]
        FullEntity = 29505,
        [EnumMember]
        DataModelVariable = 29506,
        [EnumMember]
        Trigger = 29507,
        [EnumMember]
        TriggerResponse = 29508,
        [EnumMember]
        Int64 = 29509,
        [EnumMember]
        Identifier = 29510,
        [EnumMember]
        TimeSpan = 29511,
        [EnumMember]
        MemoField = 29512,
        /// <summary>
        /// DateTimeWithTimeZone starts the third run at 32768, one above Xml (32767), past the
        /// whole descending hex block.
        /// </summary>
        [EnumMember]
        DateTimeWithTimeZone = 32768,
        [EnumMember]
        Global = 32769,
        [EnumMember]
        ImageScan = 32770,
        [EnumMember]
        TaskAssign = 32771,
        [EnumMember]
        Template = 32772,
        [EnumMember]
        UnnamedComplex = 32773,
        [EnumMember]
        World = 32774,
        /// <summary>
        /// Data returns to the 29500 run with 29513, right after MemoField 29512, while Password
        /// below continues the 32768 run at 32775; the two runs interleave from here to the end.
        /// </summary>
        [EnumMember]
        Data = 29513,
        [EnumMember] Password = 32775,
        [EnumMember]
        EncryptedString = 29514,
        [EnumMember]
        HttpHeaders = 29515,
        [EnumMember]
        EncryptedHttpHeaders = 29516,
        [EnumMember]
        RecognizedPage = 29517,
        /// <summary>
        /// RecognizedDocument (29518) is the highest code in the 29500 run, so the next free one
        /// there is 29519.
        /// </summary>
        [EnumMember]
        RecognizedDocument = 29518,
        /// <summary>
        /// ChecklistValue is the seventh name for Checklist (0x7ffc), after the three
        /// Checklist*Variable aliases, ChecklistData and ChecklistVariableType.
        /// </summary>
        [EnumMember]
        ChecklistValue = Checklist,
        [EnumMember]
        DataModelData = 32776,
        [EnumMember]
        XmlDocAttribute = 32777,
        [EnumMember]
        Small = 32778,
        /// <summary>
        /// DisplayDateTime (32779) is the highest code in the enum and the last of the 32768 run; a
        /// member appended after it without an initializer would take 32780.
        /// </summary>
        [EnumMember]
        DisplayDateTime = 32779,
    }
}
