using System;
using System.Collections.Generic;
using System.Text;

namespace Galtarix.Transformation.Pdfium
{
	/// <summary>Which text is extracted.</summary>
	public enum TextExtractionMode
	{
		/// <summary>Only text that is painted on the page.</summary>
		VisibleOnly,

		/// <summary>Also the text drawn invisibly (text render mode 3), such as an OCR layer.</summary>
		Invisible
	}

	/// <summary>How the extracted text is formatted.</summary>
	public enum TextFormattingMode
	{
		/// <summary>Line ends of every kind count as one line break.</summary>
		NormalizeNewLines
	}

	/// <summary>The options of a <see cref="TextExtractor"/>.</summary>
	public class TextExtractionOptions
	{
		public TextExtractionMode ExtractionMode { get; set; }

		public TextFormattingMode FormattingMode { get; set; }

		/// <summary>Characters that separate words besides white space.</summary>
		public string WordSeparators { get; set; }
	}

	/// <summary>One word found on a page; the bounds are inclusive device pixels.</summary>
	public class PdfWord
	{
		internal PdfWord(string text, int left, int top, int right, int bottom, bool rightToLeft)
		{
			Text = text;
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
			RightToLeft = rightToLeft;
		}

		public string Text { get; private set; }

		public int Left { get; private set; }

		public int Top { get; private set; }

		public int Right { get; private set; }

		public int Bottom { get; private set; }

		public bool RightToLeft { get; private set; }
	}

	/// <summary>
	/// Finds the words of a page and their bounds on a page image of the given pixel size.
	/// </summary>
	public sealed class TextExtractor : IDisposable
	{
		private readonly List<PdfWord> _words = new List<PdfWord>();
		private IntPtr _textPage;

		public TextExtractor(PdfPage page, int width, int height, PageOrientation orientation, TextExtractionOptions options)
		{
			if (page == null)
				throw new ArgumentNullException("page");
			if (options == null)
				throw new ArgumentNullException("options");

			_textPage = NativeMethods.FPDFText_LoadPage(page.Handle);
			if (_textPage == IntPtr.Zero)
				throw new InvalidOperationException("Pdfium failed to load the text of the page.");

			string separators = options.WordSeparators ?? string.Empty;
			var word = new WordBuilder();
			int count = NativeMethods.FPDFText_CountChars(_textPage);
			for (int i = 0; i < count; i++)
			{
				string character = ToText(NativeMethods.FPDFText_GetUnicode(_textPage, i));
				bool skipped = options.ExtractionMode == TextExtractionMode.VisibleOnly && IsInvisible(i);
				if (skipped || character.Length == 0 || char.IsWhiteSpace(character, 0) || character[0] == '\0'
					|| separators.IndexOf(character[0]) >= 0)
				{
					word.Flush(_words);
					continue;
				}

				double left, right, bottom, top;
				if (!NativeMethods.FPDFText_GetCharBox(_textPage, i, out left, out right, out bottom, out top))
					continue;

				int x1, y1, x2, y2;
				NativeMethods.FPDF_PageToDevice(page.Handle, 0, 0, width, height, (int)orientation, left, top, out x1, out y1);
				NativeMethods.FPDF_PageToDevice(page.Handle, 0, 0, width, height, (int)orientation, right, bottom, out x2, out y2);
				word.Add(character, Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
			}

			word.Flush(_words);
		}

		/// <summary>The words in the order of the page content.</summary>
		public IEnumerable<PdfWord> Words
		{
			get { return _words; }
		}

		public void Dispose()
		{
			if (_textPage != IntPtr.Zero)
			{
				NativeMethods.FPDFText_ClosePage(_textPage);
				_textPage = IntPtr.Zero;
			}
		}

		private bool IsInvisible(int index)
		{
			IntPtr textObject = NativeMethods.FPDFText_GetTextObject(_textPage, index);
			return textObject != IntPtr.Zero
				&& NativeMethods.FPDFTextObj_GetTextRenderMode(textObject) == NativeMethods.TextRenderModeInvisible;
		}

		private static string ToText(uint code)
		{
			if (code == 0 || code > 0x10FFFF || (code >= 0xD800 && code <= 0xDFFF))
				return string.Empty;
			return char.ConvertFromUtf32((int)code);
		}

		private static bool IsRightToLeft(string character)
		{
			int code = char.ConvertToUtf32(character, 0);
			return (code >= 0x0590 && code <= 0x08FF) || (code >= 0xFB1D && code <= 0xFDFF) || (code >= 0xFE70 && code <= 0xFEFF);
		}

		/// <summary>Collects the characters of the word being read.</summary>
		private sealed class WordBuilder
		{
			private readonly StringBuilder _text = new StringBuilder();
			private int _left, _top, _right, _bottom;
			private bool _rightToLeft;

			public void Add(string character, int left, int top, int right, int bottom)
			{
				if (_text.Length == 0)
				{
					_left = left;
					_top = top;
					_right = right;
					_bottom = bottom;
				}
				else
				{
					_left = Math.Min(_left, left);
					_top = Math.Min(_top, top);
					_right = Math.Max(_right, right);
					_bottom = Math.Max(_bottom, bottom);
				}

				_rightToLeft |= IsRightToLeft(character);
				_text.Append(character);
			}

			public void Flush(List<PdfWord> words)
			{
				if (_text.Length == 0)
					return;

				words.Add(new PdfWord(_text.ToString(), _left, _top, Math.Max(_left, _right - 1), Math.Max(_top, _bottom - 1), _rightToLeft));
				_text.Clear();
				_rightToLeft = false;
			}
		}
	}
}
