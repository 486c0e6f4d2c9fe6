namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    using System;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Tells which kind of .NET type a parameter of an event has (by its type name), which decides
    /// how the event code passes it.
    /// </summary>
    public static class ParameterTypeEvaluator
    {
        /// <summary>
        /// Tells whether the type is a simple type (string, number, date, ...).
        /// </summary>
        public static bool IsSimpleDataType(string dataType)
        {
            return DataTypeHelper.IsSimpleType(dataType);
        }

        /// <summary>
        /// Tells whether the type names an enumeration.
        /// </summary>
        public static bool IsEnumeratedType(string dataType, ParameterSource source)
        {
            Type type = string.IsNullOrEmpty(dataType) ? null : Type.GetType(dataType, false);
            return type != null && type.IsEnum;
        }

        /// <summary>
        /// Tells whether the type is a class (neither simple, a simple array nor a data set).
        /// </summary>
        public static bool IsComplexType(this string dataType)
        {
            return DataTypeHelper.IsComplexType(dataType);
        }

        /// <summary>
        /// Tells whether the type is an array of a simple type.
        /// </summary>
        public static bool IsSimpleArrayType(string dataType)
        {
            return DataTypeHelper.IsSimpleArrayType(dataType);
        }

        /// <summary>
        /// Tells whether the type is an array of classes.
        /// </summary>
        public static bool IsComplexArrayType(string dataType)
        {
            return DataTypeHelper.IsComplexArrayType(dataType);
        }

        /// <summary>
        /// Tells whether the type is a data set.
        /// </summary>
        public static bool IsDataSetType(this string dataType)
        {
            return DataTypeHelper.IsDataSetType(dataType);
        }
    }
}
