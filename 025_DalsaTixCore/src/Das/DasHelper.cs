/*
 * Translates database type names, OLE DB type codes, parameter directions and connection strings
 * into DAS enumerations, and turns query results into the XML or DataSet shapes that DAS callers
 * read. Result data comes in three forms: a DataSet, an OleDbDataReader, or an ArrayList of
 * DbDataRecord items in which a null entry separates one result set from the next.
 * InterrogateDasSql reads a DAS XML definition and lists the fields and types an operation yields,
 * using the same DASDataType codes the type mappers produce. The class holds no mutable state,
 * only constants. ProcedureResultsToXml and ProcedureResultsToClass empty the list they are given
 * as they read it, so it cannot be passed to both.
 */
namespace DalsaTix.Core.Das
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;

    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DAS;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Integration.Common.Xml;
    using ParameterDirection = System.Data.ParameterDirection;

    /// <summary>
    /// This class contains utility methods regarding DAS
    /// </summary>
    public static class DasHelper
    {
        /// <summary>
        /// This is for a column without any flags
        /// </summary>
        public const byte IsNone = 0;

        /// <summary>
        /// This is for checking if the column is not null
        /// </summary>
        public const byte IsNotNull = 1;

        /// <summary>
        /// This is for checking if the column is a primary key
        /// </summary>
        public const byte IsPrimary = 2;

        /// <summary>
        /// This is for checking if the column is an identity
        /// </summary>
        public const byte IsIdentity = 4;

        /// <summary>
        /// This is for returning Oracle databases
        /// </summary>
        public const short IsDBOracleConnection = 0;

        /// <summary>
        /// This is for returning Sybase databases
        /// </summary>
        public const short IsDBSybaseConnection = 1;

        /// <summary>
        /// This is for returning other databases
        /// </summary>
        public const short IsDBOtherConnection = 2;

        /// <summary>
        /// This is for returning SQL Server databases reached through a newer OLE DB provider
        /// (SQL Server Native Client or MSOLEDBSQL)
        /// </summary>
        public const short IsDBNewSqlServerConnection = 3;

        /// <summary>
        /// The value of this constant is a hash function which is used in the encryption and hashing functions for DAS
        /// </summary>
        public const string HashAlgorithm = "SHA1";

        /// <summary>
        /// The value of this constant is the number of times DAS calls the hashing function
        /// </summary>
        public const int NumberOfIterations = 100;

        /// <summary>
        /// This constant is used in DasHelper.IsReturnParameter
        /// </summary>
        public const string DirectionReturn = "ret";

        /// <summary>
        /// This constant is the xml tag of the Data Manipulation Statement node in a DAS
        /// </summary>
        public const string DataManipulationStatementTagName = "datamanipulationstmt";

        /// <summary>
        /// This constant is the path to the parameter elements in the SelectStatement
        /// </summary>
        public const string ParameterXPath = "//datamanipulationstmt/parameters/parameter";

        /// <summary>
        /// Parameter name(used inside DAS node) used to for all the textual value in inputparameter.
        /// </summary>
        public const string InlineValueParamNamePrefix = "inlinevalue_c9e68143c4564ab88930cece184181bb_";

        /// <summary>
        /// Parameter name(used inside DAS node) used to for all the variable value in inputparameter.
        /// </summary>
        public const string VariableParamNameFormat = "var_c9e68143c4564ab88930cece184181bb_{0}_";

        /// <summary>
        /// Prefix applied to data Param Name when HAS/Contains operator is applied...
        /// </summary>
        public const string ContainsOperatorParamNamePrefix = "contains_operator_";

        /// <summary>
        /// Prefix applied to data Param Name when BEGINSWITH operator is applied...
        /// </summary>
        public const string BeginsOperatorParamNamePrefix = "begins_operator_";

        /// <summary>
        /// Prefix applied to data Param Name when ENDSWITH operator is applied...
        /// </summary>
        public const string EndsOperatorParamNamePrefix = "ends_operator_";

        /// <summary>
        /// Private constant used in the InterrogateDasSql(...) method
        /// </summary>
        private const string ConnectionString = "connectionstring";

        /// <summary>
        /// Private constant used in the InterrogateDasSql(...) method
        /// </summary>
        private const string SQL = "sql";

        /// <summary>
        /// Private constant used in the InterrogateDasSql(...) method
        /// </summary>
        private const string SqlOperationType = "sqloperationtype";

        /// <summary>
        /// Private constant used in the InterrogateDasSql(...) method
        /// </summary>
        private const string QueryReturnsMultiple = "queryreturnsmultiplerows";

        /// <summary>
        /// Private constant used in the InterrogateDasSql(...) method
        /// </summary>
        private const string Field = "field";

        /// <summary>
        /// Private constant used in the InterrogateDasSql(...) method
        /// </summary>
        private const string RowsAffected = "RowsAffected";

        /// <summary>
        /// Private constant used in the InterrogateDasSql(...) method
        /// </summary>
        private const string ProcedureParameter = "procedureparameter";

        /// <summary>
        /// Private constant for the parameter element name
        /// </summary>
        private const string Parameters = "parameter";

        /// <summary>
        /// Private constant for the path to the rows affected element of a result set
        /// </summary>
        private const string ResultSetRowsAffected = "//resultset/rowsaffected";

        /// <summary>
        /// Private constant used in the DataSetToResultSetXml and ProcedureResultsToXml methods
        /// </summary>
        private const string Row = "row";

        /// <summary>
        /// Private constant for the path to the row elements of a result set
        /// </summary>
        private const string ResultSetRow = "//resultset/row";

        /// <summary>
        /// Private constant for the stored procedure parameter element name
        /// </summary>
        private const string StoredProcedureParameter = "parameter";

        /// <summary>
        /// Private constant used in the GetParameterType(string) method
        /// </summary>
        private const string XmlType = "xml";

        /// <summary>
        /// Private constant used in the GetParameterType(int) method
        /// </summary>
        private const short OledbXmlType = 141;

        /// <summary>
        /// This method performs a switch statement to return the DAS parameter type based on the ODBC datatype
        /// </summary>
        /// <param name="parameterType">string - The ODBC type to convert to a DAS parameter type</param>
        /// <returns>DASParamType - The corresponding DAS parameter type</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static DASDataType GetParameterType(string parameterType)
        {
            // A null name throws here through the validator. Lowercasing with the invariant
            // culture makes the match case-insensitive, so "NVARCHAR" and "nvarchar" both give
            // UnicodeStringType.
            ArgumentValidator.ValidateForNotNull("parameterType", parameterType);

            // Several names share one result, and the pairings differ from what the names suggest.
            // "numeric" and "number" give DecimalType while "decimal" gives CurrencyType, and the
            // integer overload below pairs Numeric and Decimal the same way. Keep the two
            // overloads in step when a mapping changes.
            switch (parameterType.ToLower(CultureInfo.InvariantCulture))
            {
                case "char":
                case "varchar":
                case "varchar2":
                    return DASDataType.StringType;
                case "nvarchar":
                case "nchar":
                case "nvarchar2":
                    return DASDataType.UnicodeStringType;
                case "date":
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                    return DASDataType.DateTimeType;
                case "binary":
                case "raw":
                    return DASDataType.BinaryType;
                case "varbinary":
                    return DASDataType.VarbinaryType;
                case "timestamp":
                    return DASDataType.DBTimeStampType;
                case "uniqueidentifier":
                    return DASDataType.GuidType;
                case "image":
                case "sql_variant":
                    return DASDataType.ObjectType;
                // An Oracle "ref cursor" is treated as a generic object, the same as image and
                // sql_variant.
                case "ref cursor":
                    return DASDataType.ObjectType;
                case "text":
                    return DASDataType.TextType;
                case "ntext":
                    return DASDataType.NTextType;
                case "int":
                    return DASDataType.IntegerType;
                case "smallint":
                    return DASDataType.Int16Type;
                case "numeric":
                case "number":
                    return DASDataType.DecimalType;
                case "decimal":
                    return DASDataType.CurrencyType;
                case "bigint":
                    return DASDataType.Int64Type;
                case "bit":
                    return DASDataType.BooleanType;
                // "float", "double" and "real" all map to the Double member, not DoubleType. The
                // integer overload maps OleDbType.Double to DoubleType instead. InterrogateDasSql
                // reports Double as Float but DoubleType as Decimal, so the path a type name takes
                // changes the reported field type.
                case "float":
                case "double":
                    return DASDataType.Double;
                case "tinyint":
                    return DASDataType.ByteType;
                case "real":
                    return DASDataType.Double;
                case "long":
                    return DASDataType.Int64Type;
                case "money":
                case "smallmoney":
                    return DASDataType.CurrencyType2;
                // XmlType is the private constant "xml", so an xml column maps to OXmlType, the
                // same result the integer overload gives for OledbXmlType.
                case XmlType:
                    return DASDataType.OXmlType;
                // Any name with no case, for example a spatial or user-defined type, falls back to
                // ObjectType rather than failing.
                default:
                    return DASDataType.ObjectType;
            }
        }

        /// <summary>
        /// This method performs a switch statement to return the DAS parameter type based on the ODBCExtensions type
        /// </summary>
        /// <param name="dataType">int - The ODBCExtensions type to convert to a DAS parameter type</param>
        /// <returns>DASParamType - The corresponding DAS parameter type</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static DASDataType GetParameterType(int dataType)
        {
            // The integer is cast to OleDbType without a range check. Any value without a case,
            // including one that OleDbType does not define, ends in the default branch and yields
            // ObjectType.
            switch ((OleDbType)dataType)
            {
                case OleDbType.Single:
                    return DASDataType.FloatType;
                case OleDbType.Boolean:
                    return DASDataType.BooleanType;
                case OleDbType.BSTR:
                    return DASDataType.BStrType;
                case OleDbType.Char:
                case OleDbType.VarChar:
                    return DASDataType.StringType;
                case OleDbType.WChar:
                case OleDbType.VarWChar:
                    return DASDataType.UnicodeStringType;
                case OleDbType.LongVarChar:
                    return DASDataType.TextType;
                case OleDbType.LongVarWChar:
                    return DASDataType.NTextType;
                case OleDbType.Date:
                    return DASDataType.DateTimeType;
                case OleDbType.DBDate:
                    return DASDataType.DBDateType;
                case OleDbType.DBTime:
                    return DASDataType.DBTimeType;
                case OleDbType.DBTimeStamp:
                    return DASDataType.DBTimeStampType;
                case OleDbType.Filetime:
                    return DASDataType.ObjectType;
                case OleDbType.Binary:
                    return DASDataType.BinaryType;
                case OleDbType.Guid:
                    return DASDataType.GuidType;
                // LongVarBinary maps to VariantType, which IsParameterString and
                // IsParameterNumeric both report as neither string nor numeric.
                case OleDbType.LongVarBinary:
                    return DASDataType.VariantType;
                case OleDbType.VarBinary:
                    return DASDataType.VarbinaryType;
                // Empty, IDispatch, Error, Variant, IUnknown and PropVariant carry no value that
                // DAS handles more specifically, so they collapse to ObjectType, as does Filetime
                // above.
                case OleDbType.Empty:
                case OleDbType.IDispatch:
                case OleDbType.Error:
                case OleDbType.Variant:
                case OleDbType.IUnknown:
                case OleDbType.PropVariant:
                    return DASDataType.ObjectType;
                case OleDbType.BigInt:
                    return DASDataType.Int64Type;
                case OleDbType.Decimal:
                    return DASDataType.CurrencyType;
                case OleDbType.Double:
                    return DASDataType.DoubleType;
                case OleDbType.Numeric:
                    return DASDataType.DecimalType;
                case OleDbType.SmallInt:
                    return DASDataType.Int16Type;
                case OleDbType.TinyInt:
                    return DASDataType.ByteType;
                case OleDbType.UnsignedBigInt:
                    return DASDataType.UInt64Type;
                case OleDbType.UnsignedInt:
                    return DASDataType.UInt32Type;
                case OleDbType.UnsignedSmallInt:
                    return DASDataType.UInt16Type;
                case OleDbType.UnsignedTinyInt:
                    return DASDataType.UnsignedByteType;
                case OleDbType.Integer:
                    return DASDataType.IntegerType;
                // The OledbXmlType constant is compared as an OleDbType value, so a provider that
                // reports that code for an XML column gets OXmlType, matching the "xml" name in
                // the string overload.
                case (OleDbType)OledbXmlType:
                    return DASDataType.OXmlType;
                default:
                    return DASDataType.ObjectType;
            }
        }

        /// <summary>
        /// This method returns if this DAS type is a string type
        /// </summary>
        /// <param name="dataType">DASParamType - The dataType to check</param>
        /// <returns>bool - if this parameter type is a string type</returns>
        public static bool IsParameterString(DASDataType dataType)
        {
            // Every branch of the switch assigns isString, so this starting value never reaches
            // the return.
            bool isString = true;

            switch (dataType)
            {
                // Numeric, date and time members, the generic ObjectType, and both Double and
                // DoubleType are reported as non-string.
                case DASDataType.DateTimeType:
                case DASDataType.DecimalType:
                case DASDataType.BooleanType:
                case DASDataType.ObjectType:
                case DASDataType.Int16Type:
                case DASDataType.IntegerType:
                case DASDataType.FloatType:
                case DASDataType.DoubleType:
                case DASDataType.CurrencyType:
                case DASDataType.CurrencyType2:
                case DASDataType.ByteType:
                case DASDataType.UnsignedByteType:
                case DASDataType.UInt16Type:
                case DASDataType.UInt32Type:
                case DASDataType.Int64Type:
                case DASDataType.UInt64Type:
                case DASDataType.DBDateType:
                case DASDataType.DBTimeType:
                case DASDataType.DBTimeStampType:
                case DASDataType.CurrencyType3:
                case DASDataType.Double:
                    isString = false;
                    break;
                // Binary and variant members are also non-string, so a caller cannot treat their
                // values as text.
                case DASDataType.BinaryType:
                case DASDataType.VarbinaryType:
                case DASDataType.VariantType:
                    isString = false;
                    break;
                // Every member not listed above counts as a string. This includes StringType,
                // UnicodeStringType, TextType, NTextType, BStrType, GuidType, XmlType, OXmlType
                // and TimestampType, so a newly added enum member is a string here unless it is
                // added to a list.
                default:
                    isString = true;
                    break;
            }

            return isString;
        }

        /// <summary>
        /// This method returns if this DAS type is a datetime type
        /// </summary>
        /// <param name="dataType">DASParamType - The dataType to check</param>
        /// <returns>bool - if this parameter type is a datetime type</returns>
        public static bool IsParameterDateTime(DASDataType dataType)
        {
            bool isDateTime = false;

            // The range test depends on the numeric order of DASDataType. Any member whose value
            // lies from DBDateType to DBTimeStampType counts as a date, so reordering the enum or
            // inserting members into that span changes the answer. DateTimeType is tested on its
            // own because it lies outside that span.
            if (dataType == DASDataType.DateTimeType || (dataType >= DASDataType.DBDateType && dataType <= DASDataType.DBTimeStampType))
            {
                isDateTime = true;
            }
            else
            {
                isDateTime = false;
            }

            return isDateTime;
        }

        /// <summary>
        /// This method returns if this DAS type is a numeric type
        /// </summary>
        /// <param name="dasDataType">DASParamType - The dataType to check</param>
        /// <returns>bool - if this parameter type is a numeric type</returns>
        public static bool IsParameterNumeric(DASDataType dasDataType)
        {
            bool isNumeric = true;

            switch (dasDataType)
            {
                // ObjectType and BooleanType count as numeric here, while IsParameterString
                // reports them as non-string. A caller that tests both methods therefore treats a
                // generic object value like a number.
                case DASDataType.DecimalType:
                case DASDataType.BooleanType:
                case DASDataType.ObjectType:
                case DASDataType.Int16Type:
                case DASDataType.IntegerType:
                case DASDataType.FloatType:
                case DASDataType.DoubleType:
                case DASDataType.CurrencyType:
                case DASDataType.CurrencyType2:
                case DASDataType.ByteType:
                case DASDataType.UnsignedByteType:
                case DASDataType.UInt16Type:
                case DASDataType.UInt32Type:
                case DASDataType.Int64Type:
                case DASDataType.UInt64Type:
                case DASDataType.Double:
                case DASDataType.CurrencyType3:
                    isNumeric = true;
                    break;
                // The date and time members are non-numeric here, although IsParameterString also
                // reports them as non-string, so they fall into neither group.
                case DASDataType.DateTimeType:
                case DASDataType.DBDateType:
                case DASDataType.DBTimeType:
                case DASDataType.DBTimeStampType:
                    isNumeric = false;
                    break;
                case DASDataType.BinaryType:
                case DASDataType.VarbinaryType:
                case DASDataType.VariantType:
                    isNumeric = false;
                    break;
                // Every unlisted member counts as non-numeric, including all the string and GUID
                // types. A new numeric member must be added to the first list to be treated as a
                // number.
                default:
                    isNumeric = false;
                    break;
            }

            return isNumeric;
        }

        /// <summary>
        /// This method gets a string and returns it in the format
        /// YYYY-MM-DD HH:MM:SS:FFFFFFF
        /// </summary>
        /// <param name="dateTime">string - datetime in string</param>
        /// <returns>The datetime to the format shown above</returns>
        public static string GetIsoDateTime(string dateTime)
        {
            // Null or empty input returns null without conversion. A whitespace-only string is not
            // empty, so it passes this check and reaches the converter as an empty string after
            // Trim.
            if (string.IsNullOrEmpty(dateTime))
            {
                return null;
            }

            // The conversion has two steps. ConvertVariableValue first reads the trimmed text as a
            // DateGXT variable, with empty format strings and every flag false.
            // ConvertToUniversalTime then renders that value in the Iso date format, and its
            // ToString is returned.
            return VariableConverter.ConvertToUniversalTime(
                        VariableConverter.ConvertVariableValue(
                            dateTime.Trim(),
                            VariableType.DateGXT,
                            string.Empty,
                            string.Empty,
                            false,
                            false,
                            false,
                            false,
                            false,
                            false,
                            false),
                        VariableDateFormat.Iso).ToString();
        }

        /// <summary>
        /// This method gets a string and returns it in the format
        /// YYYY-MM-DD HH:MM:SS:FFFFFFF
        /// </summary>
        /// <param name="dateTime">string - datetime in string</param>
        /// <returns>The datetime to the format shown above</returns>
        public static string GetOdbcDateTime(string dateTime)
        {
            if (string.IsNullOrEmpty(dateTime))
            {
                return null;
            }

            // Input is handled the same way as in GetIsoDateTime, but the trimmed text goes
            // straight to ConvertToUniversalTime with the Jdbc format and skips the
            // ConvertVariableValue step.
            return VariableConverter.ConvertToUniversalTime(dateTime.Trim(), VariableDateFormat.Jdbc).ToString();
        }

        /// <summary>
        /// This method performs a switch statement to return the DAS parameter direction based on an ODBC parameter direction
        /// </summary>
        /// <param name="parameterDirection">string - The ODBC parameter direction to convert to a DAS parameter direction</param>
        /// <returns>DASParamDirection - The corresponding DAS parameter direction</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static DASParamDirection GetParameterDirection(string parameterDirection)
        {
            // A null direction throws. Matching is case-insensitive after an invariant uppercase,
            // so "in/out" and "InOut" both give InputOutput.
            ArgumentValidator.ValidateForNotNull("parameterDirection", parameterDirection);

            // "RET", an empty string and any unknown text all fall to Default. IsReturnParameter
            // is the separate check for the return direction.
            switch (parameterDirection.ToUpper(CultureInfo.InvariantCulture))
            {
                case "IN":
                    return DASParamDirection.Input;
                case "OUT":
                    return DASParamDirection.Output;
                case "INOUT":
                case "IN/OUT":
                    return DASParamDirection.InputOutput;
                default:
                    return DASParamDirection.Default;
            }
        }

        /// <summary>
        /// This method performs a switch statement to return the DAS parameter direction based on an OledbParameter.Direction type
        /// </summary>
        /// <param name="parameterDirection">int - The Oledb direction type to convert to a DAS parameter direction</param>
        /// <returns>DASParamDirection - The corresponding DAS parameter direction</returns>
        public static DASParamDirection GetParameterDirection(int parameterDirection)
        {
            // The integer is compared with System.Data.ParameterDirection values. ReturnValue and
            // any value outside the enum give Default.
            switch (parameterDirection)
            {
                case (int)ParameterDirection.Input:
                    return DASParamDirection.Input;
                case (int)ParameterDirection.Output:
                    return DASParamDirection.Output;
                case (int)ParameterDirection.InputOutput:
                    return DASParamDirection.InputOutput;
                default:
                    return DASParamDirection.Default;
            }
        }

        /// <summary>
        /// This method takes the connection string and returns the connection type, DASConnection enumeration
        /// has options for OLEDB and ODBC connections
        /// </summary>
        /// <param name="connectionString">string - the DAS connection string</param>
        /// <returns>DASConnectionType - OLEDB or ODBC</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static DASConnectionType GetConnectionType(string connectionString)
        {
            // An empty or null string throws. Whitespace is stripped before matching, so "Provider
            // = SQLOLEDB" still matches "PROVIDER=" and "Initial Catalog=" becomes
            // "InitialCatalog=".
            ArgumentValidator.ValidateStringForNotNullOrEmpty("connection string", connectionString);
            string correctedString = RemoveSpacesInConnectionString(connectionString);
            // The keys are tested in a fixed order, and the first one found decides the type.
            // "Provider=MSDASQL;DSN=Sales" is Ole, not Odbc, because Provider is checked first.
            // The patterns are not anchored, so a key found anywhere in the string counts.
            if (Regex.IsMatch(correctedString, "PROVIDER=", RegexOptions.IgnoreCase))
            {
                return DASConnectionType.Ole;
            }

            if (Regex.IsMatch(correctedString, "DSN=", RegexOptions.IgnoreCase))
            {
                return DASConnectionType.Odbc;
            }

            // Without Provider or DSN, a catalog or database key marks a direct SQL Server
            // connection, for example "Server=host;Database=app".
            if ((Regex.IsMatch(correctedString, "INITIALCATALOG=", RegexOptions.IgnoreCase)) || Regex.IsMatch(correctedString, "DATABASE=", RegexOptions.IgnoreCase))
            {
                return DASConnectionType.Sql;
            }

            // A string with none of these keys is rejected with the UnknownConnectionString user
            // error instead of receiving a default type.
            throw ExceptionHandler.CreateUserException((ErrorCode)ErrorConstants.UnknownConnectionString, new UserException());
        }

        /// <summary>
        /// Performs a check of the connection string for a number of mssql specific strings and returns the DB type
        /// 0 for oracle, 1 for sybase and 2 for others, e.g. mssql
        /// </summary>
        /// <param name="connectionString">connectionString - connection string for the DB</param>
        /// <returns>short - oracle or sybase or other code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static short CheckDBConnectionType(string connectionString)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("connection", connectionString);
            string correctedString = RemoveSpacesInConnectionString(connectionString);
            // The position is found in an uppercased copy and used on the whitespace-free string.
            // Invariant uppercasing maps each character to one character, so the indexes in the
            // two strings line up.
            int checkProvider = correctedString.ToUpperInvariant().IndexOf("PROVIDER=");
            if (checkProvider != -1)
            {
                int index = correctedString.IndexOf(";", checkProvider);
                // The substring runs from the start of "Provider=" to the next semicolon, or to
                // the end of the string. It keeps the key itself, so it is never empty. For
                // example, "Provider=OraOLEDB.Oracle;Data Source=x" yields
                // "Provider=OraOLEDB.Oracle".
                string getProvider = index == -1 ? correctedString.Substring(checkProvider) : correctedString.Substring(checkProvider, index - checkProvider);
                if (getProvider.Length > 0)
                {
                    // The tests run in order, so oracle or msdaora wins over sybase, and sybase
                    // wins over the newer SQL Server providers. "Provider=SQLNCLI11" gives
                    // IsDBNewSqlServerConnection (3), while "Provider=SQLOLEDB" matches none of
                    // these and falls through to other.
                    if (getProvider.ToLower().IndexOf("oracle") != -1 || getProvider.ToLower().IndexOf("msdaora") != -1)
                    {
                        return DasHelper.IsDBOracleConnection;
                    }
                    else if (getProvider.ToLower().IndexOf("sybase") != -1)
                    {
                        return DasHelper.IsDBSybaseConnection;
                    }
                    else if (getProvider.ToLower().IndexOf("sqlncli") != -1 || getProvider.ToLower().IndexOf("msoledbsql") != -1)
                    {
                        return DasHelper.IsDBNewSqlServerConnection;
                    }
                }
            }

            // Connection strings without a Provider key, such as DSN-based or Server/Database
            // strings, are always reported as other (2).
            return DasHelper.IsDBOtherConnection;
        }

        /// <summary>
        /// This method is designed to convert the i/p, o/p parameters from OleDBExtensions to proper DAS parameter directions
        /// </summary>
        /// <param name="parameterDirection">int - the direction type to convert</param>
        /// <returns>DASParamDirection - the conversion</returns>
        public static DASParamDirection GetParameterDirectionOleDB(int parameterDirection)
        {
            switch (parameterDirection)
            {
                case (int)ParameterDirection.Input:
                    return DASParamDirection.Input;
                case (int)ParameterDirection.Output:
                    return DASParamDirection.InputOutput;
                case (int)ParameterDirection.InputOutput:
                    return DASParamDirection.Output;
                default:
                    // Any integer other than the three ParameterDirection values handled above
                    // gives Default.
                    return DASParamDirection.Default;
            }
        }

        /// <summary>
        /// This method is used to convert a C# dataset into a DAS XML request
        /// </summary>
        /// <param name="dataResult">DataSet - the data to convert to the XML request</param>
        /// <returns>string - the xml requests including the data</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        public static string DataSetToResultSetXml(DataSet dataResult)
        {
            // A null DataSet throws. The root element is created before the table check, but when
            // there is no table it is discarded and null is returned instead of an empty
            // resultset.
            ArgumentValidator.ValidateForNotNull("dataResult", dataResult);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("resultset");
            doc.AppendChild(root);
            if (dataResult.Tables == null || dataResult.Tables.Count == 0)
            {
                return null;
            }

            // Only the first table is written, and any further tables in the DataSet are ignored.
            foreach (DataRow row in dataResult.Tables[0].Rows)
            {
                XmlElement rowForSingleRecord = doc.CreateElement(Row);
                foreach (DataColumn column in dataResult.Tables[0].Columns)
                {
                    // EncodeName escapes characters that XML names forbid, so a column "Order Id"
                    // becomes the element "Order_x0020_Id", and a reader must decode the name to
                    // recover the column.
                    XmlElement element = doc.CreateElement(XmlConvert.EncodeName(column.ColumnName));
                    // The DataRow indexer returns DBNull for empty cells rather than null, so this
                    // test passes for them. DBNull then reaches the last branch, where
                    // Convert.ToString yields an empty string, giving an empty element.
                    if (row[column.ColumnName] != null)
                    {
                        XmlText text;
                        // A byte array's ToString is its type name, which identifies binary cells.
                        // BitConverter produces dash-separated hex and the dashes are removed, so
                        // {0x0A, 0xFF} becomes "0A-FF" and then "0AFF".
                        if (row[column.ColumnName].ToString() == "System.Byte[]")
                        {
                            string hexString = BitConverter.ToString((byte[])row[column.ColumnName]);
                            text = doc.CreateTextNode(hexString.Replace("-", string.Empty));
                        }
                        else if (column.DataType == typeof(DateTime) && row[column.ColumnName] is DateTime)
                        {
                            // Requiring both a DateTime column type and a DateTime value keeps
                            // DBNull cells in date columns away from the cast. Dates are formatted
                            // by DateHelper instead of by the current culture.
                            text = doc.CreateTextNode(DateHelper.ConvertDateTimeToNonLocaleString((DateTime)row[column.ColumnName]));
                        }
                        else
                        {
                            // The invariant culture keeps formatting independent of the server
                            // locale, so 1.5 is always written as "1.5" and never "1,5".
                            text = doc.CreateTextNode(Convert.ToString(row[column.ColumnName], CultureInfo.InvariantCulture));
                        }

                        element.AppendChild(text);
                    }

                    rowForSingleRecord.AppendChild(element);
                    // This append runs once per column. Appending a node that is already in the
                    // tree moves it to the end, so each row still yields one row element. A table
                    // with no columns yields no row elements at all.
                    root.AppendChild(rowForSingleRecord);
                }
            }

            return doc.OuterXml;
        }

        /// <summary>
        /// Converts to datasettoresultsetxml..
        /// </summary>
        /// <param name="result">result parameter value</param>
        /// <returns>returns resultset string</returns>
        public static string DataSetToResultSetXml(int result)
        {
            // This overload reports only a row count. For example, 5 gives
            // <resultset><rowsaffected>5</rowsaffected></resultset>.
            XmlDocument doc = new XmlDocument();

            XmlText text;
            XmlElement root = doc.CreateElement("resultset");
            doc.AppendChild(root);

            XmlElement rows = doc.CreateElement("rowsaffected");
            text = doc.CreateTextNode(result.ToString(CultureInfo.InvariantCulture));
            rows.AppendChild(text);
            root.AppendChild(rows);

            return doc.OuterXml;
        }

        /// <summary>
        /// This method is used to convert an ArrayList into an XML request used to return the results of a DAS operation
        /// </summary>
        /// <param name="arrayListResult">ArrayList - item to convert</param>
        /// <param name="outputParametersList">parameter collection is of type DASParam</param>
        /// <returns>string - the converted item, xml request</returns>
        public static string ProcedureResultsToXml(ArrayList arrayListResult, DASParamValueCollection outputParametersList)
        {
            // A null list throws. The list is emptied as it is read, so the caller must not reuse
            // it afterwards.
            ArgumentValidator.ValidateForNotNull("arrayListResult", arrayListResult);

            bool checkExtraResultsets = false;
            XmlDocument doc = new XmlDocument();

            XmlText text;
            XmlElement root = doc.CreateElement("procedureresults");
            doc.AppendChild(root);

            XmlElement resultSetElementLocal;
            // The counter names every result set after the first. The first is "resultset", then
            // "resultset2", "resultset3" and so on, because the counter is incremented before each
            // later set is created.
            int counter = 1;
            bool keepLooping = true;
            // Each pass writes one result set. It reads records until it hits a null separator or
            // the end of the list, then removes what it read. For [r1, r2, null, r3], the first
            // pass writes r1 and r2 under "resultset" and removes three items. The second pass
            // writes r3 under "resultset2", empties the list and stops.
            while (keepLooping)
            {
                if (!checkExtraResultsets)
                {
                    resultSetElementLocal = doc.CreateElement("resultset");
                }
                else
                {
                    resultSetElementLocal = doc.CreateElement("resultset" + counter.ToString(CultureInfo.InvariantCulture));
                }

                // The element is appended before any record is read. An empty list still yields
                // one empty "resultset", and a trailing null separator adds one more empty
                // numbered result set.
                doc.DocumentElement.AppendChild(resultSetElementLocal);
                keepLooping = false;
                if (arrayListResult.Count > 0)
                {
                    int removedItems = 0;
                    foreach (DbDataRecord tempRecord in arrayListResult)
                    {
                        // Every visited item is counted, including the null separator, so the
                        // removal below drops the separator along with the records before it.
                        removedItems = checked(removedItems + 1);
                        if (tempRecord != null)
                        {
                            XmlElement rowForSingleRecord = doc.CreateElement(Row);
                            for (int index = 0; index < tempRecord.FieldCount; index = checked(index + 1))
                            {
                                XmlElement element;
                                // A column with no name, such as an unnamed expression, is written
                                // under the fixed element name EmptyName so that the XML stays
                                // well formed.
                                if (!string.IsNullOrEmpty(tempRecord.GetName(index)))
                                {
                                    element = doc.CreateElement(XmlConvert.EncodeName(tempRecord.GetName(index)));
                                }
                                else
                                {
                                    element = doc.CreateElement("EmptyName");
                                }

                                // Binary values are found through their type name text. Each byte
                                // is written as two uppercase hex digits, so {0x0A, 0xFF} becomes
                                // "0AFF", the same text DataSetToResultSetXml writes, and an empty
                                // array gives an empty element.
                                if (tempRecord.GetValue(index).ToString().StartsWith("System.Byte[]", StringComparison.OrdinalIgnoreCase))
                                {
                                    byte[] res = (byte[])tempRecord.GetValue(index);

                                    StringBuilder sbClobValue = new StringBuilder();
                                    foreach (byte element1 in res)
                                    {
                                        sbClobValue.Append(string.Format(CultureInfo.InvariantCulture, "{0:X2}", element1));
                                    }

                                    text = doc.CreateTextNode(sbClobValue.ToString());
                                }
                                else if (tempRecord.GetFieldType(index) == typeof(DateTime) && tempRecord.GetValue(index) is DateTime)
                                {
                                    text = doc.CreateTextNode(DateHelper.ConvertDateTimeToNonLocaleString((DateTime)tempRecord.GetValue(index)));
                                }
                                else
                                {
                                    // Any other value uses its own ToString, and DBNull becomes an
                                    // empty element.
                                    text = doc.CreateTextNode(tempRecord.GetValue(index).ToString());
                                }
                                
                                element.AppendChild(text);
                                rowForSingleRecord.AppendChild(element);
                            }

                            resultSetElementLocal.AppendChild(rowForSingleRecord);
                        }
                        else
                        {
                            keepLooping = true;
                            checkExtraResultsets = true;
                            counter = checked(counter + 1);
                            break;
                        }
                    }

                    // The list cannot be changed while foreach enumerates it, because an ArrayList
                    // enumerator throws on modification. The processed prefix is therefore removed
                    // afterwards, always from index 0, removedItems times.
                    for (int index2 = 0; index2 < removedItems; index2 = checked(index2 + 1))
                    {
                        arrayListResult.RemoveAt(0);
                    }
                }
            }

            // The outparameters element is always written, and it stays empty when no output
            // parameters are given.
            resultSetElementLocal = doc.CreateElement("outparameters");
            doc.DocumentElement.AppendChild(resultSetElementLocal);
            if (outputParametersList != null)
            {
                foreach (DASParamValue param in outputParametersList)
                {
                    XmlElement parameterElement = doc.CreateElement("parameter");
                    XmlElement nameElement = doc.CreateElement("name");
                    text = doc.CreateTextNode(param.Name);
                    nameElement.AppendChild(text);

                    XmlElement typeElement = doc.CreateElement("type");
                    // The "D" format writes the enum's numeric value rather than its name, so a
                    // reader gets the same integer codes that InterrogateDasSql parses.
                    text = doc.CreateTextNode(param.Type.ToString("D"));
                    typeElement.AppendChild(text);

                    XmlElement valueElement = doc.CreateElement("value");
                    // A null parameter value becomes an empty string, and other values use
                    // invariant formatting.
                    text = doc.CreateTextNode(Convert.ToString(param.Value, CultureInfo.InvariantCulture));
                    valueElement.AppendChild(text);

                    parameterElement.AppendChild(nameElement);
                    parameterElement.AppendChild(typeElement);
                    parameterElement.AppendChild(valueElement);
                    resultSetElementLocal.AppendChild(parameterElement);
                }
            }

            return doc.OuterXml;
        }

        /// <summary>
        /// This method is used to convert an ArrayList into an XML request used to return the results of a DAS operation
        /// </summary>
        /// <param name="arrayListResult">ArrayList - item to convert</param>
        /// <param name="outputParametersList">parameter collection is of type DASParam</param>
        /// <returns>Returns StoredProcRersults ...</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static StoredProcResults ProcedureResultsToClass(ArrayList arrayListResult, DASParamValueCollection outputParametersList)
        {
            // A null list throws. As in ProcedureResultsToXml, the list is consumed, and null
            // entries separate one result set from the next.
            ArgumentValidator.ValidateForNotNull("arrayListResult", arrayListResult);

            bool checkExtraResultsets = false;
            StoredProcResults results = new StoredProcResults();
            DataSet resultSet = new DataSet
            {
                Locale = CultureInfo.InvariantCulture
            };
            
            int counter = 1;
            bool keepLooping = true;
            while (keepLooping)
            {
                // The table schema is read from whatever item is at the head of the list when each
                // pass begins. Each result set must therefore start with a non-null record, and an
                // empty list gives zero columns.
                int fieldCounter = ((arrayListResult.Count > 0) ? ((DbDataRecord)arrayListResult[0]).FieldCount : 0);
                DataTable tempTable;
                if (!checkExtraResultsets)
                {
                    // Tables use the same naming as the XML version: "resultset", then
                    // "resultset2", "resultset3" and so on.
                    tempTable = new DataTable("resultset");
                }
                else
                {
                    tempTable = new DataTable("resultset" + counter.ToString(CultureInfo.InvariantCulture));
                }

                // The table uses the invariant culture, the same as the DataSet, so sorting and
                // comparisons do not depend on the server locale.
                tempTable.Locale = CultureInfo.InvariantCulture;
                
                ArrayList columnsNotToBeConverted = new ArrayList();
                for (int consturctTable = 0; consturctTable < fieldCounter; consturctTable = checked(consturctTable + 1))
                {
                    // Binary columns are found by the type name of the field. They are added
                    // without a type, so they hold strings, and their indexes are recorded so the
                    // values below can be turned into hex text.
                    if (((DbDataRecord)arrayListResult[0]).GetFieldType(consturctTable).ToString() == "System.Byte[]")
                    {
                        columnsNotToBeConverted.Add(consturctTable);
                        tempTable.Columns.Add(((DbDataRecord)arrayListResult[0]).GetName(consturctTable));
                    }
                    else
                    {
                        // All other columns keep the field type that the record reports, so typed
                        // values such as DateTime pass through unchanged.
                        tempTable.Columns.Add(((DbDataRecord)arrayListResult[0]).GetName(consturctTable), ((DbDataRecord)arrayListResult[0]).GetFieldType(consturctTable));
                    }
                }

                keepLooping = false;
                // When the list is already empty, the table is built but never added. Empty input
                // gives a DataSet with no tables, and a trailing null separator adds no extra
                // table, unlike the XML version.
                if (arrayListResult.Count > 0)
                {
                    // BeginLoadData turns off notifications, index maintenance and constraint
                    // checks until EndLoadData, which speeds up loading many rows.
                    tempTable.BeginLoadData();
                    // One value array is reused for every record, and each record fills indexes up
                    // to its own FieldCount. Records in one result set are expected to have the
                    // same field count as its first record.
                    object[] rows = new object[fieldCounter];
                    int removedItems = 0;
                    foreach (DbDataRecord tempRecord in arrayListResult)
                    {
                        removedItems = checked(removedItems + 1);
                        if (tempRecord != null)
                        {
                            for (int index = 0; index < tempRecord.FieldCount; index = checked(index + 1))
                            {
                                if (!columnsNotToBeConverted.Contains(index))
                                {
                                    rows[index] = tempRecord.GetValue(index);
                                }
                                else if (tempRecord.GetValue(index) is DBNull)
                                {
                                    // A DBNull in a binary column is passed as null instead of
                                    // being cast to a byte array.
                                    rows[index] = null;
                                }
                                else
                                {
                                    // Each byte becomes two uppercase hex digits, so {0x0A, 0xFF}
                                    // is stored as the string "0AFF".
                                    byte[] res = (byte[])tempRecord.GetValue(index);
                                    StringBuilder sbClobValue = new StringBuilder();
                                    foreach (byte element1 in res)
                                    {
                                        sbClobValue.Append(string.Format(CultureInfo.InvariantCulture, "{0:X2}", element1));
                                    }

                                    rows[index] = sbClobValue.ToString();
                                }
                            }

                            // The table has no primary key, so LoadDataRow always adds a new row.
                            // Passing true accepts the change, so the row is left Unchanged rather
                            // than Added.
                            tempTable.LoadDataRow(rows, true);
                        }
                        else
                        {
                            keepLooping = true;
                            checkExtraResultsets = true;
                            counter = checked(counter + 1);
                            break;
                        }
                    }

                    // The processed records and the separator are removed from the front of the
                    // list after enumeration ends, for the same reason as in
                    // ProcedureResultsToXml.
                    for (int index2 = 0; index2 < removedItems; index2 = checked(index2 + 1))
                    {
                        arrayListResult.RemoveAt(0);
                    }

                    tempTable.EndLoadData();
                    resultSet.Tables.Add(tempTable);
                    // This runs after each table is added and replaces resultSet with a rebuilt
                    // copy. The next pass therefore adds its table to the newest copy, and every
                    // date column ends up in local mode.
                    SetDateTimeKindToLocal(ref resultSet);
                }
            }

            // The output parameter collection is stored as it was given, with no conversion, next
            // to the rebuilt DataSet.
            results.Resultset = resultSet;
            results.outParamInfo = outputParametersList;
            return results;
        }

        /// <summary>
        /// Set DateTimeKind to Local...
        /// <param name="dataSet">"dataset"</param>
        /// </summary>        
        public static void SetDateTimeKindToLocal(ref DataSet dataSet)
        {
            // A null DataSet throws. The ref parameter lets the caller's variable be replaced with
            // the rebuilt copy.
            ArgumentValidator.ValidateForNotNull("tables", dataSet);

            // Clone copies only the schema. Setting DateTimeMode on the empty clone avoids the
            // restriction on changing that mode on a column that already holds rows, which is why
            // the rows are imported afterwards.
            DataSet temp = dataSet.Clone();
            foreach (DataColumn column in from table in temp.Tables.Cast<DataTable>()
                                          from column in table.Columns.Cast<DataColumn>()
                                          where column.DataType == typeof(DateTime)
                                          select column)
            {
                column.DateTimeMode = DataSetDateTime.Local;
            }

            // Tables are matched by index, and ImportRow copies each row's values and row state
            // into the clone's table at that index.
            for (int iTable = 0; iTable < dataSet.Tables.Count; ++iTable)
            {
                DataTable sourceTable = dataSet.Tables[iTable];
                for (int iRow = 0; iRow < sourceTable.Rows.Count; ++iRow)
                {
                    DataRow row = sourceTable.Rows[iRow];
                    temp.Tables[iTable].ImportRow(row);
                }
            }

            // The caller's variable now points to the rebuilt copy. The original DataSet is left
            // as it was, so any other reference to it still sees the old column modes.
            dataSet = temp;
        }

        /// <summary>
        /// This method will decrypt the text passed in based on the password and salt values
        /// </summary>
        /// <param name="inputText">string - the text to decrypt</param>
        /// <param name="password">string - the password to use</param>
        /// <param name="saltValue">string - the salt bits to use</param>
        /// <returns>string - the descrypted result</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static string DecryptUsingPassword(string inputText, string password, string saltValue)
        {
            // Only the password is validated. A null inputText reaches Convert.FromBase64String,
            // which throws ArgumentNullException.
            ArgumentValidator.ValidateForNotNull("password", password);

            RijndaelManaged encryptor = new RijndaelManaged();
            byte[] encryptedText = Convert.FromBase64String(inputText);
            byte[] salt = null;
            if (string.IsNullOrEmpty(saltValue))
            {
                salt = Encoding.ASCII.GetBytes(password.Length.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // A given salt must be Base64 text, and it is decoded to bytes before key
                // derivation.
                salt = Convert.FromBase64String(saltValue);
            }

            // Key derivation uses SHA1 with 100 iterations. The text can only be decrypted if the
            // encrypting side used the same password, salt, algorithm and iteration count.
            PasswordDeriveBytes secretKey = new PasswordDeriveBytes(password, salt, HashAlgorithm, NumberOfIterations);
            // CBC mode needs the IV derived below, and the stream uses the algorithm's default
            // padding when it finishes.
            encryptor.Mode = CipherMode.CBC;
            // The key and the IV come from consecutive GetBytes calls on the same derivation: the
            // first 32 bytes form the key and the next 16 bytes form the IV. Swapping or adding
            // calls shifts those bytes and breaks decryption of existing data.
            ICryptoTransform crypto = encryptor.CreateDecryptor(secretKey.GetBytes(32), secretKey.GetBytes(16));
            using (MemoryStream memStream = new MemoryStream(encryptedText))
            {
                using (CryptoStream encStream = new CryptoStream(memStream, crypto, CryptoStreamMode.Read))
                {
                    // The buffer is as long as the ciphertext, because decrypted output with its
                    // padding removed is never longer. Only byteCount bytes are decoded as UTF-8.
                    byte[] resultsLocal = new byte[encryptedText.Length];
                    int byteCount = encStream.Read(resultsLocal, 0, resultsLocal.Length);
                    return Encoding.UTF8.GetString(resultsLocal, 0, byteCount);
                }
            }
        }

        /// <summary>
        /// This method takes a string of the parameter direction and determines if it is the return parameter
        /// </summary>
        /// <param name="parameterDirection">string - the string of the parameter direction (in, out, ret)</param>
        /// <returns>bool - true: return parameter, false: not</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static bool IsReturnParameter(string parameterDirection)
        {
            ArgumentValidator.ValidateForNotNull("parameterDirection", parameterDirection);
            // Lowercasing uses the current culture. "RET" and "Ret" return true, while "return",
            // "out" and an empty string return false.
            if (parameterDirection.ToLower() == DirectionReturn)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method takes a parameter field, checks to see if it contains the character '.'
        /// indicating that it is a mapped table parameter
        /// </summary>
        /// <param name="paramField">string - the parameter field to check</param>
        /// <param name="tableName">string - to house the table name (return value)</param>
        /// <returns>bool - true if it is a table mapped parameters</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Param is valid for us.")]
        public static bool IsTableMapping(string paramField, ref string tableName)
        {
            ArgumentValidator.ValidateForNotNull("paramField", paramField);

            char[] separator = { '.' };
            // Only the text before the first dot becomes the table name. "Orders.CustomerId" gives
            // "Orders", "a.b.c" gives "a", and ".Id" gives an empty name but still returns true.
            if (paramField.IndexOf(".", StringComparison.OrdinalIgnoreCase) > -1)
            {
                // A '.' indicates that there is a table mapped parameter
                string[] arguments = paramField.Split(separator);
                tableName = arguments[0].ToString();
                return true;
            }

            // Without a dot, the ref output is reset to empty, so a caller never keeps a stale
            // table name from an earlier call.
            tableName = string.Empty;
            return false;
        }

        /// <summary>
        /// creates datatable from odbc reader...
        /// </summary>
        /// <param name="databaseReader">odbc Reader</param>
        /// <returns>returns datatable</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static DataSet DataReaderToDataSet(OleDbDataReader databaseReader)
        {
            // A null reader throws here through the validator.
            ArgumentValidator.ValidateForNotNull("reader", databaseReader);

            DataSet schemaTables = new DataSet();
            if (databaseReader == null)
            {
                return schemaTables;
            }

            // The schema table has one row per result column, in column order. When it is null, an
            // empty DataSet with no tables is returned.
            DataTable schemaTable = databaseReader.GetSchemaTable();
            DataTable databaseTable = new DataTable();
            if (schemaTable == null)
            {
                return schemaTables;
            }

            if (schemaTable.Rows == null)
            {
                return schemaTables;
            }

            for (int i = 0; i < schemaTable.Rows.Count; i = checked(i + 1))
            {
                DataRow dataRow = schemaTable.Rows[i];
                string columnName = dataRow["ColumnName"].ToString();
                // A column named NULL, in any case, gets its schema row index appended, so a third
                // column named "null" becomes "null2". Any other duplicate name makes Columns.Add
                // throw.
                if (columnName.ToUpperInvariant() == "NULL")
                {
                    columnName += i.ToString(CultureInfo.InvariantCulture);
                }

                // The column type is resolved from the type's full name in the schema row, for
                // example "System.Int32".
                DataColumn column = new DataColumn(columnName, Type.GetType(dataRow["DataType"].ToString()));
                databaseTable.Columns.Add(column);
            }

            // The reader is read to the end here, and closing or disposing it is left to the
            // caller.
            while (databaseReader.Read())
            {
                DataRow dataRow = databaseTable.NewRow();
                for (int i = 0; i < databaseReader.FieldCount; i = checked(i + 1))
                {
                    // Values are copied by position, so they rely on the reader's field order
                    // matching the schema rows used to build the columns.
                    dataRow[i] = databaseReader.GetValue(i);
                }

                databaseTable.Rows.Add(dataRow);
            }

            // AcceptChanges marks every added row as Unchanged, so the returned table reports no
            // pending changes.
            databaseTable.AcceptChanges();
            schemaTables.Tables.Add(databaseTable);
            return schemaTables;
        }

        /// <summary>
        /// This method is responsible of going through the das code and mapping the parameters in the manipulation statement for informational purposes
        /// </summary>
        /// <param name="dasXml">string - the DAS xml code</param>
        /// <returns>DASInformation - object representing the DAS xml functionality</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "We need general exceptin here as per old code.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:LiteralsShouldBeSpelledCorrectly", Justification = "this spelling is valid for us.")]
        public static DASInformation InterrogateDasSql(string dasXml)
        {
            // An empty or null definition throws before parsing. Every later failure is wrapped by
            // the catch below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DAS xml", dasXml);

            DASInformation dasInformation = new DASInformation();
            try
            {
                XmlDocument doc = XmlHelper.GetXmlDocument(dasXml, null);
                // GetElementsByTagName searches the whole document by exact, case-sensitive name,
                // and only the first match is used.
                XmlNodeList xmlNodeCollection = doc.GetElementsByTagName(ConnectionString);
                if (xmlNodeCollection.Count > 0)
                {
                    dasInformation.Connection = xmlNodeCollection[0].InnerText;
                }
                else
                {
                    string message = "connectionstring tag not found in DasXml";
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorConstants.XmlInvalidElement, new Exception(message));
                }

                xmlNodeCollection = doc.GetElementsByTagName(SQL);
                if (xmlNodeCollection.Count > 0)
                {
                    dasInformation.SqlStatement = xmlNodeCollection[0].InnerText;
                }
                else
                {
                    string message = "sql tag not found in DAS XML";
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorConstants.XmlInvalidElement, new Exception(message));
                }

                DASOperationType operationType = default(DASOperationType);
                xmlNodeCollection = doc.GetElementsByTagName(SqlOperationType);
                if (xmlNodeCollection.Count > 0)
                {
                    // The operation type is stored as an integer code and cast to
                    // DASOperationType. Text that is not a number throws FormatException, which
                    // the catch below wraps.
                    operationType = (DASOperationType)int.Parse(xmlNodeCollection[0].InnerText, CultureInfo.InvariantCulture);
                }
                else
                {
                    string message = "sqloperationtype tag not found in DasXml";
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorConstants.XmlInvalidElement, new Exception(message));
                }

                bool queryReturnsMultiple = true;
                xmlNodeCollection = doc.GetElementsByTagName(QueryReturnsMultiple);
                if (xmlNodeCollection.Count > 0)
                {
                    // Only "0", after trimming, means a single row. Any other text, such as "1" or
                    // "true", means multiple rows.
                    if (xmlNodeCollection[0].InnerText.Trim() == "0")
                    {
                        queryReturnsMultiple = false;
                    }
                    else
                    {
                        queryReturnsMultiple = true;
                    }
                }
                else
                {
                    string message = "queryreturnsmultiplerows tag not found in DAS XML";
                    throw ExceptionHandler.CreateUserException((ErrorCode)ErrorConstants.XmlInvalidElement, new Exception(message));
                }

                // The array has two rows: row 0 holds output field names and row 1 holds their
                // SPPDataType names, one column per field. The loop at the end turns each column
                // into one DASFieldInfo.
                object[,] dasInformationFieldAndType = null;

                int dimensionCount = 0;
                int elementCount = 0;

                DASFieldInfoCollection fieldInformationCollection;
                switch (operationType)
                {
                    case DASOperationType.Select:
                        if (queryReturnsMultiple)
                        {
                            // A multi-row select is described only as a whole result table plus a
                            // row count, whatever fields the definition lists.
                            dasInformationFieldAndType = new object[2, 2];

                            dasInformationFieldAndType[0, 0] = "ResultSet";
                            dasInformationFieldAndType[1, 0] = SPPDataType.Datatable.ToString();

                            dasInformationFieldAndType[0, 1] = "RowsReturned";
                            dasInformationFieldAndType[1, 1] = SPPDataType.Long.ToString();
                        }
                        else
                        {
                            bool countCheck = false;
                            // The check looks for the exact text COUNT(*) anywhere in the SQL,
                            // ignoring case. "select count(*) from t" matches, but "COUNT( * )"
                            // does not.
                            if (dasInformation.SqlStatement.ToString().IndexOf("COUNT(*)", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                countCheck = true;
                            }

                            xmlNodeCollection = doc.GetElementsByTagName(Field);
                            int countTemp = 0;
                            if (countCheck)
                            {
                                // The extra column holds RowCount first, and the fields follow it.
                                // Two field elements with COUNT(*) give three columns: RowCount,
                                // field 1 and field 2.
                                dasInformationFieldAndType = new object[2, xmlNodeCollection.Count + 1];
                                dasInformationFieldAndType[0, 0] = "RowCount";
                                dasInformationFieldAndType[1, 0] = SPPDataType.Long.ToString();
                                countTemp = countTemp + 1;
                            }
                            else
                            {
                                dasInformationFieldAndType = new object[2, xmlNodeCollection.Count];
                            }

                            if (xmlNodeCollection.Count > 0)
                            {
                                foreach (XmlNode innerCollection in xmlNodeCollection)
                                {
                                    // Each field element is read by child position: child 0 is the
                                    // name and child 1 is the numeric DASDataType code.
                                    dasInformationFieldAndType[0, countTemp] = innerCollection.ChildNodes[0].InnerText;
                                    switch ((DASDataType)int.Parse(innerCollection.ChildNodes[1].InnerText, CultureInfo.InvariantCulture))
                                    {
                                        case DASDataType.StringType:
                                        case DASDataType.BinaryType:
                                        case DASDataType.GuidType:
                                        case DASDataType.XmlType:
                                        case DASDataType.BStrType:
                                        case DASDataType.TimestampType:
                                        case DASDataType.TextType:
                                        case DASDataType.UnicodeStringType:
                                        case DASDataType.NTextType:
                                        case DASDataType.VarbinaryType:
                                        case DASDataType.VariantType:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.String.ToString();
                                            break;
                                        // In field lists, only OXmlType maps to OXml. The
                                        // stored-procedure mapping below has no case for it.
                                        case DASDataType.OXmlType:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.OXml.ToString();
                                            break;
                                        case DASDataType.DecimalType:
                                        case DASDataType.DoubleType:
                                        case DASDataType.CurrencyType:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.Decimal.ToString();
                                            break;
                                        case DASDataType.FloatType:
                                        case DASDataType.Double:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.Float.ToString();
                                            break;
                                        case DASDataType.Int16Type:
                                        case DASDataType.ByteType:
                                        case DASDataType.UnsignedByteType:
                                        case DASDataType.UInt16Type:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.Integer.ToString();
                                            break;
                                        case DASDataType.IntegerType:
                                        case DASDataType.UInt32Type:
                                        case DASDataType.Int64Type:
                                        case DASDataType.UInt64Type:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.Long.ToString();
                                            break;
                                        case DASDataType.BooleanType:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.Boolean.ToString();
                                            break;
                                        case DASDataType.DateTimeType:
                                        case DASDataType.DBDateType:
                                        case DASDataType.DBTimeType:
                                        case DASDataType.DBTimeStampType:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.Date.ToString();
                                            break;
                                        case DASDataType.CurrencyType2:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.Money.ToString();
                                            break;
                                        case DASDataType.ObjectType:
                                            dasInformationFieldAndType[1, countTemp] = SPPDataType.Datatable.ToString();
                                            break;
                                        // A code with no case leaves the type slot null, which
                                        // later becomes an empty Type string in the DASFieldInfo.
                                        default:
                                            break;
                                    }

                                    countTemp = countTemp + 1;
                                }
                            }
                            else if (!countCheck)
                            {
                                string message = "fields tag not found in DAS XML";
                                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorConstants.XmlInvalidElement, new Exception(message));
                            }
                        }

                        break;
                    case DASOperationType.Insert:
                    case DASOperationType.Update:
                    case DASOperationType.Delete:
                        // Insert, update and delete are described by a single Long field named
                        // RowsAffected.
                        dasInformationFieldAndType = new object[2, 1];
                        dasInformationFieldAndType[0, 0] = RowsAffected;
                        dasInformationFieldAndType[1, 0] = SPPDataType.Long.ToString();
                        break;
                    case DASOperationType.RunStoredProc:
                        DASParamCollection paramCollection = new DASParamCollection();
                        // Each procedureparameter element is read by child position: name, then
                        // the numeric type code, then the numeric direction code.
                        xmlNodeCollection = doc.GetElementsByTagName(ProcedureParameter);
                        if (xmlNodeCollection.Count > 0)
                        {
                            int parameterCounter = 0;
                            foreach (XmlNode innerCollection in xmlNodeCollection)
                            {
                                DASParam param = new DASParam();
                                param.Name = innerCollection.ChildNodes[0].InnerXml;
                                param.Type = (DASDataType)Convert.ToInt32(innerCollection.ChildNodes[1].InnerXml, CultureInfo.InvariantCulture);
                                param.Direction = (DASParamDirection)Convert.ToInt32(innerCollection.ChildNodes[2].InnerXml, CultureInfo.InvariantCulture);
                                paramCollection.Add(param);
                                parameterCounter = checked(parameterCounter + 1);
                            }
                        }

                        // Only Output and InputOutput parameters become fields. Input and Default
                        // parameters are counted out here.
                        foreach (DASParam param in paramCollection)
                        {
                            if (param.Direction == DASParamDirection.Output || param.Direction == DASParamDirection.InputOutput)
                            {
                                elementCount = checked(elementCount + 1);
                            }
                        }

                        // The first column is always the result table. Parameters in, out and
                        // inout give three columns: ResultSet, then the out name, then the inout
                        // name.
                        dasInformationFieldAndType = new object[2, elementCount + 1];
                        dasInformationFieldAndType[0, 0] = "ResultSet";
                        dasInformationFieldAndType[1, 0] = SPPDataType.Datatable.ToString();
                        dimensionCount = 1;
                        foreach (DASParam param in paramCollection)
                        {
                            if (param.Direction == DASParamDirection.Output || param.Direction == DASParamDirection.InputOutput)
                            {
                                dasInformationFieldAndType[0, dimensionCount] = param.Name;
                                // The switch uses the parameter's numeric type code. OXmlType and
                                // unlisted codes leave the type slot null, which becomes an empty
                                // Type string.
                                switch ((DASDataType)int.Parse(param.Type.ToString("D"), CultureInfo.InvariantCulture))
                                {
                                    case DASDataType.StringType:
                                    case DASDataType.BinaryType:
                                    case DASDataType.GuidType:
                                    case DASDataType.XmlType:
                                    case DASDataType.BStrType:
                                    case DASDataType.TimestampType:
                                    case DASDataType.TextType:
                                    case DASDataType.UnicodeStringType:
                                    case DASDataType.NTextType:
                                    case DASDataType.VarbinaryType:
                                    case DASDataType.VariantType:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.String.ToString();
                                        break;
                                    case DASDataType.DecimalType:
                                    case DASDataType.DoubleType:
                                    case DASDataType.CurrencyType:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.Decimal.ToString();
                                        break;
                                    case DASDataType.FloatType:
                                    case DASDataType.Double:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.Float.ToString();
                                        break;
                                    case DASDataType.Int16Type:
                                    case DASDataType.ByteType:
                                    case DASDataType.UnsignedByteType:
                                    case DASDataType.UInt16Type:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.Integer.ToString();
                                        break;
                                    case DASDataType.IntegerType:
                                    case DASDataType.UInt32Type:
                                    case DASDataType.Int64Type:
                                    case DASDataType.UInt64Type:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.Long.ToString();
                                        break;
                                    case DASDataType.BooleanType:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.Boolean.ToString();
                                        break;
                                    case DASDataType.DateTimeType:
                                    case DASDataType.DBDateType:
                                    case DASDataType.DBTimeType:
                                    case DASDataType.DBTimeStampType:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.Date.ToString();
                                        break;
                                    case DASDataType.CurrencyType2:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.Money.ToString();
                                        break;
                                    case DASDataType.ObjectType:
                                        dasInformationFieldAndType[1, dimensionCount] = SPPDataType.Datatable.ToString();
                                        break;
                                }

                                dimensionCount = checked(dimensionCount + 1);
                            }
                        }

                        break;
                }

                // GetLength(1) is the number of fields. An operation type with no case above
                // leaves the array null, so this throws NullReferenceException and ends in the
                // wrapped XmlInvalidElement error.
                fieldInformationCollection = new DASFieldInfoCollection();
                object[,] innerCollection2 = dasInformationFieldAndType;
                for (int innerCount = 0; innerCount < innerCollection2.GetLength(1); innerCount = checked(innerCount + 1))
                {
                    DASFieldInfo fieldInfo = new DASFieldInfo();
                    fieldInfo.Name = Convert.ToString(innerCollection2[0, innerCount], CultureInfo.InvariantCulture);
                    fieldInfo.Type = Convert.ToString(innerCollection2[1, innerCount], CultureInfo.InvariantCulture);
                    fieldInformationCollection.Add(fieldInfo);
                }

                dasInformation.FieldInformation = fieldInformationCollection;
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as an XmlInvalidElement user error with the original
                // as the inner exception, including the XmlInvalidElement errors created above,
                // which get wrapped a second time.
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorConstants.XmlInvalidElement, ex);
            }

            return dasInformation;
        }

        /// <summary>
        /// This method takes a bool representation in the string and returns 1 for true and 0 for false
        /// </summary>
        /// <param name="boolValue">The string value representation</param>
        /// <returns>Returns "1" if bool is true; otherwise it returns 0.</returns>
        public static string GetSqlBitValue(string boolValue)
        {
            bool result = false;

            // If the value is true/false, try to parse it
            if (bool.TryParse(boolValue, out result))
            {
                // "True" gives "1" and "false" gives "0", ignoring case.
                return (result == false) ? "0" : "1";
            }

            // Text that is not a boolean, such as "1", "yes" or null, is returned unchanged.
            return boolValue;
        }

        /// <summary>
        /// This method takes a MatchCollection and it's querystatement and insert quotes before and after each such occurence
        /// </summary>
        /// <param name="matches">MatchCollection - the collection of where clause in the particular query statement</param>
        /// <param name="queryStatement">string - the query statement </param>
        /// <returns>string - the query statement</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "This is ok")]
        public static string CorrectQueryHavingLikeStatement(MatchCollection matches, string queryStatement)
        {
            // Counter holds the number of inserts done so far, since after a string insert at a position
            // the position of every captured string is changed
            int counter = 0;

            // Matches come back in left-to-right order, so every earlier insert lies before the
            // current capture. That is why a simple count of inserts is enough to correct the
            // positions.
            foreach (Match match in matches)
            {
                foreach (Capture capture in match.Captures)
                {
                    int position;
                    if (counter > 0)
                    {
                        // Each earlier capture gained two quote characters, so the capture's
                        // original index moves right by 2 × counter. For example, a capture at
                        // index 30 after two earlier captures is now at index 34.
                        position = capture.Index + (2 * counter);
                    }
                    else
                    {
                        position = capture.Index;
                    }

                    string tempString = capture.Value;
                    // One quote goes after the first five characters of the capture and one at its
                    // end, so "ABCDEFG" becomes "ABCDE'FG'". A capture shorter than five
                    // characters makes Insert throw ArgumentOutOfRangeException.
                    tempString = tempString.Insert(5, "'");
                    tempString = tempString.Insert(tempString.Length, "'");
                    // The original capture text is removed at the shifted position, and the quoted
                    // version is inserted in its place.
                    queryStatement = queryStatement.Remove(position, capture.Value.Length);
                    queryStatement = queryStatement.Insert(position, tempString);
                    ++counter;
                }
            }

            return queryStatement;
        }

        /// <summary>
        /// This function get connection string and SQL query statemment from the user then parameterize values and query the database for result.
        /// </summary>
        /// <param name="connectionString">connectionString - connection string for the database</param>
        /// <param name="queryStatement">queryStatement - The DMS query to be previewed</param>
        /// <param name="multipleRows">multipleRows - True if the query should return multiple rows, false if it should be an non-query (i.e. an insert/update/delete)</param>
        /// <returns>string - The result set xml of the execution of the DMS</returns>
        public static string PreviewQuery(string connectionString, string queryStatement, bool multipleRows)
        {
            string result = string.Empty;
            try
            {
                DASEngine dasEng = new DASEngine();
                // The engine's preview result is passed to DataSetToResultSetXml, so the caller
                // gets result set XML rather than raw data.
                result = DataSetToResultSetXml(dasEng.PreviewQuery(connectionString, queryStatement, multipleRows));
            }
            catch (Exception ex)
            {
                // Any failure, whether from the connection, the query or the conversion, is
                // rethrown as an XmlInvalidElement user error with the original as the inner
                // exception.
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorConstants.XmlInvalidElement, ex);
            }

            return result;
        }

        /// <summary>
        /// This method takes the string and then removes the spaces from it
        /// </summary>
        /// <param name="connectionString">The string to remove the spaces from</param>
        /// <returns>The passed in string with no spaces</returns>
        private static string RemoveSpacesInConnectionString(string connectionString)
        {
            // Remove all whitespace from the string
            return Regex.Replace(connectionString, "\\s*", string.Empty);
        }
    }
}
