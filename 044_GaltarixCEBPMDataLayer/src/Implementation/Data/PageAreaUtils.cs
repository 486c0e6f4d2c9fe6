/*
 * Turns cell rectangles into page-level areas: a bounding box, a bounding box per page index, and
 * the lowest and highest page index used. Zero-size rectangles are left out of bounding boxes, and
 * IsRectangleFitsArea tests containment by coordinates only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
  using System.Collections;

  internal static class PageAreaUtils
  {
    public static Rectangle CalculateBoundaries(IEnumerable<IRectangle> cells)
    {
      return CalculateBoundaries(from c in cells select new Rectangle(c.Left, c.Top, c.Width, c.Height));
    }

    public static Tuple<int, int> CalculateStartEndPage(IEnumerable<IPageRectangle> rectangles)
    {
      // Grouping by the constant 1 puts every rectangle in one group, so min and max are taken
      // together; empty input makes no group, and First throws InvalidOperationException.
      var pageRange = (from rect in rectangles
                       group rect by 1
                         into gx
                       let indexes = gx
                       select new
                                  {
                                    min = indexes.Min(r => r.PageIndex),
                                    max = indexes.Max(r => r.PageIndex)
                                  }).First();

      return new Tuple<int, int>(pageRange.min, pageRange.max);
    }

    public static IList<IPageRectangle> CalculatePageRectangles(IList<IGrouping<int, IRectangle>> groups)
    {
      var result = new List<IPageRectangle>();

      foreach (var group in groups)
      {
        // Negative page keys are dropped, so their rectangles get no area.
        if (group.Key > -1)
        {
          var boundaries = CalculateBoundaries(group);

          result.Add(new PageRectangle(group.Key, boundaries));
        }
      }

      return result;
    }

    public static bool IsRectangleFitsArea(IRectangle rect, IPageRectangle area)
    {
      // Edges are inclusive, and the page index is not compared.
      return rect.Left >= area.Left &&
             rect.Top >= area.Top &&
             (rect.Left + rect.Width <= area.Left + area.Width) &&
             (rect.Top + rect.Height <= area.Top + area.Height);
    }
    
    private static Rectangle CalculateBoundaries(IEnumerable<Rectangle> rectangles)
    {
      // Example: (10,20,30,40) and (5,50,10,10) give x1=5, y1=20, x2=40, y2=60, so the result is
      // (5,20,35,40).
      int x1 = Int32.MaxValue, y1 = Int32.MaxValue, x2 = 0, y2 = 0;

      foreach (var c in rectangles)
      {
        if (c.Width != 0 && c.Height != 0)
        {
          x1 = Math.Min(x1, c.Left);
          y1 = Math.Min(y1, c.Top);
          x2 = Math.Max(x2, c.Left + c.Width);
          y2 = Math.Max(y2, c.Top + c.Height);
        }
      }

      int width = x2 - x1;
      int height = y2 - y1;

      // With no rectangle of nonzero size, x1 stays Int32.MaxValue and x2 stays 0, so the width is
      // negative and Rectangle.Empty is returned.
      return width > 0 && height > 0 ? new Rectangle(x1, y1, width, height) : Rectangle.Empty;
    }
  }
}
