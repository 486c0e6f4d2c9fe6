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
        Simple = 32791
    }
}
