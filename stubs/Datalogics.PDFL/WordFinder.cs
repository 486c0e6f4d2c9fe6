// Stand-in for the word finder of Datalogics.PDFL (see Library.cs): the words of a page with the
// quads of their characters, read with PdfPig.
using System;
using System.Collections.Generic;
using System.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Util;

namespace Datalogics.PDFL
{
    [Flags]
    public enum WordAttributeFlags
    {
        None = 0,
        Rtl = 0x1,
        Link = 0x2,
        Eol = 0x4
    }

    public enum WordFinderVersion
    {
        Latest
    }

    /// <summary>The options of a <see cref="WordFinder"/>; the stand-in reads NoTextRenderMode3.</summary>
    public sealed class WordFinderConfig : IDisposable
    {
        /// <summary>Leave out invisible text (text render mode 3).</summary>
        public bool NoTextRenderMode3 { get; set; }

        /// <summary>
        /// IgnoreCharGaps and every option after it are set but never read by GetWordList in this
        /// stub, whereas the word finder of Datalogics.PDFL applies each of them when it builds
        /// words.
        /// </summary>
        public bool IgnoreCharGaps { get; set; }

        public bool IgnoreLineGaps { get; set; }

        public bool NoAnnots { get; set; }

        public bool NoEncodingGuess { get; set; }

        public bool UnknownToStdEnc { get; set; }

        public bool DisableTaggedPDF { get; set; }

        public bool NoXYSort { get; set; }

        public bool PreserveSpaces { get; set; }

        public bool NoLigatureExp { get; set; }

        public bool NoHyphenDetection { get; set; }

        public bool NoSkewedQuads { get; set; }

        public bool TrustNBSpace { get; set; }

        public bool NoExtCharOffset { get; set; }

        public bool NoStyleInfo { get; set; }

        public void Dispose()
        {
        }
    }

    /// <summary>A word: its text, the quad of each character and where it stands.</summary>
    public sealed class Word : IDisposable
    {
        internal Word(string text, IList<Quad> charQuads, WordAttributeFlags attributes, bool isLastWordInRegion)
        {
            Text = text;
            CharQuads = charQuads;
            Attributes = attributes;
            IsLastWordInRegion = isLastWordInRegion;
        }

        public string Text { get; private set; }

        public IList<Quad> CharQuads { get; private set; }

        public WordAttributeFlags Attributes { get; private set; }

        public bool IsLastWordInRegion { get; private set; }

        public void Dispose()
        {
        }
    }

    public sealed class WordFinder : IDisposable
    {
        private readonly Document _document;
        private readonly WordFinderConfig _config;

        public WordFinder(Document document, WordFinderVersion version, WordFinderConfig config)
        {
            _document = document;
            _config = config;
        }

        /// <summary>The words of the page with the zero-based number, in reading order of the content.</summary>
        public IList<Word> GetWordList(int pageNumber)
        {
            UglyToad.PdfPig.Content.Page page = _document.GetPage(pageNumber).Content;
            var letters = page.Letters
                .Where(l => !(_config.NoTextRenderMode3 && l.RenderingMode == TextRenderingMode.Neither))
                .ToList();
            var words = DefaultWordExtractor.Instance.GetWords(letters).ToList();
            var result = new List<Word>();
            for (int i = 0; i < words.Count; i++)
            {
                var attributes = WordAttributeFlags.None;
                if (words[i].Text.Any(c => (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFEFF')))
                    attributes |= WordAttributeFlags.Rtl;
                if (i == words.Count - 1 || Math.Abs(words[i + 1].BoundingBox.Bottom - words[i].BoundingBox.Bottom) > words[i].BoundingBox.Height / 2)
                    attributes |= WordAttributeFlags.Eol;

                var quads = words[i].Letters.Select(l => new Quad(
                    new Point(l.GlyphRectangle.TopLeft.X, l.GlyphRectangle.TopLeft.Y),
                    new Point(l.GlyphRectangle.TopRight.X, l.GlyphRectangle.TopRight.Y),
                    new Point(l.GlyphRectangle.BottomLeft.X, l.GlyphRectangle.BottomLeft.Y),
                    new Point(l.GlyphRectangle.BottomRight.X, l.GlyphRectangle.BottomRight.Y))).ToList();
                result.Add(new Word(words[i].Text, quads, attributes, i == words.Count - 1));
            }

            return result;
        }

        public void Dispose()
        {
        }
    }
}
