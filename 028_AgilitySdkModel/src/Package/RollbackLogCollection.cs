namespace Agility.Sdk.Model.Package
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of a rollback log: the initial and final states of the items of one kind
    /// that a package import touched.
    /// </summary>
    /// <typeparam name="TClass">The SDK item type.</typeparam>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RollbackLogCollection<TClass> : List<TClass>
    {
    }
}
