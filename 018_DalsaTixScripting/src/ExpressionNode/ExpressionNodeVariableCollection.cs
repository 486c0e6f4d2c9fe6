namespace DalsaTix.Scripting.ExpressionNode
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Rules;

    /// <summary>
    /// To maintain  list of ExpressionNodeVariable
    /// </summary>
    [Serializable]
    [System.Security.SecuritySafeCritical]
    public class ExpressionNodeVariableCollection : List<ExpressionNodeVariable>
    {
        /// <summary>
        /// To get ExpressionNodeVariable for the given variable id
        /// </summary>
        /// <param name="variableId">Variable Id</param>
        /// <returns>ExpressionNodeVariable</returns>
        public ExpressionNodeVariable FindVariable(string variableId)
        {
            // Ids match ignoring case, and the first match wins when ids are repeated.
            foreach (ExpressionNodeVariable var in this)
            {
                if (string.Compare(var.VarId, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return var;
                }
            }

            // Null means not found. Callers cannot tell this apart from a stored null only by
            // checking the return value.
            return null;
        }

        /// <summary>
        /// To get the Value for the variable
        /// </summary>
        /// <param name="variableId">Variable Id</param>
        /// <returns>Value</returns>
        public object GetVariableValue(string variableId)
        {
            // A null value is returned both when no id matches and when the matching variable
            // holds null.
            foreach (ExpressionNodeVariable variable in this)
            {
                // To remove UI identifier from variable so as to execute child rules.
                if (variable.VarId.Contains("."))
                {
                    // An id containing a dot is compared in its formatted form first, then as it
                    // stands below.
                    string updatedVariable = RuleFormatter.FormatBackboneVariableId(variable.VarId);
                    if (string.Compare(updatedVariable, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return variable.VariableValue;
                    }
                }
                // Raw ids are compared too, so a dotted id can still be matched exactly.
                if (string.Compare(variable.VarId, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return variable.VariableValue;
                }
            }
            return null;
        }

        /// <summary>
        /// To convert the variable value to correct bach-end type
        /// </summary>
        /// <param name="variableValue">Variable Value</param>
        /// <param name="type">Type</param>
        /// <param name="processName">Process Name</param>
        /// <param name="variableName">Variable Name</param>
        /// <returns>Value</returns>
        public object ConvertVariableValue(object variableValue, Type type, string processName, string variableName)
        {
            try
            {
                // A null value or a null type skips conversion, and the value comes back
                // unchanged.
                if (variableValue != null && type != null)
                {
                    // Invariant culture keeps parsing the same on every server locale, for example
                    // "1.5" always reads as one and a half.
                    variableValue = Convert.ChangeType(variableValue, type, CultureInfo.InvariantCulture);                    
                }
            }
            catch(FormatException)
            {
               // The friendly mismatch message is built only when the process name, variable name
               // and type are all known. Otherwise the original exception is rethrown.
               if (!string.IsNullOrWhiteSpace(processName) && !string.IsNullOrWhiteSpace(variableName) && type != null)
               {
                   throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.VariableTypeMismatch, new object[] { variableName, type.FullName, processName, variableValue }));
               }
               else
               {
                   throw;
               }
            }
                      
            return variableValue;
        }

        /// <summary>
        /// To get the type for the given variable
        /// </summary>
        /// <param name="variableId">Variable Id</param>
        /// <returns>Variable Type</returns>
        public Type GetVariableType(string variableId)
        {
            // Matches the same way as FindVariable, ignoring case and taking the first match. A
            // null result means the id was not found or no type was set.
            foreach (ExpressionNodeVariable var in this)
            {
                if (string.Compare(var.VarId, variableId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return var.VariableType;
                }
            }
            return null;
        }
    }
}
