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
        ObjectType = 32768,
        [EnumMember]
        Unknown = 32769,
        [EnumMember]
        DataTable = 32770,
        [EnumMember]
        DataList = 32771,
        [EnumMember]
        StringCollection = 32772,
        [EnumMember]
        None = 32773,
        [EnumMember]
        NullableInt32 = 32774,
        [EnumMember]
        NullableInt64 = 32775,
        [EnumMember]
        NullableInt16 = 32776,
        [EnumMember]
        NullableDecimal = 32777,
        [EnumMember]
        Reference = 32778,
        [EnumMember]
        Boolean = 32779,
        [EnumMember]
        Int = 32780,
        [EnumMember]
        Number = 32781,
        [EnumMember]
        Persona = 32782,
        [EnumMember]
        Table = 32783,
        [EnumMember]
        StringInIndexedFields = 32784,
        [EnumMember]
        VariableFolderName = 32785,
        [EnumMember]
        ComplexData = 32786,
        [EnumMember]
        DataField = 32787,
        [EnumMember]
        DateTime = 32788,
        [EnumMember]
        EntityDateTime = 32789,
        [EnumMember]
        ExpressionValue = 32790,
        [EnumMember]
        Simple = 32791,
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
    }
}
