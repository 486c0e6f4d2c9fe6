/*
 * Holds one extracted word's text, box and direction, all set only in the constructor; PdfTextLine
 * orders words by Left and unions their boxes into line bounds.
 */
using System.Diagnostics;
using System.Drawing;

namespace Galtarix.CEBPM.PdfSupport.Implementation
{
	[DebuggerDisplay( "Word: {Text}" )]
	internal class PdfWord : IPdfWord
	{
		public PdfWord( string text, Rectangle rect, bool rightToLeft )
		{
			Text = text;
			Left = rect.Left;
			Top = rect.Top;
			// TextExtractor passes Right - Left + 1 here, so a word spanning pixels 10 to 19 gets
			// Width 10.
			Width = rect.Width;
			Height = rect.Height;
			RightToLeft = rightToLeft;
		}

		#region IPdfWord members

		public string Text
		{
			get;
			private set;
		}

		public int Left
		{
			get;
			private set;
		}

		public int Top
		{
			get;
			private set;
		}

		public int Width
		{
			get;
			private set;
		}

		public int Height
		{
			get;
			private set;
		}

		public bool RightToLeft
		{
			get;
			private set;
		}

		#endregion

	}
}
