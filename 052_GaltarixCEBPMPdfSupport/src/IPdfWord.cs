/*
 * Read-only contract for one extracted word's text, bounding box and direction.
 */
namespace Galtarix.CEBPM.PdfSupport
{
	public interface IPdfWord
	{
		string Text
		{
			get;
		}

		int Left
		{
			get;
		}

		int Top
		{
			get;
		}

		int Width
		{
			get;
		}

		int Height
		{
			get;
		}

		bool RightToLeft
		{
			get;
		}
	}
}
