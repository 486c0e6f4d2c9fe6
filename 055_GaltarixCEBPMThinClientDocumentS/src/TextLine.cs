using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using DLApi = Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Represents text line object
    /// </summary>
    [Serializable]
    [DataContract]
    public class TextLine : Layout
    {
        #region Data Members

        /// <summary>
        /// Gets or sets text for current line
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets words collection of current line
        /// </summary>
        public IList<Word> Words { get; set; }

        /// <summary>
        /// Gets page index from which token expression was found
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// User defined properties.
        /// </summary>
        public string StringTag { get; set; }

        /// <summary>
        /// Index of this text line in a list of text lines.
        /// </summary>
        public int LineIndex { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// TextLine constructor
        /// </summary>
        /// <param name="text">Text of current line</param>
        /// <param name="words">Words of current line</param>
        /// <param name="stringTag">User defined properties</param>
        /// <param name="height">Height of line area</param>
        /// <param name="width">Width of line area</param>
        /// <param name="left">Left position of line area</param>
        /// <param name="top">Top position of line area</param>
        /// <param name="pageIndex">Index of a page, where line is found</param>
        public TextLine(string text, IList<Word> words, string stringTag, int height, int width, int left, int top, int pageIndex)
            : base(height, width, left, top)
        {
            // The base constructor has already stored the line area before these assignments run.
            StringTag = stringTag;
            Text = text;
            Words = words;
            // LineIndex is not set here, so it stays zero until a caller assigns the line's
            // position in its list.
            PageIndex = pageIndex;
        }

        /// <summary>
        /// Converts DL text line to TC text line object
        /// </summary>
        /// <param name="dlTextLine">Text line from DL</param>
        /// <param name="pageIndex">Index of a page, where word is found</param>
        internal TextLine(DLApi.ITextLine dlTextLine, int pageIndex) : this(dlTextLine.Text, ToWords(dlTextLine.Words, pageIndex), dlTextLine.StringTag, dlTextLine.Height, dlTextLine.Width, dlTextLine.Left, dlTextLine.Top, pageIndex) { PageIndex = pageIndex; }


        /// <summary>
        /// Creates TC words from DL words
        /// </summary>
        /// <param name="dlWords">Words from DL</param>
        /// <param name="pageIndex">Index of a page where line is found</param>
        /// <returns>IList of TC words</returns>
        internal static IList<Word> ToWords(DLApi.IReadOnlyCollection<DLApi.IWord> dlWords, int pageIndex)
        {
            // A new list is always returned, so callers get an empty list rather than null when
            // the data layer has no words.
            IList<Word> words = new List<Word>();

            if (dlWords != null)
            {
                // The counter restarts at zero for every line, so IndexInTextLine is the position
                // within this line only; three words give 0, 1 and 2.
                int i = 0;
                foreach (DLApi.IWord dlWord in dlWords)
                {
                    // Every word takes the page index of its line, not a value of its own from the
                    // data layer.
                    words.Add(new Word(dlWord) { PageIndex = pageIndex, IndexInTextLine = i++ });
                }
            }
            return words;
        }

        #endregion
    }
}
