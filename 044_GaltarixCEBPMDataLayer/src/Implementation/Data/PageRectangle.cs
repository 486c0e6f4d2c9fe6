using System.Drawing;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
  /// <summary>
  /// Rectangle tied to a page index; all setters are private, so values are fixed after
  /// construction, and the page index stays -1 if no constructor sets it.
  /// </summary>
  [ObjectType]
  internal class PageRectangle : IPageRectangle, IRectangle
  {
    /// <summary>
    /// Holds page index.
    /// </summary>
    private int _pageIndex = -1;

    /// <summary>
    /// Initialises new instance of the <see cref="PageRectangle"/>.
    /// </summary>
    /// <param name="pageIndex">The page index.</param>
    /// <param name="left">The left  coordinate of rectangle.</param>
    /// <param name="top">The top coordinate of rectangle.</param>
    /// <param name="width">The width of rectangle.</param>
    /// <param name="height">The height of rectangle.</param>
    public PageRectangle(int pageIndex, int left, int top, int width, int height)
    {
      PageIndex = pageIndex;
      Left = left;
      Top = top;
      Width = width;
      Height = height;
    }

    /// <summary>
    /// Initialises new instance of the <see cref="PageRectangle"/>.
    /// </summary>
    /// <param name="pageIndex">The page index.</param>
    /// <param name="rectangle">The <see cref="Rectangle"/> instance.</param>
    public PageRectangle(int pageIndex, Rectangle rectangle)
    {
      PageIndex = pageIndex;
      // Left and Top equal X and Y of the source; Rectangle.Empty gives all zero coordinates.
      Left = rectangle.Left;
      Top = rectangle.Top;
      Width = rectangle.Width;
      Height = rectangle.Height;
    }

    /// <summary>
    /// Initialises new instance of the <see cref="PageRectangle"/>.
    /// </summary>
    protected PageRectangle()
    {
    }

    #region Implementation of IPageRectangle
    /// <summary>
    /// Gets page index.
    /// </summary>
    [ObjectTypeMember]
    public int PageIndex
    {
      get
      {
        return _pageIndex;
      }
      private set
      {
        _pageIndex = value;
      }
    }

    /// <summary>
    /// Gets left rectangle coordinate.
    /// </summary>
    [ObjectTypeMember]
    public int Left { get; private set; }

    /// <summary>
    /// Gets top rectangle coordinate.
    /// </summary>
    [ObjectTypeMember]
    public int Top { get; private set; }

    /// <summary>
    /// Gets width rectangle value.
    /// </summary>
    [ObjectTypeMember]
    public int Width { get; private set; }

    /// <summary>
    /// Gets height rectangle value.
    /// </summary>
    [ObjectTypeMember]
    public int Height { get; private set; }
    #endregion

    internal PageRectangle Clone()
    {
      // Every member is an int, so this shallow copy shares nothing with the source; the cast
      // always succeeds because MemberwiseClone keeps the runtime type.
      return MemberwiseClone() as PageRectangle;
    }

  }
}
