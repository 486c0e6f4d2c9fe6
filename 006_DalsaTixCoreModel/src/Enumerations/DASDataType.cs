namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes different types of the input data
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DASDataType
    {
        /// <summary>
        /// denotes string input data type
        /// </summary>
        [System.ComponentModel.Description("String")]
        [System.Runtime.Serialization.EnumMember]
        String,

        /// <summary>
        /// denotes datetime input data type
        /// </summary>
        [System.ComponentModel.Description("DateTime")]
        [System.Runtime.Serialization.EnumMember]
        DateTime,

        /// <summary>
        /// denotes numeric input data type
        /// </summary>
        [System.ComponentModel.Description("Numeric")]
        [System.Runtime.Serialization.EnumMember]
        Numeric,

        /// <summary>
        /// denotes binary input data type
        /// </summary>
        [System.ComponentModel.Description("Binary")]
        [System.Runtime.Serialization.EnumMember]
        Binary,

        /// <summary>
        /// denotes boolean input data type
        /// </summary>
        [System.ComponentModel.Description("Boolean")]
        [System.Runtime.Serialization.EnumMember]
        Boolean,

        /// <summary>
        /// denotes other input data type
        /// </summary>
        [System.ComponentModel.Description("Other")]
        [System.Runtime.Serialization.EnumMember]
        Other,

        /// <summary>
        /// denotes text input data type
        /// </summary>
        [System.ComponentModel.Description("Text")]
        [System.Runtime.Serialization.EnumMember]
        Text,

        /// <summary>
        /// denotes guid input data type
        /// </summary>
        [System.ComponentModel.Description("GUID")]
        [System.Runtime.Serialization.EnumMember]
        GUID,

        /// <summary>
        /// denotes smallint input data type
        /// </summary>
        [System.ComponentModel.Description("SmallInt")]
        [System.Runtime.Serialization.EnumMember]
        SmallInt,

        /// <summary>
        /// denotes integer input data type
        /// </summary>
        [System.ComponentModel.Description("Integer")]
        [System.Runtime.Serialization.EnumMember]
        Integer,

        /// <summary>
        /// denotes single input data type
        /// </summary>
        [System.ComponentModel.Description("Single")]
        [System.Runtime.Serialization.EnumMember]
        Single,

        /// <summary>
        /// denotes double input data type
        /// </summary>
        [System.ComponentModel.Description("Double")]
        [System.Runtime.Serialization.EnumMember]
        Double,

        /// <summary>
        /// denotes money input data type
        /// </summary>
        [System.ComponentModel.Description("Money")]
        [System.Runtime.Serialization.EnumMember]
        Money,

        /// <summary>
        /// denotes bstr input data type
        /// </summary>
        [System.ComponentModel.Description("Bstr")]
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        Bstr,

        /// <summary>
        /// denotes decimal input data type
        /// </summary>
        [System.ComponentModel.Description("Decimal")]
        [System.Runtime.Serialization.EnumMember]
        Decimal,

        /// <summary>
        /// denotes tinyint input data type
        /// </summary>
        [System.ComponentModel.Description("TinyInt")]
        [System.Runtime.Serialization.EnumMember]
        TinyInt,

        /// <summary>
        /// denotes utinyint input data type
        /// </summary>
        [System.ComponentModel.Description("UTinyInt")]
        [System.Runtime.Serialization.EnumMember]
        UTinyInt,

        /// <summary>
        /// denotes usmallint input data type
        /// </summary>
        [System.ComponentModel.Description("USmallInt")]
        [System.Runtime.Serialization.EnumMember]
        USmallInt,

        /// <summary>
        /// denotes uint input data type
        /// </summary>
        [System.ComponentModel.Description("UInt")]
        [System.Runtime.Serialization.EnumMember]
        UInt,

        /// <summary>
        /// denotes bigint input data type
        /// </summary>
        [System.ComponentModel.Description("BigInt")]
        [System.Runtime.Serialization.EnumMember]
        BigInt,

        /// <summary>
        /// denotes ubigint input data type
        /// </summary>
        [System.ComponentModel.Description("UBigInt")]
        [System.Runtime.Serialization.EnumMember]
        UBigInt,

        /// <summary>
        /// denotes wstring input data type
        /// </summary>
        [System.ComponentModel.Description("WString")]
        [System.Runtime.Serialization.EnumMember]
        WString,

        /// <summary>
        /// denotes datetime input data type
        /// </summary>
        [System.ComponentModel.Description("DBDateTime")]
        [System.Runtime.Serialization.EnumMember]
        DBDateTime,

        /// <summary>
        /// denotes time input data type
        /// </summary>
        [System.ComponentModel.Description("DBTime")]
        [System.Runtime.Serialization.EnumMember]
        DBTime,

        /// <summary>
        /// denotes timestamp input data type
        /// </summary>
        [System.ComponentModel.Description("DBTimeStamp")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Runtime.Serialization.EnumMember]
        DBTimeStamp,

        /// <summary>
        /// denotes varnumeric input data type
        /// </summary>
        [System.ComponentModel.Description("VarNumeric")]
        [System.Runtime.Serialization.EnumMember]
        VarNumeric,

        /// <summary>
        /// denotes Lvarchar input data type
        /// </summary>
        [System.ComponentModel.Description("LVarChar")]
        [System.Runtime.Serialization.EnumMember]
        LVarChar,

        /// <summary>
        /// denotes varchar input data type
        /// </summary>
        [System.ComponentModel.Description("VarWChar")]
        [System.Runtime.Serialization.EnumMember]
        VarWChar,

        /// <summary>
        /// denotes lvarchar input data type
        /// </summary>
        [System.ComponentModel.Description("LVarWChar")]
        [System.Runtime.Serialization.EnumMember]
        LVarWChar,

        /// <summary>
        /// denotes varbinary input data type
        /// </summary>
        [System.ComponentModel.Description("VarBinary")]
        [System.Runtime.Serialization.EnumMember]
        VarBinary,

        /// <summary>
        /// denotes varbinary input data type
        /// </summary>
        [System.ComponentModel.Description("LVarBinary")]
        [System.Runtime.Serialization.EnumMember]
        LVarBinary,

        /// <summary>
        /// denotes float input data type
        /// </summary>
        [System.ComponentModel.Description("Float")]
        [System.Runtime.Serialization.EnumMember]
        Float,

        /// <summary>
        /// denotes xml input data type
        /// </summary>
        [System.ComponentModel.Description("Xml")]
        [System.Runtime.Serialization.EnumMember]
        Xml,
        // Members the repositories (017, 037, 054) name.
        ANSIChar,
        BSTR,
        Bit,
        Bool,
        Byte,
        Char,
        Character,
        Currency,
        DBType,
        Date,
        DateTime2,
        Double_Decimal,
        Empty,
        ErrorCode,
        FileTime,
        Guid,
        Hier,
        I2,
        I4,
        I8,
        Image,
        Int,
        Long,
        LongStringByChar,
        LongStringByWChar,
        LongVarBinary,
        Long_Integer,
        Memo,
        NText,
        NVarChar,
        Ntext,
        Number,
        Nume,
        Nvarchar,
        Object,
        PositiveInt,
        Real,
        Sbyte,
        Short,
        Short_Integer,
        SmallDateTime,
        Smallmoney,
        StringBuilder,
        StringByChar,
        Text_LVarChar,
        Time,
        Timespan,
        Timestamp,
        UI8,
        Uint,
        Ulong,
        UnsignedInteger,
        UnsignedLong,
        UnsignedShort,
        Ushort,
        VarChar,
        Varbinary,
        Varchar,
        Variant,
        WChar,
        Wchar,
        adBigInt,
        adBigUnSignedDecInt,
        adBigUnSignedInt,
        adBinary,
        adBoolean,
        adChar,
        adCurrency,
        adDBDate,
        adDBTimeStamp,
        adDate,
        adDecimal,
        adDouble,
        adEmpty,
        adGUID,
        adInteger,
        adLongVarBinary,
        adLongVarChar,
        adNumeric,
        adSingle,
        adSmallInt,
        adTime,
        adTinyInt,
        adUnsignedInt,
        adUnsignedSmallInt,
        adUnsignedTinyInt,
        adUserDefined,
        adVarBinary,
        adVarChar,
        adVarNumeric,
        adVarWChar,
        adVariant,
        adWChar,
        bigBinary,
        bigIn,
        boolean,
        dEcimal,
        datetime,
        floats,
        image,
        integer,
        money,
        nChar,
        nText,
        ntText,
        ntVarChar,
        ntextNchar1073741823,
        numeric,
        nvarchar1073741823,
        nvarcharMax,
        real,
        smallDateTime,
        smallIn,
        smallintOleDbCompliant,
        time,
        timestamp,
        tinyInt,
        uBigInt,
        uInt,
        uSmallInt,
        uTinyInt,
        uniqueIdentifier,
        varChar,
        varbinary8000Sp2008OleDbCompliant,
        variant,
        BStrType,
        BinaryType,
        BooleanType,
        ByteType,
        Complex,
        CurrencyType,
        CurrencyType2,
        CurrencyType3,
        DBDateType,
        DBTimeStampType,
        DBTimeType,
        DateOnly,
        DateOnlyIn,
        DateOnlyInOut,
        DateOnlyOut,
        DateTimeType,
        DecimalType,
        DoubleType,
        FloatType,
        GuidOutput,
        GuidType,
        Int16Type,
        Int64Type,
        IntegerType,
        LongText,
        LongTextIn,
        LongTextInOut,
        LongTextOutput,
        NTextType,
        NumberDouble,
        NumberDoubleOut,
        NumberFloat,
        NumberFloatOut,
        NumberIn,
        NumberInDouble,
        NumberInFloat,
        NumberInLong,
        NumberInShort,
        NumberLong,
        NumberLongOut,
        NumberShort,
        NumberShortOut,
        OXmlType,
        ObjectType,
        Resultset,
        ShortText,
        ShortTextIn,
        ShortTextInOut,
        ShortTextOutput,
        StringType,
        TextType,
        TimestampType,
        UInt16Type,
        UInt32Type,
        UInt64Type,
        UnicodeStringType,
        Unknown,
        UnsignedByteType,
        VarbinaryType,
        VariantType,
        XmlType,
        UniqueIdentifier = uniqueIdentifier,
    }
}
