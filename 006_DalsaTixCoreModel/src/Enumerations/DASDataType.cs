/*
 * Names the data types an input value can take, as a data-contract enum. Every member carries
 * EnumMember with no Value, so serialization writes the member name rather than the number. Only
 * String through Xml carry a Description, each text equal to the member name. No member but the
 * last sets a value, so integers follow declaration order: String is 0, Xml is 32, and the later
 * block runs from 33 to 218. Many later names repeat earlier ones with other letter case or
 * prefixes, yet each is its own integer, and only UniqueIdentifier shares a value with another
 * member.
 */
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
        [System.Runtime.Serialization.EnumMember]
        ANSIChar,
        /// <summary>
        /// BSTR is 34, one past ANSIChar at 33, which follows Xml at 32. Since these members set no
        /// values, inserting a name above any of them renumbers everything below it and changes
        /// integers already stored or sent. BSTR and Bstr (13) differ only in letter case, so a
        /// case-sensitive Enum.Parse keeps them apart, while a parse with ignoreCase set cannot
        /// tell them apart by name.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BSTR,
        [System.Runtime.Serialization.EnumMember]
        Bit,
        /// <summary>
        /// Bool is 36 and Boolean is 4, so a test for Boolean does not match a value held as Bool;
        /// the same holds for boolean (128) and BooleanType (160) further down.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Bool,
        [System.Runtime.Serialization.EnumMember]
        Byte,
        [System.Runtime.Serialization.EnumMember]
        Char,
        [System.Runtime.Serialization.EnumMember]
        Character,
        /// <summary>
        /// Currency is 40, a different integer from Money (12) and from the later money (134) and
        /// CurrencyType members.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Currency,
        [System.Runtime.Serialization.EnumMember]
        DBType,
        /// <summary>
        /// Date is 42, while DateTime (1), DBDateTime (22), datetime (130) and DateTimeType (173)
        /// are all separate values, so a check for dates must list every name it accepts.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Date,
        [System.Runtime.Serialization.EnumMember]
        DateTime2,
        [System.Runtime.Serialization.EnumMember]
        Double_Decimal,
        [System.Runtime.Serialization.EnumMember]
        Empty,
        [System.Runtime.Serialization.EnumMember]
        ErrorCode,
        [System.Runtime.Serialization.EnumMember]
        FileTime,
        /// <summary>
        /// Guid is 48 and GUID is 7, two members whose names differ only by case, each with its own
        /// integer, and only GUID carries a Description.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Guid,
        [System.Runtime.Serialization.EnumMember]
        Hier,
        /// <summary>
        /// I2, I4 and I8 take 50, 51 and 52 from their position, not from the digits in their
        /// names.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        I2,
        [System.Runtime.Serialization.EnumMember]
        I4,
        [System.Runtime.Serialization.EnumMember]
        I8,
        /// <summary>
        /// Image (53) and image (132) differ only in the case of one letter and are separate
        /// values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Image,
        [System.Runtime.Serialization.EnumMember]
        Int,
        [System.Runtime.Serialization.EnumMember]
        Long,
        [System.Runtime.Serialization.EnumMember]
        LongStringByChar,
        [System.Runtime.Serialization.EnumMember]
        LongStringByWChar,
        /// <summary>
        /// LongVarBinary is 58, not the same value as LVarBinary (30) or adLongVarBinary (109).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        LongVarBinary,
        [System.Runtime.Serialization.EnumMember]
        Long_Integer,
        [System.Runtime.Serialization.EnumMember]
        Memo,
        /// <summary>
        /// NText (61) and Ntext (63) are distinct members whose names differ only in case, as are
        /// NVarChar (62) and Nvarchar (66) just after, and nText (136) adds a third spelling.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NText,
        [System.Runtime.Serialization.EnumMember]
        NVarChar,
        [System.Runtime.Serialization.EnumMember]
        Ntext,
        [System.Runtime.Serialization.EnumMember]
        Number,
        [System.Runtime.Serialization.EnumMember]
        Nume,
        [System.Runtime.Serialization.EnumMember]
        Nvarchar,
        [System.Runtime.Serialization.EnumMember]
        Object,
        [System.Runtime.Serialization.EnumMember]
        PositiveInt,
        /// <summary>
        /// Real is 69 and the lowercase real further down is 143; both stay separate integers.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Real,
        [System.Runtime.Serialization.EnumMember]
        Sbyte,
        [System.Runtime.Serialization.EnumMember]
        Short,
        [System.Runtime.Serialization.EnumMember]
        Short_Integer,
        [System.Runtime.Serialization.EnumMember]
        SmallDateTime,
        [System.Runtime.Serialization.EnumMember]
        Smallmoney,
        [System.Runtime.Serialization.EnumMember]
        StringBuilder,
        [System.Runtime.Serialization.EnumMember]
        StringByChar,
        [System.Runtime.Serialization.EnumMember]
        Text_LVarChar,
        [System.Runtime.Serialization.EnumMember]
        Time,
        [System.Runtime.Serialization.EnumMember]
        Timespan,
        [System.Runtime.Serialization.EnumMember]
        Timestamp,
        [System.Runtime.Serialization.EnumMember]
        UI8,
        /// <summary>
        /// Uint is 82 while UInt is 18, and uInt follows at 151; each spelling is a separate value.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Uint,
        [System.Runtime.Serialization.EnumMember]
        Ulong,
        [System.Runtime.Serialization.EnumMember]
        UnsignedInteger,
        [System.Runtime.Serialization.EnumMember]
        UnsignedLong,
        [System.Runtime.Serialization.EnumMember]
        UnsignedShort,
        [System.Runtime.Serialization.EnumMember]
        Ushort,
        /// <summary>
        /// VarChar (88), Varchar (90) and varChar (155) are three members whose names differ only
        /// in case, so a name lookup that ignores case cannot pick one of them by name.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        VarChar,
        [System.Runtime.Serialization.EnumMember]
        Varbinary,
        [System.Runtime.Serialization.EnumMember]
        Varchar,
        [System.Runtime.Serialization.EnumMember]
        Variant,
        [System.Runtime.Serialization.EnumMember]
        WChar,
        [System.Runtime.Serialization.EnumMember]
        Wchar,
        /// <summary>
        /// The ad-prefixed names run in alphabetical order from adBigInt at 94 to adWChar at 125,
        /// and their integers come only from that position in this list.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        adBigInt,
        [System.Runtime.Serialization.EnumMember]
        adBigUnSignedDecInt,
        [System.Runtime.Serialization.EnumMember]
        adBigUnSignedInt,
        [System.Runtime.Serialization.EnumMember]
        adBinary,
        [System.Runtime.Serialization.EnumMember]
        adBoolean,
        [System.Runtime.Serialization.EnumMember]
        adChar,
        [System.Runtime.Serialization.EnumMember]
        adCurrency,
        [System.Runtime.Serialization.EnumMember]
        adDBDate,
        [System.Runtime.Serialization.EnumMember]
        adDBTimeStamp,
        [System.Runtime.Serialization.EnumMember]
        adDate,
        [System.Runtime.Serialization.EnumMember]
        adDecimal,
        [System.Runtime.Serialization.EnumMember]
        adDouble,
        /// <summary>
        /// adEmpty (106) and Empty (45) are separate values and neither is 0, so a field of this
        /// type left unset holds String, the member at 0.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        adEmpty,
        [System.Runtime.Serialization.EnumMember]
        adGUID,
        [System.Runtime.Serialization.EnumMember]
        adInteger,
        [System.Runtime.Serialization.EnumMember]
        adLongVarBinary,
        [System.Runtime.Serialization.EnumMember]
        adLongVarChar,
        [System.Runtime.Serialization.EnumMember]
        adNumeric,
        [System.Runtime.Serialization.EnumMember]
        adSingle,
        [System.Runtime.Serialization.EnumMember]
        adSmallInt,
        [System.Runtime.Serialization.EnumMember]
        adTime,
        [System.Runtime.Serialization.EnumMember]
        adTinyInt,
        [System.Runtime.Serialization.EnumMember]
        adUnsignedInt,
        [System.Runtime.Serialization.EnumMember]
        adUnsignedSmallInt,
        [System.Runtime.Serialization.EnumMember]
        adUnsignedTinyInt,
        [System.Runtime.Serialization.EnumMember]
        adUserDefined,
        [System.Runtime.Serialization.EnumMember]
        adVarBinary,
        [System.Runtime.Serialization.EnumMember]
        adVarChar,
        [System.Runtime.Serialization.EnumMember]
        adVarNumeric,
        [System.Runtime.Serialization.EnumMember]
        adVarWChar,
        [System.Runtime.Serialization.EnumMember]
        adVariant,
        [System.Runtime.Serialization.EnumMember]
        adWChar,
        /// <summary>
        /// From bigBinary at 126 the names start with a lowercase letter, and many of them are
        /// lowercase spellings of earlier members, such as boolean, integer and numeric.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        bigBinary,
        [System.Runtime.Serialization.EnumMember]
        bigIn,
        [System.Runtime.Serialization.EnumMember]
        boolean,
        /// <summary>
        /// dEcimal is 129, distinct from Decimal (14), adDecimal (104) and DecimalType (174).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        dEcimal,
        [System.Runtime.Serialization.EnumMember]
        datetime,
        [System.Runtime.Serialization.EnumMember]
        floats,
        [System.Runtime.Serialization.EnumMember]
        image,
        [System.Runtime.Serialization.EnumMember]
        integer,
        [System.Runtime.Serialization.EnumMember]
        money,
        [System.Runtime.Serialization.EnumMember]
        nChar,
        [System.Runtime.Serialization.EnumMember]
        nText,
        [System.Runtime.Serialization.EnumMember]
        ntText,
        [System.Runtime.Serialization.EnumMember]
        ntVarChar,
        /// <summary>
        /// The digits in ntextNchar1073741823 are part of the identifier only; the member's value
        /// is 139, set by its position like its neighbours.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ntextNchar1073741823,
        [System.Runtime.Serialization.EnumMember]
        numeric,
        [System.Runtime.Serialization.EnumMember]
        nvarchar1073741823,
        [System.Runtime.Serialization.EnumMember]
        nvarcharMax,
        [System.Runtime.Serialization.EnumMember]
        real,
        [System.Runtime.Serialization.EnumMember]
        smallDateTime,
        [System.Runtime.Serialization.EnumMember]
        smallIn,
        [System.Runtime.Serialization.EnumMember]
        smallintOleDbCompliant,
        [System.Runtime.Serialization.EnumMember]
        time,
        [System.Runtime.Serialization.EnumMember]
        timestamp,
        [System.Runtime.Serialization.EnumMember]
        tinyInt,
        [System.Runtime.Serialization.EnumMember]
        uBigInt,
        [System.Runtime.Serialization.EnumMember]
        uInt,
        [System.Runtime.Serialization.EnumMember]
        uSmallInt,
        [System.Runtime.Serialization.EnumMember]
        uTinyInt,
        /// <summary>
        /// uniqueIdentifier takes 154 from its position, and UniqueIdentifier at the end of the
        /// enum is declared equal to it, so moving this member also moves that alias.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        uniqueIdentifier,
        [System.Runtime.Serialization.EnumMember]
        varChar,
        /// <summary>
        /// As with the other names holding digits, the digits here do not set the value, which is
        /// 156.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        varbinary8000Sp2008OleDbCompliant,
        [System.Runtime.Serialization.EnumMember]
        variant,
        /// <summary>
        /// BStrType at 158 opens a run of names ending in Type and of In, Out and InOut forms, each
        /// a separate integer, so DBDateType (166), DBTimeStampType (167) and DBTimeType (168) do
        /// not equal DBTimeStamp (24) or DBTime (23).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BStrType,
        [System.Runtime.Serialization.EnumMember]
        BinaryType,
        [System.Runtime.Serialization.EnumMember]
        BooleanType,
        [System.Runtime.Serialization.EnumMember]
        ByteType,
        [System.Runtime.Serialization.EnumMember]
        Complex,
        [System.Runtime.Serialization.EnumMember]
        CurrencyType,
        [System.Runtime.Serialization.EnumMember]
        CurrencyType2,
        [System.Runtime.Serialization.EnumMember]
        CurrencyType3,
        [System.Runtime.Serialization.EnumMember]
        DBDateType,
        [System.Runtime.Serialization.EnumMember]
        DBTimeStampType,
        [System.Runtime.Serialization.EnumMember]
        DBTimeType,
        /// <summary>
        /// DateOnly, DateOnlyIn, DateOnlyInOut and DateOnlyOut take 169 to 172 in that order, so
        /// their suffixes live only in the names, not in any part of the values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DateOnly,
        [System.Runtime.Serialization.EnumMember]
        DateOnlyIn,
        [System.Runtime.Serialization.EnumMember]
        DateOnlyInOut,
        [System.Runtime.Serialization.EnumMember]
        DateOnlyOut,
        [System.Runtime.Serialization.EnumMember]
        DateTimeType,
        [System.Runtime.Serialization.EnumMember]
        DecimalType,
        [System.Runtime.Serialization.EnumMember]
        DoubleType,
        [System.Runtime.Serialization.EnumMember]
        FloatType,
        /// <summary>
        /// Guid-named members now span GUID (7), Guid (48), adGUID (107), GuidOutput (177) and
        /// GuidType (178).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        GuidOutput,
        [System.Runtime.Serialization.EnumMember]
        GuidType,
        [System.Runtime.Serialization.EnumMember]
        Int16Type,
        [System.Runtime.Serialization.EnumMember]
        Int64Type,
        [System.Runtime.Serialization.EnumMember]
        IntegerType,
        /// <summary>
        /// LongText and its In, InOut and Output forms are 182 to 185, and ShortText and its forms
        /// further down are 203 to 206.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        LongText,
        [System.Runtime.Serialization.EnumMember]
        LongTextIn,
        [System.Runtime.Serialization.EnumMember]
        LongTextInOut,
        [System.Runtime.Serialization.EnumMember]
        LongTextOutput,
        [System.Runtime.Serialization.EnumMember]
        NTextType,
        /// <summary>
        /// The Number members run alphabetically from NumberDouble at 187 to NumberShortOut at 199,
        /// so NumberIn (191) sits between NumberFloatOut and NumberInDouble rather than beside the
        /// other In forms.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        NumberDouble,
        [System.Runtime.Serialization.EnumMember]
        NumberDoubleOut,
        [System.Runtime.Serialization.EnumMember]
        NumberFloat,
        [System.Runtime.Serialization.EnumMember]
        NumberFloatOut,
        [System.Runtime.Serialization.EnumMember]
        NumberIn,
        [System.Runtime.Serialization.EnumMember]
        NumberInDouble,
        [System.Runtime.Serialization.EnumMember]
        NumberInFloat,
        [System.Runtime.Serialization.EnumMember]
        NumberInLong,
        [System.Runtime.Serialization.EnumMember]
        NumberInShort,
        [System.Runtime.Serialization.EnumMember]
        NumberLong,
        [System.Runtime.Serialization.EnumMember]
        NumberLongOut,
        [System.Runtime.Serialization.EnumMember]
        NumberShort,
        [System.Runtime.Serialization.EnumMember]
        NumberShortOut,
        [System.Runtime.Serialization.EnumMember]
        OXmlType,
        [System.Runtime.Serialization.EnumMember]
        ObjectType,
        [System.Runtime.Serialization.EnumMember]
        Resultset,
        [System.Runtime.Serialization.EnumMember]
        ShortText,
        [System.Runtime.Serialization.EnumMember]
        ShortTextIn,
        [System.Runtime.Serialization.EnumMember]
        ShortTextInOut,
        [System.Runtime.Serialization.EnumMember]
        ShortTextOutput,
        [System.Runtime.Serialization.EnumMember]
        StringType,
        [System.Runtime.Serialization.EnumMember]
        TextType,
        [System.Runtime.Serialization.EnumMember]
        TimestampType,
        /// <summary>
        /// UInt16Type, UInt32Type and UInt64Type are 210, 211 and 212; like I2 to I8, the widths in
        /// their names play no part in their values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        UInt16Type,
        [System.Runtime.Serialization.EnumMember]
        UInt32Type,
        [System.Runtime.Serialization.EnumMember]
        UInt64Type,
        [System.Runtime.Serialization.EnumMember]
        UnicodeStringType,
        /// <summary>
        /// Unknown is 214 and Other is 5, two different values.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Unknown,
        [System.Runtime.Serialization.EnumMember]
        UnsignedByteType,
        [System.Runtime.Serialization.EnumMember]
        VarbinaryType,
        [System.Runtime.Serialization.EnumMember]
        VariantType,
        /// <summary>
        /// XmlType at 218 is the highest value in the enum and is distinct from Xml (32).
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        XmlType,
        /// <summary>
        /// UniqueIdentifier adds a name, not a value: it equals uniqueIdentifier at 154, so
        /// ToString on 154 may give either name. A member appended after it without a value would
        /// take 155 and collide with varChar, so new members need explicit values beyond 218.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        UniqueIdentifier = uniqueIdentifier,
    }
}
