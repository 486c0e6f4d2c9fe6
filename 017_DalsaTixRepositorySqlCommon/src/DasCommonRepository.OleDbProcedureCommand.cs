/*
 * Turns an XML list of stored-procedure parameters into an open OleDbCommand ready to run, and
 * builds plain-text commands for whichever provider the repository's connection uses.
 * GetSPOledbCommand uses the class's connection field: it reuses that connection when it is an
 * OleDbConnection, otherwise it opens its own from the connection string, and on failure it
 * disposes only the one it opened. Each procedureparameter element is read by child position and
 * mapped from a DASDataType code to an OleDbType. Input directions also get a parsed value, and a
 * second pass sets sizes before the parameter is added. GetCommand reads the same connection field
 * together with connectionType and never opens the connection.
 */
#pragma warning disable 1591
#pragma warning disable 419 // Ambiguous reference in cref attribute: 'LoadDataSet'. Assuming: 'AGILITY.API.DAS.LoadDataSet(List*'
#region References
// ~reference ../../../References/system.data.dll
// ~reference ../../../References/System.Configuration.dll
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Das;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Integration.Common.Xml;
    using Microsoft.Data.SqlClient;
    using System;
    using System.Data;
    using System.Data.Odbc;
    using System.Data.OleDb;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;

    public partial class DasCommonRepository : BaseRepository, IDASRepository
    {
        /// <summary>
        /// Builds the stored-procedure command and reports parameter counts through the two ref
        /// arguments. Those counters are only incremented, never reset, so the caller sets their
        /// starting values. Input and InputOutput add to inParamsCount; InputOutput, and Output of
        /// any type but Object, add to outParamsCount. nullXmlTag is compared with a value
        /// element's full OuterXml, so it must match that element's markup exactly, not just its
        /// content.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private OleDbCommand GetSPOledbCommand(string connectionString, string procedureXml, string procedureName, ref int inParamsCount, ref int outParamsCount, string nullXmlTag)
        {
            // Created before the try so that the catch below can reach result.Connection and
            // dispose a connection opened here.
            OleDbCommand result = null;
            result = new OleDbCommand();
            // The is test also rejects a null field. A SqlConnection or OdbcConnection held in the
            // field leads to a new OleDbConnection built from connectionString.
            if (connection != null && connection is OleDbConnection)
            {
                result.Connection = (OleDbConnection)connection;
            }
            else
            {
                result.Connection = new OleDbConnection(connectionString);
            }

            // A reused connection may already be open, and calling Open on an open connection
            // throws InvalidOperationException, hence the state check.
            if (result.Connection.State != ConnectionState.Open)
            {
                result.Connection.Open();
            }

            // Everything from XML parsing to the last parameter runs inside this try, so malformed
            // XML, a bad number or an unknown type code all pass through the connection cleanup in
            // the catch.
            try
            {
            result.CommandType = CommandType.StoredProcedure;
            var xmldoc = XmlHelper.GetXmlDocument(procedureXml);

            // Check if the connecton string is a Newer SQLSERVER instance .NET 4.0 console
            bool isSQLServer = false;
            // When the connection string is classed as a newer SQL Server connection, null string,
            // binary and GUID inputs below are sent as a single space instead of DBNull.
            if (DasHelper.CheckDBConnectionType(connectionString) == DasHelper.IsDBNewSqlServerConnection)
            {
                isSQLServer = true;
            }

            // GetElementsByTagName searches the whole document, so procedureparameter elements at
            // any depth are taken in document order. That order becomes the order of
            // result.Parameters.
            XmlNodeList xmlNodeList = xmldoc.GetElementsByTagName("procedureparameter");

            foreach (XmlNode pNode in xmlNodeList)
            {
                // Child nodes are read by position, not by name: [0] name, [1] DASDataType code,
                // [2] DASParamDirection code, [3] value, [4] size (also precision), [5] scale. Any
                // extra child node ahead of these would shift every index, and a non-numeric code
                // throws FormatException into the catch.
                DASParamDirection direction = (DASParamDirection)int.Parse(pNode.ChildNodes[2].InnerText);
                OleDbParameter oledbProcParam = new OleDbParameter();
                oledbProcParam.ParameterName = pNode.ChildNodes[0].InnerText;
                DASDataType type = (DASDataType)int.Parse(pNode.ChildNodes[1].InnerText);
                // First pass: choose the OleDbType and, only for Input or InputOutput, parse the
                // value text. Output parameters keep a null Value here. A code not listed reaches
                // the default case and throws.
                switch (type)
                {
                    case DASDataType.Binary:
                        oledbProcParam.OleDbType = OleDbType.Binary;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // A value element whose full markup equals nullXmlTag means SQL NULL.
                            // Any other markup, even an empty element written in a different form,
                            // is converted as data.
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = BinaryConverter.ConvertStringToByte(pNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.Guid:
                        oledbProcParam.OleDbType = OleDbType.Guid;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // GUID emptiness is judged on trimmed text rather than on nullXmlTag,
                            // so a blank or whitespace-only value counts as null. Other text must
                            // be in a form the Guid constructor accepts, or FormatException is
                            // thrown.
                            if (!string.IsNullOrEmpty(pNode.ChildNodes[3].InnerXml.Trim()))
                            {
                                Guid guidObject = new Guid(pNode.ChildNodes[3].InnerXml);

                                oledbProcParam.Value = guidObject;
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.Boolean:
                        oledbProcParam.OleDbType = OleDbType.Boolean;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // ToLower makes this match case-insensitive, so "TRUE" and "False"
                            // both reach bool.Parse, while "1" and "0" are mapped by hand. Any
                            // other text, an empty element included, leaves Value unset.
                            if (pNode.ChildNodes[3].InnerXml.ToLower().CompareTo("true") == 0 || pNode.ChildNodes[3].InnerXml.ToLower().CompareTo("false") == 0)
                            {
                                oledbProcParam.Value = bool.Parse(pNode.ChildNodes[3].InnerXml);
                            }
                            else if (pNode.ChildNodes[3].InnerXml.ToLower().CompareTo("1") == 0 || pNode.ChildNodes[3].InnerXml.ToLower().CompareTo("0") == 0)
                            {
                                // Example: "0" gives false and "1" keeps this default of true.
                                bool boolean_value = true;
                                if (pNode.ChildNodes[3].InnerXml.ToLower().CompareTo("0") == 0)
                                {
                                    boolean_value = false;
                                }

                                oledbProcParam.Value = boolean_value;
                            }
                        }

                        break;
                    case DASDataType.Char:
                        // Char, WChar, String and ANSIChar share this pattern. Null markup gives
                        // DBNull or a single space; other text passes through HandleXmlValue and
                        // then the &quot; replacement.
                        oledbProcParam.OleDbType = OleDbType.VarChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = HandleXmlValue(pNode.ChildNodes[3].InnerXml);
                                // HandleXmlValue runs first, then any remaining "&quot;" text is
                                // turned into a double quote. The BSTR, StringByChar,
                                // LongStringByWChar and Variant cases do not do this replacement.
                                oledbProcParam.Value = oledbProcParam.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.WChar:
                        oledbProcParam.OleDbType = OleDbType.VarWChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = HandleXmlValue(pNode.ChildNodes[3].InnerXml);
                                oledbProcParam.Value = oledbProcParam.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.String:
                        // String and Char both send VarChar. WChar and LongStringByWChar send
                        // VarWChar, while ANSIChar sends WChar.
                        oledbProcParam.OleDbType = OleDbType.VarChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = HandleXmlValue(pNode.ChildNodes[3].InnerXml);
                                oledbProcParam.Value = oledbProcParam.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.Currency:
                        oledbProcParam.OleDbType = OleDbType.Decimal;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // Currency codes map to OleDbType.Decimal, and Money below maps to
                            // OleDbType.Currency. Both parse with the invariant culture, so the
                            // decimal separator must be '.' whatever the server culture is.
                            oledbProcParam.Value = decimal.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.Date:
                        oledbProcParam.OleDbType = OleDbType.Date;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // Unlike the string types, an empty Date value becomes DBNull on every
                            // connection type, and nullXmlTag is not consulted.
                            if (!string.IsNullOrEmpty(pNode.ChildNodes[3].InnerXml))
                            {
                                oledbProcParam.Value = DateTime.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                oledbProcParam.Value = DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.DBType:
                        oledbProcParam.OleDbType = OleDbType.SmallInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // Int16.Parse without a provider uses the current culture, unlike the
                            // invariant parsing used for decimals and floats. Out-of-range text
                            // such as "40000" throws OverflowException.
                            oledbProcParam.Value = Int16.Parse(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.Int:
                        oledbProcParam.OleDbType = OleDbType.Integer;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = int.Parse(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.Single:
                        oledbProcParam.OleDbType = OleDbType.Single;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = float.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.Double:
                    // LongStringByChar shares the Double branch, so its value must be numeric
                    // text, and it is later given Precision and Scale like the numeric types.
                    case DASDataType.LongStringByChar:
                        oledbProcParam.OleDbType = OleDbType.Double;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = double.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.Money:
                        oledbProcParam.OleDbType = OleDbType.Currency;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = decimal.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.BSTR:
                        oledbProcParam.OleDbType = OleDbType.BSTR;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = HandleXmlValue(pNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.Decimal:
                        oledbProcParam.OleDbType = OleDbType.Decimal;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = decimal.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.Empty:
                        // Empty maps to TinyInt and parses as sbyte, so only -128 to 127 is
                        // accepted. ErrorCode below maps to UnsignedTinyInt and parses as byte, 0
                        // to 255.
                        oledbProcParam.OleDbType = OleDbType.TinyInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = sbyte.Parse(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.ErrorCode:
                        oledbProcParam.OleDbType = OleDbType.UnsignedTinyInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = byte.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.I2:
                        // I2 and I4 map to unsigned types, so negative text such as "-1" throws
                        // OverflowException. I8 is signed and UI8 is unsigned.
                        oledbProcParam.OleDbType = OleDbType.UnsignedSmallInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = ushort.Parse(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.I4:
                        oledbProcParam.OleDbType = OleDbType.UnsignedInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = uint.Parse(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.I8:
                        oledbProcParam.OleDbType = OleDbType.BigInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = long.Parse(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.UI8:
                        oledbProcParam.OleDbType = OleDbType.UnsignedBigInt;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = ulong.Parse(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.ANSIChar:
                        oledbProcParam.OleDbType = OleDbType.WChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = HandleXmlValue(pNode.ChildNodes[3].InnerXml);
                                oledbProcParam.Value = oledbProcParam.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.FileTime:
                        // FileTime is sent as DBDate and parsed with the invariant culture; an
                        // empty value gives DBNull.
                        oledbProcParam.OleDbType = OleDbType.DBDate;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(pNode.ChildNodes[3].InnerXml))
                            {
                                oledbProcParam.Value = DateTime.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                oledbProcParam.Value = DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.DateTime:
                        // DateTime is sent as DBTime and needs TimeSpan text such as "13:45:00".
                        // It has no empty-value case, so an empty element makes TimeSpan.Parse
                        // throw.
                        oledbProcParam.OleDbType = OleDbType.DBTime;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = TimeSpan.Parse(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.DateTime2:
                        oledbProcParam.OleDbType = OleDbType.DBTimeStamp;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // The catch is bare, so any exception from DateTime.Parse makes the
                            // text get retried as a byte string through BinaryConverter. If that
                            // conversion throws too, the exception reaches the outer catch.
                            try
                            {
                                if (!string.IsNullOrEmpty(pNode.ChildNodes[3].InnerXml))
                                {
                                    oledbProcParam.Value = DateTime.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                            }
                            catch
                            {
                                oledbProcParam.Value = BinaryConverter.ConvertStringToByte(pNode.ChildNodes[3].InnerXml);
                            }
                        }

                        break;
                    case DASDataType.Nume:
                        oledbProcParam.OleDbType = OleDbType.VarNumeric;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // Nume parses with the invariant culture. Like Money and the date
                            // types, it gets no Precision or Scale in the second pass.
                            oledbProcParam.Value = decimal.Parse(pNode.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.StringByChar:
                        oledbProcParam.OleDbType = OleDbType.LongVarChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = HandleXmlValue(pNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.LongStringByWChar:
                        oledbProcParam.OleDbType = OleDbType.VarWChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = HandleXmlValue(pNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.Variant:
                        // The Variant code maps to LongVarWChar, a text type, not to
                        // OleDbType.Variant, so these parameters are added to the command. Only
                        // Object becomes OleDbType.Variant.
                        oledbProcParam.OleDbType = OleDbType.LongVarWChar;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            if (pNode.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                oledbProcParam.Value = HandleXmlValue(pNode.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                if (!isSQLServer)
                                {
                                    oledbProcParam.Value = DBNull.Value;
                                }
                                else
                                {
                                    oledbProcParam.Value = " ";
                                }
                            }
                        }

                        break;
                    case DASDataType.VarBinary:
                        oledbProcParam.OleDbType = OleDbType.VarBinary;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            // VarBinary and LongVarBinary have no null-markup check; every input
                            // value is passed to BinaryConverter.
                            oledbProcParam.Value = BinaryConverter.ConvertStringToByte(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.LongVarBinary:
                        oledbProcParam.OleDbType = OleDbType.LongVarBinary;
                        if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                        {
                            oledbProcParam.Value = BinaryConverter.ConvertStringToByte(pNode.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.Object:
                        // Object parameters get no value, and the Variant check at the end of the
                        // loop keeps them out of the command.
                        oledbProcParam.OleDbType = OleDbType.Variant;
                        break;
                    default:
                        // Thrown inside the try, so a connection opened by this call is disposed
                        // before the exception leaves the method.
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidParameterType, new UserException());
                }

                // Example: directions Input, InputOutput and Output, in that order, add 2 to
                // inParamsCount and 2 to outParamsCount.
                if (direction == DASParamDirection.Input || direction == DASParamDirection.InputOutput)
                {
                    inParamsCount = inParamsCount + 1;
                }

                if (direction == DASParamDirection.InputOutput)
                {
                    oledbProcParam.Direction = System.Data.ParameterDirection.InputOutput;

                    outParamsCount = outParamsCount + 1;
                }
                else if (direction == DASParamDirection.Output)
                {
                    oledbProcParam.Direction = System.Data.ParameterDirection.Output;

                    // An Output parameter of type Object is not counted, which matches its absence
                    // from the command below.
                    if (oledbProcParam.OleDbType != OleDbType.Variant)
                    {
                        outParamsCount = outParamsCount + 1;
                    }
                }

                // Size comes from child [4] for every type. The second pass then overwrites it for
                // most string types and for Guid, and for numeric types the same text also
                // supplies Precision.
                oledbProcParam.Size = int.Parse(pNode.ChildNodes[4].InnerText);
                // The type code is read again from the same child node for the sizing pass, so it
                // gives the same value as the first pass.
                type = (DASDataType)int.Parse(pNode.ChildNodes[1].InnerText);
                switch (type)
                {
                    case DASDataType.BSTR:
                    case DASDataType.StringByChar:
                    case DASDataType.LongStringByWChar:
                    case DASDataType.Variant:
                    case DASDataType.Char:
                    case DASDataType.WChar:
                    case DASDataType.String:
                    case DASDataType.ANSIChar:
                    case DASDataType.Binary:
                    case DASDataType.Guid:
                    case DASDataType.VarBinary:
                    case DASDataType.LongVarBinary:
                        Logger.LogMessage("type: " + ((DASDataType)int.Parse(pNode.ChildNodes[1].InnerText)).ToString(), LogCategory.IRepository);

                        // Binary, guid and varbinary are not two times the size of normal types.
                        if (int.Parse(pNode.ChildNodes[1].InnerText) != (int)DASDataType.Binary &&
                            int.Parse(pNode.ChildNodes[1].InnerText) != (int)DASDataType.VarBinary &&
                            int.Parse(pNode.ChildNodes[1].InnerText) != (int)DASDataType.LongVarBinary &&
                            int.Parse(pNode.ChildNodes[1].InnerText) != (int)DASDataType.Guid)
                        {
                            // Text types get a fixed size of 4000 whatever child [4] held.
                            // Convert.ToInt32 on this literal gives 4000 in any culture.
                            oledbProcParam.Size = Convert.ToInt32("4000", CultureInfo.CurrentUICulture);

                            // DBNull, and the null left for Output parameters, are skipped. Any
                            // other value is cast to string, so this path expects string values.
                            if (oledbProcParam.Value != null &&
                              oledbProcParam.Value.GetType() != typeof(DBNull))
                            {
                                string tempValue = (string)oledbProcParam.Value;
                                // Only leading and trailing whitespace is cut. Example: "
                                // abc\r\n" is sent as "abc". A value made only of whitespace, such
                                // as the single space sent for nulls on newer SQL Server, is kept
                                // unchanged because its trimmed length is zero.
                                if (tempValue.Trim().Length > 0)
                                {
                                    // remove CR/LF
                                    oledbProcParam.Value = string.Empty;
                                    oledbProcParam.Value = tempValue.Trim();
                                }
                            }
                        }
                        else
                        {
                            // Binary, VarBinary and LongVarBinary keep the size from child [4];
                            // only Guid is forced to 64.
                            if (int.Parse(pNode.ChildNodes[1].InnerText) == (int)DASDataType.Guid)
                            {
                                oledbProcParam.Size = 64;
                            }
                        }

                        break;
                    case DASDataType.Boolean:
                    case DASDataType.DBType:
                    case DASDataType.Double:
                    case DASDataType.Int:
                    case DASDataType.Single:
                    case DASDataType.Decimal:
                    case DASDataType.Currency:
                    case DASDataType.Empty:
                    case DASDataType.ErrorCode:
                    case DASDataType.I2:
                    case DASDataType.I4:
                    case DASDataType.I8:
                    case DASDataType.UI8:
                    case DASDataType.LongStringByChar:
                        {
                            // Precision comes from child [4], the same text used for Size. It is
                            // clamped to 255 so that byte.Parse cannot overflow, and a zero
                            // becomes 19. Example: "10" gives 10, "0" gives 19 and "4000" gives
                            // 255. Negative text still fails in byte.Parse.
                            if (pNode.ChildNodes.Count >= 5)
                            {
                                if (long.Parse(pNode.ChildNodes[4].InnerXml) <= long.Parse(byte.MaxValue.ToString()))
                                {
                                    oledbProcParam.Precision = byte.Parse(pNode.ChildNodes[4].InnerXml, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    oledbProcParam.Precision = byte.MaxValue;
                                }

                                if (oledbProcParam.Precision == 0)
                                    oledbProcParam.Precision = 19;
                            }
                            else
                            {
                                oledbProcParam.Precision = 19; // Default value
                            }

                            // Scale follows the same pattern from child [5], with 4 as the default
                            // for a missing node or a zero. Example: with no child [5], Scale is
                            // 4, and "2" gives 2.
                            if (pNode.ChildNodes.Count >= 6)
                            {
                                if (long.Parse(pNode.ChildNodes[5].InnerXml) <= long.Parse(byte.MaxValue.ToString()))
                                {
                                    oledbProcParam.Scale = byte.Parse(pNode.ChildNodes[5].InnerXml, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    oledbProcParam.Scale = byte.MaxValue;
                                }

                                if (oledbProcParam.Scale == 0)
                                    oledbProcParam.Scale = 4;
                            }
                            else
                            {
                                oledbProcParam.Scale = 4;  // Default value
                            }
                        }

                        break;

                    // Date, Money, FileTime, DateTime, DateTime2, Nume and Object get no further
                    // sizing and keep the size from child [4].
                    default:
                        break;
                }

                // At this point only Object parameters are typed Variant, so they are parsed but
                // never added to the command.
                if (oledbProcParam.OleDbType != OleDbType.Variant)
                {
                    result.Parameters.Add(oledbProcParam);
                }
            }

            // The command text is set only after every parameter is built. With
            // CommandType.StoredProcedure it is the procedure name, not SQL text.
            result.CommandText = procedureName;

            // On success the returned command holds an open connection. Nothing here closes it,
            // whether it is the shared field or one opened by this call.
            return result;
            }
            catch
            {
                // Disposes the connection only when this call created it, and leaves the shared
                // connection field untouched. The bare throw passes on the same exception with its
                // stack trace.
                if (!ReferenceEquals(result.Connection, connection))
                {
                    result.Connection.Dispose();
                }

                throw;
            }
        }

        /// <summary>
        /// Wraps commandText in a text command of the provider class that matches connectionType,
        /// bound to the shared connection field without opening it. The cast throws
        /// InvalidCastException if the field holds a different provider's connection.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "We want to ignore any file related IO errors.")]
        private IDbCommand GetCommand(string commandText)
        {
            IDbCommand commandObject = null;
            if (this.connectionType == DASConnectionType.MSModel)
                commandObject = new SqlCommand(commandText, (SqlConnection)this.connection)
                {
                    CommandType = CommandType.Text
                };
            else if (this.connectionType == DASConnectionType.OleDb)
                commandObject = new OleDbCommand(commandText, (OleDbConnection)this.connection)
                {
                    CommandType = CommandType.Text
                };
            else if (this.connectionType == DASConnectionType.Odbc)
                commandObject = new OdbcCommand(commandText, (OdbcConnection)this.connection)
                {
                    CommandType = CommandType.Text
                };
            // commandObject is still null here when connectionType is none of MSModel, OleDb or
            // Odbc, so callers must handle a null command.
            return commandObject;
        }

    }
}
