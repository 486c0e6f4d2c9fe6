/*
 * Builds an OdbcCommand that calls a stored procedure, with its parameters read from an XML
 * description. Each "procedureparameter" element is read by child position: name, type code,
 * direction code, value, size, and an optional scale. The type code selects the ODBC type and how
 * the value text is parsed. The direction code decides whether a value is bound and how the
 * caller's input and output counters grow. After all parameters are bound, the method writes an
 * ODBC call text with one marker per parameter, quoting the name through QuoteOdbcProcedureName.
 * The command and its connection are disposed on failure; on success both pass to the caller.
 */
#region using directives
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Data;

using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;

using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Integration.Common.Xml;

#endregion
#pragma warning disable CA1001 // we need to port Old code as it is, Hence no changes required.

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Das Repository.
    /// </summary>
	public partial class DasCommonRepository : BaseRepository, IDASRepository
    {
        /// <summary>
        /// Get the Odbc command
        /// </summary>
        /// <param name="connectionString">Connection String</param>
        /// <param name="procedureXml">procedure Xml</param>
        /// <param name="procedureName">procedure Name</param>
        /// <param name="inParamsCount">In Paramete Count</param>
        /// <param name="outParamsCount">Out Parameter Count</param>
        /// <param name="nullXmlTag">NUll Xml Tag</param>
        /// <returns>Odbc Command object.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities", Justification = "We want to ignore any file related IO errors.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private OdbcCommand GetSPOdbcCommand(string connectionString, string procedureXml, string procedureName, ref int inParamsCount, ref int outParamsCount, string nullXmlTag)
        {
            // The command is created before the try block, so the catch below can always reach it
            // and its connection.
            OdbcCommand cmd = null;
            cmd = new OdbcCommand();

            // A shared connection held by the repository is reused only when it is an
            // OdbcConnection. Any other kind of shared connection is ignored, and a new one is
            // built from the connection string.
            if (this.connection != null && this.connection is OdbcConnection)
            {
                cmd.Connection = (OdbcConnection)this.connection;
            }
            else
            {
                // A connection made here is owned by the returned command, not by the repository.
                // The caller must dispose it after use, because only the catch below disposes it
                // on failure.
                cmd.Connection = new OdbcConnection(connectionString);
            }

            // Only a connection that is not already open is opened, so a shared open connection is
            // left as it is. A failure further down disposes the command and any connection it
            // opened itself.
            try
            {
            // A shared connection may already be open from earlier work, and opening it again
            // would throw. The state check lets a reused open connection pass through unchanged.
            if (cmd.Connection.State != ConnectionState.Open)
            {
                cmd.Connection.Open();
            }

            // The connection is opened before the XML is read. Any later parse or type error
            // therefore reaches the catch with an open connection, which the catch must dispose.
            cmd.CommandType = CommandType.StoredProcedure;

            // GetElementsByTagName returns matching elements from anywhere in the document, in
            // document order. That order becomes the positional order of the "?" markers built
            // later.
            XmlDocument xmlDocument = XmlHelper.GetXmlDocument(procedureXml);

            // get parameters
            foreach (XmlNode node in xmlDocument.GetElementsByTagName("procedureparameter"))
            {
                // The third child holds the direction as the integer value of DASParamDirection.
                // Non-numeric text throws a FormatException, which the outer catch handles after
                // disposing.
                DASParamDirection paramDirection = (DASParamDirection)int.Parse(node.ChildNodes[2].InnerText);

                OdbcParameter parameter = new OdbcParameter();
                // The first child gives the name. ODBC binds by position, so the name does not
                // pick which marker the value fills.
                parameter.ParameterName = node.ChildNodes[0].InnerText;

                // The second child holds the DASDataType code. It is parsed again in the second
                // switch below, so both switches always see the same type.
                switch ((DASDataType)int.Parse(node.ChildNodes[1].InnerText))
                {
                    case DASDataType.bigBinary:
                        // The binary value is converted from the element's inner XML, markup
                        // included. There is no null-tag check here, unlike the OleDb-compliant
                        // binary types further down.
                        parameter.OdbcType = OdbcType.Binary;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // Values are set only for Input and InputOutput parameters. An Output
                            // parameter keeps no value and gets one from the driver after
                            // execution.
                            parameter.Value = BinaryConverter.ConvertStringToByte(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.uniqueIdentifier:
                        parameter.OdbcType = OdbcType.UniqueIdentifier;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // Value text that is empty or only whitespace becomes DBNull. Any
                            // other text goes to the Guid constructor untrimmed, so it must be a
                            // valid Guid layout.
                            if (!string.IsNullOrEmpty(node.ChildNodes[3].InnerXml.Trim()))
                            {
                                Guid guid = new Guid(node.ChildNodes[3].InnerXml);
                                parameter.Value = guid;
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.boolean:
                        // Boolean text is matched without regard to case against four literal
                        // forms. Any other text, including empty, leaves the value unset.
                        parameter.OdbcType = OdbcType.Bit;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // "TRUE" passes the lower-cased check, and bool.Parse ignores case, so
                            // it binds true.
                            if (node.ChildNodes[3].InnerXml.ToLower().CompareTo("true") == 0 || node.ChildNodes[3].InnerXml.ToLower().CompareTo("false") == 0)
                            {
                                parameter.Value = bool.Parse(node.ChildNodes[3].InnerXml);
                            }
                            else if (node.ChildNodes[3].InnerXml.ToLower().CompareTo("1") == 0 || node.ChildNodes[3].InnerXml.ToLower().CompareTo("0") == 0)
                            {
                                // Starts at true, so "1" binds true and only "0" turns it false.
                                bool b = true;
                                if (node.ChildNodes[3].InnerXml.ToLower().CompareTo("0") == 0)
                                {
                                    b = false;
                                }

                                parameter.Value = b;
                            }
                        }

                        break;
                    case DASDataType.ntText:
                        // The value element is compared with nullXmlTag as a whole OuterXml
                        // string, so attributes and spelling must match exactly. An element
                        // written any other way is treated as text, not null.
                        parameter.OdbcType = OdbcType.VarChar;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = HandleXmlValue(node.ChildNodes[3].InnerXml);
                                // After HandleXmlValue, any "&quot;" still left in the text is
                                // turned back into a plain double quote. nText, nChar and the
                                // max-length types below skip this step.
                                parameter.Value = parameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.ntVarChar:
                        // Uses the same null-tag and quote handling as ntText, but binds the value
                        // as a Unicode NVarChar.
                        parameter.OdbcType = OdbcType.NVarChar;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = HandleXmlValue(node.ChildNodes[3].InnerXml);
                                parameter.Value = parameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.varChar:
                        // Gets the same text handling as ntText, so "&quot;" left in the text
                        // becomes a double quote before binding.
                        parameter.OdbcType = OdbcType.VarChar;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = HandleXmlValue(node.ChildNodes[3].InnerXml);
                                parameter.Value = parameter.Value.ToString().Replace("&quot;", "\"");
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.money:
                        // Money, numeric and dEcimal all parse with the invariant culture. For
                        // example, "12.50" binds 12.50 whatever the thread's culture. Empty text
                        // throws, because there is no DBNull fallback for these types.
                        parameter.OdbcType = OdbcType.Decimal;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            parameter.Value = decimal.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.datetime:
                        parameter.OdbcType = OdbcType.DateTime;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // Only truly empty text becomes DBNull. Whitespace goes to
                            // DateTime.Parse with the invariant culture, which decides whether it
                            // is accepted.
                            if (!string.IsNullOrEmpty(node.ChildNodes[3].InnerXml))
                            {
                                parameter.Value = DateTime.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.smallIn:
                        parameter.OdbcType = OdbcType.SmallInt;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // The short, int, long, ushort, uint, ulong and sbyte parses pass no
                            // format provider, so they use the current culture. Values outside a
                            // type's range, such as "40000" for short, throw an OverflowException.
                            parameter.Value = short.Parse(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.integer:
                        parameter.OdbcType = OdbcType.Int;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            parameter.Value = int.Parse(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.real:
                        parameter.OdbcType = OdbcType.Real;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // Real and float values parse with the invariant culture, so "." is
                            // always the decimal separator.
                            parameter.Value = float.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.floats:
                    case DASDataType.variant:
                        // Both floats and variant bind as Double. Variant text must therefore be
                        // numeric, or double.Parse throws.
                        parameter.OdbcType = OdbcType.Double;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            parameter.Value = double.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.image:
                        // Image parameters are rejected with ServicesInvalidDABInputValue. The
                        // outer catch disposes the command before the exception reaches the
                        // caller.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ServicesInvalidDABInputValue, new UserException());
                    case DASDataType.nText:
                        // nText, nChar and the max-length text types take HandleXmlValue's result
                        // without the "&quot;" replacement. The cast to string in the second
                        // switch still needs that result to be a string.
                        parameter.OdbcType = OdbcType.Text;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = HandleXmlValue(node.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.numeric:
                        parameter.OdbcType = OdbcType.Decimal;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            parameter.Value = decimal.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.tinyInt:
                        parameter.OdbcType = OdbcType.TinyInt;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // sbyte limits tinyInt to the range -128 to 127. For example, "200"
                            // throws here, while uTinyInt below accepts 0 to 255.
                            parameter.Value = sbyte.Parse(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.uTinyInt:
                        parameter.OdbcType = OdbcType.TinyInt;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            parameter.Value = byte.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.uSmallInt:
                        parameter.OdbcType = OdbcType.SmallInt;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            parameter.Value = ushort.Parse(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.uInt:
                        parameter.OdbcType = OdbcType.BigInt;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // Unsigned int values are bound under OdbcType.BigInt, so values above
                            // int.MaxValue, such as "3000000000", are carried in a 64-bit type.
                            parameter.Value = uint.Parse(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.bigIn:
                        parameter.OdbcType = OdbcType.BigInt;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            parameter.Value = long.Parse(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.uBigInt:
                        parameter.OdbcType = OdbcType.BigInt;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // ulong accepts values up to 18446744073709551615 under
                            // OdbcType.BigInt. The ODBC driver then decides how values above
                            // long.MaxValue are sent.
                            parameter.Value = ulong.Parse(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.nChar:
                        parameter.OdbcType = OdbcType.NVarChar;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = HandleXmlValue(node.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.smallDateTime:
                        parameter.OdbcType = OdbcType.DateTime;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (!string.IsNullOrEmpty(node.ChildNodes[3].InnerXml))
                            {
                                parameter.Value = DateTime.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.time:
                        parameter.OdbcType = OdbcType.Time;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            // TimeSpan.Parse takes text such as "01:30:00", which binds as one
                            // hour thirty minutes. Empty text throws, because there is no DBNull
                            // case here.
                            parameter.Value = TimeSpan.Parse(node.ChildNodes[3].InnerXml);
                        }

                        break;
                    case DASDataType.timestamp:
                        // For timestamp, the type and value are set only for Input and
                        // InputOutput. An Output timestamp parameter keeps the default OdbcType.
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            try
                            {
                                // The value is first tried as a date and time. Empty text binds
                                // DBNull under DateTime.
                                parameter.OdbcType = OdbcType.DateTime;
                                if (!string.IsNullOrEmpty(node.ChildNodes[3].InnerXml))
                                {
                                    parameter.Value = DateTime.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    parameter.Value = System.DBNull.Value;
                                }
                            }
                            catch
                            {
                                // Any failure in the date attempt lands here. The same text is
                                // then bound as binary under OdbcType.Timestamp.
                                parameter.OdbcType = OdbcType.Timestamp;
                                parameter.Value = BinaryConverter.ConvertStringToByte(node.ChildNodes[3].InnerXml);
                            }
                        }

                        break;
                    case DASDataType.dEcimal:
                        parameter.OdbcType = OdbcType.Decimal;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            parameter.Value = decimal.Parse(node.ChildNodes[3].InnerXml, CultureInfo.InvariantCulture);
                        }

                        break;
                    case DASDataType.nvarcharMax:
                        // nvarcharMax binds as VarChar, while nvarchar1073741823 below binds as
                        // NVarChar. The text handling is the same for both.
                        parameter.OdbcType = OdbcType.VarChar;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = HandleXmlValue(node.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.nvarchar1073741823:
                        parameter.OdbcType = OdbcType.NVarChar;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = HandleXmlValue(node.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.ntextNchar1073741823:
                        // Binds under OdbcType.NText with the null-tag check, and without the
                        // quote replacement applied to ntText.
                        parameter.OdbcType = OdbcType.NText;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = HandleXmlValue(node.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.smallintOleDbCompliant:
                        // Both OleDb-compliant types bind as VarBinary. Unlike bigBinary, they
                        // honour nullXmlTag, so a null tag binds DBNull instead of being
                        // converted.
                        parameter.OdbcType = OdbcType.VarBinary;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = BinaryConverter.ConvertStringToByte(node.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    case DASDataType.varbinary8000Sp2008OleDbCompliant:
                        parameter.OdbcType = OdbcType.VarBinary;
                        if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                        {
                            if (node.ChildNodes[3].OuterXml != nullXmlTag)
                            {
                                parameter.Value = BinaryConverter.ConvertStringToByte(node.ChildNodes[3].InnerXml);
                            }
                            else
                            {
                                parameter.Value = System.DBNull.Value;
                            }
                        }

                        break;
                    default:
                        // An unknown type code throws the same user exception as image. The
                        // parameter is never added, and the command is disposed in the catch.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ServicesInvalidDABInputValue, new UserException());
                }

                // The counters are added to, not reset, so the caller must start them at the
                // values it wants. For example, from zero, two Input, one InputOutput and one
                // Output give an input count of 3 and an output count of 2.
                if (paramDirection == DASParamDirection.Input || paramDirection == DASParamDirection.InputOutput)
                {
                    inParamsCount++;
                }

                // Input parameters keep the default Direction, which is Input. Only InputOutput
                // and Output are set explicitly.
                if (paramDirection == DASParamDirection.InputOutput)
                {
                    parameter.Direction = System.Data.ParameterDirection.InputOutput;
                    outParamsCount++;
                }
                else if (paramDirection == DASParamDirection.Output)
                {
                    parameter.Direction = System.Data.ParameterDirection.Output;
                    outParamsCount++;
                }

                // The fifth child gives the size for every type, so each parameter element needs
                // at least five children. The second switch may then override this size or reuse
                // the same text as precision.
                parameter.Size = int.Parse(node.ChildNodes[4].InnerText);

                // The second pass sets size, precision and scale per type. Types not listed here,
                // such as datetime, time and timestamp, keep the size from the XML.
                switch ((DASDataType)int.Parse(node.ChildNodes[1].InnerText))
                {
                    case DASDataType.varChar:
                    case DASDataType.bigBinary:
                    case DASDataType.nText:
                    case DASDataType.uniqueIdentifier:
                    case DASDataType.ntText:
                    case DASDataType.ntVarChar:
                    case DASDataType.nChar:
                    case DASDataType.nvarcharMax:
                    case DASDataType.ntextNchar1073741823:
                    case DASDataType.smallintOleDbCompliant:
                    case DASDataType.varbinary8000Sp2008OleDbCompliant:
                    case DASDataType.nvarchar1073741823:
                        // Size changes apply only when a real value was bound. Output parameters
                        // and DBNull values keep the XML size, so their size from the XML still
                        // matters.
                        if (parameter.Value != null && parameter.Value.GetType() != typeof(System.DBNull))
                        {
                            // Text types get the fixed size and trimming. Binary types keep the
                            // XML size, and uniqueIdentifier gets 64.
                            if (int.Parse(node.ChildNodes[1].InnerText) != (int)DASDataType.bigBinary && int.Parse(node.ChildNodes[1].InnerText) != (int)DASDataType.smallintOleDbCompliant && int.Parse(node.ChildNodes[1].InnerText) != (int)DASDataType.varbinary8000Sp2008OleDbCompliant && int.Parse(node.ChildNodes[1].InnerText) != (int)DASDataType.uniqueIdentifier)
                            {
                                // The cast assumes that every text branch above stored a string.
                                string str = (string)parameter.Value;
                                // Every bound text value gets size 2000, whatever size the XML
                                // gave.
                                parameter.Size = Convert.ToInt32("2000", CultureInfo.CurrentUICulture);
                                // Non-blank text is stored trimmed, so " abc " binds "abc". Text
                                // that is only whitespace is left as it was, not emptied.
                                if (str.Trim().Length > 0)
                                {
                                    parameter.Value = string.Empty;
                                    parameter.Value = str.Trim();
                                }
                            }
                            else if (int.Parse(node.ChildNodes[1].InnerText) == (int)DASDataType.uniqueIdentifier)
                            {
                                parameter.Size = 64;
                            }
                        }

                        break;
                    case DASDataType.floats:
                    case DASDataType.boolean:
                    case DASDataType.smallIn:
                    case DASDataType.integer:
                    case DASDataType.real:
                    case DASDataType.variant:
                    case DASDataType.tinyInt:
                    case DASDataType.uTinyInt:
                    case DASDataType.uSmallInt:
                    case DASDataType.uInt:
                    case DASDataType.bigIn:
                    case DASDataType.uBigInt:
                    case DASDataType.numeric:
                    case DASDataType.money:
                        // Numeric types reuse the size text as precision. A size of "0" falls back
                        // to 19; text that is not a number from 0 to 255 makes byte.Parse throw.
                        if (node.ChildNodes.Count >= 5 && node.ChildNodes[4].InnerXml != "0")
                        {
                            parameter.Precision = byte.Parse(node.ChildNodes[4].InnerXml, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            parameter.Precision = (byte)19;
                        }

                        // Scale comes from an optional sixth child and defaults to 4. For example,
                        // with size "10" and no sixth child, the parameter gets precision 10 and
                        // scale 4.
                        if (node.ChildNodes.Count >= 6)
                        {
                            parameter.Scale = byte.Parse(node.ChildNodes[5].InnerXml, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            parameter.Scale = (byte)4;
                        }

                        break;
                }

                // add new parameter to command object
                cmd.Parameters.Add(parameter);
            }

            // Every added parameter, whatever its direction, counts toward the markers below.
            if (cmd.Parameters.Count > 0)
            {
                StringBuilder sbProcCall = new StringBuilder();
                // The call text uses ODBC escape syntax with one "?" marker per bound parameter;
                // ODBC binds by position, so the XML order of parameters must match the
                // procedure's declared order.
                sbProcCall.Append("{call " + QuoteOdbcProcedureName(procedureName) + " (");

                // Input, input-output and output parameters each get a marker. Example: two
                // inputs and one output give "{call "name" (?, ?, ?)}".
                for (int i = 0; i < cmd.Parameters.Count; i++)
                {
                    // Each parameter adds a "?", with ", " between markers and none after the
                    // last.
                    sbProcCall.Append("?");

                    if (i < cmd.Parameters.Count - 1)
                    {
                        sbProcCall.Append(", ");
                    }
                }

                // Closes both the argument list and the ODBC call escape that the brace opened.
                sbProcCall.Append(")}");
                cmd.CommandText = sbProcCall.ToString();
            }
            else
            {
                // With no parameters the command text is only the quoted name, with no call
                // escape and no markers, and it relies on CommandType.StoredProcedure.
                cmd.CommandText = QuoteOdbcProcedureName(procedureName);
            }

            // On success the caller owns the command and, unless the repository's shared
            // connection was used, its open connection too.
            return cmd;
            }
            catch
            {
                // The shared repository connection is never disposed here, because other commands
                // may still use it. Only a connection made in this call is disposed.
                if (!object.ReferenceEquals(cmd.Connection, this.connection))
                {
                    cmd.Connection.Dispose();
                }

                // Disposing the command does not close its connection, which is why the connection
                // is handled separately above.
                cmd.Dispose();
                // The original exception is rethrown with its stack trace, after cleanup.
                throw;
            }
        }

        /// <summary>
        /// Wraps a procedure name in double quotes, doubling any embedded double quote.
        /// </summary>
        /// <param name="procedureName">procedure Name</param>
        /// <returns>Quoted procedure name.</returns>
        private static string QuoteOdbcProcedureName(string procedureName)
        {
            // Embedded double quotes are doubled, so a"b becomes "a""b". A null name gives "". The
            // whole name, dots included, is wrapped in one pair of quotes.
            return "\"" + (procedureName ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
    }
}
#pragma warning restore CA1001
