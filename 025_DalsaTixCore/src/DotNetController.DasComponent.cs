/*
 * Runs a DAS XML definition through DASEngine and maps the engine's XML result back into a
 * three-row output array supplied by the caller. ExecuteDasComponent first reads several things
 * from the definition: the SQL text, the operation type, the stored procedure parameters, the
 * external-storage flag, the connection string and the multiple-rows flag. It then turns the
 * caller's three-row input array into a DASParamValueCollection and calls XmlExecute. The result
 * is handled by operation type. Select results fill either a row grid or individual columns,
 * insert, update and delete write a rows-affected count, and stored procedures fill result set
 * grids and output parameters. In both arrays, row 1 of each column holds a type code and row 2
 * its value; the filled copy is returned through the ref argument, and every failure is rethrown
 * wrapped as a user exception.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Das;
using DalsaTix.Core.Model.DAS;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Core
{
    public partial class DotNetController
    {
        /// <summary>
        /// Takes the DAS XML text, an optional object[,] of inputs and a ref object[,] of outputs,
        /// whose second dimension indexes parameters. On success the outputs reference is replaced
        /// by a new array, possibly one column wider. isExternalStorage may be set to true but is
        /// never reset to false here, so the caller's initial value also counts. Column 0 of the
        /// outputs can carry a key in row 0 and a connection string in row 2 when internal storage
        /// is used.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here")]
        [SuppressMessage("Microsoft.Naming", "CA2204:LiteralsShouldBeSpelledCorrectly", Justification = "this spelling is valid for us.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void ExecuteDasComponent(string dasXml,
            object objectComponentInputsValue,
            ref object objectComponentOutputs,
            ref bool isExternalStorage)
        {
            // Every exception raised inside reaches the catch below and is wrapped again with
            // ErrorCode.UnHandledError, including the user exceptions thrown for missing tags or
            // type mismatches.
            try
            {
                // Reused for each error text; each failure branch sets it just before throwing.
                string exceptionMessage;

                // Load das xml in xmldocument object
                var dasxmlDocument = XmlHelper.GetXmlDocument(dasXml);

                // Get sql
                string sql;

                // GetElementsByTagName searches the whole document, so only the first element with
                // this tag name is used, wherever it appears; a definition without one fails at
                // once.
                var xmlElements = dasxmlDocument.GetElementsByTagName(SQL);
                if (xmlElements.Count > 0)
                {
                    sql = xmlElements[0].InnerText;
                }
                else
                {
                    exceptionMessage = "sql tag not found in Das Xml";
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                }

                // Get operationtype
                xmlElements = dasxmlDocument.GetElementsByTagName(SqlOperationType);
                DASOperationType operationType;
                if (xmlElements.Count > 0)
                {
                    // The operation type is stored as an integer code; int.Parse throws a
                    // FormatException on non-numeric text, which the outer catch wraps like any
                    // other failure.
                    operationType = (DASOperationType)int.Parse(xmlElements[0].InnerText, CultureInfo.InvariantCulture);
                }
                else
                {
                    exceptionMessage = "SQL OperationType not found in Das Xml";
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                }

                // Create multidimensional array for keep outputparameter values
                var parms = (object[,]) objectComponentOutputs;
                // Set when the output array has to be widened by one column for stored procedure
                // result sets; once set, it shifts the columns copied below.
                var tempAlteredOutputs = false;
                // Working copy that receives the caller's three rows per column; from here on the
                // caller's array is only read, and this copy replaces it at the end. The outputs
                // must be a two-dimensional array with at least three rows, otherwise the cast or
                // GetValue below throws.
                var outputValues = new object[3, parms.GetLength(1)];

                // need to add new entry to End of the outputparmvalue array
                // to return 0 for each xml resultset which we get from das engine.
                // As we are storing result of each resultset in outputparmvalue to pass entire output to calling entity.
                if (operationType == DASOperationType.RunStoredProc)
                {
                    // Only the first stored procedure parameters element is examined, and only its
                    // direct children are counted.
                    xmlElements = dasxmlDocument.GetElementsByTagName(StoredProcedureParameters);
                    if (xmlElements.Count > 0)
                    {
                        // Counts each parameter whose direction code differs from the Input value,
                        // so every non-input parameter adds one.
                        var resultSetOutParams = 0;

                        foreach (XmlNode paramNode in xmlElements[0].ChildNodes)
                        {
                            // Each child must have a direction child element; SelectSingleNode
                            // returns null otherwise, and reading InnerText then throws.
                            if (int.Parse(paramNode.SelectSingleNode("direction").InnerText, CultureInfo.InvariantCulture) != (int)ParameterDirection.Input)
                            {
                                resultSetOutParams += 1;
                            }
                        }

                        // below line will resolves exception of, Out parameter count is lesser than resultset count
                        if (parms.GetLength(1) < (resultSetOutParams + 2))
                        {
                            // Example: with four output columns and three non-input parameters, 4
                            // is less than 3 + 2, so the copy gets five columns.
                            tempAlteredOutputs = true;

                            // create new array with incremented count
                            outputValues = new object[3, parms.GetLength(1) + 1];
                        }
                    }
                }

                // Copies each caller column; parms and objectComponentOutputs are the same array,
                // read once through the typed cast for its length and once through Array.GetValue
                // for the cells.
                for (var i = 0; i < parms.GetLength(1); i++)
                {
                    var index = i;

                    // When widened, column 0 stays in place and every later column moves right by
                    // one, leaving column 1 all null as the added entry. Example: columns 0, 1 and
                    // 2 of a three-column input land in columns 0, 2 and 3 of a four-column copy.
                    if (tempAlteredOutputs && i > 0)
                    {
                        index = i + 1;
                    }

                    outputValues[0, index] = ((Array)objectComponentOutputs).GetValue(0, i);
                    outputValues[1, index] = ((Array)objectComponentOutputs).GetValue(1, i);
                    outputValues[2, index] = ((Array)objectComponentOutputs).GetValue(2, i);
                }

                // Get external storage attribute
                xmlElements = dasxmlDocument.GetElementsByTagName(ExternalStorage);
                // External storage is switched on only when the tag exists, is non-empty and
                // parses to exactly 1. Any other integer leaves the flag as passed in, and
                // non-numeric text throws.
                if (xmlElements.Count > 0 && !string.IsNullOrEmpty(xmlElements[0].InnerText) && int.Parse(xmlElements[0].InnerText, CultureInfo.InvariantCulture) == 1)
                {
                    isExternalStorage = true;
                }

                // Only internal storage needs a connection string; with external storage the
                // connection string tag is neither required nor touched.
                if (!isExternalStorage)
                {
                    // Get connectionstring and set that in outputvalues[2]
                    xmlElements = dasxmlDocument.GetElementsByTagName(ConnectionString);
                    if (xmlElements.Count > 0)
                    {
                        // An empty or null key in row 0 of column 0 means no key was supplied. The
                        // definition's own connection string must then be non-empty, and a new
                        // GUID from BinaryConverter is stored as the key. The cast throws if that
                        // cell holds a non-string value.
                        if (string.IsNullOrEmpty((string)outputValues[0, 0]))
                        {
                            if (string.IsNullOrEmpty(xmlElements[0].InnerText))
                            {
                                exceptionMessage = "ConnectionString not found in DAS XML";
                                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                            }

                            outputValues[0, 0] = BinaryConverter.GenerateGuid();
                        }
                        else
                        {
                            // With a key already present, the string in row 2 of the first column
                            // overwrites the definition's connection string before the XML is sent
                            // to the engine, so the caller's value is the one used.
                            xmlElements[0].InnerText = (string) outputValues[2, outputValues.GetLowerBound(1)];
                        }
                    }
                    else
                    {
                        exceptionMessage = "ConnectionString not found in DAS XML";
                        throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                    }
                }

                // Get queryreturnsmultiplerows
                bool queryReturns;

                xmlElements = dasxmlDocument.GetElementsByTagName(QueryReturnsMultiple);
                if (xmlElements.Count > 0)
                {
                    // Only the text "0" after trimming means a single row; any other content,
                    // including an empty element, selects the multiple-row path.
                    if (xmlElements[0].InnerText.Trim() == "0")
                    {
                        queryReturns = false;
                    }
                    else
                    {
                        queryReturns = true;
                    }
                }
                else
                {
                    exceptionMessage = "queryreturnsmultiplerows tag not found in DAS XML";
                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                }

                // Get Input paramters
                var inputValues = (object[,])objectComponentInputsValue;
                // Collects one DASParamValue per input column, in the order of the input array;
                // the engine receives this collection alongside the XML.
                var daSparamValueCollection = new DASParamValueCollection();
                if (inputValues != null)
                {
                    // Walks columns 0 through the upper bound of the second dimension. Row 0 is
                    // the name, row 1 a numeric type code and row 2 the value.
                    for (var i = 0; i <= inputValues.GetUpperBound(1); i++)
                    {
                        var daSparamValue = new DASParamValue();
                        daSparamValue.Name = (string)inputValues[0, i];

                        // The code is parsed from its ToString text, so it may be stored as a
                        // number or as numeric text; a null type cell throws.
                        var inputType = (SPPDataType)int.Parse(inputValues[1, i].ToString(), CultureInfo.InvariantCulture);

                        // String-like inputs take their DAS type from the definition's matching
                        // parameter element rather than from a fixed mapping.
                        if (inputType == SPPDataType.String || inputType == SPPDataType.ReadGroup || inputType == SPPDataType.AppGroup)
                        {
                            xmlElements = dasxmlDocument.GetElementsByTagName("parameter");
                            var parameterfound = false;
                            foreach (XmlNode xmlElement in xmlElements)
                            {
                                // Parameter elements are read by position: child 0 is the name and
                                // child 1 the type code. The type is parsed before the names are
                                // compared, so any parameter element with a non-numeric second
                                // child throws, even if it is not the one sought.
                                var paramType = (DASDataType)int.Parse(xmlElement.ChildNodes[1].InnerText, CultureInfo.InvariantCulture);

                                // Names match case-insensitively through ToUpper. The first match
                                // wins, and with no match the type falls back to Unknown.
                                if (xmlElement.ChildNodes[0].InnerText.ToUpper().CompareTo(daSparamValue.Name.ToUpper()) == 0)
                                {
                                    daSparamValue.Type = paramType;
                                    parameterfound = true;
                                    break;
                                }
                            }

                            if (!parameterfound)
                            {
                                daSparamValue.Type = DASDataType.Unknown;
                            }

                            // A null value stays null instead of becoming text.
                            if (inputValues[2, i] == null)
                            {
                                daSparamValue.Value = null;
                            }
                            else
                            {
                                daSparamValue.Value = inputValues[2, i].ToString();
                            }
                        }
                        else
                        {
                            // Non-string inputs map to a fixed DAS type, and their values are
                            // turned into the text form sent to the engine.
                            switch (inputType)
                            {
                                case SPPDataType.Boolean:
                                    daSparamValue.Type = DASDataType.Bit;
                                    // Trimmed and uppercased text equal to FALSE is sent as "0",
                                    // and every other value as "1". Example: " false " becomes "0"
                                    // and "True" becomes "1".
                                    if (inputValues[2, i].ToString().Trim().ToUpper() == "FALSE")
                                    {
                                        daSparamValue.Value = "0";
                                    }
                                    else
                                    {
                                        daSparamValue.Value = "1";
                                    }

                                    break;

                                case SPPDataType.Date:
                                case SPPDataType.DateGT:
                                    daSparamValue.Type = DASDataType.DateOnly;
                                    if (inputValues[2, i] != null)
                                    {
                                        // Date values are normalised through VariableConverter as
                                        // VariableType.DateTime; a null value stays null.
                                        daSparamValue.Value = VariableConverter.ConvertVariableValue(inputValues[2, i], VariableType.DateTime);
                                    }
                                    else
                                    {
                                        daSparamValue.Value = null;
                                    }

                                    break;

                                case SPPDataType.Currency:
                                case SPPDataType.Decimal:
                                case SPPDataType.Double:
                                case SPPDataType.Float:
                                case SPPDataType.Integer:
                                case SPPDataType.Long:
                                case SPPDataType.Short:
                                    daSparamValue.Type = DASDataType.Number;
                                    // Convert.ToString with the invariant culture gives a dot
                                    // decimal separator whatever the thread culture, so 1234.5
                                    // becomes "1234.5"; a null value becomes an empty string.
                                    daSparamValue.Value = Convert.ToString(inputValues[2, i], CultureInfo.InvariantCulture);
                                    break;

                                case SPPDataType.Dynamic:
                                    // Dynamic values are passed as their ToString text with the
                                    // Complex DAS type.
                                    daSparamValue.Type = DASDataType.Complex;
                                    daSparamValue.Value = inputValues[2, i].ToString();
                                    break;

                                default:
                                    // Any other type code is sent as Unknown with an empty value,
                                    // so the supplied value is not passed on.
                                    daSparamValue.Type = DASDataType.Unknown;
                                    daSparamValue.Value = string.Empty;
                                    break;
                            }
                        }

                        daSparamValueCollection.Add(daSparamValue);
                    }
                }
                else
                {
                    // With no input array, a single placeholder parameter with an empty name and
                    // value is sent, so the engine never receives an empty collection.
                    DASParamValue daSparamValue = new DASParamValue();
                    daSparamValue.Name = string.Empty;
                    daSparamValue.Type = DASDataType.Unknown;
                    daSparamValue.Value = string.Empty;
                    daSparamValueCollection.Add(daSparamValue);
                }

                // Call DAS engine to execute xml
                DASEngine daSengine = new DASEngine();
                // The engine receives the definition as modified above, including any replaced
                // connection string. It returns XML text, which is parsed back into a document.
                string agilityXml = daSengine.XmlExecute(dasxmlDocument.OuterXml, daSparamValueCollection);

                var xmlResult = XmlHelper.GetXmlDocument(agilityXml);

                // Position within a single result row; it advances once per value consumed, so row
                // children and output columns stay in step.
                var count = 0; // used with complex value pair in result (i.e. column2)
                var addCount = 0; // count which in getting changed if datasource is not idatamapper

                // External storage shifts the fixed output positions one place to the left, so 1 +
                // addCount addresses column 1 normally and column 0 with external storage.
                if (isExternalStorage)
                {
                    addCount = -1;
                }

                switch (operationType)
                {
                    case DASOperationType.Select:
                        // Set output for Query operation
                        // logic builds outputvalue array.
                        if (queryReturns)
                        {
                            // A multiple-row select needs its first data column declared Complex,
                            // because the whole result grid is stored in that one cell.
                            if ((int)SPPDataType.Complex != int.Parse(outputValues[1, 1 + addCount].ToString(), CultureInfo.InvariantCulture))
                            {
                                exceptionMessage = "Output parameter type mismatch. Expected type: Complex.";
                                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                            }

                            // Row elements are collected from the whole result document.
                            var xmlElementRow = xmlResult.GetElementsByTagName(Row);
                            if (xmlElementRow.Count > 0)
                            {
                                // The grid is sized from the first row's child count and the row
                                // count, and indexed as [column, row]. Rows are expected to have
                                // no more children than the first one. Example: 3 rows of 2 fields
                                // give object[2,3], and valueRow[1,2] holds the last field of the
                                // last row.
                                var valueRow = new object[xmlElementRow[0].ChildNodes.Count, xmlElementRow.Count];

                                for (var j = 0; j < xmlElementRow.Count; j++)
                                {
                                    for (var k = 0; k < xmlElementRow[j].ChildNodes.Count; k++)
                                    {
                                        valueRow[k, j] = xmlElementRow[j].ChildNodes[k].InnerText;
                                    }
                                }

                                outputValues[2, 1 + addCount] = valueRow;
                            }
                            else
                            {
                                // set null
                                outputValues[2, 1 + addCount] = null;
                            }

                            // When a further column exists, it receives the row count: for example
                            // 3 for three rows, or 0 when the grid was set to null.
                            if (outputValues.GetLength(1) > 2 + addCount)
                            {
                                outputValues[2, 2 + addCount] = xmlElementRow.Count;
                            }
                        }
                        else
                        {
                            // A single-row select first checks each declared field against its
                            // output column, then copies the one result row into consecutive
                            // columns.
                            bool skipAggregate = false;

                            // COUNT(*) anywhere in the SQL, matched ignoring case, means the first
                            // result value is the count; it takes an extra output column ahead of
                            // the fields.
                            if (sql.ToString().IndexOf("COUNT(*)", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                skipAggregate = true;
                            }

                            xmlElements = dasxmlDocument.GetElementsByTagName(Field);

                            if (xmlElements.Count > 0)
                            {
                                // this is for datasources other than idatamapper as we skip first three in parameter values i.e classname,lastprocesstime,datasourceid
                                int outputIndex = isExternalStorage ? -1 : 0;

                                if (skipAggregate)
                                {
                                    outputIndex += 1;
                                }

                                // here first and second output param will be outdated see (Cxt/asCxtSpp.cs : GetSqlParameters())
                                foreach (XmlNode xNode in xmlElements)
                                {
                                    // Child 1 of each field element holds its DAS type code. The
                                    // output array needs one column per field from the starting
                                    // position, otherwise the index read here throws.
                                    SPPDataType inputType = (SPPDataType)int.Parse(outputValues[1, outputIndex + 1].ToString(), CultureInfo.InvariantCulture);
                                    // Field DAS types not listed below pass without any check on
                                    // the output column.
                                    switch ((DASDataType)int.Parse(xNode.ChildNodes[1].InnerText, CultureInfo.InvariantCulture))
                                    {
                                        case DASDataType.Unknown:
                                        case DASDataType.ShortText:
                                        case DASDataType.LongText:
                                            // Text fields accept only String and AppGroup output
                                            // columns.
                                            switch (inputType)
                                            {
                                                case SPPDataType.String:
                                                case SPPDataType.AppGroup:
                                                    break;

                                                default:
                                                    exceptionMessage = "Output parameter type mismatch. Expected type: String.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                            }

                                            break;

                                        case DASDataType.Number:
                                            // Number fields accept only Decimal, Double, Float,
                                            // Long and Short output columns.
                                            switch (inputType)
                                            {
                                                case SPPDataType.Decimal:
                                                case SPPDataType.Double:
                                                case SPPDataType.Float:
                                                case SPPDataType.Long:
                                                case SPPDataType.Short:
                                                    break;

                                                default:
                                                    exceptionMessage = "Output parameter type mismatch. Expected type: Numeric.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                            }

                                            break;

                                        case DASDataType.Bit:
                                            switch (inputType)
                                            {
                                                case SPPDataType.Boolean:
                                                    break;

                                                default:
                                                    exceptionMessage = "Output parameter type mismatch. Expected type: Boolean.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                            }

                                            break;

                                        case DASDataType.DateOnly:
                                            switch (inputType)
                                            {
                                                case SPPDataType.Date:
                                                case SPPDataType.DateGT:
                                                    break;

                                                default:
                                                    exceptionMessage = "Output parameter type mismatch. Expected type: Date.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                            }

                                            break;

                                        case DASDataType.Resultset:
                                            switch (inputType)
                                            {
                                                case SPPDataType.Complex:
                                                    break;

                                                default:
                                                    exceptionMessage = "Output parameter type mismatch. Expected type: Complex.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                            }

                                            break;
                                    }

                                    // Advanced for every field, including unchecked DAS types,
                                    // which keeps fields and output columns aligned one to one.
                                    outputIndex += 1;
                                }
                            }
                            else
                            {
                                // Without field elements, only a COUNT(*) query is allowed, and
                                // its single value is then copied below.
                                if (!skipAggregate)
                                {
                                    exceptionMessage = "Fields tag not found in DAS XML";
                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                }
                            }

                            // ResultSetRow is an XPath evaluated from the document root; with no
                            // match, nothing is copied and the output values keep the caller's
                            // contents.
                            var dasResultSetRow = xmlResult.SelectSingleNode(ResultSetRow);
                            if (dasResultSetRow != null)
                            {
                                // Copying starts at column 1 with internal storage and at column 0
                                // with external storage.
                                int outputIndex = !isExternalStorage ? 1 : 0;
                                if (skipAggregate)
                                {
                                    // The COUNT(*) value is copied as text, without type
                                    // conversion.
                                    outputValues.SetValue(dasResultSetRow.ChildNodes[count].InnerText, 2, outputIndex);
                                    count += 1;
                                    outputIndex += 1;
                                }

                                // Stops at the last output column or at the last child of the
                                // result row, whichever comes first; any extra values or extra
                                // columns are left untouched.
                                while (outputIndex <= outputValues.GetUpperBound(1))
                                {
                                    if (count >= dasResultSetRow.ChildNodes.Count)
                                    {
                                        break;
                                    }

                                    // Here the type code comes from the output column being
                                    // filled, not from the field definitions.
                                    var inputType = (SPPDataType)int.Parse(outputValues[1, outputIndex].ToString(), CultureInfo.InvariantCulture);
                                    switch (inputType)
                                    {
                                        case SPPDataType.Decimal:
                                            // An empty Decimal value becomes "0" so that the
                                            // conversion below gets a number. Non-empty text is
                                            // parsed as a double to compare with decimal.MaxValue:
                                            // "1e30" exceeds about 7.9e28 and throws.
                                            if (!string.IsNullOrEmpty(dasResultSetRow.ChildNodes[count].InnerText))
                                            {
                                                if (double.Parse(dasResultSetRow.ChildNodes[count].InnerText, CultureInfo.InvariantCulture) > (double)decimal.MaxValue)
                                                {
                                                    exceptionMessage = "Output parameter out of present range. Use Double instead of Decimal.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                                }
                                            }
                                            else
                                            {
                                                dasResultSetRow.ChildNodes[count].InnerText = "0";
                                            }

                                            break;

                                        case SPPDataType.Double:
                                            // An empty Double value is replaced by "0" before the
                                            // conversion below.
                                            if (!string.IsNullOrEmpty(dasResultSetRow.ChildNodes[count].InnerText))
                                            {
                                                if (double.Parse(dasResultSetRow.ChildNodes[count].InnerText, CultureInfo.InvariantCulture) > double.MaxValue)
                                                {
                                                    exceptionMessage = "Output parameter out of present range. Unknown expected type.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                                }
                                            }
                                            else
                                            {
                                                dasResultSetRow.ChildNodes[count].InnerText = "0";
                                            }

                                            break;

                                        case SPPDataType.Float:
                                            // Float values above float.MaxValue, about 3.4e38,
                                            // throw; an empty value becomes "0".
                                            if (!string.IsNullOrEmpty(dasResultSetRow.ChildNodes[count].InnerText))
                                            {
                                                if (double.Parse(dasResultSetRow.ChildNodes[count].InnerText, CultureInfo.InvariantCulture) > float.MaxValue)
                                                {
                                                    exceptionMessage = "Output parameter out of present range. Use Double/Decimal instead of Float.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                                }
                                            }
                                            else
                                            {
                                                dasResultSetRow.ChildNodes[count].InnerText = "0";
                                            }

                                            break;

                                        case SPPDataType.Long:
                                            // Long also accepts boolean text: "true" and "false"
                                            // in any case become "1" and "0" before the check
                                            // against int.MaxValue. Example: 2147483647 passes and
                                            // 2147483648 throws.
                                            if (dasResultSetRow.ChildNodes[count].InnerText.ToLower() == "true")
                                            {
                                                dasResultSetRow.ChildNodes[count].InnerText = "1";
                                            }
                                            else if (dasResultSetRow.ChildNodes[count].InnerText.ToLower() == "false")
                                            {
                                                dasResultSetRow.ChildNodes[count].InnerText = "0";
                                            }

                                            if (!string.IsNullOrEmpty(dasResultSetRow.ChildNodes[count].InnerText))
                                            {
                                                if (double.Parse(dasResultSetRow.ChildNodes[count].InnerText, CultureInfo.InvariantCulture) > int.MaxValue)
                                                {
                                                    exceptionMessage = "Output parameter out of present range. Use Double/Decimal/Float instead of Long.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                                }
                                            }
                                            else
                                            {
                                                dasResultSetRow.ChildNodes[count].InnerText = "0";
                                            }

                                            break;

                                        case SPPDataType.Short:
                                            // Short values above short.MaxValue, 32767, throw; an
                                            // empty value becomes "0".
                                            if (!string.IsNullOrEmpty(dasResultSetRow.ChildNodes[count].InnerText))
                                            {
                                                if (double.Parse(dasResultSetRow.ChildNodes[count].InnerText, CultureInfo.InvariantCulture) > short.MaxValue)
                                                {
                                                    exceptionMessage = "Output parameter out of present range. Use Double/Decimal/Float/Long instead of Short.";
                                                    throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                                }
                                            }
                                            else
                                            {
                                                dasResultSetRow.ChildNodes[count].InnerText = "0";
                                            }

                                            break;

                                        default:
                                            // For AppGroup and DateGT, an empty value is reset to
                                            // null text; other types fall through unchanged.
                                            if (inputType == SPPDataType.AppGroup || inputType == SPPDataType.DateGT)
                                            {
                                                if (string.IsNullOrEmpty(dasResultSetRow.ChildNodes[count].InnerText))
                                                {
                                                    dasResultSetRow.ChildNodes[count].InnerText = null;
                                                }
                                            }

                                            break;
                                    }

                                    // Decimal and Currency are stored as decimal, Double as double
                                    // and Float as float, all parsed with the invariant culture.
                                    // Every other type, Long and Short included, is stored as the
                                    // result text.
                                    if (inputType == SPPDataType.Decimal || inputType == SPPDataType.Currency)
                                    {
                                        outputValues.SetValue(Convert.ToDecimal(dasResultSetRow.ChildNodes[count].InnerText, CultureInfo.InvariantCulture), 2, outputIndex);
                                    }
                                    else if (inputType == SPPDataType.Double)
                                    {
                                        outputValues.SetValue(Convert.ToDouble(dasResultSetRow.ChildNodes[count].InnerText, CultureInfo.InvariantCulture), 2, outputIndex);
                                    }
                                    else if (inputType == SPPDataType.Float)
                                    {
                                        outputValues.SetValue(Convert.ToSingle(dasResultSetRow.ChildNodes[count].InnerText, CultureInfo.InvariantCulture), 2, outputIndex);
                                    }
                                    else
                                    {
                                        outputValues.SetValue(dasResultSetRow.ChildNodes[count].InnerText, 2, outputIndex);
                                    }

                                    count += 1;
                                    outputIndex += 1;
                                }
                            }
                        }

                        break;

                    case DASOperationType.Insert:
                    case DASOperationType.Update:
                    case DASOperationType.Delete:
                        // Needs at least two output columns; with only column 0, nothing is
                        // written.
                        if (outputValues.GetUpperBound(1) > 0)
                        {
                            // The type check and the write both use column 1, or column 0 with
                            // external storage.
                            SPPDataType inputType = (SPPDataType)int.Parse(outputValues[1, 1 + addCount].ToString(), CultureInfo.InvariantCulture);
                            bool validGuidLen = false;

                            // A key longer than 30 characters, such as a standard 36-character
                            // hyphenated GUID string, also allows a Double column to take the
                            // count.
                            if (outputValues[0, 0].ToString().Length > 30)
                            {
                                validGuidLen = true;
                            }

                            // Long and Short columns always accept the count, and Double only with
                            // such a long key; anything else is a type mismatch.
                            if ((inputType == SPPDataType.Long) || (inputType == SPPDataType.Short) || (validGuidLen && inputType == SPPDataType.Double))
                            {
                                var resultsetRowsAffected = xmlResult.SelectSingleNode(ResultSetRowsAffected);
                                // The count is written to the column whose type was checked above,
                                // and a missing rows-affected node throws.
                                outputValues.SetValue(resultsetRowsAffected.InnerText, 2, 1 + addCount);
                            }
                            else
                            {
                                exceptionMessage = "Output parameter type mismatch. Expected type: Numeric.";
                                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                            }
                        }

                        break;

                    case DASOperationType.RunStoredProc:
                        // When the first data column exists and has a type code, it must be
                        // Complex, because a single result set is stored into it.
                        if (outputValues.GetLength(1) > 0 + 1 + addCount && outputValues[1, 1 + addCount] != null)
                        {
                            if ((int)SPPDataType.Complex != int.Parse(outputValues[1, 1 + addCount].ToString(), CultureInfo.InvariantCulture))
                            {
                                exceptionMessage = "Output parameter type mismatch. Expected type: Dynamic Complex.";
                                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                            }
                        }

                        // Set output for stored procedure
                        if (xmlResult.FirstChild.FirstChild.Name == "resultset")
                        {
                            if (outputValues.GetLength(1) > 0 + 1 + addCount)
                            {
                                // The grid is stored only when the column has a name in row 0. In
                                // a widened array, column 1 is the inserted empty column, so its
                                // null name skips this step.
                                if (outputValues[0, 1 + addCount] != null)
                                {
                                    var xmlElementRow = xmlResult.GetElementsByTagName(Row);
                                    if (xmlElementRow.Count > 0)
                                    {
                                        var valueRow = new object[xmlElementRow[0].ChildNodes.Count, xmlElementRow.Count];

                                        for (var j = 0; j < xmlElementRow.Count; j++)
                                        {
                                            for (var k = 0; k < xmlElementRow[j].ChildNodes.Count; k++)
                                            {
                                                valueRow[k, j] = xmlElementRow[j].ChildNodes[k].InnerText;
                                            }
                                        }

                                        outputValues[2, 1 + addCount] = valueRow;
                                    }
                                    else
                                    {
                                        // set null
                                        outputValues[2, 1 + addCount] = null;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Result sets are numbered as Complex columns are met, so the n-th
                            // Complex column from the start receives resultsetN. Example: Complex
                            // columns at 2 and 4 receive resultset1 and resultset2.
                            int resultsetCol = 1;

                            // In SPROC we don't have any return or in out values its just resultset so we start from 2
                            for (var indexCounter = 2 + addCount; indexCounter < outputValues.GetLength(1); indexCounter++)
                            {
                                // Non-Complex columns are skipped without using up a result set
                                // number.
                                if ((int)SPPDataType.Complex == int.Parse(outputValues[1, indexCounter].ToString(), CultureInfo.InvariantCulture))
                                {
                                    // The numbered node is looked up directly under the root
                                    // element. A missing node leaves the column's value as it was
                                    // but still advances the number.
                                    var resultsetNode = xmlResult.ChildNodes[0].SelectSingleNode("resultset" + resultsetCol.ToString(CultureInfo.InvariantCulture));
                                    if (resultsetNode != null)
                                    {
                                        var xmlDocument = new XmlDocument();
                                        // Loading the node's XML into its own document keeps
                                        // GetElementsByTagName from collecting rows of other
                                        // result sets.
                                        xmlDocument.LoadXml(resultsetNode.OuterXml);
                                        var xmlElementRow = xmlDocument.GetElementsByTagName(Row);
                                        if (xmlElementRow.Count > 0)
                                        {
                                            var valueRow = new object[xmlElementRow[0].ChildNodes.Count, xmlElementRow.Count];

                                            for (var j = 0; j < xmlElementRow.Count; j++)
                                            {
                                                for (var k = 0; k < xmlElementRow[j].ChildNodes.Count; k++)
                                                {
                                                    valueRow[k, j] = xmlElementRow[j].ChildNodes[k].InnerText;
                                                }
                                            }

                                            // An empty result set leaves the column's value
                                            // unchanged rather than setting it to null.
                                            outputValues[2, indexCounter] = valueRow;
                                        }
                                    }

                                    resultsetCol += 1;
                                }
                            }
                        }

                        // Every parameter element in the result document is read by position:
                        // child 1 is its DAS type code and child 2 its value.
                        xmlElements = xmlResult.GetElementsByTagName("parameter");

                        if (xmlElements.Count > 0)
                        {
                            // outputIndex sits one before the column to be written, because the
                            // writes go to outputIndex + 1.
                            int outputIndex = 1 + addCount; // addCount for skipping extra two outputs
                            foreach (XmlNode incomingParameter in xmlElements)
                            {
                                SPPDataType inputType;
                                int tempCount = outputIndex;
                                // Moves past Complex output columns while the incoming parameter
                                // is not a result set, and stops with tempCount one past the
                                // chosen column. Example: from outputIndex 1, with column 2
                                // Complex and column 3 Long, a Number parameter reads columns 2
                                // and 3, ends with outputIndex 2 and is written to column 3.
                                do
                                {
                                    inputType = (SPPDataType)int.Parse(outputValues[1, tempCount + 1].ToString(), CultureInfo.InvariantCulture);
                                    tempCount++;
                                }
                                while (outputValues.GetLength(1) > tempCount + 1 && (int)inputType == (int)SPPDataType.Complex && int.Parse(incomingParameter.ChildNodes[1].InnerText, CultureInfo.InvariantCulture) != (int)DASDataType.Resultset);

                                outputIndex = tempCount - 1;

                                // DAS types not listed below write nothing, but the position still
                                // advances.
                                switch ((DASDataType)int.Parse(incomingParameter.ChildNodes[1].InnerText, CultureInfo.InvariantCulture))
                                {
                                    case DASDataType.Unknown:
                                    case DASDataType.ShortText:
                                    case DASDataType.Guid:
                                    case DASDataType.LongText:
                                    case DASDataType.ShortTextIn:
                                    case DASDataType.ShortTextOutput:
                                    case DASDataType.LongTextIn:
                                    case DASDataType.LongTextOutput:
                                    case DASDataType.ShortTextInOut:
                                    case DASDataType.LongTextInOut:
                                    case DASDataType.GuidOutput:
                                        switch (inputType)
                                        {
                                            case SPPDataType.String:
                                            case SPPDataType.AppGroup:
                                                // Empty text values are reset to null text before
                                                // being copied as strings.
                                                if (string.IsNullOrEmpty(incomingParameter.ChildNodes[2].InnerText))
                                                {
                                                    incomingParameter.ChildNodes[2].InnerText = null;
                                                }

                                                outputValues.SetValue(incomingParameter.ChildNodes[2].InnerText, 2, outputIndex + 1);
                                                break;
                                            default:
                                                exceptionMessage = "Output parameter type mismatch. Expected type: String.";
                                                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                        }

                                        break;

                                    case DASDataType.Number:
                                    case DASDataType.NumberIn:
                                    case DASDataType.NumberInLong:
                                    case DASDataType.NumberInDouble:
                                    case DASDataType.NumberInFloat:
                                    case DASDataType.NumberInShort:
                                    case DASDataType.NumberLong:
                                    case DASDataType.NumberLongOut:
                                    case DASDataType.NumberShort:
                                    case DASDataType.NumberShortOut:
                                    case DASDataType.NumberDouble:
                                    case DASDataType.NumberDoubleOut:
                                    case DASDataType.NumberFloat:
                                    case DASDataType.NumberFloatOut:
                                        // Numeric text is parsed as a double with the invariant
                                        // culture and checked against the upper limit of the
                                        // declared output type: int.MaxValue for Long and
                                        // short.MaxValue for Short. The value is then stored as
                                        // text, not converted.
                                        if (inputType == SPPDataType.Decimal &&
                                            double.Parse(incomingParameter.ChildNodes[2].InnerText, CultureInfo.InvariantCulture) >
                                            (double)decimal.MaxValue)
                                        {
                                            exceptionMessage =
                                                "Output parameter out of present range. Use Double instead of Decimal.";
                                            throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError,
                                                new UserException(exceptionMessage));
                                        }

                                        if (inputType == SPPDataType.Double &&
                                            double.Parse(incomingParameter.ChildNodes[2].InnerText, CultureInfo.InvariantCulture) >
                                            double.MaxValue)
                                        {
                                            exceptionMessage =
                                                "Output parameter out of present range. Unknown expected type.";
                                            throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError,
                                                new UserException(exceptionMessage));
                                        }

                                        if (inputType == SPPDataType.Float &&
                                            double.Parse(incomingParameter.ChildNodes[2].InnerText, CultureInfo.InvariantCulture) > float.MaxValue)
                                        {
                                            exceptionMessage =
                                                "Output parameter out of present range. Use Double/Decimal instead of Float.";
                                            throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError,
                                                new UserException(exceptionMessage));
                                        }

                                        if (inputType == SPPDataType.Long &&
                                            double.Parse(incomingParameter.ChildNodes[2].InnerText, CultureInfo.InvariantCulture) > int.MaxValue)
                                        {
                                            exceptionMessage =
                                                "Output parameter out of present range. Use Double/Decimal/Float instead of Long.";
                                            throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError,
                                                new UserException(exceptionMessage));
                                        }

                                        if (inputType == SPPDataType.Short &&
                                            double.Parse(incomingParameter.ChildNodes[2].InnerText, CultureInfo.InvariantCulture) > short.MaxValue)
                                        {
                                            exceptionMessage =
                                                "Output parameter out of present range. Use Double/Decimal/Float/Long instead of Short.";
                                            throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError,
                                                new UserException(exceptionMessage));
                                        }

                                        // After the range checks, only Decimal, Double, Float,
                                        // Long and Short output columns are accepted.
                                        switch (inputType)
                                        {
                                            case SPPDataType.Decimal:
                                            case SPPDataType.Double:
                                            case SPPDataType.Float:
                                            case SPPDataType.Long:
                                            case SPPDataType.Short:
                                                break;
                                            default:
                                                exceptionMessage = "Output parameter type mismatch. Expected type: Numeric.";
                                                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                        }

                                        outputValues.SetValue(incomingParameter.ChildNodes[2].InnerText, 2, outputIndex + 1);
                                        break;
                                    case DASDataType.Bit:
                                        switch (inputType)
                                        {
                                            case SPPDataType.Boolean:
                                                break;

                                            default:
                                                exceptionMessage = "Output parameter type mismatch. Expected type: Boolean.";
                                                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                        }

                                        // Bit values are copied as the text the engine returned.
                                        outputValues.SetValue(incomingParameter.ChildNodes[2].InnerText, 2, outputIndex + 1);
                                        break;

                                    case DASDataType.DateOnly:
                                    case DASDataType.DateOnlyInOut:
                                    case DASDataType.DateOnlyIn:
                                    case DASDataType.DateOnlyOut:
                                        switch (inputType)
                                        {
                                            case SPPDataType.Date:
                                            case SPPDataType.DateGT:
                                                // Empty date text is reset to null text before
                                                // copying.
                                                if (string.IsNullOrEmpty(incomingParameter.ChildNodes[2].InnerText))
                                                {
                                                    incomingParameter.ChildNodes[2].InnerText = null;
                                                }

                                                outputValues.SetValue(incomingParameter.ChildNodes[2].InnerText, 2, outputIndex + 1);
                                                break;
                                            default:
                                                exceptionMessage = "Output parameter type mismatch. Expected type: Date.";
                                                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                        }

                                        break;

                                    case DASDataType.Resultset:

                                        // A result set parameter must land in a Complex column,
                                        // and its text is stored as it is.
                                        if ((int)inputType != (int)SPPDataType.Complex)
                                        {
                                            exceptionMessage = "Output parameter type mismatch. Expected type: Dynamic Complex.";
                                            throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, new UserException(exceptionMessage));
                                        }

                                        outputValues.SetValue(incomingParameter.ChildNodes[2].InnerText, 2, outputIndex + 1);
                                        break;
                                }

                                // Advances past the column just written, so the next parameter's
                                // search starts after it.
                                outputIndex += 1;
                            }
                        }

                        break;
                }

                // The caller sees the new array only here, after every step has succeeded. On an
                // exception, the ref argument still references the original array, though
                // isExternalStorage may already have been set.
                objectComponentOutputs = outputValues;
            }
            catch (System.Exception e)
            {
                // Wraps whatever was thrown, including the user exceptions built above, so every
                // failure leaves as the exception CreateUserException builds for
                // ErrorCode.UnHandledError.
                throw ExceptionHandler.CreateUserException(ErrorCode.UnHandledError, e);
            }
        }
    }
}
