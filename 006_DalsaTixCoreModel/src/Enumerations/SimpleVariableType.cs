namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    ///     Specifies the type of variable.
    /// </summary>
    [DataContract]
    public enum SimpleVariableType
    {
        /// <summary>
        /// Value representing boolean variable type
        /// </summary>
        [EnumMember]
        [Description("Bool")]
        Bool = (int)SPPDataType.Bool,

        /// <summary>
        /// Value representing Byte variable type
        /// </summary>
        [EnumMember]
        [Description("Byte")]
        Byte = (int)SPPDataType.Byte,

        /// <summary>
        /// Value representing Currency variable type
        /// </summary>
        [EnumMember]
        [Description("Currency")]
        Currency = (int)SPPDataType.Currency,

        /// <summary>
        /// Value representing Date variable type
        /// </summary>
        [EnumMember]
        [Description("Date")]
        Date = (int)SPPDataType.Date,

        /// <summary>
        /// Value representing Decimal variable type
        /// </summary>
        [EnumMember]
        [Description("Decimal")]
        Decimal = (int)SPPDataType.Decimal,

        /// <summary>
        /// Value representing Double variable type
        /// </summary>
        [EnumMember]
        [Description("Double")]
        Double = (int)SPPDataType.Double,

        /// <summary>
        /// Value representing Float variable type
        /// </summary>
        [EnumMember]
        [Description("Float")]
        Float = (int)SPPDataType.Float,

        /// <summary>
        /// Value representing Long variable type
        /// </summary>
        [EnumMember]
        [Description("Long")]
        Long = (int)SPPDataType.Long,

        /// <summary>
        /// Value representing Short variable type
        /// </summary>
        [EnumMember]
        [Description("Short")]
        Short = (int)SPPDataType.Short,

        /// <summary>
        /// Value representing String variable type
        /// </summary>
        [EnumMember]
        [Description("String")]
        String = (int)SPPDataType.BinaryString,

        /// <summary>
        /// Value representing Xml variable type
        /// </summary>
        [EnumMember]
        [Description("Xml")]
        Xml = (int)SPPDataType.XML,

        /// <summary>
        /// Value representing System variable type
        /// </summary>
        [EnumMember]
        [Description("System")]
        System = 1,

        /// <summary>
        /// Value representing ObjectInstance variable type
        /// </summary>
        [EnumMember]
        [Description("Object Instance")]
        ObjectInstance = 9,

        /// <summary>
        /// Value representing Complex variable type
        /// </summary>
        [EnumMember]
        [Description("Complex")]
        Complex = (int)SPPDataType.DynamicComplex,

        /// <summary>
        /// Value representing Dynamic DynamicComplex variable type
        /// </summary>
        [EnumMember]
        [Description("Dynamic Complex")]
        DynamicComplex = 16,

        /// <summary>
        /// Value representing Xml expression variable type
        /// </summary>
        [EnumMember]
        [Description("Xml Expression")]
        XmlExpression = 32766,

        /// <summary>
        /// Value representing invalid variable type
        /// </summary>
        [EnumMember]
        [Description("Invalid Varible Type")]
        InvalidVariableType = 0,

        /// <summary>
        /// Value representing checklist variable type
        /// </summary>
        [EnumMember]
        [Description("Checklist")]
        Checklist = 32764,

        /// <summary>
        /// Value representing nullabale date variable type
        /// </summary>
        [EnumMember]
        [Description("Nullable Date")]
        NullableDate = 32763,

        /// <summary>
        /// Value representing nullable string variable type
        /// </summary>
        [EnumMember]
        [Description("Nullable String")]
        NullableString = 32762,

        /// <summary>
        ///     Value representing entity.
        /// </summary>
        [EnumMember]
        [Description("Entity")]
        Entity = 32761,

        /// <summary>
        ///     Value representing Document variable type.
        /// </summary>
        [EnumMember]
        [Description("Document variable")]
        Document = 32760,

        /// <summary>
        ///     Value representing folder.
        /// </summary>
        [EnumMember]
        [Description("Folder variable")]
        Folder = 32759,

        /// <summary>
        /// Value representing data backbone variable type
        /// </summary>
        [EnumMember]
        [Description("Data Backbone")]
        DataBackbone = 32750,

        /// <summary>
        /// Value representing json expression variable type
        /// </summary>
        [EnumMember]
        [Description("Json Expression")]
        JsonExpression = 32749,

        /// <summary>
        /// Value representing Data object variable type
        /// </summary>
        [EnumMember]
        [Description("Data object")]
        DataObject = (int)SPPDataType.DataObject,
        [EnumMember]
        CURRENCY = Currency,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Attachment = 32768,
        [EnumMember]
        Attachment_List = 32769,
        [EnumMember]
        Blob = 32770,
        [EnumMember]
        Boolean = Bool,
        [EnumMember]
        ComplexDefinition = 32772,
        [EnumMember]
        DateAndTime = 32773,
        [EnumMember]
        DateTime = 32774,
        [EnumMember]
        HtmlVariable = 32775,
        [EnumMember]
        IntelligentDate = 32776,
        [EnumMember]
        IntelligentTime = 32777,
        [EnumMember]
        JSONString = 32778,
        [EnumMember]
        LargeStringType = 32779,
        [EnumMember]
        List = 32780,
        [EnumMember]
        LocalDate = 32781,
        [EnumMember]
        None = 32782,
        [EnumMember]
        Report = 32783,
        [EnumMember]
        TimeZoneDate = 32784,
        [EnumMember]
        XmlDocument = 32786,
        [EnumMember]
        XmlSchemaDocument = 32787,
        [EnumMember]
        Authentication = 32767,
        [EnumMember]
        Form = 32788,
        [EnumMember]
        HttpRequest = 32789,
        [EnumMember]
        CurrencyAmount = Currency,
        [EnumMember]
        EntityVariable = Entity,
        [EnumMember]
        ErrorCodeVariable = 32792,
        [EnumMember]
        Numeric = 32793,
        [EnumMember]
        ShortcutSelected = 32794,
        // The names the digital assistant gives the data object and string types.
        [EnumMember]
        VariableTypeObject = DataObject,
        [EnumMember]
        VariableTypeString = String,
        [EnumMember]
        [Description("Document Type Id")]
        DocumentTypeId = 32797,
        [EnumMember]
        [Description("Folder Type Id")]
        FolderTypeId = 32798,
    }
}
