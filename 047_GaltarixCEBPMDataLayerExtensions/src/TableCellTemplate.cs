/*
 * Describes one column cell of the template row: the words it held, their border, the share of
 * digit characters, and the line offset and line count a matching cell may occupy.
 * TableRowTemplate fills it with SetWords, may widen it with SetWidth, raises MaximumNumberOfLines
 * from other rows and only then calls CalculateLineSpan. TableInterpolation uses OverlapsWithWord
 * to pick words by horizontal position and CellTypeMatches to compare digit ratios.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    [DebuggerDisplay("StartLine = {StartLineOffset}, MaxLines = {MaximumNumberOfLines}, ColumnIndex={ColumnIndex}, NumericRatio={NumericRatio}, Border {Border}, Text = {WordsText}")]
    internal class TableCellTemplate
    {
        /// <summary>
        /// Defaults describe a one-line cell starting on the row's first line, with a digit ratio
        /// of zero.
        /// </summary>
        public TableCellTemplate()
        {
            StartLineOffset = 0;
            MaximumNumberOfLines = 1;
            NumericRatio = 0.0;
        }

        public ReadOnlyCollection<IWord> Words { get; private set; }
        public int StartLineOffset { get; set; }
        public int MaximumNumberOfLines { get; set; }
        public string ColumnId { get; set; }
        public Border Border { get; private set; }
        public int ColumnIndex { get; set; }
        public double NumericRatio { get; private set; }
        public string WordsText { get; private set; }

        /// <summary>
        /// Calculates StartLineOffset and MaximumNumberOfLines
        /// </summary>
        public void CalculateLineSpan(int templateStartLine)
        {
            if (Words == null || Words.Count == 0)
            {
                return;
            }
            StartLineOffset = int.MaxValue;
            var maxOffset = int.MinValue;
            foreach (IWord w in Words)
            {
                var temp = w.LineIndex - templateStartLine;
                if (temp < StartLineOffset)
                {
                    StartLineOffset = temp;
                }
                if (temp > maxOffset)
                {
                    maxOffset = temp;
                }
            }
            // Span is measured from the smallest to the largest offset, so it does not depend on
            // word order. Words on offsets 2 then 0 give a span of 3.
            var maxLines = maxOffset - StartLineOffset + 1;
            // Math.Max keeps a larger count already set by CalculateMaximumTemplateCellHeights,
            // which runs before this method.
            MaximumNumberOfLines = Math.Max(MaximumNumberOfLines, maxLines);
        }

        public void SetWords(List<IWord> words)
        {
            // On null or empty input only Border is reset to a zero box; Words, WordsText and
            // NumericRatio keep their values, so on a new template Words stays null.
            if (words == null || words.Count == 0)
            {
                Border = new Border(0, 0, 0, 0);
                return;
            }
            Words = words.AsReadOnly();
            NumericRatio = GetNumericRatio(words);
            WordsText = WordHelper.GetText(words);
            Border = WordHelper.GetBorder(words);
        }

        /// <summary>
        /// Keeps left, top and height and replaces only the width, so only the right edge moves.
        /// </summary>
        public void SetWidth(int width)
        {
            Border = new Border(Border.Left, Border.Top, width, Border.Height);
        }

        public bool OverlapsWithWord(IWord word)
        {
            // Vertical position is ignored; they overlap unless the border's right is less than
            // the word's left or the word's right is less than the border's left, so equal edges
            // still count as overlap.
            var wordRight = word.Left + word.Width;
           return !(Border.Right < word.Left || wordRight < Border.Left);
        }

        public bool CellTypeMatches(IList<IWord> words)
        {
            // Ratios must differ by less than 0.3, e.g. template 0.9 and candidate 0.7 match,
            // while 0.9 and 0.5 do not.
            var numericRatio = GetNumericRatio(words);
            return Math.Abs(NumericRatio - numericRatio) < 0.3;
        }

        private static double GetNumericRatio(IEnumerable<IWord> words)
        {
            // Joins word texts with spaces, then strips dots, commas, hyphens and the spaces, so
            // "1.234,-" becomes "1234" with ratio 1.0.
            var sb = new StringBuilder();
            foreach (var w in words)
            {
                if (sb.Length > 0)
                    sb.Append(" ");
                sb.Append(w.Text);
            }
            sb.Replace(".", string.Empty);
            sb.Replace(",", string.Empty);
            sb.Replace("-", string.Empty);
            sb.Replace(" ", string.Empty);
            // Nothing left, e.g. only "-" words, gives 0.5, which lies within 0.3 of any template
            // ratio between 0.2 and 0.8.
            if (sb.Length == 0)
            {
                return 0.5;
            }

            // A single remaining "l" or "|" counts as the digit 1, so such a cell scores 1.0
            // instead of 0; longer texts are not rewritten.
            if (sb.Length == 1)
            {
                sb.Replace("l", "1");
                sb.Replace("|", "1");
            }

            // Digits divided by remaining characters, e.g. "12ab" gives 2 / 4 = 0.5.
            return sb.ToString().Count(char.IsDigit)/(double) sb.Length;
        }
    }
}
