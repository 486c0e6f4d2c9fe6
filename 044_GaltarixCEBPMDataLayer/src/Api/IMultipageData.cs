using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Provides identification of multiple pages on which does the object spans.
    /// </summary>
    public interface IMultipageData
    {
        /// <summary>
        /// Index of the first pergave on which belongs to the field.
        /// </summary>
        int StartPage { get; }

        /// <summary>
        /// Index of the last pergave on which belongs to the field.
        /// </summary>
        int EndPage { get; }

        /// <summary>
        /// Collection of rectangles described by other values that are on this MultipageData object. 
        /// </summary>
        IReadOnlyCollection<IPageRectangle> PageRectangles { get; }
    }
}
