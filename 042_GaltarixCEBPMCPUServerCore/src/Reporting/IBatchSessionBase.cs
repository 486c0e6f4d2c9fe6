using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.Reporting
{
    /// <summary>
    /// Encapsulates document reporting data and event logging management.
    /// </summary>
    public interface IBatchSessionBase
    {
        /// <summary>
        /// Adds document 'split from' report data
        /// </summary>
        /// <param name="sourceDoc">Source document</param>
        /// <param name="newDoc">Target document</param>
        void AddToSeparationHistory(IDocument sourceDoc, IDocument newDoc);

        /// <summary>
        /// Removes document 'split from' report data
        /// </summary>
        /// <param name="sourceDoc">Source document</param>
        /// <param name="newDoc">Target document</param>
        void RemoveFromSeparationHistory(IDocument sourceDoc, IDocument newDoc);

        /// <summary>
        /// Removes 'split from' report data for a page
        /// </summary>
        /// <param name="sourceDoc">Source document</param>
        /// <param name="page">Moved page</param>
        void RemovePageFromSeparationHistory(IDocument sourceDoc, IPage page);
    }
}
