using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Galtarix.CEBPM.PdfSupport.Implementation
{
	/// <summary>
	/// Represents text line on a Pdf page.
	/// </summary>
	[DebuggerDisplay("Line: {GetTextLineString()}")]
	internal class PdfTextLine : IPdfTextLine
	{
		#region Private members declaration and initialization
		// store line boundaries
		private Rectangle _bounds = new Rectangle();

		// store the words
		private readonly List<IPdfWord> _words = new List<IPdfWord>();
		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public PdfTextLine()
		{
		}

		/// <summary>
		/// Constructor that initiates text line from a list of words.
		/// </summary>
		public PdfTextLine( IEnumerable<IPdfWord> words )
		{
			_words.AddRange( words );
			// Bounds are computed once from the given words; an empty sequence yields a rectangle
			// starting at Int32.MaxValue with negative size.
			_bounds = CalculateLineBoundaries( _words );
		}
		#endregion

		#region IPdfTextLine members

		/// <summary>
		/// Left coordinate of the line.
		/// </summary>
		/// <seealso cref="IPdfTextLine.Left"/>
		public int Left
		{
			get
			{
				return _bounds.Left;
			}
		}

		/// <summary>
		/// Top coordinate of the lines.
		/// </summary>
		/// <seealso cref="IPdfTextLine.Top"/>
		public int Top
		{
			get
			{
				return _bounds.Top;
			}
		}

		/// <summary>
		/// Gets width of the rectangle bounding the words of this line.
		/// </summary>
		/// <seealso cref="IPdfTextLine.Width"/>
		public int Width
		{
			get
			{
				return _bounds.Width;
			}
		}

		/// <summary>
		/// Gets height of the rectangle bounding the words of this line.
		/// </summary>
		/// <seealso cref="IPdfTextLine.Height"/>
		public int Height
		{
			get
			{
				return _bounds.Height;
			}
		}

		/// <summary>
		/// Enumerable collection component property, see
		/// <see cref="IPdfTextLine.Words"/> aswell.
		/// </summary>
		/// <returns>Enumerable collection of words aggregated in this text line.</returns>
		[DebuggerDisplay( "Count = {Words.Count}" )]
		public ICollection<IPdfWord> Words
		{
			get
			{
				return _words.AsReadOnly();
			}
		}
		#endregion

		/// <summary>
		/// Right and bottom start at 0, so words with negative coordinates give a rectangle clipped
		/// at 0 on those sides.
		/// </summary>
		internal static Rectangle CalculateLineBoundaries( IEnumerable<IPdfWord> words )
		{
			// find boundaries of the line
			int left = Int32.MaxValue, top = Int32.MaxValue, right = 0, bottom = 0;
			foreach ( IPdfWord word in words )
			{
				left = Math.Min( left, word.Left );
				top = Math.Min( top, word.Top );
				right = Math.Max( right, word.Left + word.Width );
				bottom = Math.Max( bottom, word.Top + word.Height );
			}
			// Example: words at (10,5,20,8) and (40,6,15,9) give left 10, top 5, width 45, height
			// 10.
			return new Rectangle( left, top, right - left, bottom - top );
		}

		internal void InsertWord( IPdfWord word )
		{
			// find the corresponding position to insert the word (by left coordinate)
			if ( ( word.Left >= Left + Width ) || ( _words.Count == 0 ) )
				_words.Add( word );
			else
			{
				int index = 0;
				// Inserts before the first word with a greater Left, so words with equal Left keep
				// their arrival order.
				for ( ; index < _words.Count; ++index )
					if ( word.Left < _words[ index ].Left )
					{
						_words.Insert( index, word );
						break;
					}
				if ( index == _words.Count )
					_words.Add( word );
			}

			// after we're finished inserting the word, we need to recalculate line's boundaries
			// because the line has changed
			_bounds = CalculateLineBoundaries( _words );
		}

		#region Private members

		private string GetTextLineString()
		{
			// Aggregate without a seed throws on an empty line; this is only used for debugger
			// display.
			return Words.Select( w => w.Text ).Aggregate(
				( t1, t2 ) => string.Format( CultureInfo.InvariantCulture, "{0} {1}", t1, t2 ) );
		}
		#endregion
	}
}
