namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// ICellBaseData interface
    /// </summary>
    public interface ICellBaseData
    {
        /// <summary>
        /// Gets or sets Text. Default field value
        /// </summary>
        string Text { get; set; }
        /// <summary>
        /// Gets or sets Left. Default field value
        /// </summary>
        int Left { get; set; }
        /// <summary>
        /// Gets or sets Top. Default field value
        /// </summary>
        int Top { get; set; }
        /// <summary>
        /// Gets or sets Width. Default field value
        /// </summary>
        int Width { get; set; }
        /// <summary>
        /// Gets or sets Height. Default field value
        /// </summary>
        int Height { get; set; }
    }
}
