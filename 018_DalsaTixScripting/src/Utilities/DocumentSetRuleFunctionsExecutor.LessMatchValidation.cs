/*
 * Validates the arguments of document-set rule functions and counts how many array elements fall
 * below a value. ValidateMethodParameters checks the field type and passes value by reference to
 * UpdateVariableValueTypeForNumber, so the checks after it see the updated value. It then requires
 * the value's type to match the array's element type, optionally checks the document count, and
 * limits ordering operators to double or DateTime values. Each failed check throws a user
 * exception with its own ErrorCode.
 */
using System;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Scripting.Utilities
{
    public static partial class DocumentSetRuleFunctionsExecutor
    {
        /// <summary>
        /// Counts elements strictly below value and succeeds once the count reaches
        /// numberOfDocuments: for field {1.0, 3.0, 5.0}, value 4.0 and numberOfDocuments 2, the
        /// counter reaches 2 and the method returns true. When numberOfDocuments is 0, any array,
        /// even an empty one, returns true.
        /// </summary>
        private static bool IsArrayItemsMatchCriteriaForLessThan(dynamic field, dynamic value, int numberOfDocuments)
        {
            int counter = 0;

            for (int i = 0; i < field.Length; i++)
            {
                if (field[i] < value)
                {
                    counter++;
                }
            }

            return counter >= numberOfDocuments;
        }

        /// <summary>
        /// Equal elements are counted too, so field {1.0, 4.0} with value 4.0 gives a count of 2.
        /// </summary>
        private static bool IsArrayItemsMatchCriteriaForLessThanOrEqualTo(dynamic field, dynamic value,
            int numberOfDocuments)
        {
            int counter = 0;

            for (int i = 0; i < field.Length; i++)
            {
                if (field[i] <= value)
                {
                    counter++;
                }
            }

            return counter >= numberOfDocuments;
        }

        private static void ValidateMethodParameters(dynamic field, string fieldOperator, dynamic value,
            int numberOfDocuments, bool validateNumberOfDocuments)
        {
            IsValidFieldType(field);
            // Only this method's copy of value changes, because value is not passed by reference
            // from the caller.
            UpdateVariableValueTypeForNumber(ref value);
            CheckArrayAndValueOfSameType(field, value);

            if (validateNumberOfDocuments)
            {
                IsValidNumberOfDocuments(numberOfDocuments);
            }

            CheckIsValidTypeForGreaterOrLesserOperators(value, fieldOperator);
        }

        /// <summary>
        /// Checks to see if the array holds element values of the same type as the value argument.
        /// </summary>
        /// <param name="documentSetVariable">The documentSetVariable object</param>
        /// <param name="variableValue">The specific value for this variable</param>
        private static void CheckArrayAndValueOfSameType(dynamic documentSetVariable, dynamic variableValue)
        {
            Type elementType = documentSetVariable.GetType().GetElementType();
            Type variableValueType = variableValue.GetType();

            // Full type names must match exactly, so a double[] field with an int value is
            // rejected.
            if (elementType.FullName != variableValueType.FullName)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidValueType);
            }
        }

        private static void CheckIsValidTypeForGreaterOrLesserOperators(dynamic variableValue, string comparisonOperator)
        {
            if (comparisonOperator == ">" || comparisonOperator == ">=" || comparisonOperator == "<" ||
                comparisonOperator == "<=")
            {
                var variableValueType = variableValue.GetType();

                // Any other type, such as int or float, is rejected for ordering operators, while
                // "=" and "!=" skip this check.
                if (variableValueType != typeof(double) && variableValueType != typeof(DateTime))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.GreaterlessComparisonNotValidForType);
                }
            }
        }

        private static void IsValidComparisonOperator(string comparisonOperator)
        {
            if (comparisonOperator != "=" && comparisonOperator != "!=" && comparisonOperator != ">" &&
                comparisonOperator != ">=" && comparisonOperator != "<" && comparisonOperator != "<=")
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidComparisonOperator);
            }
        }

        private static void IsValidNumberOfDocuments(int numberOfDocuments)
        {
            // Zero is accepted.
            if (numberOfDocuments < 0)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidNumberOfDocuments);
            }
        }
    }
}
