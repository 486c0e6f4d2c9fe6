/*
 * Compares two objects property by property through reflection and returns false at the first
 * difference found. Public, non-indexed instance properties not named in the ignore list are read
 * from both objects. Comparable and value-type values are matched with CompareTo and Equals, with
 * DateTime values checked only to the second. Enumerable values go to AreCollectionsEqual, and
 * other class or interface values recurse into AreObjectsEqual, passing the same ignore list down
 * so a name is skipped at every nesting level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.CEBPM.DataLayer.Implementation
{
    internal static class ObjectsComparer
    {
        /// <summary>
        /// Compare two objects
        /// </summary>
        /// <typeparam name="T">Type of objects which should be compared</typeparam>
        /// <param name="objA">Object A</param>
        /// <param name="objB">Object B</param>
        /// <param name="ignoreList">List of properties, which shouldn't be used in comparing</param>
        /// <returns>True, if all comparing values are equal, otherwise - false</returns>
        public static bool AreObjectsEqual<T>(T objA, T objB, params string[] ignoreList) where T : class
        {
            // Two nulls count as equal; a single null makes the result false.
            if ((objA == null) || (objB == null))
            {
                return object.Equals(objA, objB);
            }

            // Properties come from objA's runtime type, not T, so subclass properties are
            // included, and objB is read through the same PropertyInfo objects.
            var type = objA.GetType();
            var ignore = ignoreList.ToList();
            
            foreach (var prop in type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                if (ignore.Contains(prop.Name) || (prop.GetIndexParameters().Length > 0))
                {
                    continue;
                }

                // Each property is read through its own PropertyInfo. Indexers need an index and are
                // skipped.
                var propertyValueA = prop.GetValue(objA, null);
                var propertyValueB = prop.GetValue(objB, null);

                // A property that is null on both sides matches; null on only one side is a
                // difference.
                if ((propertyValueA == null) && (propertyValueB == null))
                {
                    continue;
                }

                if ((propertyValueA == null) || (propertyValueB == null))
                {
                    return false;
                }

                // checking types of properties
                if (CanBeDirectlyCompared(prop.PropertyType))
                {
                    if (!AreValuesEqual(propertyValueA, propertyValueB))
                    {
                        return false;
                    }
                    
                    continue;
                }
                
                // Strings are IComparable and were handled above, so only non-comparable
                // enumerables reach this branch. Their items are compared in order.
                if (typeof(IEnumerable).IsAssignableFrom(prop.PropertyType))
                {
                    var collectionA = from object collItem in (IEnumerable)propertyValueA
                                      select collItem;
                    var collectionB = from object collItem in (IEnumerable)propertyValueB
                                      select collItem;

                    if (!AreCollectionsEqual(collectionA, collectionB, ignoreList))
                    {
                        return false;
                    }

                    continue;
                }

                if (prop.PropertyType.IsClass || prop.PropertyType.IsInterface)
                {
                    // The declared type may be object or an interface while the runtime value is
                    // comparable. In that case the runtime types must match exactly, so a boxed
                    // int 5 and a boxed long 5 differ.
                    if (CanBeDirectlyCompared(propertyValueA.GetType()) || CanBeDirectlyCompared(propertyValueB.GetType()))
                    {
                        if ((propertyValueA.GetType() != propertyValueB.GetType()) || !AreValuesEqual(propertyValueA, propertyValueB))
                        {
                            return false;
                        }

                        continue;
                    }

                    if (!AreObjectsEqual(propertyValueA, propertyValueB, ignoreList))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Both sequences are counted first, which enumerates each one fully. Items are then
        /// matched pairwise by position, so the same items in a different order are unequal.
        /// </summary>
        public static bool AreCollectionsEqual(IEnumerable<object> collectionA, IEnumerable<object> collectionB, params string[] ignoreList)
        {
            var lengthA = collectionA.Count();
            var lengthB = collectionB.Count();

            if (lengthA != lengthB)
            {
                return false;
            }

            // Two empty sequences are equal.
            if (lengthA == 0)
            {
                return true;
            }

            // The first non-null item's type decides the comparison for the whole collection.
            // Collections of mixed types are compared using that one choice.
            var firstItemType = (collectionA.FirstOrDefault(item => item != null) ?? new object()).GetType();

            // compare the entire sequence
            if (CanBeDirectlyCompared(firstItemType))
            {
                // Comparable items are matched with Equals, except DateTime pairs, which are
                // matched to the second.
                return collectionA.Zip(collectionB, (a, b) => (a is DateTime && b is DateTime) ? AreValuesEqual(a, b) : object.Equals(a, b)).All(equal => equal);
            }

            // Each enumerator is advanced once so Current holds the first item. Equal lengths keep
            // both in step. If every item is null, the fallback type is object, which is not
            // directly comparable, so the nulls are compared here and match.
            var etA = collectionA.GetEnumerator();
            var etB = collectionB.GetEnumerator();
            etA.MoveNext();
            etB.MoveNext();

            for (int i = 0; i < lengthA; i++)
            {
                var itemA = etA.Current;
                var itemB = etB.Current;

                // Null pairs are settled by the null check at the top of AreObjectsEqual.
                if (!AreObjectsEqual(itemA, itemB, ignoreList))
                {
                    return false;
                }

                etA.MoveNext();
                etB.MoveNext();
            }

            return true;
        }

        /// <summary>
        /// Compares calendar fields without rounding, so 10:15:30.200 equals 10:15:30.900, but
        /// 10:15:30.999 differs from 10:15:31.000.
        /// </summary>
        private static bool AreDatesEqual(DateTime dateA, DateTime dateB)
        {
            // need to skip ms, μs, θs, because of loss of precision in DB
            return object.Equals(dateA.Year, dateB.Year)
                && object.Equals(dateA.Month, dateB.Month)
                && object.Equals(dateA.Day, dateB.Day)
                && object.Equals(dateA.Hour, dateB.Hour)
                && object.Equals(dateA.Minute, dateB.Minute)
                && object.Equals(dateA.Second, dateB.Second);
        }

        private static bool CanBeDirectlyCompared(Type type)
        {
            // Any struct qualifies even without IComparable, as do string and other IComparable
            // classes.
            return typeof(IComparable).IsAssignableFrom(type) || type.IsPrimitive || type.IsValueType;
        }

        private static bool AreValuesEqual<T>(T valueA, T valueB) where T : class
        {
            // Two DateTime values are compared as dates, only down to the second.
            if ((valueA is DateTime) && (valueB is DateTime))
            {
                return AreDatesEqual((DateTime)(object)valueA, (DateTime)(object)valueB);
            }

            var comparableA = valueA as IComparable;

            // The values must both compare as zero and satisfy Equals to count as equal.
            if ((comparableA != null) && (comparableA.CompareTo(valueB) != 0))
            {
                return false;
            }

            return object.Equals(valueA, valueB);
        }
    }
}
