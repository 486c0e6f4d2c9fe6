using System;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Variables
{
    /// <summary>
    /// This class provides helper methods to validate the variables
    /// </summary>
    [DataContract]
    public class VariableValidator
    {
        /// <summary>
        /// This method validates if the xml string is valid or not
        /// </summary>
        /// <param name="xmlFile">Xml string</param>
        public static void IsValidXml(string xmlFile)
        {
            // We allow Null and Empty string
            if (!string.IsNullOrEmpty(xmlFile))
            {
                // Only text that starts with "<" is parsed as XML, so any other non-empty string
                // passes without a check.
                if (xmlFile.StartsWith("<", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // The parsed result is discarded; constructing XmlData serves only as the
                        // parse check.
                        XmlData xmlData = new XmlData(xmlFile);
                    }
                    catch (System.Exception)
                    {
                        // Every parse failure is reported as one user error code, and the inner
                        // exception is not passed on.
                        throw ExceptionHandler.CreateUserException(ErrorCode.BR_XmlVariableInvalidFormat, null);
                    }
                }
            }
        }
        /// <summary>
        /// Check whether variable type is valid for the nullable data types.
        /// </summary>
        /// <param name="variableType"></param>
        /// <returns></returns>
        public static bool IsNullableVariableType(VariableType variableType)
        {
            // Only NullableString and NullableDate count as nullable; every other type returns
            // false.
            bool isNullableVariableType = false;
            switch (variableType)
            {
                case VariableType.NullableString:
                case VariableType.NullableDate:
                    isNullableVariableType = true;
                    break;
            }
            return isNullableVariableType;
        }

        /// <summary>
        /// This method is used for validating expression type of variables
        /// </summary>
        /// <param name="variableValue"></param>
        /// <returns></returns>
        public static bool ValidateVariableType(Variable variableValue)
        {
            // Unlisted types throw instead of returning false, so the result is true or an
            // exception, never false.
            ArgumentValidator.ValidateForNotNull("variable", variableValue);
            bool validVariableFound = false;
            switch (variableValue.TypeOfValue)
            {
                case VariableType.Empty:
                case VariableType.System:
                case VariableType.Short:
                case VariableType.Long:
                case VariableType.Float:
                case VariableType.Double:
                case VariableType.Currency:
                case VariableType.Date:
                case VariableType.String:
                case VariableType.Dispatch:
                case VariableType.Bool:
                case VariableType.Decimal:
                case VariableType.Byte:
                case VariableType.Array:
                case VariableType.Complex:
                case VariableType.DataModelListField:
                case VariableType.DataObject:
                case VariableType.JsonExpression:
                case VariableType.DataBackbone:
                case VariableType.Folder:
                case VariableType.Document:
                case VariableType.Entity:
                case VariableType.NullableString:
                case VariableType.NullableDate:
                case VariableType.XmlExpression:
                case VariableType.Xml:
                        validVariableFound = true;
                    break;
                default:
                    throw ExceptionHandler.CreateUserException(ErrorCode.BR_VariableInvalidType, null, new object[] { variableValue.Identity.Id, variableValue.TypeOfValue });
            }
            return validVariableFound;
        }

        /// <summary>
        /// Validate variable compatibilty for an assigning instance to variable.
        /// </summary>
        /// <param name="oldVariableValue"></param>
        /// <param name="newVariableValue"></param>
        /// <returns></returns>
        public static VariableCompatibility AreVariablesCompatible(Variable oldVariableValue, Variable newVariableValue)
        {
            // The ValidateFor helpers are tried in a fixed order and the first that returns true
            // decides the result, so reordering them can change the outcome.
            VariableCompatibility compatibility = new VariableCompatibility();

            ArgumentValidator.ValidateForNotNull("oldVariableValue", oldVariableValue);
            ArgumentValidator.ValidateForNotNull("newVariableValue", newVariableValue);

            // Get the variable types
            VariableType oldVariableType = oldVariableValue.VariableType;
            // The old side uses VariableType and the new side uses TypeOfValue, so the two may be
            // derived differently.
            VariableType newVariableType = newVariableValue.TypeOfValue;

            // The array check runs before the equal-type check, so it also applies when both types
            // are the same.
            if (compatibility.ValidateForArrayType(oldVariableType, newVariableType, newVariableValue))
            {
                return compatibility;
            }

            // If the assigning instance is of different variable type,
            // We would handover the responsibility to check the compatibility to the host application.
            if (oldVariableType != newVariableType)
            {
                if (compatibility.ValidateForObjectInstanceType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForNullableDateType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForNullableStringType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                // An empty or null new type is handled only after the object, nullable and complex
                // checks above have had their chance.
                if (compatibility.ValidateForNullOrEmpty(newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForComplexType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForXmlType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForEntityType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForDocumentType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForFolderType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForChecklistType(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForXmlExpressionType(oldVariableType))
                {
                    return compatibility;
                }

                if (compatibility.ValidateForSystemVariable(oldVariableType, newVariableType))
                {
                    return compatibility;
                }

                // When the runtime class of the new variable is assignable from the old one, no
                // value conversion is tried.
                if (newVariableValue.GetType().IsAssignableFrom(oldVariableValue.GetType()))
                {
                    compatibility.VariableCompatible = true;
                    compatibility.AllowUpdateVariable = true;
                }
                else
                {
                    try
                    {
                        // The conversion is run only as a test and its result is discarded; only
                        // an OverflowException marks the pair incompatible, and any other
                        // exception propagates to the caller.
                        VariableConverter.ConvertVariableValue(newVariableValue.Value, oldVariableValue.VariableType, string.Empty, string.Empty, false, false, false, false, false, false, false);
                        compatibility.VariableCompatible = true;
                        compatibility.AllowUpdateVariable = true;
                    }
                    catch (OverflowException)
                    {
                        compatibility.VariableCompatible = false;
                        compatibility.AllowUpdateVariable = false;
                    }
                }
            }
            else
            {
                // Identical types are always compatible and updatable.
                compatibility.AllowUpdateVariable = true;
                compatibility.VariableCompatible = true;
            }

            return compatibility;
        }

        /// <summary>
        /// Is Current variable is a System Variable
        /// </summary>
        /// <param name="variableId"></param>
        /// <returns></returns>
        public static bool IsSystemVariable(string variableId)
        {
            bool isSystemVariable = false;
            // SPP_SYSTEM_SESSION_ID appears twice in this list, so removing one of them does not
            // change the result.
            if (StringHelper.CompareStrings(variableId, "AWF_JOBID") ||
                StringHelper.CompareStrings(variableId, "AWF_RES_PREVIOUS_ACT") ||
                StringHelper.CompareStrings(variableId, "AWF_RES_JOB_CREATOR") ||
                StringHelper.CompareStrings(variableId, "AWF_RES_JOB_CREATOR_SUP") ||
                StringHelper.CompareStrings(variableId, "AWF_USABLE_RESOURCE") ||
                StringHelper.CompareStrings(variableId, "SPP_EPC") ||
                StringHelper.CompareStrings(variableId, "SPP_SYSTEM_SESSION_ID") ||
                StringHelper.CompareStrings(variableId, "SPP_JOB_STATE") ||
                StringHelper.CompareStrings(variableId, "SPP_JOB_STATE_PERCENTAGE") ||
                StringHelper.CompareStrings(variableId, "SPP_CASE_ID") ||
                StringHelper.CompareStrings(variableId, "SPP_PROCESS_ID") ||
                StringHelper.CompareStrings(variableId, "SPP_CASE_REFERENCE") ||
                StringHelper.CompareStrings(variableId, "SPP_PROCESS_NAME") ||
                StringHelper.CompareStrings(variableId, "SPP_RES_JOB_OWNER") ||
                StringHelper.CompareStrings(variableId, "SPP_JOB_CREATOR_EMAIL") ||
                StringHelper.CompareStrings(variableId, "SPP_JOB_CREATOR_SUP_EMAIL") ||
                StringHelper.CompareStrings(variableId, "SPP_PREV_RES_EMAIL") ||
                StringHelper.CompareStrings(variableId, "SPP_PREV_RES_SUP_EMAIL") ||
                StringHelper.CompareStrings(variableId, "SPP_SYSTEM_SESSION_ID") ||
                StringHelper.CompareStrings(variableId, "JOB_SCORE"))
            {
                isSystemVariable = true;
            }
            return isSystemVariable;
        }


        /// <summary>
        /// Checks whether the variable Id is a exposed entity field
        /// </summary>
        /// <param name="varId"></param>
        /// <returns></returns>
        public static bool IsEntityField(string varId)
        {
            //  length 30 will be used for EPC appended entities
            if (!string.IsNullOrEmpty(varId) && varId.Contains("_") && varId.Length > 30) 
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches the marker anywhere in the id, not only as a prefix.
        /// </summary>
        public static bool IsProcessDataField(string varId)
        {
            if (!string.IsNullOrEmpty(varId) && varId.Contains("SPP_PROCESS_DATA_"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// validates for a rule variable
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        public static bool IsValidRuleVariable(Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("variable", variable);
            bool isValid = false;
            switch (variable.TypeOfValue)
            {
                case VariableType.Short:
                case VariableType.Long:
                case VariableType.Float:
                case VariableType.Double:
                case VariableType.Currency:
                case VariableType.Date:
                case VariableType.String:
                case VariableType.Bool:
                case VariableType.Decimal:
                case VariableType.Byte:
                case VariableType.JsonExpression:
                case VariableType.NullableString:
                case VariableType.NullableDate:
                    return true;
            }
            return isValid;
        }


        /// <summary>
        /// Determines whether the supplied value is a valid VariableType for a Rule.
        /// </summary>
        /// <param name="variableType"></param>
        /// <returns></returns>
        public static bool IsValidRuleVariableType(VariableType variableType)
        {
            // VariableType is an enum, a value type, so this null check cannot fail.
            ArgumentValidator.ValidateForNotNull("variable", variableType);
            bool isValid = false;
            switch (variableType)
            {
                case VariableType.System:
                case VariableType.Short:
                case VariableType.Long:
                case VariableType.Float:
                case VariableType.Double:
                case VariableType.Currency:
                case VariableType.Date:
                case VariableType.String:
                case VariableType.Bool:
                case VariableType.Decimal:
                case VariableType.Byte:
                case VariableType.DataObject:
                case VariableType.JsonExpression:
                case VariableType.Folder:
                case VariableType.Document:
                case VariableType.NullableString:
                case VariableType.NullableDate:
                    return true;
            }
            return isValid;
        }

        public static bool IsNumericType(VariableType variableType)
        {
            if (variableType == VariableType.Short || variableType == VariableType.Long || variableType == VariableType.Float || variableType == VariableType.Double || variableType == VariableType.Currency || variableType == VariableType.Decimal || variableType == VariableType.Byte)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validates the variables
        /// Any Literal var will be appended with variablesOwnerID
        /// Any Expression should exist in actual variables
        /// Any variable type conversion if required will also be done (like short to int64)
        /// </summary>
        /// <param name="variablesOwnerId">the ID to use when appending literal variables with their owner 
        /// - e.g. will append 0 if rule is 0.Variable[1] but if variable assigned instance to rule is literal 
        /// then it should be 0.precision</param>
        /// <param name="checkForExistence">boolean to check for existence of variables</param>
        /// <param name="inputtedVariables">Variable to be inputted to the host application</param>
        /// <param name="actualVariables">Actual variable of host in context</param>
        /// <param name="validateNullableTypes">To validate the nullable type on assignments.</param>
        /// <returns>boolean - says whether the validation is successful</returns>
        /// <remarks>Currently used by JobManger, by variableChange action losses changes becoz this function is
        /// called twice</remarks>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Added validateNullableTypes parameter")]
        public bool ValidateVariables(string variablesOwnerId, bool checkForExistence, VariableCollection inputtedVariables, VariableCollection actualVariables, string processName, bool validateNullableTypes = false)
        {
            // Inputted variables may be modified in place (type, value and base type), so running
            // this twice on the same collection works on values already converted.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variablesOwnerID", variablesOwnerId);
            ArgumentValidator.ValidateForNotNull("inputtedVariables", inputtedVariables);
            ArgumentValidator.ValidateForNotNull("actualVariables", actualVariables);

            bool valBool = true;
            Variable actVariable = null;
            foreach (Variable inputtedVariables_loopVariable in inputtedVariables)
            {
                if (inputtedVariables_loopVariable.Identity != null && !string.IsNullOrEmpty(inputtedVariables_loopVariable.Identity.Id))
                {
                    actVariable = actualVariables.FindVariable(inputtedVariables_loopVariable.Identity.Id.Trim());
                    // With checkForExistence set, the first unknown id stops the loop and returns
                    // false; without it, unknown ids are skipped.
                    if (checkForExistence == true && actVariable == null)
                    {
                        valBool = false;
                        break; //check for existence only
                    }
                    if (actVariable != null)
                    {
                        //We need to pass the base variable type for validation for Document arrays based on Base Types
                        inputtedVariables_loopVariable.BaseVariableType = actVariable.BaseVariableType;
                        //This section modifies the Value of the Inputted Variable to ensure data type compatibility
                        if (IsNullableVariableType(actVariable.VariableType) 
                            || inputtedVariables_loopVariable.VariableType == VariableType.System
                            ||inputtedVariables_loopVariable.VariableType == VariableType.Empty)
                        {
                            // Fallback order for the name used in conversion messages:
                            // DisplayName, then Name, then Id.
                            string inputtedVariableName = inputtedVariables_loopVariable.Identity.DisplayName ?? inputtedVariables_loopVariable.Identity.Name;
                            if (string.IsNullOrWhiteSpace(inputtedVariableName))
                            {
                                inputtedVariableName = inputtedVariables_loopVariable.Identity.Name ?? inputtedVariables_loopVariable.Identity.DisplayName;
                                if (string.IsNullOrWhiteSpace(inputtedVariableName))
                                    inputtedVariableName = inputtedVariables_loopVariable.Identity.Id;
                            }

                            //Done to handle JSON deserialization issue
                            //Since the value of the inputted Variables is of type Object (as databinding engine is strict on types
                            //Converting to Object to string since the value is already a JSON string
                            bool convertValue = (actVariable.DataModelIdentity != null && !string.IsNullOrEmpty(actVariable.DataModelIdentity.Id) && inputtedVariables_loopVariable.Value == null)? false: true;
                            // This sentinel asks for the default value, so the value is left
                            // unconverted and the type and object flag are copied from the actual
                            // variable.
                            if (inputtedVariables_loopVariable.Value != null && inputtedVariables_loopVariable.Value.ToString() == "__SYSTEM_SET_TO_DEFAULT_VALUE__F3BDDA272C3D42A49A995EE161C20607")
                            {
                                inputtedVariables_loopVariable.IsDataObjectFieldOfTypeObject = actVariable.IsDataObjectFieldOfTypeObject;
                                inputtedVariables_loopVariable.VariableType = actVariable.VariableType;
                                convertValue = false;
                            }

                            //For ObjectType variables we need to take the change the type of the variable thats 
                            //originally coming from actual variables instead of inputted variables.Document[] conversion will be handled in case of ObjectType.
                            Variable vartoCheck = inputtedVariables_loopVariable.Value != null? inputtedVariables_loopVariable : actVariable;
                            // Document arrays are switched to ObjectType on both variables and
                            // skipped by conversion; the actual variable is mutated as well.
                            if (inputtedVariables_loopVariable.BaseVariableType == VariableType.Document && vartoCheck.Value != null && vartoCheck.Value.GetType().IsArray)
                            {
                                convertValue = false;
                                inputtedVariables_loopVariable.VariableType = VariableType.ObjectType;
                                actVariable.VariableType = VariableType.ObjectType;
                            }
                            if (convertValue)
                            {
                                bool isNumeric = true;
                                // Decimal, Currency, Float and Double are passed with isNumeric
                                // false; every other type, including non-numeric ones, is passed
                                // true.
                                if (actVariable.VariableType == VariableType.Decimal || actVariable.VariableType == VariableType.Currency ||
                                    actVariable.VariableType == VariableType.Float || actVariable.VariableType == VariableType.Double)
                                {
                                    isNumeric = false;
                                }
                                inputtedVariables_loopVariable.Value = VariableConverter.ConvertVariableValue(inputtedVariables_loopVariable.Value, actVariable.VariableType, processName, inputtedVariableName, false, false, false, validateNullableTypes, isNumeric, true, false);
                            }

                            if (IsUserDefinedDataType(actVariable.VariableType))
                            {
                                inputtedVariables_loopVariable.VariableType = actVariable.VariableType;
                            }


                            //SPP- 2934 // If there is not correspondence to the actual complex variable column names, always re-map.
                            if (actVariable.VariableType == VariableType.Complex &&
                                inputtedVariables_loopVariable.Value != null && inputtedVariables_loopVariable.Value is ComplexVariableValue)
                            {
                                var actualValue = actVariable.Value as ComplexVariableValue;
                                if (actualValue != null && actualValue.Rows != null && actualValue.Rows.Count > 0)
                                {                                    
                                    int ccCounter = 0;
                                    // Column display names are copied by position from the first
                                    // row of the actual value; blank names become "Column" plus a
                                    // 1-based index, for example index 0 gives "Column1". Extra
                                    // columns in the inputted rows keep their names.
                                    actualValue.Rows[0].Cells.ForEach(column => 
                                    {
                                        ((ComplexVariableValue)inputtedVariables_loopVariable.Value).Rows.ForEach(row =>
                                        {
                                            { 
                                            if (ccCounter < row.Cells.Count)
                                                row.Cells[ccCounter].ColumnDisplayName = string.IsNullOrEmpty(column.ColumnDisplayName) ? "Column" + (ccCounter+1).ToString(CultureInfo.InvariantCulture) : column.ColumnDisplayName;
                                            } 
                                        });
                                        ccCounter++;
                                    });
                                }
                            }
                        }
                       
                        // Entity fields (ids over 30 characters containing "_") skip the
                        // compatibility check and the type fix-up.
                        if (IsEntityField(actVariable.Identity.Id) == false)
                        {
                            //to raise an exception if the variables are not compatiable
                            VariableCompatibility variableCompatibility = AreVariablesCompatible(actVariable, inputtedVariables_loopVariable);
                            // A failed compatibility check throws rather than returning false;
                            // only a missing variable produces a false result.
                            if (variableCompatibility == null || !variableCompatibility.VariableCompatible)
                                throw ExceptionHandler.CreateUserException(ErrorCode.BR_VariablesAreIncompatible, null);

                            //New to Version 8.0-- Now we allow different Scopes(JobVariable, RuleVariable) to create the same Variable with Different Names (We alter Variable Name)to avoid any conflicts.
                            //Hence There is a chance that the Variable Type for the Alterned Variable Name -ActualVariable is different with Scopes which have the same Variables i.e.Its default system type.
                            //So In case if we get any such scenario where inputedVariable is a system Variable Type and the ActualVariableType is actually an inbuilt Variable Type
                            //We can safely assume that it's most probable that We are dealing with a Variable which is from a different scopwith the same name.
                            //in These cases We should update the inputed variable Type to the actual variable type, instead of creating a variable with system as the type.
                            if (inputtedVariables_loopVariable.VariableType == VariableType.System && actVariable.VariableType != VariableType.System
                                || inputtedVariables_loopVariable.VariableType == VariableType.Empty && actVariable.VariableType != VariableType.Empty)
                                inputtedVariables_loopVariable.VariableType = actVariable.VariableType;
                        }
                    }//If expn var does not exist in process - leave it

                }
            }

            // True unless checkForExistence found a missing variable; incompatibility throws
            // instead.
            return valBool;
        }

        /// <summary>
        /// Determines whether the value is a numeric data type.
        /// </summary>
        /// <param name="variableValue"></param>
        /// <returns></returns>
        public bool IsNumeric(Variable variableValue)
        {
            ArgumentValidator.ValidateForNotNull("variable", variableValue);
            bool returnValue = false;
            if (variableValue.TypeOfValue == VariableType.Short || variableValue.TypeOfValue == VariableType.Long || variableValue.TypeOfValue == VariableType.Float || variableValue.TypeOfValue == VariableType.Double || variableValue.TypeOfValue == VariableType.Currency || variableValue.TypeOfValue == VariableType.Decimal || variableValue.TypeOfValue == VariableType.Byte )
            {
                return true;
            }
            return returnValue;
        }

        /// <summary>
        /// Determines whether a collection of variables contains a Numeric VariableValue
        /// </summary>
        /// <param name="businessRuleOutputCollection"></param>
        /// <returns></returns>
        public bool IsNonnumeric(BusinessRuleOutputCollection businessRuleOutputCollection)
        {
            ArgumentValidator.ValidateForNotNull("variableValueCollection", businessRuleOutputCollection);
            // Returns true for an empty collection; returns false as soon as any output has a
            // numeric type.
            bool returnValue = true;
            foreach (BusinessRuleOutput variableValue in businessRuleOutputCollection)
            {
                SimpleVariableType sVariableType = variableValue.Type;
                if (sVariableType == SimpleVariableType.Short || sVariableType == SimpleVariableType.Long
                    || sVariableType == SimpleVariableType.Float || sVariableType == SimpleVariableType.Double 
                    || sVariableType == SimpleVariableType.Currency || sVariableType == SimpleVariableType.Decimal 
                    || sVariableType == SimpleVariableType.Byte)
                {
                    return false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Compares two Values to see whether they are equal
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        public bool CompareValues(object value1, object value2, string processName, string variableName, VariableType variableType, bool isChildTypeField)
        {
            // Two nulls are equal only for nullable types, or for String fields of a child type;
            // otherwise they are unequal.
            if (value1 == null && value2 == null)
            {
                if (IsNullableVariableType(variableType))
                    return true;
                else if (isChildTypeField && variableType == VariableType.String)// Adding changes to support "Equal To" operator for an empty(null) value for child data backbone fields and the same will be resolved at the runtime.
                    return true;
                else
                    return false;
            }
            if (value1 == null && value2 != null)
                return false;
            if (value1 != null && value2 == null)
                return false;
            


            // For strings, CR and LF are removed before comparing, so "a\r\nb" equals "ab".
            if (variableType == VariableType.String)
            {
                if (value1 != null)
                {
                    value1 = value1.ToString().Replace("\r", string.Empty).Replace("\n", string.Empty);
                }

                if (value2 != null)
                {
                    value2 = value2.ToString().Replace("\r", string.Empty).Replace("\n", string.Empty);
                }
            }
            // Both sides are converted to the declared type before comparing, so values of
            // different runtime types, such as 1 and "1", can match when conversion succeeds.
            var updatedValue1 = VariableConverter.ConvertVariableValue(value1, variableType, processName, variableName, true, false, false, false, false, false, false);
            var updatedValue2 = VariableConverter.ConvertVariableValue(value2, variableType, processName, variableName, true, false, false, false, false, false, false);
            return InternalCompareValue(updatedValue1, updatedValue2, variableType);
        }

        /// <summary>
        /// We may need to check for objects when retrieving value from expression variables
        /// </summary>
        /// <param name="variableType"></param>
        /// <returns></returns>
        public bool IsUserDefinedDataType(VariableType variableType)
        {
            switch (variableType)
            {
                case VariableType.Currency:
                case VariableType.Complex:
                case VariableType.DataModelListField:
                case VariableType.DataObject:
                case VariableType.JsonExpression:
                case VariableType.Folder:
                case VariableType.Document:
                case VariableType.Entity:
                case VariableType.NullableString:
                case VariableType.NullableDate:
                case VariableType.Checklist:
                case VariableType.XmlExpression:
                case VariableType.Xml:
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Added To Support text search for Greaterthan, Lessthan, Greatherthan or equal to and Lessthan or equal to operators
        /// METHOD to compare while generating the business rule result outcomes for Grid and Search reference lists.
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <param name="variableType"></param>
        /// <returns></returns>
        private bool InternalCompareValue(object value1, object value2, VariableType variableType)
        {
            bool returnValue = true;

            // DataObject values are compared as parsed JSON, so formatting and whitespace
            // differences are ignored; text that is not valid JSON throws.
            if (variableType == VariableType.DataObject)
            {
                JToken value1_Token = JToken.Parse(value1.ToString());
                JToken value2_Token = JToken.Parse(value2.ToString());
                if (!JToken.DeepEquals(value1_Token, value2_Token))
                    returnValue = false;
            }
            else if (!value1.Equals(value2))
            {
                returnValue = false;
            }
            
            return returnValue;
        }
    }
}
