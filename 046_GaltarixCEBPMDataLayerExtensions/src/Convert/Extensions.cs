/*
 * Extension helpers for the conversion code: a check for documents lacking page binaries, and a
 * pair of helpers that turn a cell's word associations into a semicolon-terminated id string and
 * parse such a string back into integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal static class Extensions
    {
        private static readonly string SemiColon = ";";

        /// <summary>
        /// Returns true if the document has no source file and either has no pages or any page has a source file that is null.
        /// </summary>
        /// <param name="document">The document to be checked.</param>
        /// <returns>True if page binaries are missing.</returns>
        internal static bool HasMissingPageBinaries(this IDocument document)
        {
            if (document.SourceFile == null)
            {
                if (document.Pages.Any())
                {
                    return document.Pages.Any(page => page.SourceFile == null);
                }

                return true;
            }

            return false;
        }

        internal static string ToIdString(this ICellData cellData, Representation representation)
        {
            if (cellData == null)
            {
                throw new ArgumentNullException("cellData");
            }

            // A null representation yields an empty id string rather than an error; otherwise the
            // string is built from the cell's word associations.
            if (representation == null)
            {
                return string.Empty;
            }

            return cellData.GetOcrWordAssociations().ToIdString();
        }

        /// <summary>
        /// Joins ids with ";" and adds a trailing ";" when anything was written: {3, 7} gives
        /// "3;7;", an empty sequence gives "".
        /// </summary>
        internal static string ToIdString(this IEnumerable<int> enumerable)
        {
            var idString = string.Join(SemiColon, enumerable);
            if (!string.IsNullOrEmpty(idString))
            {
                idString += SemiColon;
            }

            return idString;
        }

        /// <summary>
        /// Reverses ToIdString: empty entries and entries that are not integers are dropped, so
        /// "3;x;7;" gives [3, 7] and "" gives an empty list.
        /// </summary>
        internal static List<int> ToIdList(this string wordIds)
        {
            List<int> list = new List<int>();
            foreach (string element in wordIds.Split(SemiColon.ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                int current;
                if (int.TryParse(element, out current))
                {
                    list.Add(current);
                }
            }

            return list;
        }
    }
}
