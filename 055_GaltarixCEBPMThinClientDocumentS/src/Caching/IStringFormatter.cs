using System.Collections.Generic;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching {

    /// <summary>
    /// Formats strings such as cache keys.
    /// </summary>
    public interface IStringFormatter {

        string Format(string input);

        /// <summary>
        /// This is the batch form, suited to key collections like those taken by ICache.Get and
        /// Remove.
        /// </summary>
        ICollection<string> Format(ICollection<string> inputs);
    }
}
