namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Describes rectangle on a certain page.
    /// </summary>
    public interface IPageRectangle
    {
        /// <summary>
        /// Gets PageIndex. Default field value
        /// </summary>
        int PageIndex { get; }
        /// <summary>
        /// Gets Left. Default field value
        /// </summary>
        int Left { get; }
        /// <summary>
        /// Gets Top. Default field value
        /// </summary>
        int Top { get; }
        /// <summary>
        /// Gets Width. Default field value
        /// </summary>
        int Width { get; }
        /// <summary>
        /// Gets Height. Default field value
        /// </summary>
        int Height { get; }
    }
}
