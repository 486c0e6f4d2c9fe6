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
        [EnumMember]
        None = 28677,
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
        [EnumMember]
        Boolean = 28683,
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
        [EnumMember]
        DateTime = 28692,
        [EnumMember]
        EntityDateTime = 28693,
        [EnumMember]
        ExpressionValue = 28694,
        [EnumMember]
        Simple = 28695,
        [EnumMember]
        CapturePage = 0x7ff6,
        // Members the repositories (017, 037, 054) name.
        AssetData = 32792,
        Attachment = 32793,
        BooleanType = 32794,
        BusinessData = 32795,
        CCMDataBackboneVariable = 32796,
        CSharpCaseBasedAssignmentVariable = 32797,
        CaptureDataSynchronization = 32798,
        CaptureDocumentData = 32799,
        CaptureObject = 32800,
        CaptureVerificationResults = 32801,
        CaseData = 32802,
        ChecklistItemVariable = 32803,
        ChecklistQueryVariable = 32804,
        ChecklistVariable = 32805,
        ComplexAsXml = 32806,
        ComplexDefinition = 32807,
        ComplexValue = 32808,
        ComplexVariable = 32809,
        CustomVariable = 32810,
        DataObjectVariable = 32811,
        DataSet = 32812,
        DateTimeFixed = 32813,
        DateTimeGMT = 32814,
        DateTimeGMTRounded = 32815,
        DesignTimeText = 32816,
        DocumentClassification = 32817,
        DocumentData = 32818,
        DocumentFolder = 32819,
        DocumentScanning = 32820,
        DocumentSystemField = 32821,
        DocumentVariable = 32822,
        Dynamic = 32823,
        EntityAttribute = 32824,
        EntityList = 32825,
        EntityVariable = 32826,
        ErrorCodes = 32827,
        Expression = 32828,
        ExternalProcessVariableId = 32829,
        Fax = 32830,
        File = 32831,
        FolderData = 32832,
        FolderSystemField = 32833,
        FolderVariable = 32834,
        Form = 32835,
        GlobalCaptureVar = 32836,
        GlobalDateTime = 32837,
        GlobalText = 32838,
        Group = 32839,
        InternalRegex = 32840,
        InternalRegexList = 32841,
        JSONDocument = 32842,
        JobCriticalData = 32843,
        JobVarEvent = 32844,
        JobVariable = 32845,
        Json = 32846,
        JsonExpressionVariable = 32847,
        LegacyDateTime = 32848,
        ListLong = 32849,
        ListString = 32850,
        ListTable = 32851,
        LongDate = 32852,
        MultipleChoice = 32853,
        Outcome = 32854,
        PendingCapture = 32855,
        ProcessCaptureVar = 32856,
        ProcessHeader_DO_NOT_USE = 32857,
        ProcessVariable = 32858,
        Regex = 32859,
        RegexList = 32860,
        ResourceSettings = 32861,
        SharedAssetData = 32862,
        SqlDateTime = 32863,
        StringFixed = 32864,
        StringVariable = 32865,
        SystemDynamicComplex = 32866,
        TextArea = 32867,
        Time = 32868,
        TorrovioXmlExpression = 32869,
        VarBytesLongString = 32870,
        VarDate = 32871,
        VarDateTime = 32872,
        VariableDefinition = 32873,
        XMLDocumentVariable = 32874,
        XMLExpression = 32875,
        XmlDocument = 32876,
        XmlExpressionVariable = 32877,
        XmlMemory = 32878,
        XmlVariable = 32879,
        XmlVariablePathElement = 32880,
        XmlVariables = 32881,
        ARRAY = Array,
        [EnumMember]
        ASDateTime = 32882,
        [EnumMember]
        ASString = 32883,
        [EnumMember]
        ArrayVariableType = 32884,
        [EnumMember]
        Asset = 32885,
        BOOLEAN = Boolean,
        [EnumMember]
        Batch = 32886,
        [EnumMember]
        BigDecimal = 32887,
        [EnumMember]
        BuildInVariable = 32888,
        [EnumMember]
        ByteArray = 32889,
        [EnumMember]
        Char = 32890,
        [EnumMember]
        Checkbox = 32891,
        [EnumMember]
        ChecklistData = 32892,
        [EnumMember]
        ChecklistVariableType = 32893,
        [EnumMember]
        ClassificationSystem = 32894,
        [EnumMember]
        ClientImage = 32895,
        [EnumMember]
        Combo = 32896,
        [EnumMember]
        ComplexDynamic = 32897,
        [EnumMember]
        ComplexJson = 32898,
        [EnumMember]
        ComplexVariableType = 32899,
        [EnumMember]
        ContinousInteger = 32900,
        [EnumMember]
        Custom = 32901,
        DATETIME = DateTime,
        [EnumMember]
        DCMDocument = 32902,
        DataBackBone = DataBackbone,
        [EnumMember]
        DataBackboneVariable = 32903,
        [EnumMember]
        DataObjectEntity = 32904,
        [EnumMember]
        DataObjectFieldFreeText = 32905,
        [EnumMember]
        DataObjectFieldText = 32906,
        [EnumMember]
        DataObjectFormContainer = 32907,
        [EnumMember]
        DataObjectListView = 32908,
        [EnumMember]
        DataObjectVariableType = 32909,
        [EnumMember]
        DataRuleTable = 32910,
        [EnumMember]
        DataSource = 32911,
        [EnumMember]
        DataVariable = 32912,
        [EnumMember]
        DateGXT = 32913,
        [EnumMember]
        DateNoTimeZone = 32914,
        [EnumMember]
        DateTimeOffset = 32915,
        [EnumMember]
        DocumentCollectionVariableType = 32916,
        [EnumMember]
        DocumentDataComposite = 32917,
        [EnumMember]
        DocumentSetDocument = 32918,
        [EnumMember]
        DocumentSetFOLDER = 32919,
        [EnumMember]
        DocumentSingle = 32920,
        [EnumMember]
        DocumentType = 32921,
        [EnumMember]
        DocumentVariableType = 32922,
        [EnumMember]
        EmailAddress = 32923,
        [EnumMember]
        EmailInputMessage = 32924,
        [EnumMember]
        EncryptedText = 32925,
        [EnumMember]
        EntityVariableType = 32926,
        [EnumMember]
        Epc = 32927,
        [EnumMember]
        ErrorCode = 32928,
        [EnumMember]
        Event = 32929,
        [EnumMember]
        ExtractionSystem = 32930,
        FLOAT = Float,
        [EnumMember]
        FileList = 32931,
        [EnumMember]
        Fixed = 32932,
        [EnumMember]
        FixedDecimal = 32933,
        [EnumMember]
        FolderFilter = 32934,
        [EnumMember]
        FolderList = 32935,
        [EnumMember]
        FolderObjectVariable = 32936,
        [EnumMember]
        FolderType = 32937,
        [EnumMember]
        FormField = 32938,
        [EnumMember]
        FormVariable = 32939,
        [EnumMember]
        GlobalVariable = 32940,
        [EnumMember]
        Guid = 32941,
        [EnumMember]
        HtmlString = 32942,
        [EnumMember]
        Image = 32943,
        [EnumMember]
        ImageFile = 32944,
        [EnumMember]
        Inherited = 32945,
        [EnumMember]
        Inset = 32946,
        [EnumMember]
        Instructions = 32947,
        [EnumMember]
        Int16 = 32948,
        [EnumMember]
        Int32 = 32949,
        [EnumMember]
        Integer = 32950,
        [EnumMember]
        Java = 32951,
        [EnumMember]
        Job = 32952,
        [EnumMember]
        JsonArray = 32953,
        [EnumMember]
        JsonObject = 32954,
        [EnumMember]
        JsonReference = 32955,
        [EnumMember]
        JsonSchemaString = 32956,
        [EnumMember]
        JsonString = 32957,
        [EnumMember]
        KeyValuePairList = 32958,
        [EnumMember]
        Large = 32959,
        [EnumMember]
        LargeText = 32960,
        [EnumMember]
        LastModified = 32961,
        [EnumMember]
        ListControl = 32962,
        [EnumMember]
        ListItem = 32963,
        [EnumMember]
        ListSimpleText = 32964,
        [EnumMember]
        LongInteger = 32965,
        [EnumMember]
        LongNumber = 32966,
        [EnumMember]
        LongString = 32967,
        [EnumMember]
        Lookup = 32968,
        [EnumMember]
        LookupVariable = 32969,
        [EnumMember]
        Memo = 32970,
        [EnumMember]
        MixedMediaAttachment = 32971,
        [EnumMember]
        Money = 32972,
        [EnumMember]
        MultiLineText = 32973,
        [EnumMember]
        MultiPicklistArray = 32974,
        [EnumMember]
        MultiTier = 32975,
        NUMBER = Number,
        [EnumMember]
        NotSpecified = 32976,
        [EnumMember]
        Null = 32977,
        [EnumMember]
        NumberInt32 = 32978,
        [EnumMember]
        Numeric = 32979,
        [EnumMember]
        PasswordRuleTable = 32980,
        [EnumMember]
        Percentage = 32981,
        [EnumMember]
        Picklist = 32982,
        [EnumMember]
        PicklistArray = 32983,
        [EnumMember]
        ProcessValue = 32984,
        [EnumMember]
        QuestionnaireResponse = 32985,
        [EnumMember]
        RatingNumber = 32986,
        [EnumMember]
        Real = 32987,
        [EnumMember]
        Realtime = 32988,
        [EnumMember]
        RecordVariableType = 32989,
        [EnumMember]
        RuntimeData = 32990,
        [EnumMember]
        RuntimeDataObject = 32991,
        STRING = String,
        [EnumMember]
        ShortNumber = 32992,
        [EnumMember]
        ShortNumeric = 32993,
        [EnumMember]
        ShortcutSelected = 32994,
        [EnumMember]
        StandardDateTime = 32995,
        [EnumMember]
        StandardDouble = 32996,
        [EnumMember]
        Static = 32997,
        [EnumMember]
        StringId = 32998,
        [EnumMember]
        StringList = 32999,
        [EnumMember]
        StructureTable = 33000,
        [EnumMember]
        StructuredDataType = 33001,
        [EnumMember]
        SupportList = 33002,
        [EnumMember]
        SystemDefaultVariable = 33003,
        [EnumMember]
        TargetNewDocumentId = 33004,
        [EnumMember]
        TargetNewFolderId = 33005,
        [EnumMember]
        TextArray = 33006,
        [EnumMember]
        TimeZone = 33007,
        [EnumMember]
        TranslatedText = 33008,
        [EnumMember]
        TriState = 33009,
        [EnumMember]
        TrueFalse = 33010,
        [EnumMember]
        TypeEncryptedString = 33011,
        [EnumMember]
        TypeString = 33012,
        [EnumMember]
        Undefined = 33013,
        [EnumMember]
        Unstructured = 33014,
        [EnumMember]
        Url = 33015,
        [EnumMember]
        WFData = 33016,
        [EnumMember]
        WholeNumber = 33017,
        [EnumMember]
        WideString = 33018,
        XML = Xml,
        [EnumMember]
        XMLIndex = 33019,
        [EnumMember]
        XmlAsString = 33020,
        [EnumMember]
        XmlVariableType = 33021,
        [EnumMember]
        YesNo = 33022,
        [EnumMember]
        Internal = 33023,
        [EnumMember]
        DataModel = 33024,
        [EnumMember]
        DocumentID = 33025,
        [EnumMember]
        FolderID = 33026,
    }
}
