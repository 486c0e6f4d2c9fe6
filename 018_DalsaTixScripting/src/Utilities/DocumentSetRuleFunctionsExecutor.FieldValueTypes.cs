/*
 * Checks and normalizes dynamic field values. A field must be a single-dimension array or a user
 * exception is thrown. Values of the listed numeric types are widened to double, and strings are
 * upper-cased. Values of any other type are left unchanged.
 */
using System;
using System.Globalization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        private static void IsValidFieldType(dynamic field)
        {
            Type fType = field.GetType();
            // Jagged arrays pass because their rank is 1; multi-dimensional arrays and non-arrays
            // are rejected.
            if (!(fType.IsArray && fType.GetArrayRank() == 1))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_DOCUMENTSET_FIELD_VALUE, null);
            }
        }
        private static void UpdateVariableValueTypeForNumber(ref dynamic variableValue)
        {
            if (variableValue.GetType() == typeof(short)
                || variableValue.GetType() == typeof(int)
                || variableValue.GetType() == typeof(double)
                || variableValue.GetType() == typeof(byte)
                || variableValue.GetType() == typeof(float)
                || variableValue.GetType() == typeof(decimal))
            {
                // For example, int 5 becomes double 5.0, while types not listed, such as long,
                // stay as they are.
                variableValue = Convert.ToDouble(variableValue, CultureInfo.InvariantCulture);
            }
        }
        private static void UpdateToUpperCaseForStringFieldType(ref dynamic variableValue)
        {
            if (variableValue.GetType() ==typeof(string))
            {
                // Invariant casing gives the same result whatever the current culture is.
                variableValue = variableValue.ToUpperInvariant();
            }
        }
    }
}
