using System.Collections.Generic;


namespace Galtarix.CEBPM.PdfSupport
{
	/// <summary>
	/// Text line whose bounds enclose all its words, with words ordered left to right by Left.
	/// </summary>
	public interface IPdfTextLine
	{
		/// <summary>
		/// Left coordinate of the lines.
		/// </summary>
		int Left
		{
			get;
		}

		/// <summary>
		/// Top coordinate of the lines.
		/// </summary>
		int Top
		{
			get;
		}

		/// <summary>
		/// Width of the rectangle bounding the words of this line.
		/// </summary>
		int Width
		{
			get;
		}

		/// <summary>
		/// Height of the rectangle bounding the words of this line.
		/// </summary>
		int Height
		{
			get;
		}

		/// <summary>
		/// Gets words that form this text line.
		/// </summary>
		ICollection<IPdfWord> Words
		{
			// The returned collection is read-only.
			get;
		}
	}
}
