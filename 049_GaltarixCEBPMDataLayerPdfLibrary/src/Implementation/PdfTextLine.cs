/*
 * Holds the words of one text line, kept in ascending Left order as they are inserted, and a
 * bounding rectangle that is recomputed from all words after every change. The extractor builds
 * lines incrementally through InsertWord and later rebuilds merged lines through the word-list
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary.Implementation
{
    [System.Diagnostics.DebuggerDisplay("Line: {" + nameof(GetTextLineString) + "()}")]
    internal class PdfTextLine : IPdfTextLine
    {
        private readonly List<IPdfWord> _words = new List<IPdfWord>();
        /// <summary>
        /// Stays all zero for a line made by the parameterless constructor until its first
        /// InsertWord.
        /// </summary>
        private Rectangle _bounds;

        public PdfTextLine()
        {
        }

        public PdfTextLine(IEnumerable<IPdfWord> words)
        {
            _words.AddRange(words);
            _bounds = CalculateLineBoundaries(_words);
        }

        #region IPdfTextLine

        public int Left => _bounds.Left;

        public int Top => _bounds.Top;

        public int Width => _bounds.Width;

        public int Height => _bounds.Height;

        [System.Diagnostics.DebuggerDisplay("Count = {Words.Count}")]

        public ICollection<IPdfWord> Words => _words.AsReadOnly();

        #endregion

        /// <summary>
        /// Union of the word boxes, e.g. words (10,5,20,8) and (40,6,15,8) give left 10, top 5,
        /// right 55, bottom 14, so Rectangle(10,5,45,9); the extractor also uses it to bound
        /// compound words.
        /// </summary>
        internal static Rectangle CalculateLineBoundaries(IEnumerable<IPdfWord> words)
        {
            var left = int.MaxValue;
            var top = int.MaxValue;
            var right = 0;
            var bottom = 0;

            foreach (var word in words)
            {
                left = Math.Min(left, word.Left);
                top = Math.Min(top, word.Top);
                right = Math.Max(right, word.Left + word.Width);
                bottom = Math.Max(bottom, word.Top + word.Height);
            }

            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Keeps words ordered by Left: a new word goes before the first word with a strictly
        /// larger Left, so one with an equal Left lands after the existing ones; the bounds are
        /// then rebuilt from all words.
        /// </summary>
        internal void InsertWord(IPdfWord word)
        {
            // If the word is beyond the end of the line we just add it here
            if (word.Left >= Left + Width || _words.Count == 0)
            {
                _words.Add(word);
            }
            else
            {
                var i = 0;
                for (; i < _words.Count; i++)
                {
                    // Else, if we find the word that starts right after, insert there
                    if (word.Left >= _words[i].Left)
                    {
                        continue;
                    }

                    _words.Insert(i, word);
                    break;
                }

                // Reached only when no existing word had a larger Left.
                if (i == _words.Count)
                {
                    _words.Add(word);
                }
            }

            _bounds = CalculateLineBoundaries(_words);
        }

    // Used by the DebuggerDisplay
    private string GetTextLineString()
    {
      // Aggregate without a seed needs at least one word; texts are joined with single spaces.
      var lineText = Words
            .Select(w => w.Text)
            .Aggregate((t1,
                        t2) => string.Format( CultureInfo.InvariantCulture, "{0} {1}", t1, t2));
      return lineText;
    }
  }
}
