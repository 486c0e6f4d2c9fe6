using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using PageOrientation = Galtarix.Transformation.Pdfium.PageOrientation;
using TextExtractionMode = Galtarix.Transformation.Pdfium.TextExtractionMode;
using TextFormattingMode = Galtarix.Transformation.Pdfium.TextFormattingMode;
using TextExtractionOptions = Galtarix.Transformation.Pdfium.TextExtractionOptions;

namespace Galtarix.CEBPM.PdfSupport.Implementation
{
	internal class TextExtractor
	{
		private readonly PdfPage _page;

		public TextExtractor( PdfPage page )
		{
			_page = page;
		}

		public IList<IPdfTextLine> ExtractTextLines( int width, int height )
		{
			var options = new Transformation.Pdfium.TextExtractionOptions
			{
				ExtractionMode = _page.IgnoreInvisibleText
					? TextExtractionMode.VisibleOnly
					: TextExtractionMode.Invisible,
				FormattingMode = TextFormattingMode.NormalizeNewLines,
				WordSeparators = new string(_page.WordSeparationChars)
			};


			// The page object from PageObject is newly opened, so it is disposed here after
			// extraction finishes.
			using ( var page = _page.PageObject )
			{
				using ( var extractor = new Transformation.Pdfium.TextExtractor( page, width, height,
					PageOrientation.Normal, options ) )
				{
					// select only meaningful words
					IEnumerable<IPdfWord> filteredWords = GetWordsOnPage( extractor.Words ).Where(
						( IPdfWord word ) => !word.Text.All( char.IsWhiteSpace ) );

					// split words into lines
					return SplitWordsIntoLines( filteredWords ).ToList().AsReadOnly();
				}
			}
		}

		private static IEnumerable<IPdfWord> GetWordsOnPage( IEnumerable<Transformation.Pdfium.PdfWord> words )
		{
			foreach ( Transformation.Pdfium.PdfWord pdfiumWord in words )
			{
				// Pdfium bounds are inclusive, so one is added: Left 10 and Right 19 give width
				// 10.
				yield return new PdfWord(pdfiumWord.Text,
					new Rectangle(pdfiumWord.Left, pdfiumWord.Top,
						pdfiumWord.Right - pdfiumWord.Left + 1, pdfiumWord.Bottom - pdfiumWord.Top + 1),
					pdfiumWord.RightToLeft);
			}
		}

		private static IEnumerable<IPdfTextLine> SplitWordsIntoLines( IEnumerable<IPdfWord> words )
		{
			List<PdfTextLine> textLines = new List<PdfTextLine>();

			// for each word, try to find a text line in which the word would fit
			foreach ( IPdfWord word in words )
			{
				IEnumerable<PdfTextLine> lines = GetCandidateLines( textLines, word );
				PdfTextLine targetLine = FindBestLineForWord( lines, word );
				if ( targetLine != null )
					targetLine.InsertWord( word );
				else
				{
					PdfTextLine newLine = new PdfTextLine();
					newLine.InsertWord( word );
					textLines.Add( newLine );
				}
			}

			// sort text lines by their top coordinate
			return textLines.OrderBy( ( PdfTextLine line ) => line.Top );
		}

		private static IEnumerable<PdfTextLine> GetCandidateLines( IEnumerable<PdfTextLine> textLines,
			IPdfWord word )
		{
			// word is considered to be on the line if the word would intersect with the line
			// by its top/bottom boundaries
			List<PdfTextLine> lines = new List<PdfTextLine>();
			// Long values are used so Top + Height cannot overflow int in the comparison.
			long wordTop = word.Top;
			long wordBottom = word.Top + word.Height;
			foreach ( PdfTextLine line in textLines )
			{
				long top = line.Top;
				long bottom = line.Top + line.Height;
				// Touching edges count as overlap, so a word whose top equals a line's bottom is
				// still a candidate.
				if ( wordTop <= bottom && wordBottom >= top )
					lines.Add( line );
			}
			return lines;
		}

		private static PdfTextLine FindBestLineForWord( IEnumerable<PdfTextLine> matchingLines, IPdfWord word )
		{
			double maxMatchRatio = 0;
			PdfTextLine bestLine = null;

			// select the line that has maximum intersection on horizontal borders
			// and minimal difference from left sides of the stored words
			foreach ( PdfTextLine line in matchingLines )
			{
				// Each line is scored by the vertical overlap with its horizontally nearest word,
				// not with the whole line.
				int minDiff = 0;
				double matchRatio = 0;

				// find the horizontally closest word on this line
				for ( int k = 0; k < line.Words.Count; ++k )
				{
					var w = line.Words.ElementAt( k );

					int diff;
					if ( word.Left < w.Left )
						diff = w.Left - ( word.Left + word.Width );
					else
						diff = word.Left - ( w.Left + w.Width );

					if ( k == 0 || diff < minDiff )
					{
						// this word has better match, examine its ratio
						int matchTop = Math.Max( word.Top, w.Top );
						int matchBottom = Math.Min( word.Top + word.Height, w.Top + w.Height );
						// Overlap is relative to the shorter word: heights 10 and 20 overlapping
						// by 5 give 0.5.
						double currentRatio = (double)( matchBottom - matchTop ) / Math.Min( word.Height, w.Height );
						if ( diff < 0 )
						{
							// the words overlap horizontally; a small vertical overlap
							// should not be blindly recognized as the same line
							if ( currentRatio < 0.5 )
								currentRatio = 0;

							// to allow the calculation of diff we need to set it to
							// 0 in this case because we cannot have negative value
							diff = 0;
						}

						matchRatio = currentRatio;
						minDiff = diff;
					}
				}

				// Strictly greater means a zero ratio never picks a line and the first line wins a
				// tie; the word then starts a new line.
				if ( matchRatio > maxMatchRatio )
				{
					bestLine = line;
					maxMatchRatio = matchRatio;
				}
			}

			return bestLine;
		}
	}
}
