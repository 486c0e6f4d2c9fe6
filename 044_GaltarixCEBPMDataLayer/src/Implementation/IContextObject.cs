namespace Galtarix.CEBPM.DataLayer.Implementation
{
    /// <summary>
    /// Represents context object
    /// </summary>
    internal interface IContextObject
    {
        /// <summary>
        /// Context
        /// </summary>
        RepositoryContext Context { get; }
    }
}
