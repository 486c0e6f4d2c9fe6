using System;
using System.Collections.Generic;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// The rectangles (masks or redactions) of one page.
    /// </summary>
    [Serializable]
    public class PageRectangles : List<PageRectangleData>
    {
    }
}
