namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    /// <summary>
    /// ListProxy interface
    /// </summary>
    internal interface IListProxy
    {
        /// <summary>
        /// Data in string
        /// </summary>
        string Data { get; }

        /// <summary>
        /// IsDeserialized flag
        /// </summary>
        bool IsDeserialized { get; }
    }
}
