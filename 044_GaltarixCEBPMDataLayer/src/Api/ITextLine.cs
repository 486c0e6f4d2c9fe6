using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Value assigned to a page denotes that certain area on the page contains text.
    /// </summary>
    public interface ITextLine : ICellBaseData
    {
        /// <summary>
        /// Gets collection of words. Encapsulates words on this line.
        /// </summary>
        IReadOnlyCollection<IWord> Words { get; }

        /// <summary>
        /// Gets a placeholder to store an additional information about this line.
        /// </summary>
        string StringTag { get; set; }
        /// <summary>
        /// Gets Text
        /// </summary>
        string Text { get; }
        /// <summary>
        /// Reads option removes and locks the page. After the changes have been made with UpdateTextLines method, the page should be committed via document commit method.
        /// </summary>
        void SetWords(IEnumerable<IWord> words);
    }
}
