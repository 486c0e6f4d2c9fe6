/*
 * Moves layout rectangles between cells, table rows and Border values, computes the bounding box
 * enclosing a set of words, and joins word texts with spaces.
 */
using Galtarix.CEBPM.DataLayer.Api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    internal static class WordHelper
    {
        public static void AssignBorder(this ICellBaseData cell, Border border) {
            cell.Left = border.Left;
            cell.Top = border.Top;
            cell.Width = border.Width;
            cell.Height = border.Height;
        }

        public static Border GetBorder(ITableRow row)
        {
            return new Border(row.Left, row.Top, row.Width, row.Height);
        }

        /// <summary>
        /// Takes the smallest left and top and the largest right and bottom edges; for example,
        /// words (10,5,20,8) and (40,6,10,8) give Border(10,5,40,9).
        /// </summary>
        public static Border GetBorder(IEnumerable<ICellBaseData> words)
        {
            int left = int.MaxValue;
            int top = int.MaxValue;
            int right = 0;
            int bottom = 0;

            foreach (var w in words)
            {
                if (w.Width == 0 || w.Height == 0)
                {   // It means this row is an artificially generated row that has all words with empty coordinates 
                    continue;
                }

                left = Math.Min(left, w.Left);
                top = Math.Min(top, w.Top);
                right = Math.Max(right, w.Left + w.Width);
                bottom = Math.Max(bottom, w.Top + w.Height);
            }

            int width = right - left;
            int height = bottom - top;

            // With no input, or every word skipped, left stays int.MaxValue and right stays 0, so
            // the width is negative and a zero border is returned.
            if (width <= 0 || height <= 0)
            {
                return new Border(0, 0, 0, 0);
            }

            return new Border(left, top, width, height);
        }

        public static string GetText(IList<IWord> words)
        {
            // A null list gives an empty string rather than throwing.
            return words != null ? String.Join(" ", words.Select(w => w.Text)) : String.Empty;
        }
    }
}
