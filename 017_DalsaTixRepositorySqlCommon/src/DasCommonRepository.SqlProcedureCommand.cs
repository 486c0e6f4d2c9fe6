/*
 * Builds a stored-procedure SqlCommand from an XML description of its parameters, on the
 * instance's existing SqlConnection or on a new one made from the connection string. Each
 * procedureparameter element is read by child position: name, type code, direction, value, size
 * and an optional scale. Its type code is mapped to a SqlDbType, and for Input or InputOutput
 * parameters its text becomes the matching .NET value or DBNull. A second switch on the same type
 * code adjusts Size for Guid and sets Precision and Scale for the numeric and Bool kinds, and the
 * ref counters grow per direction. The command is returned with its connection open; on any
 * failure it is disposed and the exception is rethrown.
 */
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using Microsoft.Data.SqlClient;

    /// <summary>
    /// DasCommonRepository Class Implements repository to connect to a database and run instructions through XML Daainfo class
    /// </summary>
    public partial class DasCommonRepository : BaseRepository, IDASRepository
    {
        /// <summary>
        /// Gets the call up the SQL command.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="procedureXml">The procedure XML.</param>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="inParamsCount">The in params count.</param>
        /// <param name="outParamsCount">The out params count.</param>
        /// <param name="nullXmlTag">The null XML tag.</param>
        /// <returns>SQL Command with appropriate result set</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private SqlCommand GetSPSqlCommand(string connectionString, string procedureXml, string procedureName, ref int inParamsCount, ref int outParamsCount, string nullXmlTag)
        {
            // The command is created before the try block so that the catch block can reach it and
            // dispose it, along with any connection it opened itself.
            SqlCommand sqlCommand = null;
            sqlCommand = new SqlCommand();
            // The instance connection is reused only when it is a SqlConnection. If it is null or
            // another kind of connection, a new SqlConnection is made and the command becomes its
            // sole holder.
            if (this.connection != null && this.connection is SqlConnection)
            {
                sqlCommand.Connection = (SqlConnection)this.connection;
            }
            else
            {
                // connectionString is used only on this path. When the shared connection is reused
                // it is ignored, even if it names a different database.
                sqlCommand.Connection = new SqlConnection(connectionString);
            }

            // The connection is opened here, before any parameter is parsed. A failure further
            // down disposes the command and any connection it opened itself, and a successful call
            // returns the command with its connection already open.
            try
            {
            // Any state other than Open leads to a call to Open, so a shared connection that is
            // already open is used as it is, without reopening.
            if (sqlCommand.Connection.State != ConnectionState.Open)
            {
                sqlCommand.Connection.Open();
            }

            // With StoredProcedure, the parameters below are bound to the procedure by name rather
            // than by position in the collection.
            sqlCommand.CommandType = System.Data.CommandType.StoredProcedure;
            // The helper turns the raw XML text into a document. Parameter elements are then found
            // at any depth by their exact, case-sensitive tag name.
            XmlDocument xmlDoc = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(procedureXml);
            // Each procedureparameter element yields exactly one SqlParameter, added in document
            // order. Its children are read by index, so their order in the XML is part of the
            // contract: 0 name, 1 type code, 2 direction, 3 value, 4 size or precision, 5 scale.
            foreach (XmlNode parameterXmlNode in xmlDoc.GetElementsByTagName("procedureparameter"))
            {
                // The direction is stored as the integer text of a DASParamDirection member.
                // Non-numeric text makes int.Parse throw, which sends control to the catch block
                // below.
                DASParamDirection direction = (DASParamDirection)int.Parse(parameterXmlNode.ChildNodes[2].InnerText);
                // A new SqlParameter starts with Direction Input and a null Value. Output-only
                // parameters keep that null Value, because every value branch below runs only for
                // Input or InputOutput.
                SqlParameter sqlParameter = new SqlParameter();
                // The parameter name is copied verbatim from the first child, so it must match the
                // procedure's parameter name as SQL Server expects it.
                sqlParameter.ParameterName = parameterXmlNode.ChildNodes[0].InnerText;

                // Casting an int to an enum succeeds for any number, so a type code that matches
                // no case reaches the default branch rather than failing at the cast.
                switch ((DASDataType)int.Parse(parameterXmlNode.ChildNodes[1].InnerText))
                {
                    // Binary has no null-tag check, so an Input value is always run through the
                    // converter, even when the value node is empty.
                    case DASDataType.Binary:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Binary;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            sqlParameter.Value = BinaryConverter.ConvertStringToByte(parameterXmlNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.Guid:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.UniqueIdentifier;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // Guid alone trims before the empty check, so a value of only spaces
                            // becomes DBNull. Any other text goes to the Guid constructor, which
                            // throws on an unrecognised format.
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml.Trim()))
                            {
                                Guid extractGuid = new Guid(parameterXmlNode.ChildNodes[3].InnerXml);
                                sqlParameter.Value = extractGuid;
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.Bool:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Bit;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // ToLower makes the match case-insensitive, so "TRUE" passes here and
                            // bool.Parse, which also ignores case, returns true. Any other text,
                            // including an empty value, leaves Value unassigned (null).
                            if (parameterXmlNode.ChildNodes[3].InnerXml.ToLower().CompareTo("true") == 0 || parameterXmlNode.ChildNodes[3].InnerXml.ToLower().CompareTo("false") == 0)
                            {
                                sqlParameter.Value = bool.Parse(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else if (parameterXmlNode.ChildNodes[3].InnerXml.ToLower().CompareTo("1") == 0 || parameterXmlNode.ChildNodes[3].InnerXml.ToLower().CompareTo("0") == 0)
                            {
                                // Numeric flags map directly: "1" leaves tempValue true, and "0"
                                // flips it to false.
                                bool tempValue = true;
                                if (parameterXmlNode.ChildNodes[3].InnerXml.ToLower().CompareTo("0") == 0)
                                {
                                    tempValue = false;
                                }

                                sqlParameter.Value = tempValue;
                            }
                        }

                        break;
                    case DASDataType.Char:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.VarChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // Null is detected by comparing the whole serialized value node with
                            // nullXmlTag. A node that differs in any detail, such as attribute
                            // order or self-closing form, is not treated as null and is passed
                            // through as text.
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                // HandleXmlValue runs first, then the literal "&quot;" sequence is
                                // turned into a double quote. Swapping the order would change what
                                // HandleXmlValue receives.
                                sqlParameter.Value = this.HandleXmlValue(parameterXmlNode.ChildNodes[3].InnerXml);
                                sqlParameter.Value = sqlParameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Xml values follow the same text path as Char: HandleXmlValue first, then
                    // quote restoring. The result is sent as SqlDbType.Xml.
                    case DASDataType.Xml:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Xml;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                sqlParameter.Value = this.HandleXmlValue(parameterXmlNode.ChildNodes[3].InnerXml);
                                sqlParameter.Value = sqlParameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Hier values are handled like Char and sent as VarChar.
                    case DASDataType.Hier:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.VarChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                sqlParameter.Value = this.HandleXmlValue(parameterXmlNode.ChildNodes[3].InnerXml);
                                sqlParameter.Value = sqlParameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // The invariant culture makes "1.5" parse the same way on any machine,
                    // whatever the thread culture. An empty value becomes DBNull.
                    case DASDataType.Decimal:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Decimal;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = decimal.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Date text is parsed with the invariant culture and sent as DateTime.
                    // Unparseable text throws and ends the whole build.
                    case DASDataType.Date:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.DateTime;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = DateTime.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Short text is parsed with the current culture and the default integer style.
                    // Only an empty string becomes DBNull; whitespace goes to short.Parse.
                    case DASDataType.Short:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.SmallInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = short.Parse(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Int follows the same pattern as Short: an empty value becomes DBNull, and
                    // any other text must parse as a 32-bit integer.
                    case DASDataType.Int:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Int;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = int.Parse(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Single values are parsed as float with the invariant culture and sent as
                    // Real.
                    case DASDataType.Single:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Real;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = float.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Double and Number share one branch, parsed as double with the invariant
                    // culture and sent as Float.
                    case DASDataType.Double:
                    case DASDataType.Number:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Float;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = double.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Money text is parsed as decimal with the invariant culture and sent as
                    // Money.
                    case DASDataType.Money:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Money;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = decimal.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.Memo:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Text;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                // Memo runs only HandleXmlValue and does not replace "&quot;",
                                // unlike the other text kinds.
                                sqlParameter.Value = this.HandleXmlValue(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Numeric alone allows exponents, so "1.5E3" parses to 1500. Decimal, Money
                    // and Smallmoney would reject that text.
                    case DASDataType.Numeric:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Decimal;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = decimal.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.NumberStyles.Number | System.Globalization.NumberStyles.AllowExponent, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.Byte:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.TinyInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                // The text is parsed as an unsigned byte (range 0..255) and then
                                // sent with the TinyInt type.
                                sqlParameter.Value = byte.Parse(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Sbyte text is parsed with byte.Parse, so the accepted range is 0..255, the
                    // same as Byte; a leading minus sign fails to parse.
                    case DASDataType.Sbyte:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.TinyInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = byte.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Ushort text is parsed as an unsigned 16-bit value (0..65535) and sent with
                    // the SmallInt type.
                    case DASDataType.Ushort:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.SmallInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = ushort.Parse(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Uint text is parsed as an unsigned 32-bit value, and every such value fits
                    // the BigInt type it is sent as.
                    case DASDataType.Uint:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.BigInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = uint.Parse(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // NumberStyles.Float allows a decimal point, an exponent, a sign and
                    // surrounding spaces, so "1E3" yields 1000. No culture is passed, so the
                    // current culture's separators apply.
                    case DASDataType.Long:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.BigInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = long.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.NumberStyles.Float);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Ulong uses the same Float style as Long, so "1E3" also yields 1000. It is
                    // sent with the BigInt type.
                    case DASDataType.Ulong:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.BigInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = ulong.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.NumberStyles.Float);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Wchar values take the Char text path but are sent as NVarChar.
                    case DASDataType.Wchar:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.NVarChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                sqlParameter.Value = this.HandleXmlValue(parameterXmlNode.ChildNodes[3].InnerXml);
                                sqlParameter.Value = sqlParameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Time text is parsed exactly like Date and sent as DateTime, not as a SQL
                    // time.
                    case DASDataType.Time:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.DateTime;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = DateTime.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Timespan maps to the SQL time type. TimeSpan.Parse reads text such as
                    // "01:30:00" as one hour and thirty minutes.
                    case DASDataType.Timespan:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Time;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = TimeSpan.Parse(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.Timestamp:
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // Handle FXCVIEWSTATE case.
                            try
                            {
                                // The type is first set to DateTime inside the try block, so that
                                // a failed parse can switch it before the value is assigned.
                                sqlParameter.SqlDbType = System.Data.SqlDbType.DateTime;
                                if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                                {
                                    sqlParameter.Value = DateTime.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    sqlParameter.Value = DBNull.Value;
                                }
                            }
                            catch
                            {
                                // Any exception from the date parse lands here. The parameter then
                                // becomes a Timestamp holding the bytes the converter produces
                                // from the same text.
                                sqlParameter.SqlDbType = System.Data.SqlDbType.Timestamp;
                                sqlParameter.Value = BinaryConverter.ConvertStringToByte(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                        }

                        break;
                    // Smallmoney text is parsed like Decimal and sent with the Decimal type rather
                    // than a money type.
                    case DASDataType.Smallmoney:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.Decimal;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(parameterXmlNode.ChildNodes[3].InnerXml))
                            {
                                sqlParameter.Value = decimal.Parse(parameterXmlNode.ChildNodes[3].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Varchar takes the Char text path: null-tag check, HandleXmlValue, then quote
                    // restoring.
                    case DASDataType.Varchar:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.VarChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                sqlParameter.Value = this.HandleXmlValue(parameterXmlNode.ChildNodes[3].InnerXml);
                                sqlParameter.Value = sqlParameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Nvarchar takes the same text path as Varchar and is sent as NVarChar.
                    case DASDataType.Nvarchar:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.NVarChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                sqlParameter.Value = this.HandleXmlValue(parameterXmlNode.ChildNodes[3].InnerXml);
                                sqlParameter.Value = sqlParameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Ntext takes the same text path, including quote restoring, and is sent as
                    // NText.
                    case DASDataType.Ntext:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.NText;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                sqlParameter.Value = this.HandleXmlValue(parameterXmlNode.ChildNodes[3].InnerXml);
                                sqlParameter.Value = sqlParameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Unlike Binary, Varbinary checks the null tag first, so a matching node
                    // yields DBNull instead of a converted value.
                    case DASDataType.Varbinary:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.VarBinary;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                sqlParameter.Value = BinaryConverter.ConvertStringToByte(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    // Image is sent as VarBinary after the same null-tag check and byte conversion
                    // as Varbinary.
                    case DASDataType.Image:
                        sqlParameter.SqlDbType = System.Data.SqlDbType.VarBinary;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (parameterXmlNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                sqlParameter.Value = BinaryConverter.ConvertStringToByte(parameterXmlNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                sqlParameter.Value = DBNull.Value;
                            }
                        }

                        break;
                    default:
                        // An unlisted type code, or a listed one with no case here, stops the
                        // build with a user exception. The catch block then releases the command.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ORAFINV, new UserException());
                }

                // InputOutput counts as both an input and an output. For example, parameters
                // marked Input, InputOutput and Output add 2 to inParamsCount and 2 to
                // outParamsCount. The counters are only incremented, never reset, so the caller's
                // starting values are kept.
                if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                {
                    inParamsCount++;
                }

                // Input needs no assignment because it is already the SqlParameter default
                // direction.
                if (direction == DASParamDirection.InputOutput)
                {
                    sqlParameter.Direction = System.Data.ParameterDirection.InputOutput;
                    outParamsCount++;
                }
                else if (direction == DASParamDirection.Output)
                {
                    sqlParameter.Direction = System.Data.ParameterDirection.Output;
                    outParamsCount++;
                }

                // The fifth child is required for every parameter, since int.Parse throws when it
                // is missing or not a number.
                sqlParameter.Size = int.Parse(parameterXmlNode.ChildNodes[4].InnerText);
                // The type code is read again so that size, precision and scale can be adjusted
                // after the value is known.
                switch ((DASDataType)int.Parse(parameterXmlNode.ChildNodes[1].InnerText))
                {
                    case DASDataType.Xml:
                    case DASDataType.Binary:
                    case DASDataType.Char:
                    case DASDataType.Guid:
                    case DASDataType.Wchar:
                    case DASDataType.Hier:
                    case DASDataType.Memo:
                    case DASDataType.Nvarchar:
                    case DASDataType.Ntext:
                    case DASDataType.Varbinary:
                    case DASDataType.Image:
                    case DASDataType.Varchar:
                        // The null and DBNull check skips output-only parameters and values marked
                        // null, so only real values are touched here.
                        if (sqlParameter.Value != null && sqlParameter.Value.GetType() != typeof(DBNull))
                        {
                            // Binary, Varbinary, Image and Guid are kept out of the string handling
                            // because their values are not strings.
                            if (int.Parse(parameterXmlNode.ChildNodes[1].InnerText) != (int)DASDataType.Binary && int.Parse(parameterXmlNode.ChildNodes[1].InnerText) != (int)DASDataType.Varbinary && int.Parse(parameterXmlNode.ChildNodes[1].InnerText) != (int)DASDataType.Image && int.Parse(parameterXmlNode.ChildNodes[1].InnerText) != (int)DASDataType.Guid)
                            {
                                // The cast assumes every text kind produced a string value in the
                                // first switch.
                                string paramValue = (string)sqlParameter.Value;
                                // A value of only whitespace is left as it was; any other value is
                                // reassigned unchanged.
                                if (paramValue.Trim().Length != 0)
                                {
                                    sqlParameter.Value = string.Empty;
                                    sqlParameter.Value = paramValue;
                                }
                            }
                            else if (int.Parse(parameterXmlNode.ChildNodes[1].InnerText) == (int)DASDataType.Guid)
                            {
                                // For a Guid that has a value, the size from the XML is replaced
                                // with 64.
                                sqlParameter.Size = 64;
                            }
                        }

                        break;
                    case DASDataType.Short:
                    case DASDataType.Uint:
                    case DASDataType.Long:
                    case DASDataType.Ulong:
                    case DASDataType.Single:
                    case DASDataType.Numeric:
                    case DASDataType.Decimal:
                    case DASDataType.Byte:
                    case DASDataType.Ushort:
                    case DASDataType.Sbyte:
                    case DASDataType.Int:
                    case DASDataType.Bool:
                    case DASDataType.Double:
                    case DASDataType.Number:
                        if (parameterXmlNode.ChildNodes.Count >= 5)
                        {
                            // The fifth child that already set Size is reused as Precision. For
                            // example, children "10" and "2" give Size 10, Precision 10 and Scale
                            // 2, while "0" falls back to precision 19. Values above 255 make
                            // byte.Parse throw.
                            if (parameterXmlNode.ChildNodes[4].InnerXml != "0")
                            {
                                sqlParameter.Precision = byte.Parse(parameterXmlNode.ChildNodes[4].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                sqlParameter.Precision = 19;
                            }
                        }
                        else
                        {
                            sqlParameter.Precision = 19;
                        }

                        // When there is no sixth child, Scale defaults to 4. The kinds not listed
                        // in either group, such as Date, Money and Timestamp, keep the
                        // SqlParameter defaults.
                        if (parameterXmlNode.ChildNodes.Count >= 6)
                        {
                            sqlParameter.Scale = byte.Parse(parameterXmlNode.ChildNodes[5].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sqlParameter.Scale = 4;
                        }

                        break;
                }

                // The parameter is added only after both switches, so a failure in either leaves
                // it out of the command, and the catch block then discards the whole command.
                sqlCommand.Parameters.Add(sqlParameter);
            }

            // The procedure name is set only after every parameter has been built, so a failed
            // build never leaves a runnable command behind.
            sqlCommand.CommandText = procedureName;
            // The caller receives an open connection and must close or dispose it when it owns a
            // connection made here.
            return sqlCommand;
            }
            catch
            {
                // Only a connection made inside this method is disposed; the shared instance
                // connection stays open for its other users.
                if (!object.ReferenceEquals(sqlCommand.Connection, this.connection))
                {
                    sqlCommand.Connection.Dispose();
                }

                // throw without an operand rethrows the original exception with its stack trace,
                // after the command has been released.
                sqlCommand.Dispose();
                throw;
            }
        }
    }
}
