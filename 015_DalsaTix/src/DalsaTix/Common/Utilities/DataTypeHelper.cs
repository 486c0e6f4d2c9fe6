namespace DalsaTix.Common.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// This class contains utility methods to determine the nature of some data.
    /// </summary>
    public static class DataTypeHelper
    {
        #region ASSEMBLY METHODS

        /// <summary>
        /// This method gets a type name for use in a signature.
        /// </summary>
        /// <param name="memberType">type of the member</param>
        /// <returns>the type name for a signature</returns>
        public static string GetTypeNameString(Type memberType)
        {
            ArgumentValidator.ValidateForNotNull("memberType", memberType);

            string typeName = string.Empty;
            // Two-dimensional arrays do not go through the element path, so for int[,] the full
            // name "Int32[,]" is kept instead of becoming "Int32[]".
            if (IsCollectionType(memberType) && !IsTwoDimensionalArrayType(memberType.Name))
            {
                Type elementType = GetCollectionElementType(memberType);
                if (elementType.IsGenericType && elementType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // For a collection of nullable elements the marker comes after the brackets;
                    // for example int?[] gives "Int32[]?".
                    typeName = Nullable.GetUnderlyingType(elementType).Name.ToString() + "[]?";
                }
                else
                {
                    typeName = elementType.Name + "[]";
                }
            }
            else
            {
                // A single nullable type gives its underlying name followed by "?"; for example
                // int? gives "Int32?", and a plain type gives its own Name.
                typeName = memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(Nullable<>)
                         ? Nullable.GetUnderlyingType(memberType).Name.ToString() + "?" : memberType.Name;
            }

            return typeName;
        }

        /// <summary>
        /// Gets the type of the collection element.
        /// </summary>
        /// <param name="collectionType">Type of the collection.</param>
        /// <returns>Type of the elements of the collection.</returns>
        public static Type GetCollectionElementType(Type collectionType)
        {
            ArgumentValidator.ValidateForNotNull("collectionType", collectionType);

            Type elementType = null;

            if (IsCollectionType(collectionType))
            {
                // GetElementType is non-null only for arrays (and pointer or by-ref types), so
                // other IList collections fall through to the interface search.
                elementType = collectionType.GetElementType();

                if (elementType == null)
                {
                    // The search does not stop at the first match, so if a type implements
                    // IList<T> for more than one T, the last one returned by GetInterfaces wins.
                    foreach (Type currentInterfaceType in collectionType.GetInterfaces())
                    {
                        if (currentInterfaceType.IsGenericType
                         && (currentInterfaceType.GetGenericTypeDefinition() == typeof(IList<>)))
                        {
                            elementType = currentInterfaceType.GetGenericArguments()[0];
                        }
                    }
                }

                // A non-generic IList such as ArrayList has no element type, so object is used and
                // the caller never gets null for a collection.
                if (elementType == null)
                {
                    elementType = typeof(object);
                }
            }

            // The result is null only when the type is not a collection.
            return elementType;
        }

        /// <summary>
        /// Gets whether the given data type is a standard (simple) type.
        /// </summary>
        /// <param name="dataType">The data type to check.</param>
        /// <returns>True, if the given type is a standard type; false, otherwise.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "It is required")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static bool IsSimpleType(string dataType)
        {
            ArgumentValidator.ValidateForNotNull("dataType", dataType);

            bool isSimpleType = false;

            // Only a "?" after the first character counts, and the last character is removed
            // whatever it is; for example "int?" becomes "int", and "?" on its own is left as it
            // is.
            if (dataType.IndexOf("?", StringComparison.OrdinalIgnoreCase) > 0)
            {
                dataType = dataType.Remove(dataType.Length - 1, 1);
            }

            // Matching ignores case; for example "System.Int32" and "INT32" both match. Names that
            // are not listed, such as "char" or "sbyte", give false.
            switch (dataType.ToLower(CultureInfo.InvariantCulture))
            {
                case "system.string":
                case "string":
                    isSimpleType = true;
                    break;

                case "system.uint16":
                case "system.uint32":
                case "system.uint64":
                case "uint16":
                case "uint32":
                case "uint64":
                case "system.int":
                case "int":
                case "int32":
                case "system.int32":
                    isSimpleType = true;
                    break;

                case "bool":
                case "system.bool":
                    isSimpleType = true;
                    break;

                case "boolean":
                case "system.boolean":
                    isSimpleType = true;
                    break;

                // The literal name "array[]" counts as a simple type, although other names that
                // end in "[]" do not match here.
                case "array[]":
                    isSimpleType = true;
                    break;

                case "short":
                case "int16":
                case "system.short":
                case "system.int16":
                    isSimpleType = true;
                    break;

                case "int64":
                case "system.int64":
                case "long":
                case "system.long":
                    isSimpleType = true;
                    break;

                case "system.single":
                case "single":
                    isSimpleType = true;
                    break;

                case "system.double":
                case "double":
                    isSimpleType = true;
                    break;

                case "decimal":
                case "system.decimal":
                    isSimpleType = true;
                    break;

                case "datetime":
                case "system.datetime":
                    isSimpleType = true;
                    break;

                case "byte":
                case "system.byte":
                    isSimpleType = true;
                    break;

                case "system.object":
                case "object":
                    isSimpleType = true;
                    break;
                case "guid":
                case "system.guid":
                    isSimpleType = true;
                    break;
            }

            return isSimpleType;
        }

        /// <summary>
        /// Returns true if the data type represents a byte array.
        /// </summary>
        /// <param name="dataType">Data type to be checked for byte array.</param>
        /// <returns>True if the dataType represents a byte array.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Required")]
        public static bool IsByteArrayType(string dataType)
        {
            if (dataType != null)
            {
                // Only the two names are accepted, with case ignored; a nullable form or an array
                // of arrays is not treated as a byte array.
                if (dataType.ToLowerInvariant() == "system.byte[]" || dataType.ToLowerInvariant() == "byte[]")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true if the data type represents a string array or other simple types array.
        /// </summary>
        /// <param name="dataType">data type to check</param>
        /// <returns>returns true if the data type represents an array of simple types</returns>
        public static bool IsSimpleArrayType(string dataType)
        {
            string dataTypeString = dataType;
            // The last two characters are removed without checking that they are "[]"; for example
            // "int[]" becomes "int", but "int[]?" becomes "int[" and is not simple.
            if (!string.IsNullOrEmpty(dataType) && dataType.IndexOf("[]", System.StringComparison.OrdinalIgnoreCase) > 0)
            {
                dataTypeString = dataType.Remove(dataType.Length - 2, 2);
            }
            else
            {
                // An input without "[]" is changed to empty, which IsSimpleType reports as not
                // simple. This also keeps a null input from reaching IsSimpleType, which would
                // throw on null.
                dataTypeString = string.Empty;
            }

            return IsSimpleType(dataTypeString);
        }

        /// <summary>
        /// Returns true if the data type represents an array of complex types.
        /// </summary>
        /// <param name="dataType">data type to check</param>
        /// <returns>returns true if the data type represents an array of complex types</returns>
        public static bool IsComplexArrayType(string dataType)
        {
            // To check if the data type represents an array of complex objects or not.
            ArgumentValidator.ValidateForNotNull("dataType", dataType);
            // Every "[]" is removed, so "Foo[][]" is checked as "Foo". The IndexOf test below
            // requires "[]" after the first character, so "[]" on its own is not complex.
            string typeWithoutArrayNotation = dataType.Replace("[]", string.Empty);
            if (dataType.IndexOf("[]", StringComparison.OrdinalIgnoreCase) > 0 && IsComplexType(typeWithoutArrayNotation))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the data type represents an two dimentional array of simple types.
        /// </summary>
        /// <param name="dataType">data type to check</param>
        /// <returns>returns true if the data type represents a two dimentional array of simple types.</returns>
        public static bool IsTwoDimensionalArrayType(string dataType)
        {
            ArgumentValidator.ValidateForNotNull("dataType", dataType);

            // Only the two-dimensional form "[,]" is detected; "[,,]" and higher ranks return
            // false.
            if (dataType.IndexOf("[,]", StringComparison.OrdinalIgnoreCase) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the data type represents an Jagged array of simple types.
        /// </summary>
        /// <param name="dataType">Data type to check for the type of array</param>
        /// <returns>returns true if the data type represents a jagged array</returns>
        public static bool IsJaggedArrayType(string dataType)
        {
            ArgumentValidator.ValidateForNotNull("dataType", dataType);

            if (dataType.IndexOf("[][]", StringComparison.OrdinalIgnoreCase) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the given data type is unsupported for payload or not.
        /// </summary>
        /// <param name="dataType">Data type to be evaluated.</param>
        /// <returns>true if data type is not supported for payload, else false.</returns>
        public static bool IsUnsupportedTypeForPayload(string dataType)
        {
            // Every test after IsByteArrayType calls an argument check, so a null dataType throws
            // ArgumentNullException once it reaches IsStreamType.
            if (IsByteArrayType(dataType) || IsSimpleArrayType(dataType) || IsStreamType(dataType) || IsJaggedArrayType(dataType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method checks if a given type is a collection based on IList or generic collection classes.
        /// </summary>
        /// <param name="dataType">The type to inspect</param>
        /// <returns>true, if the type is a collection; otherwise, false.</returns>
        public static bool IsCollectionType(Type dataType)
        {
            ArgumentValidator.ValidateForNotNull("dataType", dataType);
            // The lookup is by interface name, so arrays and List<T> count as collections, but
            // IEnumerable-only types and ICollection<T> without IList are not collections.
            if (dataType.GetInterface("System.Collections.IList") != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the given type is a complex type or not.
        /// </summary>
        /// <param name="dataType">Type to be evaluated.</param>
        /// <returns>true if the given type is a complex type, else false.</returns>
        public static bool IsComplexType(string dataType)
        {
            // Anything not recognised is complex, including unknown names, misspellings and stream
            // types. DataSet is excluded only by its two exact, case-sensitive names.
            if (!IsSimpleType(dataType) && !IsSimpleArrayType(dataType) && !DataTypeHelper.IsDataSetType(dataType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the given type is a binary stream type or not.
        /// </summary>
        /// <param name="dataType">Type to be validated.</param>
        /// <param name="documentDataAsBase64">Document data is base64 or not.</param>
        /// <param name="documentFileType">Document file type.</param>
        /// <returns>True if the given type represents a binary stream.</returns>
        public static bool IsBinaryStreamSupportedType(string dataType, bool documentDataAsBase64, short documentFileType)
        {
            // Simple types need base64 document data; streams and byte arrays need a document file
            // type, so a stream with documentDataAsBase64 set but no file type returns false.
            if ((IsSimpleType(dataType) && documentDataAsBase64)
                || ((IsStreamType(dataType) || IsByteArrayType(dataType)) && IsDocumentFileTypeSpecified(documentFileType)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the given document file type is specified or not.
        /// </summary>
        /// <param name="documentFileType">Document file type.</param>
        /// <returns>true, if the given document file type is specified, else false.</returns>
        public static bool IsDocumentFileTypeSpecified(short documentFileType)
        {
            // -1 is accepted as well as zero and every positive value, so only values below -1
            // count as not specified.
            if (documentFileType == -1 || documentFileType >= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the given type is a DataSet type or not.
        /// </summary>
        /// <param name="dataType">Type to be validated.</param>
        /// /// <returns>true if the given type is a DataSet type else false.</returns>
        public static bool IsDataSetType(string dataType)
        {
            // The comparison is case-sensitive, unlike most checks in this class, so "dataset"
            // returns false.
            if (dataType == "DataSet" || dataType == "System.Data.DataSet")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates whether the supplied type is a stream.
        /// </summary>
        /// <param name="dataType">The type to be validated.</param>
        /// <returns>true if the data type is a stream; otherwise false</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public static bool IsStreamType(string dataType)
        {
            ArgumentValidator.ValidateForNotNull("dataType", dataType);

            if (dataType.ToLowerInvariant() == "stream" || dataType.ToLowerInvariant() == "system.io.stream")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance is Reference Simple type the specified data type.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>returns true if the data type is simple reference type</returns>
        public static bool IsReferenceSimpleType(string dataType)
        {
            ArgumentValidator.ValidateForNotNull("dataType", dataType);
            bool isSimpleType = false;

            // The by-reference marker must come after the first character; the last character is
            // removed without being checked, so "int&" is tested as "int".
            if (dataType.IndexOf("&", StringComparison.OrdinalIgnoreCase) > 0)
            {
                // Only simple types are covered, so a by-reference array or complex type returns
                // false.
                isSimpleType = IsSimpleType(dataType.Remove(dataType.Length - 1, 1));
            }

            return isSimpleType;
        }

        /// <summary>
        /// Checks if the given type is xml type
        /// </summary>
        /// <param name="parameterType">String containing type name.</param>
        /// <returns>Returns true if the type is xml type else false.</returns>
        public static bool IsXmlType(string parameterType)
        {
            // There is no .NET type for xml currently.
            if (parameterType == "xml")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method gets a type full name for use in a signature.
        /// </summary>
        /// <param name="memberType">type of the member</param>
        /// <returns>the type full name for a signature</returns>
        public static string GetTypeFullNameString(Type memberType)
        {
            ArgumentValidator.ValidateForNotNull("memberType", memberType);

            string typeName = string.Empty;
            // This mirrors GetTypeNameString but uses FullName; for example List<int> gives
            // "System.Int32[]". FullName can be null for generic parameters, which would leave
            // typeName null.
            if (IsCollectionType(memberType) && !IsTwoDimensionalArrayType(memberType.Name))
            {
                Type elementType = GetCollectionElementType(memberType);
                if (elementType.IsGenericType && elementType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    typeName = Nullable.GetUnderlyingType(elementType).FullName.ToString() + "[]?";
                }
                else
                {
                    typeName = elementType.FullName + "[]";
                }
            }
            else
            {
                typeName = memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(Nullable<>)
                         ? Nullable.GetUnderlyingType(memberType).FullName.ToString() + "?" : memberType.FullName;
            }

            return typeName;
        }

        /// <summary>
        /// Converts the given value into the given type.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="conversionType">Type in which to convert the given value.</param>
        /// <returns>Converted value</returns>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        public static object ChangeType(object value, Type conversionType)
        {
            ArgumentValidator.ValidateForNotNull("conversionType", conversionType);
            if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                // A null value for a nullable target returns null without conversion, because
                // Convert.ChangeType cannot produce a Nullable instance.
                if (value == null)
                {
                    return null;
                }

                var nullableConverter = new NullableConverter(conversionType);
                conversionType = nullableConverter.UnderlyingType;
            }

            try
            {
                // The invariant culture is used so that numbers and dates are parsed the same way
                // on every server locale; for example "1.5" gives 1.5 whatever the thread culture
                // is.
                return Convert.ChangeType(value, conversionType, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // An object target accepts any value as it is.
                if (conversionType == typeof(object))
                {
                    return value;
                }

                if (conversionType.IsArray)
                {
                    if (conversionType.FullName == "System.String[]")
                    {
                        // The cast expects exactly object[]; a value of any other array type
                        // throws InvalidCastException here, and that exception is not caught.
                        var objArray = (object[])value;
                        string[] array = new string[objArray.Length];
                        // Array.CopyTo unboxes each element into the target type; an element of a
                        // different boxed type, for example a boxed long copied into int[], makes
                        // the copy throw.
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.Int16[]")
                    {
                        var objArray = (object[])value;
                        short[] array = new short[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.Int32[]")
                    {
                        var objArray = (object[])value;
                        int[] array = new int[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.Int64[]")
                    {
                        var objArray = (object[])value;
                        long[] array = new long[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.Single[]")
                    {
                        var objArray = (object[])value;
                        float[] array = new float[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.Decimal[]")
                    {
                        var objArray = (object[])value;
                        decimal[] array = new decimal[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.DateTime[]")
                    {
                        var objArray = (object[])value;
                        DateTime[] array = new DateTime[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.Double[]")
                    {
                        var objArray = (object[])value;
                        double[] array = new double[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.Byte[]")
                    {
                        var objArray = (object[])value;
                        byte[] array = new byte[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                        
                    if (conversionType.FullName == "System.Boolean[]")
                    {
                        var objArray = (object[])value;
                        bool[] array = new bool[objArray.Length];
                        objArray.CopyTo(array, 0);
                        return array;
                    }
                }

                // Unhandled array element types and non-array targets fall through to here and
                // return the input unchanged.
                return value;
            }
        }

        /// <summary>
        /// Gets the type from the given type name.
        /// </summary>
        /// <param name="typeName">Name of the type to return.</param>
        /// <returns>Actual type which corresponds to the given type name.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static Type GetTypeFromTypeName(string typeName)
        {
            ArgumentValidator.ValidateForNotNull("typeName", typeName);
            // Lower-casing is safe because Type.GetType below is called with ignoreCase set to
            // true.
            string tName = typeName.ToLower(CultureInfo.InvariantCulture);
            // The prefix is removed before the switch so that "System.Int32" and "int32" map to
            // the same case.
            tName = tName.StartsWith("system.", StringComparison.OrdinalIgnoreCase) ? tName.Remove(0, 7) : tName;
            // Unlisted names keep their lowered form; for example "guid" is looked up as "guid"
            // and is not found, so null is returned.
            switch (tName)
            {
                case "string":
                case "string?":
                    tName = "system.string";
                    break;

                case "short?":
                case "int16?":
                case "short":
                case "int16":
                    tName = "system.int16";
                    break;

                case "int32?":
                case "int32":
                case "int":
                case "int?":
                    tName = "system.int32";
                    break;

                case "boolean":
                case "bool?":
                case "bool":
                case "boolean?":
                    tName = "system.boolean";
                    break;

                case "array[]":
                    tName = "system.array[]";
                    break;

                case "int64?":
                case "int64":
                case "long?":
                case "long":
                    tName = "system.int64";
                    break;

                case "single":
                case "single?":
                    tName = "system.single";
                    break;

                case "double":
                case "double?":
                    tName = "system.double";
                    break;

                case "decimal":
                case "decimal?":
                    tName = "system.decimal";
                    break;

                case "datetime":
                case "datetime?":
                    tName = "system.datetime";
                    break;

                // Unlike most cases here, "byte?" and "object?" have no mapping and give null.
                case "byte":
                    tName = "system.byte";
                    break;

                case "object":
                    tName = "system.object";
                    break;

                case "uint16":
                    tName = "System.UInt16";
                    break;

                case "uint32":
                    tName = "System.UInt32";
                    break;

                case "uint64":
                    tName = "System.UInt64";
                    break;
            }

            // The arguments request no exception on failure and case-insensitive matching, so an
            // unknown name returns null. Nullable names map to the non-nullable type; for example
            // "int?" gives Int32.
            return Type.GetType(tName, false, true);
        }

        /// <summary>
        /// Returns true if the data type represents as a boolean type.
        /// </summary>
        /// <param name="dataType">data type to be checked for a boolean</param>
        /// <returns>true if the data type represents the boolean </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "It is required")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static bool IsBooleanType(string dataType)
        {
            ArgumentValidator.ValidateForNotNull("dataType", dataType);

            bool isSimpleType = false;

            // As in IsSimpleType, the last character is removed when a "?" appears after the first
            // character.
            if (dataType.IndexOf("?", StringComparison.OrdinalIgnoreCase) > 0)
            {
                dataType = dataType.Remove(dataType.Length - 1, 1);
            }

            switch (dataType.ToLower(CultureInfo.InvariantCulture))
            {
                case "bool":
                case "system.bool":
                    isSimpleType = true;
                    break;

                case "boolean":
                case "system.boolean":
                    isSimpleType = true;
                    break;
            }

            return isSimpleType;
        }

        /// <summary>
        /// The is enum type.
        /// </summary>
        /// <param name="classType">
        /// The class type.
        /// </param>
        /// <param name="memberName">
        /// The member name.
        /// </param>
        /// <returns>
        /// The is enum type.
        /// </returns>
        public static bool IsEnumType(System.Type classType, string memberName)
        {
            ArgumentValidator.ValidateForNotNull("classType", classType);

            bool isFieldOrProperty = false;
            bool isEnum = false;

            // GetField and GetProperty find only public members by exact name; a null memberName
            // makes them throw ArgumentNullException.
            FieldInfo field = classType.GetField(memberName);
            if (field != null)
            {
                isFieldOrProperty = true;
            }

            if (isFieldOrProperty)
            {
                isEnum = field.FieldType.IsEnum;
            }
            else
            {
                // If the member is neither a public field nor a public property, GetProperty
                // returns null and the result is false.
                PropertyInfo property = classType.GetProperty(memberName);
                isEnum = property != null && property.PropertyType.IsEnum;
            }

            return isEnum;
        }

        /// <summary>
        /// Returns true if the string represents a boolean value of True or False.
        /// </summary>
        /// <param name="boolValue"> bool value to be derieved from</param>
        /// <returns>string bool value of True or False</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public static string GetBoolValue(string boolValue)
        {
            ArgumentValidator.ValidateForNotNull("boolValue", boolValue);

            bool isBooleanType = false;

            // Ignore case
            switch (boolValue.ToUpper(CultureInfo.InvariantCulture))
            {
                case "YES":
                case "TRUE":
                // "-1" is the true value here, and "1" is not listed, so "1" gives "False".
                case "-1":
                case "T":
                case "Y":
                    isBooleanType = true;
                    break;

                case "NO":
                case "FALSE":
                case "0":
                case "F":
                case "N":
                    isBooleanType = false;
                    break;
            }

            return isBooleanType ? "True" : "False";
        }
        #endregion ASSEMBLY METHODS
    }
}
