namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Value assigned to a page denotes that certain area on the page contains single word.
    /// </summary>
    public interface IWord : ICellBaseData
    {
        /// <summary>
        /// Gets or sets LineIndex. Default field value
        /// </summary>
        /// <summary>
        /// Gets or sets the number of the word on its page, which fields and cells refer to.
        /// </summary>
        int Id { get; set; }

        int LineIndex { get; set; }
        /// <summary>
        /// Gets or sets RightToLeft. Default field value
        /// </summary>
        bool RightToLeft { get; set; }
        /// <summary>
        /// Gets or sets confidence
        /// </summary>
        double Confidence { get; set; }
    }
}
