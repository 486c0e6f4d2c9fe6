using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.JsonExpression
{
    /// <summary>
    /// Represents the JsonExpressionEvaluator class.
    /// </summary>
    public sealed class JsonExpressionEvaluator
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="JsonExpressionEvaluator"/> class from being created
        /// </summary>
        private JsonExpressionEvaluator()
        {
        }

        /// <summary>
        /// Evaluates Json Expression against given json string.
        /// </summary>
        /// <param name="jsonValue">Json string to evaluate</param>
        /// <param name="jsonVariableValue">Json expression from variable that will be used to evaluate against json string.</param>
        /// <param name="variableId">Variable identifier</param>
        /// <param name="variableType">Variable data type</param>
        /// <returns>Value of expression evaluated against given json string.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "This needs looked at later.")]
        public static object EvaluateJsonExpression(string jsonValue, JsonExpressionVariableValue jsonVariableValue, string variableId, ref VariableType variableType)
        {
            // A null expression object is rejected, but a null JsonExpression inside it fails
            // later with a null reference.
            ArgumentValidator.ValidateForNotNull("jsonVariableValue", jsonVariableValue);
            if (string.IsNullOrWhiteSpace(jsonValue))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionEmptyJsonValue, null, string.Empty);
            }

            // Create a json value to apply json expression on it
            JToken jsonToken = null;
            try
            {
                // A JSON value that is neither array nor object, such as a bare number, parses
                // here and is evaluated below as a single token.
                jsonToken = Newtonsoft.Json.Linq.JToken.Parse(jsonValue);
            }
            catch (System.Exception exception)
            {
                // Parse failures reuse the empty-value error code, passing the parser message as
                // the detail.
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionEmptyJsonValue, exception, exception.Message);
            }
            
            // Evaluate json expression here in the following section and get a new jsonToken
            JToken newJsonToken = null;
            JArray jsonArray = jsonToken as JArray;
            if (jsonArray != null)
            {
                newJsonToken = jsonArray.SelectToken(jsonVariableValue.JsonExpression.ExpressionText);
            }
            else
            {
                // SelectToken throws if the path matches more than one token, and returns null
                // when nothing matches.
                newJsonToken = jsonToken.SelectToken(jsonVariableValue.JsonExpression.ExpressionText);
            }

            if (newJsonToken == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionNoResults);
            }

            // Convert the new json token into a value that can be used to set the variable
            JValue newJsonValue = newJsonToken as JValue;
            string newJsonText = newJsonValue != null ? newJsonValue.ToString(null, CultureInfo.InvariantCulture) : newJsonToken.ToString();
            return ConvertVariableFromString(newJsonText, variableId, jsonVariableValue.ReturnType, ref variableType);
        }

        /// <summary>
        /// Evaluates the expression and update json string.
        /// </summary>
        /// <param name="jsonExpression">Json expression.</param>
        /// <param name="json">Json string to evaluate</param>
        /// <param name="newValue">New value to assign</param>
        /// <returns>Updated Json string. </returns>
        public static string EvaluateUpdateJsonVariable(JsonExpressionVariableValue jsonExpression, string json, object newValue)
        {
            ArgumentValidator.ValidateForNotNull("jsonExpression", jsonExpression);

            if (string.IsNullOrWhiteSpace(json))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionEmptyJsonValue, null, string.Empty);
            }

            JObject jsonObj = null;
            try
            {
                // Only a root object is accepted here, unlike the evaluator, which also accepts a
                // root array.
                jsonObj = JObject.Parse(json);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionEmptyJsonValue, exception, exception.Message);
            }

            var token = jsonObj.SelectToken(jsonExpression.JsonExpression.ExpressionText);
            if (token == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionNoResults);
            }

            // The value is replaced in place for property values and array items; a path to the
            // root returns the new value serialized.
            if (token.Parent != null && token.Parent.Type == JTokenType.Property)
            {
                // Json Expression Path to property
                var jsonProperty = token.Parent as JProperty;
                ConvertAndSetJPropertyValueWithReturnDataType(jsonExpression.ReturnType, jsonProperty, newValue);
            }
            else
            {
                // Json Expression Path to array item or root
                var valueHolder = new JProperty(string.Empty, string.Empty);
                ConvertAndSetJPropertyValueWithReturnDataType(jsonExpression.ReturnType, valueHolder, newValue);
                if (token.Parent == null)
                {
                    return JsonConvert.SerializeObject(valueHolder.Value, Formatting.None);
                }

                token.Replace(valueHolder.Value);
            }

            // Serializing without formatting returns compact JSON, so whitespace from the input is
            // not preserved.
            return JsonConvert.SerializeObject(jsonObj, Formatting.None);
        }

        /// <summary>
        /// Gets the default values based on return type.
        /// </summary>
        /// <param name="jsonVariableValue">Json Expression Variable Value</param>
        /// <param name="variableType">Variable Type</param>
        /// <returns>Default value</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "This is required.")]
        public static object GetDefaultValuesBasedOnReturnType(JsonExpressionVariableValue jsonVariableValue, ref VariableType variableType)
        {
            if (jsonVariableValue != null)
            {
                switch (jsonVariableValue.ReturnType)
                {
                    case JsonExpressionVarReturnType.Boolean:
                        variableType = VariableType.Boolean;
                        return false;

                    case JsonExpressionVarReturnType.DateTimeYear:
                        variableType = VariableType.Date;
                        object dt = null;
                        try
                        {
                            // Both branches return the current local time; the culture argument
                            // has no effect when converting a DateTime.
                            dt = Convert.ToDateTime(DateTime.Now, CultureInfo.CurrentCulture);
                        }
                        catch (FormatException)
                        {
                            dt = Convert.ToDateTime(DateTime.Now, CultureInfo.InvariantCulture);
                        }

                        return dt;

                    case JsonExpressionVarReturnType.Double:
                        variableType = VariableType.Double;
                        return Double.Parse("0", CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Int64:
                        variableType = VariableType.Integer;
                        // Int64 maps to a 32-bit value and VariableType.Integer, consistent with
                        // the read conversion below.
                        return Int32.Parse("0", CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Int16:
                        variableType = VariableType.Short;
                        return Int16.Parse("0", CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Byte:
                        variableType = VariableType.Byte;
                        return Byte.Parse("0", CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Single:
                        variableType = VariableType.Float;
                        return Single.Parse("0", CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.MonetaryCurrency:
                    case JsonExpressionVarReturnType.Decimal:
                        variableType = VariableType.Decimal;
                        return Decimal.Parse("0", CultureInfo.InvariantCulture);

                    default:
                        variableType = VariableType.String;
                        return string.Empty;
                }
            }

            // A null expression gives an empty string and leaves variableType unchanged.
            return string.Empty;
        }

        /// <summary>
        /// Converts string value to specified type value.
        /// </summary>
        /// <param name="value">String to convert.</param>
        /// <param name="variableId">Variable identifier.</param>
        /// <param name="returnType">Return type.</param>
        /// <param name="variableType">Variable data type.</param>
        /// <returns>Converted string value.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "This needs looked at later.")]
        private static object ConvertVariableFromString(string value, string variableId, JsonExpressionVarReturnType returnType, ref VariableType variableType)
        {
            try
            {
                switch (returnType)
                {
                    case JsonExpressionVarReturnType.Boolean:
                        variableType = VariableType.Boolean;
                        return Boolean.Parse(value);

                    case JsonExpressionVarReturnType.DateTimeYear:
                        variableType = VariableType.Date;
                        return DateTime.Parse(value, CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Double:
                        variableType = VariableType.Double;
                        return Double.Parse(value, CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Int64:
                        variableType = VariableType.Integer;
                        // Int64 results are parsed as 32-bit, so values beyond the Int32 range
                        // fail with the parse error, for example 3000000000.
                        return Int32.Parse(value, CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Int16:
                        variableType = VariableType.Short;
                        return Int16.Parse(value, CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Byte:
                        variableType = VariableType.Byte;
                        return Byte.Parse(value, CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.Single:
                        variableType = VariableType.Float;
                        return Single.Parse(value, CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.MonetaryCurrency:
                    case JsonExpressionVarReturnType.Decimal:
                        variableType = VariableType.Decimal;
                        return Decimal.Parse(value, CultureInfo.InvariantCulture);

                    case JsonExpressionVarReturnType.String:
                        variableType = VariableType.String;
                        return value;

                    default:
                        variableType = VariableType.String;
                        return value;
                }
            }
            catch
            {
                // Every parse failure, including overflow and format errors, is reported as the
                // same user error naming the variable, and the original exception is dropped.
                throw ExceptionHandler.CreateUserException(ErrorCode.ActivityProcessingJsonVariableGetValueUsingJsonExpressionParseReturnData, null, variableId);
            }
        }

        /// <summary>
        /// Converts and Sets property value with return data type 
        /// </summary>
        /// <param name="returnType">return data type</param>
        /// <param name="property">property</param>
        /// <param name="newValue">new value</param>
        /// <returns>JProperty</returns>
        private static JProperty ConvertAndSetJPropertyValueWithReturnDataType(JsonExpressionVarReturnType returnType, JProperty property, object newValue)
        {
            switch (returnType)
            {
                case JsonExpressionVarReturnType.Boolean:
                    property.Value = Convert.ToBoolean(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Byte:
                    property.Value = Convert.ToByte(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Double:
                    property.Value = Convert.ToDouble(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.DateTimeYear:
                    property.Value = Convert.ToDateTime(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Decimal:
                    property.Value = Convert.ToDecimal(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.MonetaryCurrency:
                    // MonetaryCurrency is written as a decimal, matching how reading parses it.
                    property.Value = Convert.ToDecimal(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Single:
                    property.Value = Convert.ToSingle(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Int64:
                    // Writes use a full 64-bit value, so a value written here can later fail the
                    // 32-bit read for the same return type.
                    property.Value = Convert.ToInt64(newValue, CultureInfo.InvariantCulture);
                    break;
                case JsonExpressionVarReturnType.Int16:
                    property.Value = Convert.ToInt16(newValue, CultureInfo.InvariantCulture);
                    break;
                default:
                    property.Value = Convert.ToString(newValue, CultureInfo.InvariantCulture);
                    break;
            }

            return property;
        }
    }
}
