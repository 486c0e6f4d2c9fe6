/*
 * Converts values between VariableType kinds, maps VariableType to and from other type enums, .NET
 * types and C# source text, and reshapes complex tabular values between ComplexVariableValue rows
 * and cells and flat, jagged or rectangular arrays. Most value conversion goes through
 * ConvertVariableValue, which runs ValidateNullableTypes and then InternalConvertVariableValue,
 * and only turns a FormatException into a user error when it has both a process name and a
 * variable name. The array helpers call ConvertVariableValue once per cell with empty names, so a
 * bad cell's FormatException reaches their callers unchanged. The JSON and XML helpers rewrite
 * variable values in place on the collections passed to them. The class keeps no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// A Class that contains methods to convert a value of one variable type to another variable type.
    /// </summary>
    [DataContract]
    [Guid("E875C062-642B-4C1F-8DFA-175FBCE3338D")]
    public static class VariableConverter
    {
        /// <summary>
        /// Convert nly Values
        /// </summary>
        /// <param name="newValue">New Value</param>
        /// <param name="newVariableType">Variable Type</param>
        /// <param name="convertToUniversalDateFormat">Convert to UniversalDateFormat</param>
        /// <param name="returnValueAsString">Return Value as String</param>
        /// <param name="returnValueAsNumber">Return based on the number</param>
        /// <param name="validateNullableTypes">Validate nullable Types</param>
        /// <param name="useInvariantCulture">Indicates if we should use InvariantCulture</param>
        /// <param name="isJobRuntime">Indicates whether it is Job Runtime.</param>
        /// <param name="useDecimalPointsToDetermineType">Indicates if we should use Decimal Points To Detemine Type</param>
        /// <param name="processName">Name of License Process Model (can be null).</param>
        /// <param name="variableName">Variable that is the source of the conversion (can be null).</param>
        /// <param name="isSoapResponseParameter">Indicates the value is a SOAP response parameter, read with the invariant culture.</param>
        /// <returns>Returns Converted Value</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "The method requires default parameters")]
        public static object ConvertVariableValue(object newValue, VariableType newVariableType, string processName = null, string variableName = null, bool convertToUniversalDateFormat = false, bool returnValueAsString = false, bool returnValueAsNumber = false, bool validateNullableTypes = false, bool useInvariantCulture = false, bool isJobRuntime = false, bool useDecimalPointsToDetermineType = false, bool isSoapResponseParameter = false)
        {
            // Only FormatException is caught here; InvalidCastException and OverflowException
            // raised by the Convert calls, for example 70000 requested as Short or Byte, pass
            // through untouched. The arguments are reordered on the way in: variableName moves
            // behind the flags in the internal signature, and isSoapResponseParameter is OR-ed
            // into useInvariantCulture, so a SOAP value skips the current-culture attempt for
            // Double, Float, Currency and Decimal.
            try
            {
                // A SOAP response value is in serialized (invariant) form.
                return InternalConvertVariableValue(newValue, newVariableType, convertToUniversalDateFormat, returnValueAsString, returnValueAsNumber, validateNullableTypes, useInvariantCulture || isSoapResponseParameter, isJobRuntime, variableName, useDecimalPointsToDetermineType);
            }
            catch (FormatException)
            {
                // The FormatException is turned into a user exception only when both names are
                // non-blank. Every caller inside this class passes string.Empty for both, so
                // conversions started from within this class always reach the bare rethrow
                // instead.
                if (!string.IsNullOrWhiteSpace(processName) && !string.IsNullOrWhiteSpace(variableName))
                {
                    // The message is built from the variable name, the target type's enum name,
                    // the process name and the raw input value, in that order, so the user sees
                    // which value failed and what it was meant to become.
                    throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.NoVariableConversion, variableName, newVariableType.ToString(), processName, newValue));                    
                }
                else
                {
                    // A bare throw keeps the original stack trace. This path also covers the
                    // FormatException that ValidateNullableTypes raises for a null value when no
                    // variable name was supplied, because the wrapping needs that name as well.
                    throw;
                }
            }
        }

        /// <summary>
        /// Converts date time to string
        /// </summary>
        /// <param name="date1">Date time</param>
        /// <param name="date2">Date</param>
        /// <returns>Tuple-For 2 dates</returns>
        public static (string date1AsString, string date2AsString) GetDatesAsString(DateTime? date1, DateTime? date2)
        {
            // Each date is formatted on its own; a null input leaves its slot null rather than
            // empty, so a caller can tell a missing date from a formatted one.
            string date1AsString = null;
            string date2AsString = null;

            if (date1.HasValue)
            {
                // The current culture's general format is used, so the text depends on the thread
                // culture, for example 2/3/2001 4:05:06 AM under en-US; parsing that text with the
                // invariant culture under a different current culture can give a different date or
                // fail.
                date1AsString = date1.Value.ToString(CultureInfo.CurrentCulture);
            }

            if (date2.HasValue)
            {
                date2AsString = date2.Value.ToString(CultureInfo.CurrentCulture);
            }

            return (date1AsString, date2AsString);
        }

        /// <summary>
        /// Function is used to decide whether the variable is of a Server Datatype.
        /// </summary>
        ///<param name="variableTypeDescription">variableTypeDescription to check whether its a server datatype.</param>
        /// <returns>Variable type Enum</returns>
        public static VariableType GetVariableTypeFromTypeDescription(object variableTypeDescription)
        {
            //Validate arguments, if variableTypeDescription is null, throw argument null exception.
            ArgumentValidator.ValidateForNotNull("variableTypeDescription", variableTypeDescription);

            // Any description that is neither a string nor a 16- or 32-bit integer, such as a long
            // or a boxed VariableType enum, falls through every check and yields
            // VariableType.Empty.
            var returnValue = VariableType.Empty;

            // Types are matched by full name, so only an exact System.String qualifies.
            // GetTypeOfValue maps every string to VariableType.String, so the text of the
            // description is never read and the Decimal fallback passed along has no effect for a
            // string.
            if (string.Compare(variableTypeDescription.GetType().FullName, "System.String", StringComparison.OrdinalIgnoreCase) == 0)
            {
                returnValue = GetTypeOfValue(variableTypeDescription, VariableType.Decimal);
                return returnValue;
            }

            if ((string.Compare(variableTypeDescription.GetType().FullName, "System.Int32", StringComparison.OrdinalIgnoreCase) == 0)
            || (string.Compare(variableTypeDescription.GetType().FullName, "System.Int16", StringComparison.OrdinalIgnoreCase) == 0))
            {
                // The integer is taken as the enum's numeric value. Convert.ToInt16 throws
                // OverflowException for an Int32 outside -32768 to 32767, and no check is made
                // that the number is a defined VariableType member, so an undefined number comes
                // back as an unnamed enum value.
                returnValue = (VariableType)Convert.ToInt16(variableTypeDescription, CultureInfo.InvariantCulture);
                return returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Gets variable type based on type of value. This is used as part of conversion of a Json or Xml to variable value.
        /// </summary>
        /// <param name="value">Value for which type is needed.</param>
        /// <param name="existingVariableType">Existing variable type, need for some scenarios.</param>
        /// <returns>Variable Type.</returns>
        public static VariableType GetTypeOfValue(object value, VariableType existingVariableType = VariableType.Empty)
        {
            if (value != null)
            {
                // Matching is by the exact runtime type name, so derived types and arrays other
                // than object[] and object[][], such as string[] or int[], are not recognised and
                // fall to the default. A boxed nullable arrives as its underlying type, so a boxed
                // int? with a value is still reported as Long.
                switch (value.GetType().FullName)
                {
                    case "System.Int16":
                        return VariableType.Short;
                    case "System.Int32":
                    // Both 32- and 64-bit integers map to Long, while InternalConvertVariableValue
                    // converts Long with Convert.ToInt32; an Int64 beyond the Int32 range typed
                    // here as Long throws OverflowException if it is later passed to
                    // ConvertVariableValue as Long.
                    case "System.Int64":
                        return VariableType.Long;
                    case "System.String":
                        return VariableType.String;
                    case "System.Double":
                        return VariableType.Double;
                    case "System.Decimal":
                        // The caller's existing type decides between the two decimal kinds. With
                        // Decimal, System or Empty (the default) the result is Decimal; with any
                        // other type, for example Currency or Complex, a decimal value is reported
                        // as Currency. The jagged-array readers pass Complex, so a decimal cell
                        // they read becomes Currency.
                        if (existingVariableType == VariableType.Decimal || existingVariableType == VariableType.System || existingVariableType == VariableType.Empty)
                        {
                            return VariableType.Decimal;
                        }
                        return VariableType.Currency;
                    case "System.Single":
                        return VariableType.Float;
                    case "System.DateTime":
                        return VariableType.Date;
                    case "System.Boolean":
                        return VariableType.Bool;
                    case "System.Array":
                    case "System.Object[]":
                    case "System.Object[][]":
                        return VariableType.Complex;
                    case "System.Byte":
                        return VariableType.Byte;
                    default:
                        // Types not listed return the caller's existing type unchanged. The
                        // jagged-array readers and Convert2DArrayToJaggedArray pass Complex here,
                        // so a Guid or any other unknown value is typed Complex by them.
                        return existingVariableType;
                }
            }
            // A null value carries no type information, so the caller's fallback is returned,
            // which is Empty when the argument is omitted and Complex for the array readers.
            return existingVariableType;
        }

        /// <summary>
        /// Gets the datatype and value as string for the input variable type.
        /// </summary>
        /// <param name="variableType">Type Of Input to the server method.</param>
        /// <returns>The C# type name and the default value of the type.</returns>
        public static ConvertVariableTypeOutput GetDataTypeNameAndValue(VariableType variableType)
        {
            // The two strings are C# source text: a type keyword and a literal of that type.
            // String, Dispatch, Variant and every type without a case keep this string and
            // string.Empty pair.
            var typeName = "string";
            var typeValue = "string.Empty";

            switch (variableType)
            {
                case VariableType.String:
                    break;
                case VariableType.Short:
                    typeName = "short";
                    typeValue = "0";
                    break;
                case VariableType.Long:
                    // Long is emitted as the 32-bit int keyword, matching the Int32 that
                    // InternalConvertVariableValue produces for Long.
                    typeName = "int";
                    typeValue = "0";
                    break;
                case VariableType.Bool:
                    typeName = "bool";
                    typeValue = "false";
                    break;
                case VariableType.Currency:
                case VariableType.Decimal:
                    typeName = "decimal";
                    // Currency and Decimal share the decimal keyword; the m suffix makes the
                    // default a decimal literal rather than a double literal.
                    typeValue = "0.0m";
                    break;
                case VariableType.Float:
                    typeName = "float";
                    typeValue = "0.0F";
                    break;
                case VariableType.Double:
                    typeName = "double";
                    typeValue = "0.0";
                    break;
                case VariableType.Date:
                    typeName = "DateTime";
                    // Unlike the other defaults this is an expression evaluated when the emitted
                    // code runs, not a constant, so each run sees its own current time.
                    typeValue = "DateTime.Now";
                    break;
                case VariableType.NullableDate:
                    typeName = "DateTime?";
                    typeValue = "null";
                    break;
                case VariableType.Byte:
                    typeName = "byte";
                    typeValue = "0";
                    break;
                case VariableType.Dispatch:
                case VariableType.Variant:
                    break;
                default:
                    break;
            }

            return new ConvertVariableTypeOutput(typeName, typeValue);
        }

        /// <summary>
        /// Gets the data type based on the variable.
        /// </summary>
        /// <param name="variableType">The variable type.</param>
        /// <returns>System.Type</returns>
        public static Type GetSystemDataType(VariableType variableType)
        {
            // The cases mirror GetDataTypeNameAndValue one for one, returning the runtime Type
            // instead of source text; changing one mapping without the other makes emitted type
            // names and runtime types disagree. Types without a case come back as string.
            Type typeName = typeof(string);

            switch (variableType)
            {
                case VariableType.String:
                    break;
                case VariableType.Short:
                    typeName = typeof(Int16);
                    break;
                case VariableType.Long:
                    typeName = typeof(Int32);
                    break;
                case VariableType.Bool:
                    typeName = typeof(bool);
                    break;
                case VariableType.Currency:
                case VariableType.Decimal:
                    typeName = typeof(decimal);
                    break;
                case VariableType.Float:
                    typeName = typeof(float);
                    break;
                case VariableType.Double:
                    typeName = typeof(double);
                    break;
                case VariableType.Date:
                    typeName = typeof(DateTime);
                    break;
                case VariableType.NullableDate:
                    // NullableDate is the only nullable type in this map; Date and NullableDate
                    // differ only by the Nullable wrapper.
                    typeName = typeof(DateTime?);
                    break;
                case VariableType.Byte:
                    typeName = typeof(byte);
                    break;
                case VariableType.Dispatch:
                case VariableType.Variant:
                    break;
                default:
                    break;
            }

            return typeName;
        }

        /// <summary>
        /// Gets VariableType from DataModelFieldType.
        /// </summary>
        /// <param name="dataModelFieldType">DataModelFieldType</param>
        /// <returns>Variable Type.</returns>
        public static VariableType GetVariableTypeFromDataObjectFieldType(DataModelFieldType dataModelFieldType)
        {
            // Number becomes Double rather than Long, so whole numbers from data model fields are
            // carried as floating point. Object and any value not listed fall back to String, and
            // only ObjectArray maps to DataModelListField.
            switch (dataModelFieldType)
            {
                case DataModelFieldType.Text:
                    return VariableType.String;
                case DataModelFieldType.Boolean:
                    return VariableType.Bool;
                case DataModelFieldType.Date:
                    return VariableType.Date;
                case DataModelFieldType.Number:
                    return VariableType.Double;
                case DataModelFieldType.ObjectArray:
                    return VariableType.DataModelListField;
                case DataModelFieldType.Object:
                    return VariableType.String;
                default:
                    return VariableType.String;
            }
        }

        /// <summary>
        /// Gets the convert code.
        /// </summary>
        /// <param name="variableType">Type of the variable.</param>
        /// <returns>Convert code as string</returns>
        public static string GetConvertCode(VariableType variableType)
        {
            // The result is the text of a System.Convert method name, not a delegate. String and
            // every type without a case, including Complex and NullableString, get
            // Convert.ToString.
            string convertCode = string.Empty;

            switch (variableType)
            {
                case VariableType.Short:
                    convertCode = "Convert.ToInt16";
                    break;
                case VariableType.Long:
                    // Long pairs with Convert.ToInt32, consistent with the int keyword and Int32
                    // type chosen for Long in GetDataTypeNameAndValue and GetSystemDataType.
                    convertCode = "Convert.ToInt32";
                    break;
                case VariableType.Bool:
                    convertCode = "Convert.ToBoolean";
                    break;
                case VariableType.Currency:
                case VariableType.Decimal:
                    convertCode = "Convert.ToDecimal";
                    break;
                case VariableType.Float:
                    convertCode = "Convert.ToSingle";
                    break;
                case VariableType.Double:
                    convertCode = "Convert.ToDouble";
                    break;
                case VariableType.Date:
                    convertCode = "Convert.ToDateTime";
                    break;
                case VariableType.Byte:
                    convertCode = "Convert.ToByte";
                    break;
                case VariableType.NullableDate:
                    // NullableDate shares Convert.ToDateTime with Date, so the named method yields
                    // a plain DateTime and never a null.
                    convertCode = "Convert.ToDateTime";
                    break;
                default:
                    convertCode = "Convert.ToString";
                    break;
            }

            return convertCode;
        }

        /// <summary>
        /// Gets the SimpleVariableType from VariableType
        /// </summary>
        ///<param name="variableType">variableType to check whether its a SimpleVariableType datatype.</param>
        ///<returns>Simple variable type Enum</returns>
        public static SimpleVariableType GetSimpleVariableTypeFromVariableType(VariableType variableType)
        {
            // Bool is a placeholder that the switch overwrites, except for VariableType.System,
            // which skips the switch entirely and so is reported as Bool instead of throwing.
            SimpleVariableType convertedVariableType = SimpleVariableType.Bool;

            if (variableType != VariableType.System)
            {
                switch (variableType)
                {
                    case VariableType.String:
                        convertedVariableType = SimpleVariableType.String;
                        break;
                    case VariableType.Short:
                        convertedVariableType = SimpleVariableType.Short;
                        break;
                    case VariableType.Long:
                        convertedVariableType = SimpleVariableType.Long;
                        break;
                    case VariableType.Bool:
                        convertedVariableType = SimpleVariableType.Bool;
                        break;
                    case VariableType.Currency:
                        convertedVariableType = SimpleVariableType.Currency;
                        break;
                    case VariableType.Decimal:
                        convertedVariableType = SimpleVariableType.Decimal;
                        break;
                    case VariableType.Float:
                        convertedVariableType = SimpleVariableType.Float;
                        break;
                    case VariableType.Double:
                        convertedVariableType = SimpleVariableType.Double;
                        break;
                    case VariableType.Date:
                        convertedVariableType = SimpleVariableType.Date;
                        break;
                    case VariableType.Xml:
                        convertedVariableType = SimpleVariableType.Xml;
                        break;
                    case VariableType.XmlExpression:
                        convertedVariableType = SimpleVariableType.XmlExpression;
                        break;
                    case VariableType.JsonExpression:
                        convertedVariableType = SimpleVariableType.JsonExpression;
                        break;
                    case VariableType.NullableDate:
                        convertedVariableType = SimpleVariableType.NullableDate;
                        break;
                    case VariableType.Complex:
                        convertedVariableType = SimpleVariableType.Complex;
                        break;
                    case VariableType.NullableString:
                        convertedVariableType = SimpleVariableType.NullableString;
                        break;
                    case VariableType.Entity:
                        convertedVariableType = SimpleVariableType.Entity;
                        break;
                    case VariableType.Checklist:
                        convertedVariableType = SimpleVariableType.Checklist;
                        break;
                    case VariableType.Byte:
                        convertedVariableType = SimpleVariableType.Byte;
                        break;
                    default:
                        // Any type without a case throws InvalidType. That includes Document,
                        // Folder, DataBackbone and DataObject, which
                        // GetVariableTypeFromSimpleVariableType does produce, so converting one of
                        // those back to a SimpleVariableType throws.
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidType, (System.Exception)null);
                }
            }

            return convertedVariableType;
        }

        /// <summary>
        /// Gets the VariableType from SimpleVariableType
        /// </summary>
        /// <param name="simpleType">variabletype in string format.</param>
        /// <returns>simpleType converted to variable type.</returns>
        public static VariableType GetVariableTypeFromSimpleVariableType(SimpleVariableType simpleType)
        {
            // Every listed simple type maps to the VariableType of the same name; the Bool start
            // value is never returned, because unlisted values throw before the return.
            VariableType variableType = VariableType.Bool;

            switch (simpleType)
            {
                case SimpleVariableType.String:
                    variableType = VariableType.String;
                    break;
                case SimpleVariableType.Short:
                    variableType = VariableType.Short;
                    break;
                case SimpleVariableType.Long:
                    variableType = VariableType.Long;
                    break;
                case SimpleVariableType.Bool:
                    variableType = VariableType.Bool;
                    break;
                case SimpleVariableType.Currency:
                    variableType = VariableType.Currency;
                    break;
                case SimpleVariableType.Decimal:
                    variableType = VariableType.Decimal;
                    break;
                case SimpleVariableType.Float:
                    variableType = VariableType.Float;
                    break;
                case SimpleVariableType.Double:
                    variableType = VariableType.Double;
                    break;
                case SimpleVariableType.Date:
                    variableType = VariableType.Date;
                    break;
                case SimpleVariableType.Xml:
                    variableType = VariableType.Xml;
                    break;
                case SimpleVariableType.XmlExpression:
                    variableType = VariableType.XmlExpression;
                    break;
                case SimpleVariableType.NullableDate:
                    variableType = VariableType.NullableDate;
                    break;
                case SimpleVariableType.Complex:
                    variableType = VariableType.Complex;
                    break;
                case SimpleVariableType.NullableString:
                    variableType = VariableType.NullableString;
                    break;
                case SimpleVariableType.Entity:
                    variableType = VariableType.Entity;
                    break;
                case SimpleVariableType.Checklist:
                    variableType = VariableType.Checklist;
                    break;
                case SimpleVariableType.Document:
                    variableType = VariableType.Document;
                    break;
                case SimpleVariableType.Folder:
                    variableType = VariableType.Folder;
                    break;
                case SimpleVariableType.DataBackbone:
                    variableType = VariableType.DataBackbone;
                    break;
                case SimpleVariableType.JsonExpression:
                    variableType = VariableType.JsonExpression;
                    break;
                case SimpleVariableType.DataObject:
                    variableType = VariableType.DataObject;
                    break;
                default:
                    // Unlisted SimpleVariableType values throw InvalidType rather than returning a
                    // fallback type.
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidType, (System.Exception)null);
            }

            return variableType;
        }

        /// <summary>
        /// Gets the Variable type based on Capture FieldType
        /// </summary>
        /// <param name="fieldType">Field Types of project modeler capture page</param>
        /// <returns>VariableType</returns>
        public static VariableType GetCaptureFieldTypeAsVariableType(CaptureFieldType fieldType)
        {
            // Number maps to Long, so capture numbers later convert to a 32-bit Int32 in
            // InternalConvertVariableValue; every other capture field type yields
            // VariableType.Empty.
            var variableType = VariableType.Empty;
            switch (fieldType)
            {
                case CaptureFieldType.Text:
                    variableType = VariableType.String;
                    break;
                case CaptureFieldType.Number:
                    variableType = VariableType.Long;
                    break;
                case CaptureFieldType.Date:
                    variableType = VariableType.Date;
                    break;
                case CaptureFieldType.Boolean:
                    variableType = VariableType.Bool;
                    break;
                default:
                    break;
            }

            return variableType;
        }

        /// <summary>
        /// Gets the Runtime Variable type based on Capture FieldType 
        /// </summary>
        /// <param name="fieldType">Field Types of runtime fields of a document</param>
        /// <returns>VariableType</returns>
        public static VariableType GetRuntimeCaptureFieldTypeAsVariableType(Type fieldType)
        {
            // Only exact Type equality is tested: int?, long, byte and any type not listed leave
            // VariableType.Empty, and a null Type fails every comparison and also yields Empty.
            var variableType = VariableType.Empty;
            if (fieldType == typeof(string))
            {
                variableType = VariableType.String;
            }
            else if (fieldType == typeof(DateTime))
            {
                variableType = VariableType.Date;
            }
            else if (fieldType == typeof(double))
            {
                variableType = VariableType.Double;
            }
            else if (fieldType == typeof(float))
            {
                variableType = VariableType.Float;
            }            
            else if (fieldType == typeof(decimal))
            {
                variableType = VariableType.Decimal;
            }
            else if (fieldType == typeof(int))
            {
                // int maps to Long and Int16 to Short, matching GetTypeOfValue for 32- and 16-bit
                // values.
                variableType = VariableType.Long;
            }
            else if (fieldType == typeof(Int16))
            {
                variableType = VariableType.Short;
            }
            else if (fieldType == typeof(bool))
            {
                variableType = VariableType.Bool;
            }
            else if (fieldType == typeof(Array) || (fieldType != null && fieldType.BaseType == typeof(Array)))
            {
                variableType = VariableType.Complex;
            }

            return variableType;
        }

        /// <summary>
        /// Converts processdatafieldentity entity to variable
        /// </summary>
        /// <param name="processDataFieldEntity">processDataFieldEntity for conversion</param>
        /// <returns>Returns converted variable</returns>
        public static Variable ConvertEntityFieldToVariable(ProcessDataFieldEntity processDataFieldEntity)
        {
            //Entity field can be any of YesNo,Number,DateTime and Text type field types. A variable type was introduced in 
            //843 for entity fields. We are doing the conversion to reflect the actual value in Io variable 
            ArgumentValidator.ValidateForNotNull("processDataFieldEntity", processDataFieldEntity);

            // A new Variable is built on each call; only VariableType and Value are set here, so
            // identity and other members keep whatever Variable's constructor gives them.
            var variable = new Variable();

            switch (processDataFieldEntity.Field.Type)
            {
                case ProcessDataType.YesNo:
                    variable.VariableType = VariableType.Bool;
                    // The empty names make any FormatException from ConvertVariableValue propagate
                    // unwrapped. A null Bool or Double value is passed through and comes back
                    // null, because nullable validation is off and the conversion only acts on
                    // non-null values.
                    variable.Value = ConvertVariableValue(processDataFieldEntity.Field.Value, VariableType.Bool, string.Empty, string.Empty);
                    break;
                case ProcessDataType.Number:
                    variable.VariableType = VariableType.Double;
                    // Number values become double, parsed with the current culture first and the
                    // invariant culture as the fallback.
                    variable.Value = ConvertVariableValue(processDataFieldEntity.Field.Value, VariableType.Double, string.Empty, string.Empty);
                    break;
                case ProcessDataType.DateTime:
                    variable.VariableType = VariableType.Date;
                    // A null date is skipped so Value keeps the new Variable's default instead of
                    // being handed to DateHelper.
                    if (processDataFieldEntity.Field.Value != null)
                    {
                        variable.Value = ConvertVariableValue(processDataFieldEntity.Field.Value, VariableType.Date, string.Empty, string.Empty);
                    }
                    break;
                default:
                    //In case where the field was processdatafield and it was added to workarea model in 841/5.2.3 and then upgrade to 843,
                    //its instance might not contain the actual value, which was being taken from value of processdatafield outside the entity.
                    variable.VariableType = VariableType.String;
                    // Text and every other field type land here as String; a null value is left
                    // unset rather than converted, because converting null to String would give an
                    // empty string instead.
                    if (processDataFieldEntity.Field.Value != null)
                    {
                        variable.Value = ConvertVariableValue(processDataFieldEntity.Field.Value, VariableType.String, string.Empty, string.Empty);
                    }
                    break;
            }

            return variable;
        }

        /// <summary>
        /// Method to convert a two dimensional array into a ComplexVariableValueVariable.
        /// </summary>
        /// <param name="variableValue">Jagged Array Passed</param>
        /// <returns>A ComplexVariableValue Variable</returns>
        public static object ConvertObjectArrayToComplexVariableValue(object variableValue)
        {
            // Null returns null; any non-null value that is not an object[,] makes the cast below
            // throw InvalidCastException.
            if (variableValue != null)
            {
                ComplexVariableValue complexValue = new ComplexVariableValue();
                complexValue.Rows = new ComplexVariableRowCollection();

                object[,] jaggedArray = (object[,])variableValue;

                if (jaggedArray != null)
                {
                    // The output is transposed: each index of the second dimension becomes a row
                    // and each first-dimension entry a cell, so cell j of row i is array[j, i].
                    // For object[2,3] the result has 3 rows of 2 cells, the layout that
                    // ConvertComplexVariableInputValueToJaggedArray writes back.
                    int secondDimensionLowerBound = jaggedArray.GetLowerBound(1);
                    int secondDimensionCount = (jaggedArray.GetUpperBound(1) - secondDimensionLowerBound) + 1;
                    int firstDimensionCount = jaggedArray.GetLength(0);

                    for (int i = 0; i < secondDimensionCount; i++)
                    {
                        ComplexVariableRow row = new ComplexVariableRow();
                        row.Cells = new ComplexVariableCellCollection();

                        for (int j = 0; j < firstDimensionCount; j++)
                        {
                            ComplexVariableCell cell = new ComplexVariableCell();
                            // Every cell is tagged String whatever it holds; ExplicitValue keeps
                            // the raw object, so a number stays a boxed number inside a
                            // String-typed cell until it is converted.
                            cell.ExplicitValue = jaggedArray.GetValue(j, i);
                            cell.VariableType = VariableType.String;
                            row.Cells.Add(cell);
                        }

                        complexValue.Rows.Add(row);
                    }

                    return complexValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Convert a ComplexVariableValue  variable to jagged array.
        /// </summary>
        /// <param name="complexVariableValue">Complex Variable Value to convert</param>
        /// <returns>A jagged array converted from ComplexVariableValue.</returns>
        public static object[][] ConvertComplexVariableValueToJaggedArray(ComplexVariableValue complexVariableValue)
        {
            // Null or row-less input returns null, not an empty array. The width is read from the
            // first row only: a later row with fewer cells makes the cell indexer fail, and cells
            // beyond the first row's count are ignored.
            if (complexVariableValue != null && complexVariableValue.Rows.Count > 0)
            {
                int firstDimensionCount = complexVariableValue.Rows.Count;
                int secondDimensionCount = complexVariableValue.Rows[0].Cells.Count;
                object[][] jaggedArray = new object[firstDimensionCount][];

                if (jaggedArray != null)
                {
                    for (int i = 0; i < firstDimensionCount; i++)
                    {
                        jaggedArray[i] = new object[secondDimensionCount];
                        for (int j = 0; j < secondDimensionCount; j++)
                        {
                            object value = complexVariableValue.Rows[i].Cells[j].ExplicitValue;
                            VariableType variableType = complexVariableValue.Rows[i].Cells[j].VariableType;
                            // Each cell is converted with its own VariableType, so a Date cell
                            // yields a DateTime and a Long cell an Int32; a FormatException from
                            // any one cell aborts the whole conversion and nothing is returned.
                            jaggedArray[i][j] = ConvertVariableValue(value, variableType, string.Empty, string.Empty);
                        }
                    }

                    return jaggedArray;
                }
            }

            return null;
        }

        /// <summary>
        /// Convert a ComplexVariableValue  variable to jagged array.
        /// </summary>
        /// <param name="complexVariableValue">Complex Variable Value to convert</param>
        /// <returns>A jagged 2d array converted from ComplexVariableValue.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "for port")]
        public static object[,] ConvertComplexVariableInputValueToJaggedArray(ComplexVariableValue complexVariableValue)
        {
            // The result is a rectangular object[cells, rows] array, the transposed layout that
            // ConvertObjectArrayToComplexVariableValue reads, so the two round-trip. For 3 rows of
            // 2 cells the array is object[2,3]. The width again comes from the first row only.
            if (complexVariableValue != null && complexVariableValue.Rows.Count > 0)
            {
                int firstDimensionCount = complexVariableValue.Rows.Count;
                int secondDimensionCount = complexVariableValue.Rows[0].Cells.Count;
                object[,] jaggedArray = new object[secondDimensionCount, firstDimensionCount];

                if (jaggedArray != null)
                {
                    for (int i = 0; i < firstDimensionCount; i++)
                    {
                        for (int j = 0; j < secondDimensionCount; j++)
                        {
                            object value = complexVariableValue.Rows[i].Cells[j].ExplicitValue;
                            VariableType variableType = complexVariableValue.Rows[i].Cells[j].VariableType;
                            // Row i, cell j goes to [j, i]; the value is converted with the cell's
                            // own type first.
                            jaggedArray[j, i] = ConvertVariableValue(value, variableType, string.Empty, string.Empty);
                        }
                    }

                    return jaggedArray;
                }
            }

            return null;
        }

        /// <summary>
        /// Convert a ComplexVariableValue variable to 1dim array.
        /// </summary>
        /// <param name="complexVariableValue">Complex Variable Value to convert</param>
        /// <returns>A 1dim array converted from ComplexVariableValue.</returns>
        public static object[] ConvertComplexVariableValueToOneDimensionalArray(ComplexVariableValue complexVariableValue)
        {
            // Null or row-less input returns null. The array has one slot per row, filled from
            // that row's cells.
            if (complexVariableValue != null && complexVariableValue.Rows.Count > 0)
            {
                int firstDimensionCount = complexVariableValue.Rows.Count;
                int secondDimensionCount = complexVariableValue.Rows[0].Cells.Count;
                object[] oneDimensionalArray = new object[firstDimensionCount];

                if (oneDimensionalArray != null)
                {
                    for (int i = 0; i < firstDimensionCount; i++)
                    {
                        for (int j = 0; j < secondDimensionCount; j++)
                        {
                            object value = complexVariableValue.Rows[i].Cells[j].ExplicitValue;
                            VariableType variableType = complexVariableValue.Rows[i].Cells[j].VariableType;
                            // Each row writes into slot i; when the row has a single cell, as
                            // IsComplexVariableValueOneDimensionalArray checks before the callers
                            // in this class use this method, the slot holds that cell's converted
                            // value.
                            oneDimensionalArray[i] = ConvertVariableValue(value, variableType, string.Empty, string.Empty);
                        }
                    }

                    return oneDimensionalArray;
                }
            }

            return null;
        }

        /// <summary>
        /// Validates if the ComplexVariableValue is a one dimensional array.
        /// </summary>
        /// <param name="complexVariableValue">ComlexVariable value to inspect.</param>
        /// <returns>Returns True is the complex variable is a one dimensional array. Otherwise returns false.</returns>
        public static bool IsComplexVariableValueOneDimensionalArray(ComplexVariableValue complexVariableValue)
        {
            bool returnValue = false;

            // Only the first row is inspected: it must exist and hold exactly one cell. Later rows
            // are not checked, so a value whose first row has one cell is reported as
            // one-dimensional whatever the other rows hold.
            if (complexVariableValue != null && complexVariableValue.Rows.Count > 0 && complexVariableValue.Rows[0].Cells.Count == 1)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Covert a resource list to a complex variable value.
        /// </summary>
        /// <param name="resources">Resource collection to convert.</param>
        /// <returns>Return ComplexVariableValue.</returns>
        public static object ConvertResourcesToComplexVariableValue(ResourceIdentityCollection resources)
        {
            // Null returns null, but an empty collection returns a ComplexVariableValue with no
            // rows, which the array converters in this class then turn into null.
            if (resources != null)
            {
                ComplexVariableValue complexValue = new ComplexVariableValue();
                complexValue.Rows = new ComplexVariableRowCollection();

                foreach (ResourceIdentity resource in resources)
                {
                    ComplexVariableRow row = new ComplexVariableRow();
                    row.Cells = new ComplexVariableCellCollection();

                    ComplexVariableCell cell = new ComplexVariableCell();
                    // Each resource becomes a one-cell String row holding its Id, the shape
                    // IsComplexVariableValueOneDimensionalArray reports as one-dimensional.
                    cell.ExplicitValue = resource.Id;
                    cell.VariableType = VariableType.String;
                    row.Cells.Add(cell);

                    complexValue.Rows.Add(row);
                }

                return complexValue;
            }

            return null;
        }

        /// <summary>
        /// Converts jagged array to complex variable
        /// </summary>
        /// <param name="jaggedArray">Jagged array</param>
        /// <returns>Complex variable value</returns>
        public static ComplexVariableValue ConvertJaggedArrayToComplexVariableValue(object jaggedArray)
        {
            // A Jagged Array could be a "jagged array" that is a 2 dimension array supporting arr(n)(m)
            // or a "one dimensional array" of type arr(n)
            // So check input array type to determine how to process the array.
            ComplexVariableValue complexVariableValue = null;
            // Null input returns null. A non-array value makes the cast to Array throw
            // InvalidCastException.
            if (jaggedArray != null)
            {
                // get rank of input array to determine how to process, a jagged array has a rank of 1 e.g. sys.Object[][]
                Array inputArray = (Array)jaggedArray;
                // Rank 1 covers both object[] and object[][], since a jagged array is a
                // one-dimensional array of arrays. Only a multi-dimensional array reaches the else
                // branch, where ConvertObjectArrayToComplexVariableValue needs exactly object[,],
                // so a rank-3 array or an int[,] throws InvalidCastException there.
                if (inputArray.Rank == 1)
                {
                    // if rank = 1 and there is data decide if this is a 1d or 2d array
                    if (inputArray.Length > 0)
                    {
                        // Only element 0 decides the layout: an empty array or a null first
                        // element gives null even if later elements hold data. The casts that
                        // follow need object[][] or object[] compatible arrays, so an int[] input
                        // throws InvalidCastException.
                        if (inputArray.GetValue(0) == null)
                        {
                            // jagged array is null or empty - ignore
                            complexVariableValue = null;
                        }
                        else if (inputArray.GetValue(0).GetType().IsArray)
                        {
                            // Supports arr(n)(m) jagged array e.g. sys.object[][]
                            // Value in array is an array
                            complexVariableValue = Convert2DJaggedArrayToComplexVariableValue((object[][])jaggedArray);
                        }
                        else
                        {
                            // Supports arr(n) 1 d array e.g. sys.object[]
                            complexVariableValue = Convert1DJaggedArrayToComplexVariableValue((object[])jaggedArray);
                        }
                    }
                }
                else
                {
                    // incoming array is not a jagged array. assume its a sys.Object[,] 2d array
                    // return array as a ComplexVariableValue to maintain backward compatible behaviour with V27
                    complexVariableValue = (ComplexVariableValue)ConvertObjectArrayToComplexVariableValue(jaggedArray);
                }
            }

            return complexVariableValue;
        }

        /// <summary>
        /// Gets complex variable value from a 2 dimensional jagged array.
        /// </summary>
        /// <param name="jaggedArray">2d jagged array</param>
        /// <returns>Complex variable value</returns>
        public static ComplexVariableValue Convert2DJaggedArrayToComplexVariableValue(object[][] jaggedArray)
        {
            // Null or empty input returns null rather than an empty value. Each inner array
            // becomes one row and rows keep their own widths, so the result can be ragged, unlike
            // the rectangular output of the reverse converters.
            ComplexVariableValue complexValue = null;

            if (jaggedArray != null && jaggedArray.Length > 0)
            {
                complexValue = new ComplexVariableValue();
                complexValue.Rows = new ComplexVariableRowCollection();

                for (int i = 0; i < jaggedArray.Length; i++)
                {
                    ComplexVariableRow row = new ComplexVariableRow();
                    row.Cells = new ComplexVariableCellCollection();

                    // A null inner array makes the Length read throw NullReferenceException.
                    for (int j = 0; j < jaggedArray[i].Length; j++)
                    {
                        ComplexVariableCell cell = new ComplexVariableCell();
                        cell.ExplicitValue = jaggedArray[i].GetValue(j);
                        // Types are inferred per cell with Complex as the fallback: the row {5,
                        // "a", null, 2.5m} becomes Long, String, Complex and Currency, the last
                        // because a decimal with a Complex fallback is reported as Currency.
                        cell.VariableType = GetTypeOfValue(cell.ExplicitValue, VariableType.Complex);
                        row.Cells.Add(cell);
                    }

                    complexValue.Rows.Add(row);
                }
            }

            return complexValue;
        }

        /// <summary>
        /// Gets complex variable value from a 1 dimensional array.
        /// </summary>
        /// <param name="jaggedArray">1d array</param>
        /// <returns>Complex variable value</returns>
        public static ComplexVariableValue Convert1DJaggedArrayToComplexVariableValue(object[] jaggedArray)
        {
            // Null or empty input returns null. Each element becomes a row of one cell, so the
            // result always passes IsComplexVariableValueOneDimensionalArray and converts back
            // through ConvertComplexVariableValueToOneDimensionalArray.
            ComplexVariableValue complexValue = null;

            if (jaggedArray != null && jaggedArray.Length > 0)
            {
                complexValue = new ComplexVariableValue();
                complexValue.Rows = new ComplexVariableRowCollection();

                for (int i = 0; i < jaggedArray.Length; i++)
                {
                    ComplexVariableRow row = new ComplexVariableRow();
                    row.Cells = new ComplexVariableCellCollection();
                    ComplexVariableCell cell = new ComplexVariableCell();
                    cell.ExplicitValue = jaggedArray[i];
                    // Cell types use the same inference as the 2D reader, so null elements are
                    // typed Complex and decimals Currency.
                    cell.VariableType = GetTypeOfValue(cell.ExplicitValue, VariableType.Complex);
                    row.Cells.Add(cell);
                    complexValue.Rows.Add(row);
                }
            }

            return complexValue;
        }

        /// <summary>
        /// Converts the complex variable value to complex variable jagged array if required.
        /// </summary>
        /// <param name="complexVariableValue">The complex variable value.</param>
        /// <returns>The converted complex variable value.</returns>
        public static object ConvertToComplexVariableValueIfRequired(object complexVariableValue)
        {
            // Only array values are rewritten; strings, existing ComplexVariableValue objects and
            // null are returned as given, so a second call returns the first call's result
            // unchanged.
            if (complexVariableValue != null)
            {
                if (complexVariableValue.GetType().IsArray)
                {
                    complexVariableValue = ConvertJaggedArrayToComplexVariableValue(complexVariableValue);
                }
            }

            return complexVariableValue;
        }

        /// <summary>
        /// Converts the Array-Json string to related Arrays. Dynamic Jobs may contains Array-Json
        /// variable which will be used in Server Methods. So, to use as Array, need to convert them.
        /// This converts json string to respective array.
        /// </summary>
        /// <param name="inputtedVariables">The inputted variable collection.</param>
        /// <param name="actualVariables">The actual variable collection.</param>
        public static void ConvertJsonDynamicComplexValueToArrayFormat(JobVariableCollection inputtedVariables, VariableCollection actualVariables)
        {
            // Only inputtedVariables is changed: each matching JobVariable's Value is replaced in
            // place, while actualVariables supplies only the type and the Id used for matching.
            ArgumentValidator.ValidateForNotNull("inputtedVariables", inputtedVariables);
            ArgumentValidator.ValidateForNotNull("actualVariables", actualVariables);

            JobVariable inputtedVariable = null;
            foreach (Variable variable in actualVariables)
            {
                // Variables are matched by Identity.Id. Actual variables that are not Complex,
                // missing inputs, null values and values that are not strings are all left alone.
                if (variable.VariableType == VariableType.Complex)
                {
                    inputtedVariable = inputtedVariables.FindJobVariable(variable.Identity.Id);
                    if (inputtedVariable != null)
                    {
                        if (inputtedVariable.Value != null)
                        {
                            if (inputtedVariable.Value.GetType() == typeof(string))
                            {
                                // The trimmed copy is used only for the checks. The XML path trims
                                // the text again itself, while the JSON converters receive the
                                // original, untrimmed Value.
                                string result = Convert.ToString(inputtedVariable.Value, CultureInfo.InvariantCulture).Trim();
                                if (!string.IsNullOrEmpty(result))
                                {
                                    //Is it xml value format
                                    if (result.StartsWith("<rs tr="))
                                    {
                                        // Text that starts with the "<rs tr=" prefix is parsed as
                                        // the XML complex format. This overload needs the prefix
                                        // at the very start of the trimmed text, while the
                                        // VariableCollection overload accepts it anywhere;
                                        // StartsWith with a single string argument compares using
                                        // the current culture.
                                        inputtedVariable.Value = ConvertXMLComplexVariableValueToAppropriateArray(inputtedVariable.Value);
                                    }
                                    else
                                    {
                                        // IsMultidimensionalArray returning 0 leaves Value as the
                                        // original string; 1 selects a one-dimensional array and
                                        // every other non-zero value a jagged array.
                                        short multiDimensionArrayType = JsonConverter.IsMultidimensionalArray(inputtedVariable.Value);
                                        if (multiDimensionArrayType != 0)
                                        {
                                            if (multiDimensionArrayType == 1)
                                            {
                                                inputtedVariable.Value = JsonConverter.ConvertToOneDimensionalArray(Convert.ToString(inputtedVariable.Value, CultureInfo.InvariantCulture));
                                            }
                                            else
                                            {
                                                inputtedVariable.Value = JsonConverter.ConvertToJaggedArray(Convert.ToString(inputtedVariable.Value, CultureInfo.InvariantCulture));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the Array-Json string to related Arrays. Dynamic Jobs may contains Array-Json
        /// variable which will be used in Server Methods. So, to use as Array, need to convert them.
        /// This converts json string to respective array.
        /// </summary>
        /// <param name="inputtedVariables">The inputted variable collection.</param>
        /// <param name="actualVariables">The actual variable collection.</param>
        public static void ConvertJsonDynamicComplexValueToArrayFormat(VariableCollection inputtedVariables, VariableCollection actualVariables)
        {
            ArgumentValidator.ValidateForNotNull("inputtedVariables", inputtedVariables);
            ArgumentValidator.ValidateForNotNull("actualVariables", actualVariables);

            // Same walk as the JobVariableCollection overload, but over plain Variables found with
            // FindVariable, and with the XML prefix allowed anywhere in the text.
            Variable inputtedVariable = null;
            foreach (Variable variable in actualVariables)
            {
                if (variable.VariableType == VariableType.Complex)
                {
                    inputtedVariable = inputtedVariables.FindVariable(variable.Identity.Id);
                    if (inputtedVariable != null)
                    {
                        if (inputtedVariable.Value != null)
                        {
                            if (inputtedVariable.Value.GetType() == typeof(string))
                            {
                                string result = Convert.ToString(inputtedVariable.Value, CultureInfo.InvariantCulture).Trim();
                                if (!string.IsNullOrEmpty(result))
                                {
                                    //Is it xml value format
                                    if (result.Contains("<rs tr="))
                                    {
                                        // Contains accepts the XML prefix anywhere, so text with
                                        // leading content before the prefix still takes the XML
                                        // path here.
                                        inputtedVariable.Value = ConvertXMLComplexVariableValueToAppropriateArray(inputtedVariable.Value);
                                    }
                                    else
                                    {
                                        // The code is interpreted as in the overload above: 0
                                        // keeps the string, 1 gives a flat array and any other
                                        // non-zero code a jagged array.
                                        short multiDimensionArrayType = JsonConverter.IsMultidimensionalArray(inputtedVariable.Value);
                                        if (multiDimensionArrayType != 0)
                                        {
                                            if (multiDimensionArrayType == 1)
                                            {
                                                inputtedVariable.Value = JsonConverter.ConvertToOneDimensionalArray(Convert.ToString(inputtedVariable.Value, CultureInfo.InvariantCulture));
                                            }
                                            else
                                            {
                                                inputtedVariable.Value = JsonConverter.ConvertToJaggedArray(Convert.ToString(inputtedVariable.Value, CultureInfo.InvariantCulture));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the Array-Json string to related Arrays. Dynamic Jobs may contains Array-Json
        /// variable which will be used in Server Methods. So, to use as Array, need to convert them.
        /// This converts json string to respective array.
        /// </summary>
        /// <param name="jsonArray">The array.</param>
        /// <returns>Converted Array</returns>
        public static object ConvertJsonDynamicComplexValueToArrayFormat(object jsonArray)
        {
            // A string holding the XML complex format or a JSON array is turned into arrays; any
            // other value, including non-string objects and blank strings, is returned unchanged.
            ArgumentValidator.ValidateForNotNull("jsonArray", jsonArray);

            if (jsonArray != null)
            {
                if (jsonArray.GetType() == typeof(string))
                {
                    string result = Convert.ToString(jsonArray, CultureInfo.InvariantCulture).Trim();
                    if (!string.IsNullOrEmpty(result))
                    {
                        //Is it xml value format
                        if (result.Contains("<rs tr="))
                        {
                            // The XML result is not returned at once but falls through to the
                            // final return; it is still the original string if the XML parsed to
                            // no rows.
                            jsonArray = ConvertXMLComplexVariableValueToAppropriateArray(jsonArray);
                        }
                        else
                        {
                            //Check if the name starts with brace- i.e (or square-i.e [ we need to assume its a json string
                            short multiDimensionArrayType = JsonConverter.IsMultidimensionalArray(jsonArray);
                            // Unlike the collection overloads, only codes 1 and 2 convert here;
                            // any other non-zero code leaves the string as it was.
                            if (multiDimensionArrayType == 1)
                            {
                                return JsonConverter.ConvertToOneDimensionalArray(Convert.ToString(jsonArray, CultureInfo.InvariantCulture));
                            }
                            else if (multiDimensionArrayType == 2)
                            {
                                return JsonConverter.ConvertToJaggedArray(Convert.ToString(jsonArray, CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }
            }

            return jsonArray;
        }
        
        /// <summary>
        /// Converts the date time to universally accepted formats and places the 'Z' corretly in the tail end of the date according to variableDateFormat.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <param name="variableFormat">The variable format.</param>
        /// <returns>Converted value</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "we require false at very few places")]
        public static object ConvertToUniversalTime(this object value, VariableDateFormat variableFormat = VariableDateFormat.UniversalSortableDateFormat)
        {
            // As an extension this applies to any object; only a boxed DateTime is formatted, and
            // null, strings and other values come back untouched. A DateTime whose format has no
            // case below also comes back as the DateTime itself, not as text.
            if (value != null && value is DateTime)
            {
                switch (variableFormat)
                {
                    case VariableDateFormat.UniversalSortableDateFormat:
                        {
                            DateTime dateval = (DateTime)value;
                            // The "u" pattern writes the stored clock time without any time-zone
                            // conversion and always ends in Z, for example 2001-02-03 04:05:06Z;
                            // removing the last character gives 2001-02-03 04:05:06.
                            string darr = dateval.ToString("u", CultureInfo.InvariantCulture);
                            return darr.Remove(darr.Length - 1);
                        }

                    case VariableDateFormat.UniversalDateFormat:
                        DateTime dateValue = (DateTime)value;
                        // Round-trip "O" output keeps seven fraction digits and a suffix that
                        // follows the Kind: 2001-02-03T04:05:06.0000000Z for Utc, an offset such
                        // as +01:00 for Local, and nothing for Unspecified.
                        return dateValue.ToString("O", CultureInfo.InvariantCulture);

                    case VariableDateFormat.UniversalTwelveHourDateFormat:
                        {
                            DateTime dateVal = (DateTime)value;
                            string d = dateVal.ToString("u", CultureInfo.InvariantCulture);
                            // The hour stays in 24-hour form and only the AM/PM designator is
                            // appended, so a time of 16:05:06 gives 2001-02-03 16:05:06 PM.
                            return d.Remove(d.Length - 1) + " " + dateVal.ToString("tt", CultureInfo.InvariantCulture);
                        }

                    case VariableDateFormat.UniversalDateWithoutTime:
                        {
                            DateTime dateValu = (DateTime)value;
                            string da = dateValu.ToString("u", CultureInfo.InvariantCulture);
                            // The "u" text is always 20 characters; dropping the last 10, which
                            // are the space, the time and the Z, leaves the date alone,
                            // 2001-02-03.
                            return da.Remove(da.Length - 10);
                        }

                    case VariableDateFormat.UniversalDateFormatWithoutMilliseconds:
                        {
                            DateTime dateVar = (DateTime)value;
                            // The "K" specifier follows DateTimeKind: Utc adds "Z", Local adds an
                            // offset and Unspecified adds nothing. For an Unspecified value this
                            // gives "2001-02-03T04:05:06".
                            string dr = dateVar.ToString("yyyy-MM-ddTHH:mm:ssK", CultureInfo.InvariantCulture);
                            return dr;
                        }

                    case VariableDateFormat.UtcDateWithoutMilliseconds:
                        {
                            DateTime dateVa = (DateTime)value;
                            // ToUniversalTime shifts Local values, and Unspecified values treated
                            // as local, to UTC and keeps Utc values as they are. The "O" text of a
                            // Utc value ends in a dot, seven fraction digits and Z, nine
                            // characters in all, so removing them gives 2001-02-03T04:05:06 with
                            // no zone marker.
                            dateVa = dateVa.ToUniversalTime();
                            string date = dateVa.ToString("O", CultureInfo.InvariantCulture);
                            return date.Remove(date.Length - 9);
                        }
                    case VariableDateFormat.ISODateWithMilliseconds:
                        {
                            DateTime dateVa = (DateTime)value;                            
                            // Space-separated with three fraction digits and no zone, for example
                            // 2001-02-03 04:05:06.789, whatever the Kind.
                            return dateVa.ToString(@"yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                        }
                    case VariableDateFormat.ISO8601DateTimeFormat:
                        {
                            DateTime dateVa = (DateTime)value;
                            // The T is copied as a literal; seconds only and no zone, for example
                            // 2001-02-03T04:05:06.
                            return dateVa.ToString(@"yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                        }
                    case VariableDateFormat.ISO8601DateTimeWithMilliSeconds:
                        {
                            DateTime dateVa = (DateTime)value;
                            // Same as the ISO 8601 case above with three fraction digits appended,
                            // for example 2001-02-03T04:05:06.789.
                            return dateVa.ToString(@"yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
                        }
                    case VariableDateFormat.ISODateTimeFormat:
                        {
                            // The whole formatting for this case is left to DateHelper, which
                            // receives the original boxed value.
                            return DateHelper.ConvertToISODateTimeFormat(value);
                        }
                    default:
                        break;
                }
            }

            return value;
        }

        /// <summary>
        /// Converts 2 dim array to jagged array.
        /// </summary>
        /// <typeparam name="T">data type of array.</typeparam>
        /// <param name="array2D">2 dim array.</param>
        /// <returns>jagged array</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "The method itself is to convert from 2d to jagged array")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Its an internal method in core model. The data is already validated by the time it comes here, it would be an unnecessary method call")]
        public static T[][] Convert2DArrayToJaggedArrayNoFlipped<T>(this T[,] array2D)
        {
            // Unlike Convert2DArrayToJaggedArray, orientation is kept: jagged[i][j] equals
            // array2D[i, j], so object[2,3] gives 2 inner arrays of 3 items. Null returns null.
            if (array2D == null)
            {
                return null;
            }

            int minDim1 = array2D.GetLowerBound(0);
            int maxDim1 = array2D.GetUpperBound(0);
            // Each length is the upper bound plus one, which equals GetLength for a zero-based
            // array such as object[2,3].
            int dimension1Length = maxDim1 + 1;
            int minDim2 = array2D.GetLowerBound(1);
            int maxDim2 = array2D.GetUpperBound(1);
            int dimension2Length = maxDim2 + 1;

            T[][] jagged = new T[dimension1Length][];
            for (int i = minDim1; i <= maxDim1; i++)
            {
                jagged[i] = new T[dimension2Length];
                for (int j = minDim2; j <= maxDim2; j++)
                {
                    jagged[i][j] = array2D[i, j];
                }
            }

            return jagged;
        }

        /// <summary>
        /// Converts jagged array to a 2 dim array.
        /// </summary>
        /// <param name="jaggedArray">
        /// An Array that has every row in the same widths/number of columns.
        /// e.g. jagged array is arr(n)(m) where all n have same m
        /// | 1,2,3 |
        /// | 4,5,6 |
        /// </param>
        /// <returns>
        /// 2d jagged array converted to 2d array, 3 rows and 2 col
        /// [ {1, 4},
        ///   {2, 5},
        ///   {3, 6} ]
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Return", Justification = "Needed here")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Needed here")]
        public static object[,] ConvertJaggedArrayTo2DArray(object[][] jaggedArray)
        {
            // An empty outer array makes GetValue(0) throw IndexOutOfRangeException. The column
            // count comes from the first row only, so a shorter later row throws
            // IndexOutOfRangeException and items beyond that count in a longer row are left out.
            ArgumentValidator.ValidateForNotNull("jaggedArray", jaggedArray);

            int rows = jaggedArray.GetLength(0);
            int cols = ((object[])jaggedArray.GetValue(0)).GetLength(0);

            // The result is transposed: item j of jagged row i lands at [j, i], so two rows of
            // three give an object[3,2].
            object[,] xlArray = new object[cols, rows];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    xlArray.SetValue(jaggedArray[i][j], j, i);
                }
            }

            return xlArray;
        }

        /// <summary>
        /// Converts 2 dim array to jagged array.
        /// </summary>
        /// <param name="array2D">2 dim array.</param>
        /// <returns>jagged array</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "Need to use them here")]
        public static object[][] Convert2DArrayToJaggedArray(object[,] array2D)
        {
            // The output is also transposed, one inner array per column: result[c][r] holds
            // array2D[r, c], so object[2,3] gives 3 inner arrays of 2 items.
            ArgumentValidator.ValidateForNotNull("array2D", array2D);

            int rows = array2D.GetLength(0);
            int cols = array2D.GetLength(1);

            object[][] jaggedArray = new object[cols][];
            for (int colIndex = 0; colIndex < cols; colIndex++)
            {
                object[] colArray = new object[rows];
                for (int rowIndex = 0; rowIndex < rows; rowIndex++)
                {
                    object var = array2D.GetValue(rowIndex, colIndex);
                    // With a Complex fallback, GetTypeOfValue returns Complex for null, object[]
                    // and object[][] values and any type it does not know; those are converted to
                    // String, which makes null an empty string, a nested object array JSON text
                    // and other objects invariant text. Recognised scalars such as ints, strings
                    // or DateTimes are kept as they are.
                    if (VariableConverter.GetTypeOfValue(var, VariableType.Complex) == VariableType.Complex)
                    {
                        var = VariableConverter.ConvertVariableValue(var, VariableType.String, string.Empty, string.Empty);
                    }

                    colArray.SetValue(var, rowIndex);
                }

                jaggedArray.SetValue(colArray, colIndex);
            }

            return jaggedArray;
        }

        /// <summary>
        /// Converts a dynamic complex value to the respective arrays.
        /// </summary>
        /// <param name="variableCollection">The variable collection.</param>
        /// <param name="dataFormat">The data format.</param>
        public static void ConvertDynamicComplexValueToRespectiveArray(VariableCollection variableCollection, DataFormat dataFormat)
        {
            // Each variable's Value is replaced in place. ComplexVariableValue and
            // RuntimeFieldDataCollection values are rewritten and every other value is left alone.
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            foreach (Variable variable in variableCollection)
            {
                if (variable.Value is ComplexVariableValue)
                {
                    ComplexVariableValue value = (variable.Value as ComplexVariableValue);
                    // Row-less values become null; otherwise a first row of one cell selects the
                    // flat object[] form and anything wider the jagged object[][] form.
                    if (value.Rows.Count > 0)
                    {
                        if (VariableConverter.IsComplexVariableValueOneDimensionalArray((ComplexVariableValue)value))
                        {
                            variable.Value = VariableConverter.ConvertComplexVariableValueToOneDimensionalArray((ComplexVariableValue)value);
                        }
                        else
                        {
                            variable.Value = VariableConverter.ConvertComplexVariableValueToJaggedArray((ComplexVariableValue)value);
                        }

                        if (dataFormat == DataFormat.Json)
                        {
                            // For DataFormat.Json the array is then serialised, so Value ends up
                            // as a JSON string instead of an array.
                            variable.Value = JsonConverter.ConvertToJson(variable.Value, true, false, false);
                        }
                    }
                    else
                    {
                        variable.Value = null;
                    }
                }
                else if (variable.Value is RuntimeFieldDataCollection)
                {
                    object[][] arrayValue = null;
                    RuntimeFieldDataCollection rfdc = variable.Value as RuntimeFieldDataCollection;
                    if (rfdc.Count > 0)
                    {
                        // Each runtime field becomes a five-item row in a fixed order, Id, Name,
                        // TableColumn, TableRow and Value, so that order fixes the index of each
                        // item in every row.
                        arrayValue = new object[rfdc.Count][];
                        // i is kept by hand because the collection is walked with foreach; it
                        // points at the next row slot to fill.
                        int i = 0;
                        foreach (RuntimeField runtimeFieldData in rfdc)
                        {
                            arrayValue[i] = new object[] { runtimeFieldData.Id, runtimeFieldData.Name, runtimeFieldData.TableColumn, runtimeFieldData.TableRow, runtimeFieldData.Value };
                            i++;
                        }

                        variable.Value = arrayValue;
                    }
                    else
                    {
                        // An empty collection becomes null rather than an empty array.
                        variable.Value = null;
                    }
                }
            }
        }

        /// <summary>
        /// Converts a dynamic complex value to the respective arrays.
        /// </summary>
        /// <param name="jobVariableCollection">The job variable collection.</param>
        /// <param name="dataFormat">The data format.</param>
        public static void ConvertDynamicComplexValueToRespectiveArray(JobVariableCollection jobVariableCollection, DataFormat dataFormat)
        {
            // Same in-place rewrite as the VariableCollection overload, applied to JobVariable
            // values.
            ArgumentValidator.ValidateForNotNull("jobVariableCollection", jobVariableCollection);

            foreach (JobVariable variable in jobVariableCollection)
            {
                if (variable.Value is ComplexVariableValue)
                {
                    ComplexVariableValue value = (variable.Value as ComplexVariableValue);
                    if (value.Rows.Count > 0)
                    {
                        if (VariableConverter.IsComplexVariableValueOneDimensionalArray((ComplexVariableValue)value))
                        {
                            variable.Value = VariableConverter.ConvertComplexVariableValueToOneDimensionalArray((ComplexVariableValue)value);
                        }
                        else
                        {
                            variable.Value = VariableConverter.ConvertComplexVariableValueToJaggedArray((ComplexVariableValue)value);
                        }

                        if (dataFormat == DataFormat.Json)
                        {
                            // As in the VariableCollection overload, Json format replaces the
                            // array with its JSON text.
                            variable.Value = JsonConverter.ConvertToJson(variable.Value, true, false, false);
                        }
                    }
                    else
                    {
                        variable.Value = null;
                    }
                }
                else if (variable.Value is RuntimeFieldDataCollection)
                {
                    object[][] arrayValue = null;
                    RuntimeFieldDataCollection rfdc = variable.Value as RuntimeFieldDataCollection;
                    if (rfdc.Count > 0)
                    {
                        arrayValue = new object[rfdc.Count][];
                        int i = 0;
                        foreach (RuntimeField runtimeFieldData in rfdc)
                        {
                            arrayValue[i] = new object[] { runtimeFieldData.Id, runtimeFieldData.Name, runtimeFieldData.TableColumn, runtimeFieldData.TableRow, runtimeFieldData.Value };
                            i++;
                        }

                        variable.Value = arrayValue;
                    }
                    else
                    {
                        variable.Value = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets display string for the variables.
        /// </summary>
        /// <param name="variables">variables</param>
        /// <param name="methodNo">methodNo</param>
        /// <param name="xmlActivity">xmlActivity</param>
        /// <returns>String</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
        public static string GetVariablesAsDisplayString(VariableCollection variables, short methodNo, bool xmlActivity)
        {
            // variables is not checked for null, so a null collection throws
            // NullReferenceException at the Count read.
            StringBuilder stringBuilder = new StringBuilder();

            if (variables.Count == 0)
            {
                // An empty collection gives a single fixed line followed by a newline.
                string result = "No Input Variables";
                result += Environment.NewLine;
                stringBuilder.Append(result);
            }
            else
            {
                short position = 0;
                foreach (Variable variable in variables)
                {
                    string variableSummary = string.Empty;
                    // position is incremented before use, so the first variable is 1, and
                    // GetVariableDisplayName receives these one-based positions.
                    position++;
                    string typeOfValue = variable.TypeOfValue.ToString();
                    string value = string.Empty;

                    if (variable.Value != null)
                    {
                        // The object's own ToString is used, so numbers and dates follow the
                        // current culture, and surrounding whitespace is then trimmed.
                        value = variable.Value.ToString();
                        value = value.Trim();
                    }

                    if (xmlActivity)
                    {
                        // For XML activities each line pairs the position's label with the value,
                        // for example Expression : /root; when GetVariableDisplayName has no label
                        // the line starts with the separator, as in " : /root".
                        string variableName = VariableConverter.GetVariableDisplayName(position, methodNo);
                        variableSummary = string.Format(CultureInfo.InvariantCulture, "{0} : {1}", variableName, value);
                    }
                    else
                    {
                        // Otherwise a line reads, for example, VarID: abc, VarType: String,
                        // VarValue: hello, with the type text taken from TypeOfValue rather than
                        // VariableType.
                        variableSummary = string.Format(CultureInfo.InvariantCulture, "VarID: {0}, VarType: {1}, VarValue: {2}", variable.Identity.Id, typeOfValue, value);
                    }

                    variableSummary += Environment.NewLine;
                    stringBuilder.Append(variableSummary);
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Gets the display name for the XML activity method.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="methodNum">The method number.</param>
        /// <returns>The display name for the XML activity method</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "ported code as it is")]
        private static string GetVariableDisplayName(short position, short methodNum)
        {
            // An empty string is returned for any method number without a case and for any
            // position its enum does not name.
            string xmlPosition = string.Empty;
            // The method number picks which position enum the one-based position is cast to: 7, 9
            // and 13 share XmlElementPosition, 8 and 12 use XmlElementPosition3, 10 uses
            // XmlElementPosition2 and 11 uses XmlElementPosition4. The same position number can
            // therefore carry a different label for different methods.
            switch (methodNum)
            {
                case 7:
                case 9:
                case 13:
                    // This layout is the only one that has both a Node Name and a Node Value
                    // entry.
                    switch ((XmlElementPosition)position)
                    {
                        case XmlElementPosition.Expression:
                            xmlPosition = "Expression";
                            break;
                        case XmlElementPosition.NodeName:
                            xmlPosition = "Node Name";
                            break;
                        case XmlElementPosition.NodeValue:
                            xmlPosition = "Node Value";
                            break;
                        case XmlElementPosition.ExpressionType:
                            xmlPosition = "Expression Type";
                            break;
                        case XmlElementPosition.Namespace:
                            xmlPosition = "Namespace";
                            break;
                        case XmlElementPosition.UseSchema:
                            xmlPosition = "Use Schema";
                            break;
                        case XmlElementPosition.Schema:
                            xmlPosition = "Schema";
                            break;
                        case XmlElementPosition.OriginalXml:
                            xmlPosition = "Original XML";
                            break;
                    }

                    break;
                case 8:
                case 12:
                    // This layout has a Node Value entry but no Node Name.
                    switch ((XmlElementPosition3)position)
                    {
                        case XmlElementPosition3.Expression:
                            xmlPosition = "Expression";
                            break;
                        case XmlElementPosition3.NodeValue:
                            xmlPosition = "Node Value";
                            break;
                        case XmlElementPosition3.ExpressionType:
                            xmlPosition = "Expression Type";
                            break;
                        case XmlElementPosition3.Namespace:
                            xmlPosition = "Namespace";
                            break;
                        case XmlElementPosition3.UseSchema:
                            xmlPosition = "Use Schema";
                            break;
                        case XmlElementPosition3.Schema:
                            xmlPosition = "Schema";
                            break;
                        case XmlElementPosition3.OriginalXml:
                            xmlPosition = "Original XML";
                            break;
                    }

                    break;
                case 10:
                    // This layout has neither a Node Name nor a Node Value entry.
                    switch ((XmlElementPosition2)position)
                    {
                        case XmlElementPosition2.Expression:
                            xmlPosition = "Expression";
                            break;
                        case XmlElementPosition2.ExpressionType:
                            xmlPosition = "Expression Type";
                            break;
                        case XmlElementPosition2.Namespace:
                            xmlPosition = "Namespace";
                            break;
                        case XmlElementPosition2.UseSchema:
                            xmlPosition = "Use Schema";
                            break;
                        case XmlElementPosition2.Schema:
                            xmlPosition = "Schema";
                            break;
                        case XmlElementPosition2.OriginalXml:
                            xmlPosition = "Original XML";
                            break;
                    }

                    break;
                case 11:
                    // This layout has a Node Name entry but no Node Value.
                    switch ((XmlElementPosition4)position)
                    {
                        case XmlElementPosition4.Expression:
                            xmlPosition = "Expression";
                            break;
                        case XmlElementPosition4.NodeName:
                            xmlPosition = "Node Name";
                            break;
                        case XmlElementPosition4.ExpressionType:
                            xmlPosition = "Expression Type";
                            break;
                        case XmlElementPosition4.Namespace:
                            xmlPosition = "Namespace";
                            break;
                        case XmlElementPosition4.UseSchema:
                            xmlPosition = "Use Schema";
                            break;
                        case XmlElementPosition4.Schema:
                            xmlPosition = "Schema";
                            break;
                        case XmlElementPosition4.OriginalXml:
                            xmlPosition = "Original XML";
                            break;
                    }

                    break;
            }

            return xmlPosition;
        }

        /// <summary>
        /// Get string as its, if the variable type is string and the value is null
        /// </summary>
        /// <param name="variableType">The variable type.</param>
        /// <param name="variableValue">The variable value.</param>
        /// <returns>string.empty if the variable type is string and the value is null, else variableValue</returns>
        public static object GetDefaultValueForStringVariable(short variableType, object variableValue)
        {
            // The short is cast straight to VariableType, so the test compares enum numbers; only
            // a null value for String is replaced, and any other value or type is returned as
            // given.
            if ((VariableType)variableType == VariableType.String && variableValue == null)
            {
                return string.Empty;
            }
            else
            {
                return variableValue;
            }
        }

        /// <summary>
        /// Sets default value for variable based on type.
        /// </summary>
        /// <param name="variable">variable.</param>
        /// <param name="variableType">variableType.</param>
        public static void SetDefaultValueForVariableBasedOnType(Variable variable, VariableType variableType)
        {
            // A default is chosen first and then passed through ConvertVariableValue at the end,
            // so the stored value takes the type's runtime form.
            ArgumentValidator.ValidateForNotNull("variable", variable);

            switch (variableType)
            {
                case VariableType.String:
                    variable.Value = string.Empty;
                    break;
                case VariableType.Bool:
                    variable.Value = false;

                    break;
                case VariableType.Short:
                case VariableType.Long:
                case VariableType.Float:
                case VariableType.Double:
                case VariableType.Currency:
                case VariableType.Decimal:
                case VariableType.Byte:
                    // The boxed Int32 zero gets its final type from the closing conversion: Short
                    // becomes Int16 0, Float a Single, Double a double, Currency and Decimal a
                    // decimal, Byte a byte, and Long stays Int32.
                    variable.Value = 0;
                    break;
                case VariableType.NullableDate:
                    variable.Value = null;
                    break;
                case VariableType.Date:
                    // Date defaults to 1 January 1900 at midnight marked as UTC, which the closing
                    // conversion then hands to DateHelper; Convert.ToDateTime given a DateTime
                    // returns that same value.
                    DateTime date = new DateTime(1900, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
                    variable.Value = Convert.ToDateTime(date, CultureInfo.InvariantCulture);
                    break;
                case VariableType.NullableString:
                    variable.Value = null;
                    break;
                case VariableType.DataModelListField:
                    // DataModelListField gets the text of an empty JSON array; the closing
                    // conversion has no case for this type, so the string is kept.
                    variable.Value = "[]";
                    break;
                case VariableType.DataObject:
                    variable.Value = null;
                    break;
                case VariableType.Document:
                    variable.Value = string.Empty;
                    break;
                case VariableType.Folder:
                    variable.Value = string.Empty;
                    break;
                // Types without a case keep their current Value, which is still run through
                // ConvertVariableValue for the requested type; for Complex, a non-empty string
                // value is parsed as the XML complex format there.
                default:
                    break;
            }

            // Null defaults pass through unchanged because nullable validation is off; a
            // FormatException from converting a kept value propagates unwrapped because the names
            // are empty.
            variable.Value = ConvertVariableValue(variable.Value, variableType, string.Empty, string.Empty);
        }

        /// <summary>
        /// Gets runtime documents from a 1 dimensional array.
        /// </summary>
        /// <param name="jaggedArray">1d array</param>
        /// <returns>RuntimeDocumentCollection.</returns>
        public static RuntimeDocumentCollection Convert1DJaggedArrayToRuntimeDocumentsValue(object[] jaggedArray)
        {
            // A new collection is returned for every call, empty for null or empty input, so
            // callers never receive null.
            RuntimeDocumentCollection runtimeDocuments = new RuntimeDocumentCollection();

            if (jaggedArray != null && jaggedArray.Length > 0)
            {
                for (int i = 0; i < jaggedArray.Length; i++)
                {
                    RuntimeDocument runtimeDocument = new RuntimeDocument();
                    // Each element must be an object[] with the data text at index 0 and the file
                    // name at index 1; any other element leaves parameters null and the next line
                    // throws NullReferenceException.
                    object[] parameters = jaggedArray[i] as object[];
                    string imageData = parameters[0].ToString();

                    // The text is read as a data URI: for data:image/png;base64,AAAA the MIME type
                    // is the part between the first colon and the next semicolon, image/png, and
                    // the payload is everything after the first comma that follows, AAAA. Without
                    // a colon start becomes 0; without a semicolon end is -1 and Substring throws
                    // ArgumentOutOfRangeException.
                    int start = imageData.IndexOf(":", StringComparison.OrdinalIgnoreCase) + 1;
                    int end = imageData.IndexOf(";", start, StringComparison.OrdinalIgnoreCase);
                    runtimeDocument.MimeType = imageData.Substring(start, end - start);

                    int index = imageData.IndexOf(",", end, StringComparison.OrdinalIgnoreCase) + 1;
                    runtimeDocument.Base64Data = imageData.Substring(index);

                    // The file name is stored as a runtime field keyed by
                    // CaptureConfigurationConstants.FileName.Key, and its value is passed on as
                    // given, without conversion.
                    RuntimeField runtimeField = new RuntimeField()
                    {
                        Id = CaptureConfigurationConstants.FileName.Key,
                        Value = parameters[1]
                    };

                    runtimeDocument.RuntimeFields.Add(runtimeField);
                    runtimeDocuments.Add(runtimeDocument);
                }
            }

            return runtimeDocuments;
        }

        /// <summary>
        /// Returns true or false if the give date time string is in ISO format.
        /// </summary>
        /// <param name="value">Date/Time string</param>
        /// <returns>True if the value is in ISO date time format.</returns>
        public static bool IsISODateTimeFormat(string value)
        {
            // Both formats demand exactly three fraction digits, so 2001-02-03T04:05:06.789Z and
            // 2001-02-03T04:05:06.789 pass while 2001-02-03T04:05:06 or a seven-digit fraction
            // fails; a null value returns false without throwing, and the parsed date is
            // discarded.
            DateTime dateTimeValue;
            const string ISODateTimeWithLastZ = @"yyyy-MM-dd\THH:mm:ss.fff\Z";
            const string ISODateTime = @"yyyy-MM-dd\THH:mm:ss.fff";

            bool result = DateTime.TryParseExact(value, ISODateTimeWithLastZ, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTimeValue);
            if (!result)
            {
                result = DateTime.TryParseExact(value, ISODateTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTimeValue);
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified date field filter value is a date expression.
        /// </summary>
        /// <param name="dateFieldFilterValue">The date field filter value.</param>
        /// <returns>True if the value is a date expression.</returns>
        public static bool IsDateExpression(string dateFieldFilterValue)
        {
            if (string.IsNullOrEmpty(dateFieldFilterValue))
            {
                return false;
            }
            // The check trims and ignores case, so "  @today+1" counts; only the @Today prefix is
            // tested, not whether the rest forms a valid expression.
            return dateFieldFilterValue.Trim().StartsWith("@Today", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines if the decimal point to convert to int.
        /// </summary>
        /// <param name="value">Value</param>
        /// <param name="cultureInfo">Culture info</param>
        /// <returns>True if decimal points exist</returns>
        private static bool HasDecimalPoints(object value, CultureInfo cultureInfo)
        {
            // The value is turned back into text with the given culture and reparsed as double; a
            // zero remainder modulo 1 means no fraction, so 42.0 gives false and 42.5 gives true.
            // The caller passes the culture that parsed the value, so both steps read the decimal
            // separator the same way.
            return !((double.Parse(Convert.ToString(value, cultureInfo), cultureInfo) % 1) == 0);
        }

        /// <summary>
        /// Converts to appropriate array and returns
        /// </summary>
        /// <param name="existingVariableValue">Existing variable value</param>
        /// <returns>Converted value</returns>
        private static object ConvertXMLComplexVariableValueToAppropriateArray(object existingVariableValue)
        {
            // The text is trimmed and parsed by
            // ComplexVariable.GetValuesForComplexVariableMembersFromXml; a result with no rows
            // leaves the original string as the return value.
            ComplexVariable complexVariable = new ComplexVariable();
            string xmlValue = Convert.ToString(existingVariableValue, CultureInfo.InvariantCulture);
            ComplexVariableValue complexVariableValue = complexVariable.GetValuesForComplexVariableMembersFromXml(xmlValue.Trim()).ComplexValue;
            if (complexVariableValue.Rows.Count > 0)
            {
                // The one-cell test picks between a flat object[] and an object[][], the same
                // choice the collection converters make.
                if (VariableConverter.IsComplexVariableValueOneDimensionalArray(complexVariableValue))
                {
                    existingVariableValue = VariableConverter.ConvertComplexVariableValueToOneDimensionalArray(complexVariableValue);
                }
                else
                {
                    existingVariableValue = VariableConverter.ConvertComplexVariableValueToJaggedArray(complexVariableValue);
                }
            }

            return existingVariableValue;
        }

        /// <summary>
        /// Converts the variable value to the value of new variable type.
        /// </summary>
        /// <param name="newValue">The variables new value.</param>
        /// <param name="newVariableType">The new variable type.</param>
        /// <param name="convertToUniversalDateFormat">if set to <c>true</c> [convert to universal date format].</param>
        /// <param name="returnValueAsString">if set to <c>true</c> [return value as string].</param>
        /// <param name="returnValueAsNumber">if set to <c>true</c> [return value as number].</param>
        /// <param name="validateNullableTypes">if set to <c>true</c> [validate nullable types].</param>
        /// <param name="useInvariantCulture">if set to <c>true</c> [use invariant culture].</param>
        /// <param name="isJobRuntime">The determinant if it is job runtime or not.</param>
        /// <param name="variableName">Variable that is the source of the conversion (can be null).</param>
        /// <param name="useDecimalPointsToDetemineType">if set to <c>true</c> a double without decimal points is returned as long.</param>
        /// <returns>
        /// converted value.
        /// </returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity cannot be avoided")]
        private static object InternalConvertVariableValue(object newValue, VariableType newVariableType, bool convertToUniversalDateFormat, bool returnValueAsString, bool returnValueAsNumber, bool validateNullableTypes, bool useInvariantCulture, bool isJobRuntime, string variableName, bool useDecimalPointsToDetemineType = false)
        {
            // Null checking runs first so a null numeric, date or bool value can be rejected
            // before the switch, which only acts on non-null values.
            ValidateNullableTypes(newValue, newVariableType, validateNullableTypes, variableName);

            if (newValue != null)
            {
                switch (newVariableType)
                {
                    case VariableType.Bool:
                        // The value becomes lower-case invariant text. A number in Int16 range
                        // reads as false for zero and true otherwise, so "0" gives false and "-3"
                        // gives true; other text goes to Convert.ToBoolean, which accepts true or
                        // false and throws FormatException for anything else, including "70000".
                        string convertedValue = Convert.ToString(newValue, CultureInfo.InvariantCulture).ToLower(CultureInfo.CurrentCulture);
                        Int16 converValue = 0;
                        if (Int16.TryParse(convertedValue, out converValue))
                        {
                            newValue = Convert.ToBoolean(converValue, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            newValue = Convert.ToBoolean(convertedValue, CultureInfo.InvariantCulture);
                        }

                        break;
                    case VariableType.Date:
                        // Date parsing, including any handling that depends on isJobRuntime, is
                        // left entirely to DateHelper.
                        newValue = DateHelper.ConvertValueToDateTimeFormat(newValue, isJobRuntime);
                        break;
                    case VariableType.Double:
                        // cultureInfoToUse records which culture succeeded, so the later
                        // whole-number test reparses with that same culture.
                        CultureInfo cultureInfoToUse = CultureInfo.InvariantCulture;

                        if (!useInvariantCulture)
                        {
                            try
                            {
                                // The current culture is tried first and only a FormatException
                                // switches to the invariant culture; OverflowException and
                                // InvalidCastException propagate. So under de-DE "1,5" parses on
                                // the first try, and a value the current culture rejects gets a
                                // second try with the invariant culture.
                                newValue = Convert.ToDouble(newValue, CultureInfo.CurrentCulture);

                                // If the new value was convert to double and valid, use current culture.
                                cultureInfoToUse = CultureInfo.CurrentCulture;
                            }
                            catch (FormatException)
                            {
                                newValue = Convert.ToDouble(newValue, CultureInfo.InvariantCulture);

                                // If the new value was convert to double and valid, use invariant culture.
                                cultureInfoToUse = CultureInfo.InvariantCulture;
                            }
                        }
                        else
                        {
                            newValue = Convert.ToDouble(newValue, CultureInfo.InvariantCulture);

                            // If the new value was convert to double and valid, use invariant culture.
                            cultureInfoToUse = CultureInfo.InvariantCulture;
                        }

                        // If the new value does not have decimal points, convert to long.
                        if (useDecimalPointsToDetemineType && !HasDecimalPoints(newValue, cultureInfoToUse))
                        { 
                            // With useDecimalPointsToDetemineType set, a whole number comes back
                            // as Int64 rather than double: "42" gives 42L while "42.5" stays 42.5.
                            // The result is Int64 even though Long elsewhere in this class means
                            // Int32.
                            newValue = Convert.ToInt64(newValue, cultureInfoToUse);
                        }

                        break;
                    case VariableType.Long:
                        // Always invariant. A fractional double is rounded to even, so 2.5 gives 2
                        // and 3.5 gives 4, while a string such as "2.5" or "1,000" throws
                        // FormatException and a value beyond the Int32 range throws
                        // OverflowException.
                        newValue = Convert.ToInt32(newValue, CultureInfo.InvariantCulture);
                        break;
                    case VariableType.Short:
                        // Short and Byte follow the same invariant rules with narrower ranges, so
                        // 300 requested as Byte throws OverflowException.
                        newValue = Convert.ToInt16(newValue, CultureInfo.InvariantCulture);
                        break;
                    case VariableType.Byte:
                        newValue = Convert.ToByte(newValue, CultureInfo.InvariantCulture);
                        break;
                    case VariableType.Float:
                        // Float uses the same current-then-invariant fallback as Double, without
                        // the whole-number narrowing.
                        if (!useInvariantCulture)
                        {
                            try
                            {
                                newValue = Convert.ToSingle(newValue, CultureInfo.CurrentCulture);
                            }
                            catch (FormatException)
                            {
                                newValue = Convert.ToSingle(newValue, CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            newValue = Convert.ToSingle(newValue, CultureInfo.InvariantCulture);
                        }

                        break;
                    case VariableType.Currency:
                    case VariableType.Decimal:
                        // Currency and Decimal share this fallback and both produce
                        // System.Decimal, so the value alone no longer shows which of the two was
                        // requested.
                        if (!useInvariantCulture)
                        {
                            try
                            {
                                newValue = Convert.ToDecimal(newValue, CultureInfo.CurrentCulture);
                            }
                            catch (FormatException)
                            {
                                newValue = Convert.ToDecimal(newValue, CultureInfo.InvariantCulture);
                            }
                        }
                        else
                        {
                            newValue = Convert.ToDecimal(newValue, CultureInfo.InvariantCulture);
                        }

                        break;
                    case VariableType.String:
                        // Byte arrays are left as byte[] rather than being turned into text.
                        if (!(newValue is byte[]))
                        {
                            if (convertToUniversalDateFormat)
                            {
                                // This runs before the text step, so a DateTime becomes 2001-02-03
                                // 04:05:06 instead of the invariant default 02/03/2001 04:05:06;
                                // values that are not dates pass through unchanged.
                                newValue = VariableConverter.ConvertToUniversalTime(newValue);
                            }

                            if (newValue != null)
                            {
                                // Arrays are serialised to JSON text first, so an object[] becomes
                                // its JSON form instead of the type name System.Object[] that
                                // ToString would give.
                                if (newValue.GetType().IsArray)
                                {
                                    newValue = JsonConverter.ConvertToJson(newValue, true, false, false);
                                }
                            }

                            // With returnValueAsNumber a bool becomes 1 or 0 before the text step,
                            // giving "1" rather than "True".
                            if (newValue is bool && returnValueAsNumber)
                            {
                                newValue = Convert.ToInt16((bool)newValue, CultureInfo.InvariantCulture);
                            }

                            // Everything else becomes invariant text, so 1.5 gives "1.5" whatever
                            // the current culture.
                            newValue = Convert.ToString(newValue, CultureInfo.InvariantCulture);
                        }

                        break;
                    case VariableType.NullableDate:
                        DateTime? nullableDate = new DateTime?();
                        nullableDate = null;

                        // If date is an expression it will overwrite previous value.
                        // isJobRuntime will determine which dates will be evaluated, expression dates or the actual date fields.
                        if (IsDateExpression(newValue.ToString()))
                        {
                            // At job runtime an expression such as @Today is evaluated by
                            // DateHelper; outside runtime it is kept as text.
                            if (isJobRuntime)
                            {
                                newValue = DateHelper.EvaluateDateExpression(newValue, false);
                            }
                            else
                            {
                                newValue = newValue.ToString();
                            }
                        }
                        
                        // A value that is still an expression at this point is returned as its
                        // string, so callers outside job runtime get the expression text back
                        // instead of a date.
                        if (!IsDateExpression(newValue.ToString()))
                        {
                            if (newValue != null)
                            {
                                // An empty string gives a null DateTime?; any other text must
                                // parse as a date under one of the two cultures, or a
                                // FormatException escapes.
                                if (!string.IsNullOrEmpty(newValue.ToString()))
                                {
                                    try
                                    {
                                        //try to convert using the current culture from browser. For 2211 and above.
                                        newValue = Convert.ToDateTime(newValue, CultureInfo.CurrentCulture);
                                    }
                                    catch (FormatException)
                                    {
                                        // Invariant parsing is the fallback for text the current
                                        // culture rejects.
                                        newValue = Convert.ToDateTime(newValue, CultureInfo.InvariantCulture);
                                    }

                                    //if any date is sent from UI, guidelines from Microsoft recommend that we convert date as kind Local
                                    newValue = DateTime.SpecifyKind((DateTime)newValue, DateTimeKind.Local);

                                    //Do not keep the min date, even if it is a nullable date, because a process may turn off the caching and look for the date to be null.
                                    newValue = DateHelper.ConvertMinDateToUtc(newValue);
                                }
                                else
                                {
                                    newValue = nullableDate;
                                }
                            }
                            else
                            {
                                newValue = nullableDate;
                            }
                        }

                        break;
                    case VariableType.NullableString:
                        if (!(newValue is byte[]))
                        {
                            if (newValue != null)
                            {
                                // NullableString keeps byte[] as is and turns other values into
                                // invariant text; a null input never gets here because of the
                                // outer null check, and is returned as null.
                                newValue = Convert.ToString(newValue, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                newValue = string.Empty;
                            }
                        }

                        break;
                    case VariableType.Complex:
                        // Arrays become ComplexVariableValue through
                        // ConvertJaggedArrayToComplexVariableValue, which can also return null,
                        // for example for an empty array.
                        if (newValue != null && newValue.GetType().IsArray)
                        {
                            newValue = VariableConverter.ConvertJaggedArrayToComplexVariableValue(newValue);
                        }
                        else
                        {
                            if (newValue == null || !(newValue is ComplexVariableValue))
                            {
                                // A value that is already a ComplexVariableValue is kept. Other
                                // non-empty values are read as the XML complex format and replaced
                                // with the parsed value, while an empty string is kept as it is.
                                if (newValue != null && !string.IsNullOrEmpty(newValue.ToString()))
                                {
                                    string xmlValue = Convert.ToString(newValue, CultureInfo.InvariantCulture);
                                    ComplexVariable complexVariable = new ComplexVariable();
                                    complexVariable = complexVariable.GetValuesForComplexVariableMembersFromXml(xmlValue);
                                    if (complexVariable != null)
                                    {
                                        complexVariable.Value = complexVariable.ComplexValue;
                                    }

                                    if (complexVariable != null)
                                    {
                                        newValue = complexVariable.Value;
                                    }
                                }
                            }
                        }

                        break;
                    case VariableType.DataBackbone:
                    case VariableType.Entity:
                    case VariableType.Checklist:
                        // These three types are stored as invariant text.
                        newValue = Convert.ToString(newValue, CultureInfo.InvariantCulture);
                        break;
                    case VariableType.Folder:
                    case VariableType.Document:
                        // Capture source file data is kept as an object; any other Folder or
                        // Document value becomes text.
                        if (!(newValue is CaptureDocumentSourceFileData))
                        {
                            newValue = Convert.ToString(newValue, CultureInfo.InvariantCulture);
                        }

                        break;
                    // Types without a case, such as Xml or DataObject, are returned unconverted.
                    default:
                        break;
                }

                // returnValueAsString runs after the typed conversion, so under de-DE a Double
                // input of "1,5" is parsed to 1.5 and returned as "1.5"; it is not applied when
                // the input is null.
                if (returnValueAsString)
                {
                    newValue = Convert.ToString(newValue, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // A null input gives an empty string only for String; every other type, including
                // NullableString, returns null.
                if (newVariableType == VariableType.String)
                {
                    newValue = string.Empty;
                }
            }

            return newValue;
        }


        /// <summary>
        /// Checks whether any of the variable's for nullables, if nullables then checks for new values based on independant flag
        /// </summary>
        /// <param name="newValue">The variables new value.</param>
        /// <param name="newVariableType">The new variable type.</param>
        /// <param name="validateNullableTypes">if set to <c>true</c> [validate nullable types].</param>
        /// <param name="variableName">Variable that is the source of the conversion (can be null).</param>
        private static void ValidateNullableTypes(object newValue, VariableType newVariableType, bool validateNullableTypes, string variableName)
        {
            // Since, we can't convert null's with the conversion above, we need to alert user in case of validation if this conversion is applicable for their values.
            if (validateNullableTypes)
            {
                // This only runs when validateNullableTypes is set. String, Dispatch, Variant and
                // types not listed accept null, while the nine listed types reject it.
                switch (newVariableType)
                {
                    case VariableType.String:
                    case VariableType.Dispatch:
                    case VariableType.Variant:
                        break;
                    case VariableType.Short:
                    case VariableType.Long:
                    case VariableType.Float:
                    case VariableType.Double:
                    case VariableType.Currency:
                    case VariableType.Date:
                    case VariableType.Bool:
                    case VariableType.Decimal:
                    case VariableType.Byte:
                        if (newValue == null)
                        {
                            if (!string.IsNullOrWhiteSpace(variableName))
                            {
                                // With a variable name the user gets the NoVariableConversionNull
                                // error that names the variable.
                                throw ExceptionHandler.CreateUserException(ErrorCode.NoVariableConversionNull, null, variableName);
                            }
                            else
                            {
                                // Without a name a bare FormatException is thrown;
                                // ConvertVariableValue's catch then rethrows it, because its own
                                // wrapping also needs a variable name.
                                throw new FormatException();
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
        }
    }
}
