/*
 * Keeps an ordered list of strings and turns it into text. Duplicate-free adds compare
 * case-insensitively. The comma lists come in three forms: plain, single-quoted with doubled inner
 * quotes, or only the GUID-parsable entries prefixed with 0x. ConvertToObjectArray copies the
 * items into the first row of a two-row object array. Every method works on the inherited list, so
 * output follows insertion order.
 */
#region Header

#endregion

#region Using directives

using System;
using System.Runtime.Serialization;
using System.Text;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// A strongly typed collection which holds instances of the System.String
    
    /// type.
    /// </summary>
    [CollectionDataContract]
    public class StringCollection : BaseCollection<string>
    {
        #region Constructors

        public StringCollection() : base() { }

        public StringCollection(System.Collections.Generic.IEnumerable<string> collection)
            : base(collection)
        { }

        #endregion

        /// <summary>
        /// Finds a String item, based on its Name
        /// </summary>
        public string FindStringBasedOnName(string name)
        {
            // Uses an exact, case-sensitive match and returns the stored item, or null when none
            // matches.
            return Find(delegate(string tempName)
            {
                return tempName == name;
            });
        }

        public bool AddUniqueString(string item)
        {
            // The duplicate check ignores case, so once "Abc" is stored, adding "ABC" is rejected
            // and returns false.
            if (Find(delegate(string tempItem)
            {
                return string.Compare(tempItem, item, StringComparison.OrdinalIgnoreCase) == 0;
            }) == null)
            {
                Add(item);
                return true;
            }

            return false;
        }

        public void AddUniqueRange(System.Collections.Generic.IEnumerable<string> strings)
        {
            if (strings == null)
            {
                return;
            }

            // Each item goes through AddUniqueString, so duplicates inside the input are dropped
            // too, and the first spelling is kept.
            foreach (string s in strings)
            {
                AddUniqueString(s);
            }
        }

        public string GetCommaSeparatedValues(bool formatAsGuid)
        {
            if (Count == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            if (formatAsGuid)
            {
                foreach (string str in this)
                {
                    // Entries that do not parse as a GUID are skipped silently. A list holding one
                    // GUID string and "x" yields just "0x" plus that GUID.
                    if (Guid.TryParse(str, out _))
                    {
                        sb.Append("0x" + str);
                        sb.Append(",");
                    }
                }
            }
            else
            {
                foreach (string str in this)
                {
                    sb.Append(str);
                    sb.Append(",");
                }
            }

            // This is empty only when formatAsGuid is set and nothing parsed. Otherwise the
            // trailing comma is cut, so "a,b," becomes "a,b".
            if (sb.Length == 0)
            {
                return string.Empty;
            }

            return sb.ToString(0, sb.Length - 1);
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok")]
        public string GetCommaSeparatedStringValues()
        {
            StringBuilder sb = new StringBuilder();

            foreach (string str in this)
            {
                // for safety when processing "'"
                if (str.Contains("'"))
                {
                    // Doubling single quotes escapes them inside a quoted literal, so it's becomes
                    // 'it''s'.
                    var tmpStr = str.Replace("'", "''");
                    sb.Append("'" + tmpStr + "'");
                }
                else
                {
                    sb.Append("'" + str + "'");
                }
                sb.Append(",");
            }

            string result = sb.ToString();

            // Only an empty list ends without a comma, and then the result is an empty string.
            if (result.EndsWith(",", StringComparison.OrdinalIgnoreCase))
            {
                return sb.ToString(0, sb.Length - 1);
            }

            return result;
        }

        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body",
                         Justification = "ignored for porting")]
        public object ConvertToObjectArray()
        {
            // Only row 0 is filled, and row 1 stays null.
            object[,] objArray = new object[2, Count];
            short i = 0;

            foreach (string str in this)
            {
                objArray[0, i++] = str;
            }

            return objArray;
        }

        public string Join(string separator)
        {
            // Null items become empty text, as string.Join does.
            return string.Join(separator, ToArray());
        }
    }
}
