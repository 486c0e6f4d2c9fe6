/*
 * Turns DAS parameter descriptions into typed provider parameters for ODBC and OLE DB commands,
 * and maps DAS data types onto the SqlDbType, OdbcType and OleDbType enums. Each AddDBParameters
 * overload first takes the collection GetOrderedParameters returns for the command text. For each
 * entry it then creates a provider parameter typed by the matching map, converts the value from
 * its string form and rewrites the "@Name" marker into a positional "?". Parameters must be
 * appended in marker order, because both providers fill "?" by position. The ODBC overload picks
 * its conversion by DAS type, while the OLE DB overload picks it by the mapped OleDbType, so DAS
 * types that share an OleDbType share one conversion.
 */
#pragma warning disable SA1649 // File name should match first type name
namespace DalsaTix.Repository.SqlCommon
#pragma warning restore SA1649 // File name should match first type name
{
    using System;
    using System.Data;
    using System.Data.Odbc;
    using System.Data.OleDb;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Security;
    using System.Security.Permissions;
    using System.Text;
    using System.Text.RegularExpressions;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.DAS;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;

#pragma warning disable CA1001 // Types that own disposable fields should be disposable : we need to port Old code as it is, Hence no changes required.
    public partial class DasCommonRepository : BaseRepository, IDASRepository
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
    {
        #region SQL Server DatabaseSchemaToSQL
        /// <summary>
        /// Maps each DAS type to a SqlDbType, and any type not listed falls to VarChar. Several DAS
        /// types share one target. Character, Text and VarChar all become VarChar, and Date and
        /// SmallDateTime become DateTime. UnsignedInteger becomes BigInt because a uint can exceed
        /// the Int range. String becomes NText, while StringBuilder becomes NVarChar.
        /// </summary>
        private SqlDbType GetSQLDbType(DASDataType dasDataType)
        {
            switch (dasDataType)
            {
                case DASDataType.Byte:
                    return SqlDbType.Binary;

                case DASDataType.Guid:
                    return SqlDbType.UniqueIdentifier;

                case DASDataType.Boolean:
                    return SqlDbType.Bit;

                case DASDataType.Character:
                    return SqlDbType.VarChar;

                case DASDataType.Xml:
                    return SqlDbType.Xml;

                case DASDataType.Text:
                    return SqlDbType.VarChar;

                case DASDataType.Numeric:
                    return SqlDbType.Decimal;

                case DASDataType.DateTime:
                    return SqlDbType.DateTime;

                case DASDataType.Short_Integer:
                    return SqlDbType.SmallInt;

                case DASDataType.Image:
                    return SqlDbType.VarBinary;

                case DASDataType.Binary:
                    return SqlDbType.VarBinary;

                case DASDataType.String:
                    return SqlDbType.NText;

                case DASDataType.StringBuilder:
                    return SqlDbType.NVarChar;

                case DASDataType.VarChar:
                    return SqlDbType.VarChar;

                case DASDataType.VarNumeric:
                    return SqlDbType.Decimal;

                case DASDataType.DBTime:
                    return SqlDbType.DateTime;

                case DASDataType.Integer:
                    return SqlDbType.Int;

                case DASDataType.Real:
                    return SqlDbType.Real;

                case DASDataType.Float:
                case DASDataType.Double:
                    return SqlDbType.Float;

                case DASDataType.Money:
                    return SqlDbType.Money;

                case DASDataType.Text_LVarChar:
                    return SqlDbType.Text;

                case DASDataType.Double_Decimal:
                    return SqlDbType.Decimal;

                case DASDataType.TinyInt:
                    return SqlDbType.TinyInt;

                case DASDataType.PositiveInt:
                    return SqlDbType.TinyInt;

                case DASDataType.UnsignedShort:
                    return SqlDbType.SmallInt;

                case DASDataType.UnsignedInteger:
                    return SqlDbType.BigInt;

                case DASDataType.Long_Integer:
                    return SqlDbType.BigInt;

                case DASDataType.UnsignedLong:
                    return SqlDbType.BigInt;

                case DASDataType.NVarChar:
                    return SqlDbType.NVarChar;

                case DASDataType.Date:
                    return SqlDbType.DateTime;

                case DASDataType.SmallDateTime:
                    return SqlDbType.DateTime;

                // Any DAS type without a case here, such as Variant, is treated as VarChar.
                default:
                    return SqlDbType.VarChar;
            }
        }

        /// <summary>
        /// Binds every DAS parameter onto the ODBC command and rewrites its text to positional
        /// markers. Most branches call ToString on Value, so each entry's Value is expected to be
        /// non-null. A value that fails to parse throws from the Parse call, which leaves this
        /// parameter added and its marker not yet replaced.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "we are just replacing with question mark")]
        private void AddDBParameters(OdbcCommand odbcCommand, DASParamValueCollection dasParamValues)
        {
            // The loop below adds parameters in the order of this returned collection, and that
            // order is what the positional "?" markers depend on.
            dasParamValues = this.GetOrderedParameters(odbcCommand.CommandText, dasParamValues);
            foreach (DASParamValue dasParamValue in dasParamValues)
            {
                // The parameter keeps the "@" name even though ODBC binds by position. Its
                // declared type comes from GetOdbcDbType, and some branches below override it.
                OdbcParameter odbcParam = new OdbcParameter("@" + dasParamValue.Name, this.GetOdbcDbType(dasParamValue.Type));
                odbcCommand.Parameters.Add(odbcParam);
                // The raw value is assigned before the switch, so a branch that sets nothing keeps
                // it as-is. This happens for Text_LVarChar and for Boolean text that is neither
                // true/false nor 1/0.
                odbcParam.Value = dasParamValue.Value;

                // Assign value to OdbcParameter object
                switch (dasParamValue.Type)
                {
                    // An optional "0x" prefix is stripped before constructing the Guid, so "0x"
                    // followed by 32 hex digits is read the same as the bare 32 digits. Empty text
                    // becomes DBNull, and malformed text throws from the Guid constructor.
                    case DASDataType.Guid:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            string update1 = dasParamValue.Value.ToString();
                            update1 = update1.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? update1.Substring(2) : update1;
                            Guid updatedGuid1 = new Guid(update1);
                            odbcParam.Value = updatedGuid1;
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;
                    case DASDataType.Boolean:
                        {
                            // "true" and "false" are matched in any case and go through
                            // bool.Parse. "1" and "0" are mapped by hand, and any other text, such
                            // as "yes", keeps the raw value set above.
                            if (dasParamValue.Value.ToString().ToLower().CompareTo("true") == 0 || dasParamValue.Value.ToString().ToLower().CompareTo("false") == 0)
                            {
                                odbcParam.Value = bool.Parse(dasParamValue.Value.ToString());
                            }
                            else if (dasParamValue.Value.ToString().ToLower().CompareTo("1") == 0 || dasParamValue.Value.ToString().ToLower().CompareTo("0") == 0)
                            {
                                // This branch is entered only for "1" or "0", so starting from
                                // true and clearing it only for "0" covers both.
                                bool value = true;

                                if (dasParamValue.Value.ToString().ToLower().CompareTo("0") == 0)
                                {
                                    value = false;
                                }

                                odbcParam.Value = value;
                            }

                            break;
                        }

                    case DASDataType.Character:
                        // Only the literal text "null", in any case, becomes DBNull here. An empty
                        // string is not treated as null and goes through HandleXmlValue, unlike
                        // the VarChar, String and StringBuilder branches.
                        if (dasParamValue.Value.ToString().ToLower(CultureInfo.InvariantCulture) != "null")
                        {
                            odbcParam.Value = this.HandleXmlValue(dasParamValue.Value.ToString());
                            // HandleXmlValue runs first, and any "&quot;" left in its result is
                            // turned back into a double quote. Reversing the two steps could
                            // change the result if HandleXmlValue produces that entity.
                            odbcParam.Value = odbcParam.Value.ToString().Replace("&quot;", "\"");
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    // Xml values get the same null check, HandleXmlValue call and "&quot;"
                    // reversal as Character, but they are declared NVarChar by GetOdbcDbType.
                    case DASDataType.Xml:
                        if (dasParamValue.Value.ToString().ToLower(CultureInfo.InvariantCulture) != "null")
                        {
                            odbcParam.Value = this.HandleXmlValue(dasParamValue.Value.ToString());
                            odbcParam.Value = odbcParam.Value.ToString().Replace("&quot;", "\"");
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    // Text follows the same path as Character, including the "&quot;" reversal
                    // after HandleXmlValue.
                    case DASDataType.Text:
                        if (dasParamValue.Value.ToString().ToLower(CultureInfo.InvariantCulture) != "null")
                        {
                            odbcParam.Value = this.HandleXmlValue(dasParamValue.Value.ToString());
                            odbcParam.Value = odbcParam.Value.ToString().Replace("&quot;", "\"");
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    case DASDataType.Numeric:
                        // Parsed with the invariant culture, so "1234.5" is read the same on every
                        // server locale. A comma decimal such as "1234,5" is not read as a decimal
                        // point.
                        odbcParam.Value = decimal.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // Empty text becomes DBNull. Other text is parsed with the invariant culture,
                    // so slash-separated dates are read month first on every server locale.
                    case DASDataType.DateTime:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            odbcParam.Value = DateTime.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    // The integer parses below without an explicit culture use the current culture
                    // and the default integer style. That style allows no thousands separators, so
                    // "1,000" throws a FormatException. Out-of-range text such as "40000" for a
                    // short throws an OverflowException, because the short maximum is 32767.
                    case DASDataType.Short_Integer:
                        odbcParam.Value = short.Parse(dasParamValue.Value.ToString());
                        break;

                    case DASDataType.Integer:
                        odbcParam.Value = int.Parse(dasParamValue.Value.ToString());
                        break;

                    // Real values are parsed as float with the invariant culture, so "2.5" reads
                    // the same everywhere.
                    case DASDataType.Real:
                        odbcParam.Value = float.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // Float and Double share one parse into double, matching the single
                    // OdbcType.Double that GetOdbcDbType returns for both.
                    case DASDataType.Float:
                    case DASDataType.Double:
                        odbcParam.Value = double.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // Money is rejected as soon as it is reached. The parameter was already added
                    // to the command, and the throw skips the marker rewrite for it.
                    case DASDataType.Money:
                        throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseSchemaToSQLMoneyDTNotSupportedBySysaVel, new UserException());

                    // Double_Decimal is converted exactly like Numeric, with an invariant-culture
                    // decimal parse.
                    case DASDataType.Double_Decimal:
                        { odbcParam.Value = decimal.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture); break; }

                    case DASDataType.TinyInt:
                        // TinyInt is parsed as unsigned, 0 to 255, matching the parameter's
                        // declared OdbcType.TinyInt.
                        odbcParam.Value = byte.Parse(dasParamValue.Value.ToString());
                        break;

                    // PositiveInt uses the same 0 to 255 byte range as TinyInt, but it is parsed
                    // with the invariant culture.
                    case DASDataType.PositiveInt:
                        odbcParam.Value = byte.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // ushort.Parse accepts 0 to 65535, so "-1" throws an OverflowException.
                    case DASDataType.UnsignedShort:
                        odbcParam.Value = ushort.Parse(dasParamValue.Value.ToString());
                        break;

                    // uint.Parse accepts 0 to 4294967295, and the parameter is declared BigInt,
                    // which can hold that whole range.
                    case DASDataType.UnsignedInteger:
                        odbcParam.Value = uint.Parse(dasParamValue.Value.ToString());
                        break;

                    // long.Parse uses the current culture and the default integer style, like the
                    // other plain integer parses.
                    case DASDataType.Long_Integer:
                        odbcParam.Value = long.Parse(dasParamValue.Value.ToString());
                        break;

                    // ulong.Parse rejects negative text with an OverflowException.
                    case DASDataType.UnsignedLong:
                        odbcParam.Value = ulong.Parse(dasParamValue.Value.ToString());
                        break;

                    // NVarChar gets the same "null" check as Character, but the "&quot;" reversal
                    // is not applied, so any "&quot;" in the HandleXmlValue result stays in the
                    // value.
                    case DASDataType.NVarChar:
                        if (dasParamValue.Value.ToString().ToLower(CultureInfo.InvariantCulture) != "null")
                        {
                            odbcParam.Value = this.HandleXmlValue(dasParamValue.Value.ToString());
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    // Date is handled the same way as DateTime: empty text becomes DBNull, and
                    // anything else gets an invariant-culture parse.
                    case DASDataType.Date:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            odbcParam.Value = DateTime.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    case DASDataType.SmallDateTime:
                        // SmallDateTime values are parsed as time-of-day text such as "13:45:00",
                        // so the parameter is switched to Time here although GetOdbcDbType
                        // declares DateTime for them. This parse uses the current culture, unlike
                        // the date parses.
                        odbcParam.OdbcType = OdbcType.Time;
                        odbcParam.Value = TimeSpan.Parse(dasParamValue.Value.ToString());
                        break;

                    // The text is tried as a date-time first. If that parse throws, the parameter
                    // becomes a Timestamp holding the bytes BinaryConverter.ConvertStringToByte
                    // makes from the same text. The bare catch sends every kind of parse failure
                    // down that path.
                    case DASDataType.DBTime:
                        try
                        {
                            if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                            {
                                odbcParam.Value = DateTime.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                odbcParam.Value = DBNull.Value;
                            }
                        }
                        catch
                        {
                            odbcParam.OdbcType = OdbcType.Timestamp;
                            odbcParam.Value = BinaryConverter.ConvertStringToByte(dasParamValue.Value.ToString());
                        }

                        break;

                    // VarNumeric uses the default decimal style with the invariant culture, so
                    // unlike the OLE DB Decimal branch it does not accept exponents.
                    case DASDataType.VarNumeric:
                        odbcParam.Value = decimal.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // Here an empty string becomes DBNull, while the text "null" is sent as those
                    // four letters, which is the reverse of the Character branch.
                    case DASDataType.VarChar:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            odbcParam.Value = this.HandleXmlValue(dasParamValue.Value.ToString());
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    // StringBuilder uses the VarChar rules: empty text becomes DBNull, and
                    // anything else goes through HandleXmlValue.
                    case DASDataType.StringBuilder:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            odbcParam.Value = this.HandleXmlValue(dasParamValue.Value.ToString());
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    // String is handled like VarChar but is declared NText by GetOdbcDbType.
                    case DASDataType.String:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            odbcParam.Value = this.HandleXmlValue(dasParamValue.Value.ToString());
                        }
                        else
                        {
                            odbcParam.Value = DBNull.Value;
                        }

                        break;

                    // Byte, Binary and Image all take hex text. An optional "0x" prefix is
                    // stripped first, so "0x0A1B" is passed to the converter as "0A1B". Empty text
                    // becomes DBNull.
                    case DASDataType.Byte:
                    case DASDataType.Binary:
                    case DASDataType.Image:
                        {
                            // Code to convert the string to byte array
                            if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                            {
                                string update = dasParamValue.Value.ToString();
                                update = update.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? update.Substring(2) : update;
                                odbcParam.Value = BinaryConverter.ConvertHexStringToByteArray(update);
                            }
                            else
                            {
                                odbcParam.Value = DBNull.Value;
                            }

                            break;
                        }

                    // No conversion is done, so the raw value set before the switch is sent with
                    // the declared OdbcType.Text.
                    case DASDataType.Text_LVarChar:
                        break;

                    // Types without a branch of their own, such as Variant, are sent as their
                    // string form.
                    default:
                        odbcParam.Value = dasParamValue.Value.ToString();
                        break;
                }

                // ODBC binds parameters by position, not by name, so each named marker becomes
                // "?". This only works because the parameters were added in the same order as
                // their markers appear in the text. Only whole names are replaced: replacing
                // "@Id" leaves "@IdType" alone.
                odbcCommand.CommandText = Regex.Replace(odbcCommand.CommandText, "@" + Regex.Escape(dasParamValue.Name) + @"(?![\w@$#])", "?");
            }
        }

        /// <summary>
        /// Gives the OdbcType each ODBC parameter is created with. Some branches of AddDBParameters
        /// override it: SmallDateTime is switched to Time, and DBTime is switched to Timestamp when
        /// its date parse fails. Xml is declared NVarChar rather than an XML type. Money has no
        /// entry and falls to the VarChar default, although AddDBParameters throws for Money right
        /// after adding the parameter.
        /// </summary>
        private OdbcType GetOdbcDbType(DASDataType dasDataType)
        {
            switch (dasDataType)
            {
                case DASDataType.Byte:
                    return OdbcType.Binary;

                case DASDataType.Guid:
                    return OdbcType.UniqueIdentifier;

                case DASDataType.Boolean:
                    return OdbcType.Bit;

                case DASDataType.Character:
                    return OdbcType.VarChar;

                case DASDataType.Xml:
                    return OdbcType.NVarChar;

                case DASDataType.Text:
                    return OdbcType.VarChar;

                case DASDataType.Numeric:
                    return OdbcType.Decimal;

                case DASDataType.DateTime:
                    return OdbcType.DateTime;

                case DASDataType.Short_Integer:
                    return OdbcType.SmallInt;

                case DASDataType.Integer:
                    return OdbcType.Int;

                case DASDataType.Real:
                    return OdbcType.Real;

                case DASDataType.Float:
                case DASDataType.Double:
                    return OdbcType.Double;

                case DASDataType.Text_LVarChar:
                    return OdbcType.Text;

                case DASDataType.Double_Decimal:
                    return OdbcType.Decimal;

                case DASDataType.TinyInt:
                    return OdbcType.TinyInt;

                case DASDataType.PositiveInt:
                    return OdbcType.TinyInt;

                case DASDataType.UnsignedShort:
                    return OdbcType.SmallInt;

                case DASDataType.UnsignedInteger:
                    return OdbcType.BigInt;

                case DASDataType.Long_Integer:
                    return OdbcType.BigInt;

                case DASDataType.UnsignedLong:
                    return OdbcType.BigInt;

                case DASDataType.NVarChar:
                    return OdbcType.NVarChar;

                case DASDataType.Date:
                    return OdbcType.DateTime;

                case DASDataType.SmallDateTime:
                    return OdbcType.DateTime;

                case DASDataType.DBTime:
                    return OdbcType.DateTime;

                case DASDataType.VarNumeric:
                    return OdbcType.Decimal;

                case DASDataType.VarChar:
                    return OdbcType.VarChar;

                case DASDataType.StringBuilder:
                    return OdbcType.NVarChar;

                case DASDataType.String:
                    return OdbcType.NText;

                case DASDataType.Binary:
                    return OdbcType.VarBinary;

                case DASDataType.Image:
                    return OdbcType.VarBinary;

                // Unlisted DAS types, including Money and Variant, get VarChar.
                default:
                    return OdbcType.VarChar;
            }
        }
        #endregion

        #region Access DatabaseSchemaToMdb
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "we are just replacing with question mark")]
        private void AddDBParameters(OleDbCommand oleDbCommand, DASParamValueCollection dasParamValues)
        {
            // The parameters have to be appended in marker order, because the rewrite below turns
            // named markers into positional ones.
            dasParamValues = this.GetOrderedParameters(oleDbCommand.CommandText, dasParamValues);
            foreach (DASParamValue dasParamValue in dasParamValues)
            {
                // The parameter is created with the OleDbType the switch below uses to pick its
                // conversion.
                OleDbParameter oleDbParam = new OleDbParameter("@" + dasParamValue.Name, this.GetOleDbType(dasParamValue.Type));
                oleDbCommand.Parameters.Add(oleDbParam);

                // Assign value to OleDbParameter object
                switch (this.GetOleDbType(dasParamValue.Type))
                {
                    // Guid text is passed through unchanged, with no "0x" stripping or Guid parse
                    // as in the ODBC overload. Empty text becomes DBNull.
                    case OleDbType.Guid:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            oleDbParam.Value = dasParamValue.Value;
                        }
                        else
                        {
                            oleDbParam.Value = DBNull.Value;
                        }

                        break;
                    // This matches the ODBC Boolean rules, and text other than true/false or 1/0
                    // keeps the raw value assigned first.
                    case OleDbType.Boolean:
                        oleDbParam.Value = dasParamValue.Value;
                        if (oleDbParam.Value.ToString().ToLower().CompareTo("true") == 0 || oleDbParam.Value.ToString().ToLower().CompareTo("false") == 0)
                        {
                            oleDbParam.Value = bool.Parse(oleDbParam.Value.ToString());
                        }
                        else if (oleDbParam.Value.ToString().ToLower().CompareTo("1") == 0 || oleDbParam.Value.ToString().ToLower().CompareTo("0") == 0)
                        {
                            bool value = true;

                            if (oleDbParam.Value.ToString().ToLower().CompareTo("0") == 0)
                            {
                                value = false;
                            }

                            oleDbParam.Value = value;
                        }

                        break;

                    // Character and Text map to VarChar, VarChar to LongVarChar, Xml and
                    // StringBuilder to VarWChar, and String to LongVarWChar. All of them land
                    // here, where empty text becomes DBNull and the text "null" is sent as-is.
                    case OleDbType.VarChar:
                    case OleDbType.LongVarChar:
                    case OleDbType.VarWChar:
                    case OleDbType.LongVarWChar:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            oleDbParam.Value = dasParamValue.Value.ToString();
                        }
                        else
                        {
                            oleDbParam.Value = DBNull.Value;
                        }

                        break;

                    // Numeric and Double_Decimal arrive here. Number plus AllowExponent accepts
                    // thousands separators and exponents with the invariant culture, so "1,234.5"
                    // gives 1234.5 and "1.5E3" gives 1500.
                    case OleDbType.Decimal:
                        oleDbParam.Value = decimal.Parse(
                            dasParamValue.Value.ToString(),
                            NumberStyles.Number | NumberStyles.AllowExponent,
                            CultureInfo.InvariantCulture);
                        break;

                    // Like the ODBC integer parses, this uses the current culture, and text
                    // outside -32768 to 32767 throws an OverflowException.
                    case OleDbType.SmallInt:
                        oleDbParam.Value = short.Parse(dasParamValue.Value.ToString());
                        break;

                    case OleDbType.Integer:
                        oleDbParam.Value = int.Parse(dasParamValue.Value.ToString());
                        break;

                    // Real maps to Single and is parsed as a float with the invariant culture.
                    case OleDbType.Single:
                        oleDbParam.Value = float.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    case OleDbType.Double:
                        oleDbParam.Value = double.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // Money maps to Currency and is parsed as a double with the invariant culture,
                    // not as a decimal.
                    case OleDbType.Currency:
                        oleDbParam.Value = double.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // Text_LVarChar maps to BSTR. The raw value is passed through, and empty text
                    // becomes DBNull.
                    case OleDbType.BSTR:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            oleDbParam.Value = dasParamValue.Value;
                        }
                        else
                        {
                            oleDbParam.Value = DBNull.Value;
                        }

                        break;

                    // OLE DB TinyInt is signed, so parsing is into sbyte with a range of -128 to
                    // 127. "200" throws here, although the ODBC overload accepts it as a byte.
                    case OleDbType.TinyInt:
                        oleDbParam.Value = sbyte.Parse(dasParamValue.Value.ToString());
                        break;

                    // PositiveInt maps to UnsignedTinyInt and is parsed as a byte, 0 to 255, with
                    // the current culture.
                    case OleDbType.UnsignedTinyInt:
                        oleDbParam.Value = byte.Parse(dasParamValue.Value.ToString());
                        break;

                    // UnsignedShort is parsed as a ushort, so negative text throws an
                    // OverflowException.
                    case OleDbType.UnsignedSmallInt:
                        oleDbParam.Value = ushort.Parse(dasParamValue.Value.ToString());
                        break;

                    // UnsignedInteger is parsed as a uint with the current culture.
                    case OleDbType.UnsignedInt:
                        oleDbParam.Value = uint.Parse(dasParamValue.Value.ToString());
                        break;

                    // Long_Integer is parsed as a long with the current culture.
                    case OleDbType.BigInt:
                        oleDbParam.Value = long.Parse(dasParamValue.Value.ToString());
                        break;

                    // UnsignedLong is parsed as a ulong, so negative text throws an
                    // OverflowException.
                    case OleDbType.UnsignedBigInt:
                        oleDbParam.Value = ulong.Parse(dasParamValue.Value.ToString());
                        break;

                    // NVarChar maps to WChar and the value is passed through unchanged. An empty
                    // string is not turned into DBNull here.
                    case OleDbType.WChar:
                        oleDbParam.Value = dasParamValue.Value;
                        break;

                    // DateTime, Date and DBTime map to Date, DBDate and DBTimeStamp respectively,
                    // and all three share this branch. Empty text becomes DBNull, and anything
                    // else gets an invariant-culture parse.
                    case OleDbType.Date:
                    case OleDbType.DBDate:
                    case OleDbType.DBTimeStamp:
                        if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                        {
                            oleDbParam.Value = DateTime.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            oleDbParam.Value = DBNull.Value;
                        }

                        break;

                    // SmallDateTime maps to DBTime and is parsed as a time of day, so "13:45:00"
                    // becomes 13 hours 45 minutes. No empty check is done, so empty text throws a
                    // FormatException.
                    case OleDbType.DBTime:
                        oleDbParam.Value = TimeSpan.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // VarNumeric keeps its own OleDbType and uses the default decimal style, so
                    // exponents are rejected here.
                    case OleDbType.VarNumeric:
                        oleDbParam.Value = decimal.Parse(dasParamValue.Value.ToString(), CultureInfo.InvariantCulture);
                        break;

                    // Byte, Binary and Image map to the three binary types and get the same
                    // "0x"-stripping hex conversion as in the ODBC overload.
                    case OleDbType.Binary:
                    case OleDbType.VarBinary:
                    case OleDbType.LongVarBinary:
                        {
                            // Code to convert the string to byte array
                            if (!string.IsNullOrEmpty(dasParamValue.Value.ToString()))
                            {
                                string update = dasParamValue.Value.ToString();
                                update = update.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? update.Substring(2) : update;
                                oleDbParam.Value = BinaryConverter.ConvertHexStringToByteArray(update);
                            }
                            else
                            {
                                oleDbParam.Value = DBNull.Value;
                            }

                            break;
                        }

                    // Variant is the one DAS type with no conversion of any kind, and its value
                    // object is sent unchanged.
                    case OleDbType.Variant:
                        oleDbParam.Value = dasParamValue.Value;
                        break;

                    default:
                        oleDbParam.Value = dasParamValue.Value;
                        break;
                }

                // OLE DB fills "?" markers by position, so this rename depends on the ordering
                // done before the loop. Only whole names are replaced, so a name that prefixes
                // another name leaves the longer one alone.
                oleDbCommand.CommandText = Regex.Replace(oleDbCommand.CommandText, "@" + Regex.Escape(dasParamValue.Name) + @"(?![\w@$#])", "?");
            }
        }

        /// <summary>
        /// Gives the OleDbType that both creates each OLE DB parameter and selects its conversion
        /// in AddDBParameters, so changing an entry here also changes how that type's value is
        /// parsed. Unlike the ODBC map, this one has entries for Money and Variant. SmallDateTime
        /// maps to DBTime, while the ODBC overload declares DateTime and then switches to Time.
        /// </summary>
        private OleDbType GetOleDbType(DASDataType dasDataType)
        {
            switch (dasDataType)
            {
                case DASDataType.Byte:
                    return OleDbType.Binary;

                case DASDataType.Guid:
                    return OleDbType.Guid;

                case DASDataType.Boolean:
                    return OleDbType.Boolean;

                case DASDataType.Character:
                    return OleDbType.VarChar;

                case DASDataType.Xml:
                    return OleDbType.VarWChar;

                case DASDataType.Text:
                    return OleDbType.VarChar;

                case DASDataType.Numeric:
                    return OleDbType.Decimal;

                case DASDataType.DateTime:
                    return OleDbType.Date;

                case DASDataType.Short_Integer:
                    return OleDbType.SmallInt;

                case DASDataType.Integer:
                    return OleDbType.Integer;

                case DASDataType.Real:
                    return OleDbType.Single;

                case DASDataType.Float:
                case DASDataType.Double:
                    return OleDbType.Double;

                case DASDataType.Money:
                    return OleDbType.Currency;

                case DASDataType.Text_LVarChar:
                    return OleDbType.BSTR;

                case DASDataType.Double_Decimal:
                    return OleDbType.Decimal;

                case DASDataType.TinyInt:
                    return OleDbType.TinyInt;

                case DASDataType.PositiveInt:
                    return OleDbType.UnsignedTinyInt;

                case DASDataType.UnsignedShort:
                    return OleDbType.UnsignedSmallInt;

                case DASDataType.UnsignedInteger:
                    return OleDbType.UnsignedInt;

                case DASDataType.Long_Integer:
                    return OleDbType.BigInt;

                case DASDataType.UnsignedLong:
                    return OleDbType.UnsignedBigInt;

                case DASDataType.NVarChar:
                    return OleDbType.WChar;

                case DASDataType.Date:
                    return OleDbType.DBDate;

                case DASDataType.SmallDateTime:
                    return OleDbType.DBTime;

                case DASDataType.DBTime:
                    return OleDbType.DBTimeStamp;

                case DASDataType.VarNumeric:
                    return OleDbType.VarNumeric;

                case DASDataType.VarChar:
                    return OleDbType.LongVarChar;

                case DASDataType.StringBuilder:
                    return OleDbType.VarWChar;

                case DASDataType.String:
                    return OleDbType.LongVarWChar;

                case DASDataType.Binary:
                    return OleDbType.VarBinary;

                case DASDataType.Image:
                    return OleDbType.LongVarBinary;

                case DASDataType.Variant:
                    return OleDbType.Variant;

                // Unlisted DAS types become VarChar, so their values take the text branch, where
                // empty text becomes DBNull.
                default:
                    return OleDbType.VarChar;
            }
        }
        #endregion
    }
}
