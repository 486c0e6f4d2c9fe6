/*
 * Static string helpers with no shared state: a character test for operators and whitespace, GUID
 * formatting into a "0x" hex form, escaping for quotes, backslashes, SQL literals and CSV fields,
 * regex-based cleanup and quote-aware replacement, web path mapping, and UnFormat, which recovers
 * the values that a composite format string such as "{0}-{1}" placed into a text. Each method
 * works on its own inputs, except FormatGuidForAnyFormat, which parses first and then passes the
 * result to FormatGuid. Only GetWebPhysicalPath needs a current HTTP request.
 */
namespace DalsaTix.Common.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Web;
    using Agility.Common;
    using Agility.Common.Validation;

    // CLASS IS STATIC SO SUPPRESSING REDUNDANT DOCUMENTATION RULES
    #pragma warning disable 1591
    public static class StringHelper
    {
        /// <summary>
        /// Validates whether character passed is valid operator supported by clarity for space.
        /// </summary>
        /// <param name="character">Character whose validity needs to be verified.</param>
        /// <returns>True if valid, false if not valid.</returns>
        public static bool ValidOperatorOrSpace(char character)
        {
            bool validOperatorOrSpace = false;
            character = Char.ToUpper(character, CultureInfo.InvariantCulture);
            // Returns true for line feed, carriage return, space and a fixed set of operator and
            // bracket characters; tab and every other character fall through to false.
            switch (character)
            {
                case '\n':
                case '\r':
                case ' ':
                case '!':
                case '(':
                case ')':
                case '*':
                case '+':
                case '-':
                case '/':
                case '<':
                case '=':
                case '>':
                case '\\':
                    validOperatorOrSpace = true;
                    break;
            }

            return validOperatorOrSpace;
        }

        public static string FormatGuid(string guidToFormat)
        {
            // Prepends "0x" without checking the input, so any text, including an empty string,
            // comes back prefixed.
            guidToFormat = "0x" + guidToFormat;
            return guidToFormat;
        }

        /// <summary>
        /// format a guid in any format accepted by System.Guid calss i.e. xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx, "{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}", "{emb23680-877f-11d2-98de-00600832db4a}"
        /// Output Format: 0x11111238ed4f44f1a2a83bf6ea96dd20
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public static string FormatGuidForAnyFormat(string guidInAnyFormat)
        {
            // The Guid constructor accepts the hyphenated, braced and other standard layouts and
            // throws FormatException otherwise; "N" then gives 32 lowercase hex digits without
            // separators, so the result is always 34 characters.
            return FormatGuid(new Guid(guidInAnyFormat).ToString("N"));
        }

        public static bool ValidAlpha(char character)
        {
            bool validAlpha = false;
            // Char.IsLetter also accepts non-ASCII letters; digits return false, which suits a
            // test for the first character of an identifier.
            if (Char.IsLetter(character) || character == '_')
            {
                validAlpha = true;
            }

            return validAlpha;
        }

        public static string GetDuplicateName(string name, short duplicateNumber, short maxNameLength)
        {
            string duplicateNameFormat = Strings.GetString(StringName.DuplicateNameFormat);
            // The resource format receives the number as {0} and the name as {1}; their order in
            // the output depends on that resource text.
            string modifiedName = string.Format(CultureInfo.InvariantCulture, duplicateNameFormat, duplicateNumber, name);
            if (modifiedName.Length > maxNameLength)
            {
                // Truncation keeps the leading characters, so whatever the format puts at the end
                // is cut first: a 14-character result with maxNameLength 10 loses its last 4
                // characters. A negative maxNameLength makes Substring throw.
                modifiedName = modifiedName.Substring(0, maxNameLength);
            }

            return modifiedName;
        }

        public static bool CompareStrings(this string value, string valueToCompareWith)
        {
            bool flag = false;
            // String.Compare treats two nulls as equal and a null as less than any string, so as
            // an extension this also returns true when both sides are null.
            if (String.Compare(value, valueToCompareWith, StringComparison.OrdinalIgnoreCase) == 0)
            {
                flag = true;
            }

            return flag;
        }

        public static string StripXmlNamespaces(string xml)
        {
            // Matches both default and prefixed declarations with double-quoted values, e.g. <a
            // xmlns:x="u"> becomes <a >; element and attribute prefixes are left in place, and
            // single-quoted declarations are not matched.
            const string XmlnsRegexString = @"xmlns(:\w+)?=""[^""]*""";
            return Regex.Replace(xml, XmlnsRegexString, String.Empty);
        }

        // this returns the actual physical path of the given path, which is helpful if the web application is hosted on virtual directory
        public static string GetWebPhysicalPath(string path)
        {
            // HttpContext.Current is null outside a request, so calling this from a background
            // thread throws NullReferenceException.
            return HttpContext.Current.Server.MapPath(path);
        }

        public static string ReplaceScriptAndIgnoreQuotes(string script, string pattern, string replaceWith)
        {
            string replaceBracket = string.Empty;

            // The capture group makes Regex.Split keep each double-quoted run as its own entry;
            // for a + "a" + a the entries are "a + ", "\"a\"" and " + a". The lazy match pairs
            // each quote with the next one on the same line.
            var strSplit = Regex.Split(script, @"("".*?"")");

            // With no quotes Split returns a single entry, so the plain replacement below handles
            // that case.
            if (strSplit.Length > 1)
            {
                for (int index = 0; index < strSplit.Length; index++)
                {
                    // Quoted entries are copied unchanged, so replacing "a" with "b" in the
                    // example gives b + "a" + b.
                    if (strSplit[index].Trim().StartsWith("\"", StringComparison.OrdinalIgnoreCase))
                    {
                        replaceBracket += strSplit[index];
                        continue;
                    }
                    else
                    {
                        replaceBracket += Regex.Replace(strSplit[index], pattern, replaceWith);
                    }
                }

                return replaceBracket;
            }

            return Regex.Replace(script, pattern, replaceWith);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "this ")]
        public static string EscapeSpecialCharacters(string stringToEscapeSpecialCharacters)
        {
            char[] specialCharacters = { '"', '\\' };

            if (!string.IsNullOrEmpty(stringToEscapeSpecialCharacters) && stringToEscapeSpecialCharacters.IndexOfAny(specialCharacters) != -1)
            {
                // Backslashes are doubled before quotes are escaped; reversing the order would
                // double the backslash just added in front of each quote. Example: a"b\ becomes
                // a\"b\\.
                stringToEscapeSpecialCharacters = stringToEscapeSpecialCharacters.Replace(@"\", @"\\");
                stringToEscapeSpecialCharacters = stringToEscapeSpecialCharacters.Replace("\"", "\\\"");
            }

            return stringToEscapeSpecialCharacters;
        }

        public static string EscapeSqlCharacters(this string value)
        {
            char[] specialCharacters = { '\'' };

            if (!string.IsNullOrEmpty(value) && value.IndexOfAny(specialCharacters) != -1)
            {
                // Doubling single quotes keeps the text inside a SQL string literal: it's becomes
                // it''s.
                value = value.Replace("'", "''");
            }

            return value;
        }

        public static string ReplaceSpecialCharacters(string input)
        {
            // Each listed punctuation character is removed, so "a.b,c" becomes "abc"; letters,
            // digits, spaces, hyphens and underscores remain. Regex.Replace throws on null input.
            Regex regexreplace = new Regex(@"[\\\/:*?""<>#%|&'$(){}\]~.,;!€\^£+]");
            return regexreplace.Replace(input, string.Empty);
        }

        public static string HtmlDecode(string value)
        {
            return HttpUtility.HtmlDecode(value);
        }

        /// <summary>
        /// To format product database version required for download product documentation.
        /// </summary>
        /// <param name="databaseVersion">The database version.</param>
        /// <returns>Formatted product database version.</returns>
        public static string FormatProductDatabaseVersion(string databaseVersion)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("databaseVersion", databaseVersion);
            // Expects at least four dot-separated numeric parts; fewer parts throw
            // IndexOutOfRangeException, and non-numeric parts throw from Convert.ToInt64.
            string[] databaseVersionArray = databaseVersion.Split('.');
            databaseVersion = databaseVersionArray[0] + "." + databaseVersionArray[1];
            if (Convert.ToInt64(databaseVersionArray[3], CultureInfo.InvariantCulture) > 0)
            {
                databaseVersion += "." + databaseVersionArray[2] + "." + databaseVersionArray[3];
            }
            else if (Convert.ToInt64(databaseVersionArray[2], CultureInfo.InvariantCulture) > 0)
            {
                databaseVersion += "." + databaseVersionArray[2];
            }

            return databaseVersion;
        }

        /// <summary>
        /// To format value for csv file.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>formatted string for csv file.</returns>
        public static string FormatValueForCSV(string value)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("value", value);
            string formattedValue = string.Empty;
            // Quotes are doubled before the check, so any quote in the value also causes wrapping.
            // Line breaks also cause wrapping.
            value = value.Replace("\"", "\"\"");
            // Example: a"b becomes "a""b", and 1,5 becomes "1,5".
            if (value.Contains(",") || value.Contains("\"") || value.Contains("\n") || value.Contains("\r"))
            {
                formattedValue = "\"" + value + "\"";
            }
            else
            {
                formattedValue = value;
            }

            return formattedValue;
        }

        /// <summary>
        /// Unformat(s)=d1
        /// </summary>
        /// <param name="original">Original string</param>
        /// <param name="formatText">Format mask</param>
        /// <returns>Dictionary with format items and values</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "Supress")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is not neaded instaed orignalstring is returned back")]
        public static Dictionary<Int32, String> UnFormat(String original, String formatText)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("original", original);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formatText", formatText);

            Dictionary<Int32, String> output = new Dictionary<Int32, String>();

            try
            {
                // Holds the index just past a '}' while the pieces are being split.
                Int32 curChar = -1;

                List<String> textArr = new List<String>(formatText.Split('{'));
                // Each piece is split after its '}' so placeholders and literals sit in separate
                // entries. The loop runs from the end so that Insert never shifts a piece not yet
                // visited. A piece that has no '}' or ends with '}' is skipped and stays unsplit.
                for (Int32 i = textArr.Count - 1; i >= 0; i--)
                {
                    curChar = textArr[i].IndexOf('}') + 1;
                    if (curChar <= 0 || textArr[i].Length - curChar <= 0)
                    {
                        continue;
                    }

                    textArr.Insert(i + 1, textArr[i].Substring(curChar, textArr[i].Length - curChar));
                    textArr[i] = textArr[i].Substring(0, curChar);
                }

                // From here curChar is the read position in original; literal pieces advance it by
                // their own length and are otherwise not checked against the text.
                curChar = 0;
                for (Int32 j = 0; j < textArr.Count; j++)
                {
                    // A piece with no '}' is a literal. For "{0}-{1}" the list is "", "0}", "-",
                    // "1}", so "-" moves the position by 1.
                    if (textArr[j].IndexOf('}') < 0)
                    {
                        curChar += textArr[j].Length;
                        continue;
                    }

                    Int16 itemNo;
                    if (textArr[j].IndexOf(':') < 0)
                    {
                        // The item number is the text before '}', or before ':' when a format spec
                        // follows, so "{0:d2}" yields item 0. A non-numeric number throws and ends
                        // in the catch below.
                        itemNo = Convert.ToInt16(textArr[j].Substring(0, textArr[j].IndexOf('}')), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        itemNo = Convert.ToInt16(textArr[j].Substring(0, textArr[j].IndexOf(':')), CultureInfo.InvariantCulture);
                    }

                    if (!output.ContainsKey(itemNo))
                    {
                        String itemTxt;
                        // A placeholder's value runs up to the next piece, found
                        // case-insensitively; with original "12-34", item 0 reads up to the "-" at
                        // index 2, giving "12".
                        if (textArr.Count > j + 1)
                        {
                            if (original.Length <= curChar)
                            {
                                // When the text runs out before a placeholder, parsing stops and
                                // only the items read so far are returned.
                                break;
                            }

                            // If the next piece is not found, IndexOf returns -1, the length goes
                            // negative, Substring throws, and the catch returns the original text
                            // under key 0.
                            itemTxt = original.Substring(curChar, original.IndexOf(textArr[j + 1], curChar, StringComparison.OrdinalIgnoreCase) - curChar);
                        }
                        else
                        {
                            // The last placeholder takes the rest of the text: item 1 in the
                            // example gets "34".
                            itemTxt = original.Substring(curChar, original.Length - curChar);
                        }

                        output.Add(itemNo, itemTxt);
                        curChar += itemTxt.Length;
                    }
                    else
                    {
                        // A repeated item number is not read again; the position skips the length
                        // of its first value.
                        curChar += output[itemNo].Length;
                    }
                }

                // A format with no placeholders gives no items, so the whole original text is
                // returned as item 0.
                if (output.Count == 0)
                {
                    output.Add(0, original);
                }
            }
            catch
            {
                // Any failure discards partial results, so callers get either a full parse or the
                // single original-text entry.
                output = new Dictionary<Int32, String>();
                output.Add(0, original);
            }

            return output;
        }
    }
    #pragma warning restore 1591
}
