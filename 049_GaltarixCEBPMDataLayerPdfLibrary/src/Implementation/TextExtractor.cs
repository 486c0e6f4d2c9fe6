/*
 * Extracts one PDF page's words with the Datalogics WordFinder and arranges them into text lines.
 * ExtractTextLines runs a lazy pipeline: ProcessWordsOnPage splits trailing separator characters
 * off each finder word and maps its box through the page's rotation matrix, whitespace-only words
 * are dropped, SplitWordsIntoLines groups words by vertical overlap, and MergeWords joins adjacent
 * single-character fragments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Datalogics.PDFL;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary.Implementation
{
    internal class TextExtractor
    {
        private readonly PdfPage _page;

        public TextExtractor(PdfPage page)
        {
            _page = page;
        }

        /// <summary>
        /// Width and height are passed only to the page's rotation matrix; the result is a
        /// read-only list of lines ordered by Top.
        /// </summary>
        public IList<IPdfTextLine> ExtractTextLines(int width, int height)
        {
            // Extract word quads
            using (var finderConfig = new WordFinderConfig
            {
                NoTextRenderMode3 = _page.IgnoreInvisibleText,
                IgnoreCharGaps = false,
                IgnoreLineGaps = false,
                NoAnnots = false,
                NoEncodingGuess = true,
                UnknownToStdEnc = false,
                DisableTaggedPDF = true,
                NoXYSort = true,
                PreserveSpaces = false,
                NoLigatureExp = false,
                NoHyphenDetection = true,
                NoSkewedQuads = false,
                TrustNBSpace = false,
                NoExtCharOffset = false,
                NoStyleInfo = true
            })
            using (var wordFinder = new WordFinder(_page.DocumentObject, WordFinderVersion.Latest, finderConfig))
            {
                var words = wordFinder.GetWordList(_page.PageObject.PageNumber);
                var pageMatrix = _page.CreateRotationMatrix(width, height);
                try
                {
                    // Convert into simple words
                    var pdfWords = ProcessWordsOnPage(words, pageMatrix);
                    pdfWords = pdfWords.Where(word => !word.Text.All(char.IsWhiteSpace));

                    // Arrange words into lines
                    var lines = SplitWordsIntoLines(pdfWords).Select(MergeWords);

                    // ToList forces the deferred steps to run here, inside the try, while
                    // pageMatrix is still alive for the box transforms.
                    return lines.ToList().AsReadOnly();
                }
                finally
                {
                  
                    // Dispose matrix to prevent memory leaks
                    pageMatrix.Dispose();                    
                }
            }
        }

        /// <summary>
        /// Lazy: each finder word becomes one or two PdfWords whose text and box are copied, so the
        /// Word is disposed once the caller moves past its last part.
        /// </summary>
        private static IEnumerable<IPdfWord> ProcessWordsOnPage(IEnumerable<Word> words, Matrix transformMatrix)
        {
            foreach (var word in words)
            {
                foreach (var subWord in ProcessWord(word, transformMatrix))
                {
                    yield return subWord;
                }

                word.Dispose();
            }
        }

        /// <summary>
        /// Splits a run of trailing separators into its own word, e.g. "(12)" gives "(12" and ")",
        /// while "abc" stays whole; both parts keep the source word's Attributes, direction and
        /// LastWordInRegion.
        /// </summary>
        private static IEnumerable<IPdfWord> ProcessWord(Word word, Matrix transformMatrix)
        {
            var fullWord = word.Text;
            var remainingPart = string.Empty;
            var remainingQuad = Rectangle.Empty;
            var rightToLeft = (word.Attributes & WordAttributeFlags.Rtl) != 0;
            Rectangle wordQuad;
            var separator = GetSeparatorPosition(word, DefaultWordSeparators);
            if (separator >= 0)
            {
                fullWord = word.Text.Substring(0, separator + 1);
                wordQuad = CalculateWordRect(word.CharQuads.Take(separator + 1), transformMatrix);
                remainingPart = word.Text.Substring(separator + 1);
                remainingQuad = CalculateWordRect(word.CharQuads.Skip(separator + 1), transformMatrix);
            }
            else
            {
                wordQuad = CalculateWordRect(word.CharQuads, transformMatrix);
            }

            // Empty text yields nothing, so a word with no text produces no PdfWord.
            if (!string.IsNullOrEmpty(fullWord))
            {
                yield return new PdfWord(fullWord, wordQuad, rightToLeft)
                {
                    LastWordInRegion = word.IsLastWordInRegion,
                    Attributes = word.Attributes
                };
            }

            // Empty when the text had no trailing separators; its quad was then computed from no
            // quads and is discarded.
            if (!string.IsNullOrEmpty(remainingPart))
            {
                yield return new PdfWord(remainingPart, remainingQuad, rightToLeft)
                {
                    LastWordInRegion = word.IsLastWordInRegion,
                    Attributes = word.Attributes
                };
            }
        }

        /// <summary>
        /// Returns the index of the last character not in separators, scanning from the end, or -1
        /// if every character is one, e.g. "abc-" gives 2.
        /// </summary>
        private static int GetSeparatorPosition(Word word, char[] separators)
        {
            var separatorPos = word.Text.Length - 1;
            for (; separatorPos >= 0; separatorPos--)
            {
                if (!separators.Contains(word.Text[separatorPos]))
                {
                    break;
                }
            }

            return separatorPos;
        }

        /// <summary>
        /// Bounds the quads in page space, maps the box through the matrix and truncates each
        /// coordinate to int, taking the transformed Bottom as the rectangle's Y.
        /// </summary>
        private static Rectangle CalculateWordRect(IEnumerable<Quad> quads, Matrix transformMatrix)
        {
            var wordQuad = GetEnclosingRectangle(quads);
            var transformedWordQuad = wordQuad.Transform(transformMatrix);
            return new Rectangle(
                (int) transformedWordQuad.Left, (int) transformedWordQuad.Bottom, (int) transformedWordQuad.Width, (int) transformedWordQuad.Height);
        }

        /// <summary>
        ///     Calculates the smallest rectangle that fully includes the given quads
        /// </summary>
        /// <param name="quads">The quads</param>
        /// <returns>A combined quad</returns>
        private static Rect GetEnclosingRectangle(IEnumerable<Quad> quads)
        {
            var left = int.MaxValue;
            var top = int.MaxValue;
            var right = 0;
            var bottom = 0;

            foreach (var wordQuad in quads)
            {
                // All four corners feed the minimum and maximum, so rotated or skewed quads are
                // fully covered; values are truncated to int on every step.
                left = (int)Math.Min(left, Math.Min(Math.Min(wordQuad.BottomLeft.H, wordQuad.TopLeft.H), Math.Min(wordQuad.BottomRight.H, wordQuad.TopRight.H)));
                right = (int)Math.Max(right, Math.Max(Math.Max(wordQuad.BottomLeft.H, wordQuad.TopLeft.H), Math.Max(wordQuad.BottomRight.H, wordQuad.TopRight.H)));
                top = (int)Math.Min(top, Math.Min(Math.Min(wordQuad.BottomLeft.V, wordQuad.BottomRight.V), Math.Min(wordQuad.TopLeft.V, wordQuad.TopRight.V)));
                bottom = (int)Math.Max(bottom, Math.Max(Math.Max(wordQuad.BottomLeft.V, wordQuad.BottomRight.V), Math.Max(wordQuad.TopLeft.V, wordQuad.TopRight.V)));
            }

            return new Rect(left, bottom, right, top);
        }

        /// <summary>
        /// Greedy grouping in input order: a word joins the best overlapping line built so far or
        /// starts a new one; lines come back sorted by Top, ties keeping creation order.
        /// </summary>
        private static IEnumerable<IPdfTextLine> SplitWordsIntoLines(IEnumerable<IPdfWord> words)
        {
            var textLines = new List<PdfTextLine>();

            foreach (var word in words)
            {
                // First, locate close lines that have a vertical overlap 
                var matchingLines = GetCandidateLines(textLines, word);

                // Then, rank each line's suitability to contain the word

                var matchingLine = FindBestLineForWord(matchingLines, word);

                // Either insert into a good match, or create a new line to hold it
                if (matchingLine != null)
                {
                    matchingLine.InsertWord(word);
                }
                else
                {
                    // No suitable candidate found, create new line
                    var line = new PdfTextLine();
                    line.InsertWord(word);
                    textLines.Add(line);
                }
            }

            return from line in textLines
                   orderby line.Top
                   select line;
        }

        private static IEnumerable<PdfTextLine> GetCandidateLines(IEnumerable<PdfTextLine> textLines, IPdfWord word)
        {
            var candidates = new List<PdfTextLine>();
            // Word edges are summed in long so a large Top plus Height cannot overflow.
            var wordTop = (long)word.Top;
            var wordBottom = word.Top + (long)word.Height;

            foreach (var textLine in textLines)
            {
                if (wordTop <= textLine.Top + textLine.Height && wordBottom >= textLine.Top)
                {
                    candidates.Add(textLine);
                }
            }

            return candidates;
        }

        /// <summary>
        /// Scores a line by its best word overlap: vertical overlap over the smaller height, e.g.
        /// word top 100 height 10 against top 104 height 12 gives (110-104)/10 = 0.6; ties keep the
        /// earlier line.
        /// </summary>
        private static PdfTextLine FindBestLineForWord(IEnumerable<PdfTextLine> matchingLines, IPdfWord word)
        {
            var bestMatch = 0.0;
            PdfTextLine bestLine = null;

            foreach (var matchingLine in matchingLines)
            {
                var matchValue = 0.0;

                for (var i = 0; i < matchingLine.Words.Count; i++)
                {
                    var lineWord = matchingLine.Words.ElementAt(i);

                    var lowestTop = Math.Max(word.Top, lineWord.Top);
                    var highestBottom = Math.Min(word.Top + word.Height, lineWord.Top + lineWord.Height);

                    var wordMatch = (double) (highestBottom - lowestTop) / Math.Min(word.Height, lineWord.Height);

                    // Overlaps under half the smaller height count as none, and a line must beat
                    // the starting score of 0, so a line with no word at 0.5 or more is never
                    // chosen.
                    if (wordMatch < 0.5)
                    {
                        wordMatch = 0.0;
                    }

                    matchValue = Math.Max(matchValue, wordMatch);
                }

                if (matchValue <= bestMatch)
                {
                    continue;
                }

                bestLine = matchingLine;
                bestMatch = matchValue;
            }

            return bestLine;
        }

        /// <summary>
        /// Rebuilds the line, collecting runs of single-character fragments into one compound word
        /// while other words pass through unchanged and close any pending run.
        /// </summary>
        private static IPdfTextLine MergeWords(IPdfTextLine line)
        {
            var lineWords = new List<IPdfWord>();
            var compoundWord = new List<IPdfWord>();

            // The cast requires every word in the line to be a PdfWord, as SplitWordsIntoLines
            // produces.
            foreach (var textWord in line.Words.Cast<PdfWord>())
            {
                if (IsPartOfCompoundWord(textWord))
                {
                    if (!BelongsToCompoundWord(compoundWord, textWord))
                    {
                        SaveCompoundWord(lineWords, compoundWord);
                    }

                    compoundWord.Add(textWord);

                    if (EndsCompoundWord(textWord))
                    {
                        SaveCompoundWord(lineWords, compoundWord);
                    }
                }
                else
                {
                    SaveCompoundWord(lineWords, compoundWord);
                    lineWords.Add(textWord);
                }
            }

            SaveCompoundWord(lineWords, compoundWord);

            return new PdfTextLine(lineWords);
        }

        /// <summary>
        /// True for one-character words that are flagged as a link or are not in
        /// DefaultWordSeparators, so a lone '-' joins only when flagged as a link.
        /// </summary>
        private static bool IsPartOfCompoundWord(PdfWord word)
        {
            return word.Text.Length == 1
                   &&
                   (((word.Attributes & WordAttributeFlags.Link) != 0) ||
                    (word.Text.IndexOfAny(DefaultWordSeparators) == -1));
        }

        private static bool EndsCompoundWord(PdfWord word)
        {
            return word.LastWordInRegion || (word.Attributes & WordAttributeFlags.Eol) != 0;
        }

        private static bool BelongsToCompoundWord(IList<IPdfWord> compoundWord, IPdfWord word)
        {
            if (!compoundWord.Any())
            {
                return true;
            }

            var last = compoundWord.Last();
            // The gap from the previous fragment's right edge must be below the narrower width,
            // e.g. Left 10 Width 5 then Left 17 Width 6 gives gap 2 < 5, so they join.
            var dist = word.Left - (last.Left + last.Width);
            return dist < Math.Min(last.Width, word.Width);
        }

        private static void SaveCompoundWord(IList<IPdfWord> lineWords, IList<IPdfWord> compoundWord)
        {
            if (!compoundWord.Any())
            {
                return;
            }

            lineWords.Add(CreateCompoundWord(compoundWord));
            // The same list is reused for the next run, so it must be emptied once saved.
            compoundWord.Clear();
        }

        private static IPdfWord CreateCompoundWord(IList<IPdfWord> words)
        {
            if (words.Count == 1)
            {
                return words[0];
            }

            var bounds = PdfTextLine.CalculateLineBoundaries(words);
            var wordText = words.Aggregate(string.Empty, (t, w) => t + w.Text);
              
            // Fragment texts are joined without spaces, the box is their union, and the word is
            // right-to-left if any fragment is; its Attributes and LastWordInRegion stay at
            // defaults.
            return new PdfWord(wordText, bounds, words.Any(w => w.RightToLeft));
        }

        /// <summary>
        /// Used both to split trailing punctuation off finder words and to keep these characters
        /// out of compound fragments unless flagged as links.
        /// </summary>
        private static readonly char[] DefaultWordSeparators = { '/', ':', '(', ')', '-', '#' };
    }
}
