/*
 * Fills a template by replacing each "[name]" tag with the value that a per-tag delegate extracts
 * from the given object. Format walks the whole map. For each tag present in the template, it
 * calls the delegate once and replaces every occurrence of the tag through string.Replace.
 */
using System;
using System.Collections.Generic;

namespace Galtarix.ApAgility.Model
{
    public class TaggedStringFormator<T>
    {
        private readonly IDictionary<string, Func<T, object>> mapTagNamesToProperties;

        public TaggedStringFormator(IDictionary<string, Func<T, object>> mapTagNamesToProperties)
        {
            this.mapTagNamesToProperties = mapTagNamesToProperties;
        }

        public string Format(string format, T parameter)
        {
            string result = format;
            foreach (KeyValuePair<string, Func<T, object>>  kvPair in mapTagNamesToProperties)
            {
                // Presence is tested against the original template while replacements build up in
                // result, so a tag that appears only inside a substituted value is left as
                // written.
                if (TagExists(format, kvPair.Key))
                {
                    // A null value puts back the bare tag name: with {"Vendor": v => null}, "Pay
                    // [Vendor]" becomes "Pay Vendor".
                    object value = kvPair.Value(parameter) ?? kvPair.Key;
                    result = ReplaceTag(result, kvPair.Key, value);
                }
            }

            return result;
        }

        #region Implementation
        private string GetTagFormat(string tagName)
        {
            return $"[{tagName}]";
        }

        private bool TagExists(string format, string tag)
        {
            string tagFormat = GetTagFormat(tag);
            return format.Contains(tagFormat);
        }

        private string ReplaceTag(string format, string tag, object value)
        {
            string valueToSet = value.ToString();
            string tagFormat = GetTagFormat(tag);
            return format.Replace(tagFormat, valueToSet);
        }
        #endregion
    }
}
