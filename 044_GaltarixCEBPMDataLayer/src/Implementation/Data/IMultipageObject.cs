using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Implementation.Data
{
    /// <summary>
    /// Multipage file object.
    /// </summary>
    internal interface IMultipageObject
    {
        /// <summary>
        /// Set the list of page rectangles.
        /// </summary>
        /// <param name="rectangles">Rectangles</param>
        void SetPageRectangles(IEnumerable<IPageRectangle> rectangles);
    }
}
