/*
 * Collects the words one template cell matched on a page and tracks the lowest and highest line
 * index they came from, so a row candidate can derive how many lines it covers. Words can later be
 * trimmed from the bottom when the next row candidate starts inside this one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    [DebuggerDisplay("Text = {WordHelper.GetText(Words)}, Border = {WordHelper.GetBorder(Words)}")]
    internal class TableCellCandidate
    {
        private readonly List<IWord> _words = new List<IWord>();

        /// <summary>
        /// Start and end begin at opposite extremes so the first added word sets both; with no
        /// words they stay at int.MaxValue and int.MinValue.
        /// </summary>
        public TableCellCandidate()
        {
            StartLineIndex = int.MaxValue;
            EndLineIndex = int.MinValue;
        }

        public int ColumnIndex { get; set; }

        public int StartLineIndex { get; private set; }
        public int EndLineIndex { get; private set; }

        public ReadOnlyCollection<IWord> Words
        {
            get { return _words.AsReadOnly(); }
        }

        public bool TypeMatches { get; set; }

        public void AddWord(IWord word)
        {
            _words.Add(word);
            if (StartLineIndex > word.LineIndex)
            {
                StartLineIndex = word.LineIndex;
            }
            if (EndLineIndex < word.LineIndex)
            {
                EndLineIndex = word.LineIndex;
            }
        }

        /// <summary>
        /// Removes words on lineIndex and every later line; StartLineIndex and EndLineIndex are not
        /// recomputed, so they still describe the range before trimming.
        /// </summary>
        public void RemoveWordsBelowLine(int lineIndex)
        {
            _words.RemoveAll(w => w.LineIndex >= lineIndex);
        }
    }
}
