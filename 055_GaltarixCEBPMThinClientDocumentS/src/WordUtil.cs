using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    #region Public

    /// <summary>
    /// Provides utility functions for working with the <see cref="Word"/> class.
    /// </summary>
    public class WordUtil
    {
        /// <summary>
        /// Wraps the internal constructor so callers outside this assembly can build a word from a
        /// data layer word.
        /// </summary>
        public static Word CreateWord(IWord dlWord)
        {
            return new Word(dlWord);
        }
    }

    #endregion Public
}
