namespace Agility.Sdk.Model.Package
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Converts the items of a rollback log between the SDK and the core model: the SDK items are
    /// added to it, it converts them to core items, and core items converted into it are handed
    /// back as an SDK rollback log.
    /// </summary>
    /// <typeparam name="TSdkModelClass">The SDK item type.</typeparam>
    /// <typeparam name="TCoreModelClass">The core item type.</typeparam>
    internal class InternalRollbackLogCollection<TSdkModelClass, TCoreModelClass> : BaseCollection<TSdkModelClass, TCoreModelClass>
        where TSdkModelClass : class, ICoreModelConvertible<TCoreModelClass>, new()
        where TCoreModelClass : class
    {
        /// <summary>
        /// Adds the items of an SDK rollback log; a null log adds none.
        /// </summary>
        /// <param name="items">The SDK rollback log.</param>
        public void AddToCollection(RollbackLogCollection<TSdkModelClass> items)
        {
            if (items != null)
            {
                this.AddRange(items);
            }
        }

        /// <summary>
        /// The items held, as an SDK rollback log.
        /// </summary>
        /// <returns>The SDK rollback log.</returns>
        public RollbackLogCollection<TSdkModelClass> ConvertToSdkCollection()
        {
            RollbackLogCollection<TSdkModelClass> sdkCollection = new RollbackLogCollection<TSdkModelClass>();
            sdkCollection.AddRange(this);
            return sdkCollection;
        }
    }
}
