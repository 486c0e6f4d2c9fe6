using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Interfaces.CoreModelConversion
{
    /// <summary>
    /// Defines conversion of an SDK collection to and from its core model counterpart.
    /// </summary>
    /// <typeparam name="TCoreModelClass">The core model item type.</typeparam>
    public interface ICoreModelCollectionConvertible<TCoreModelClass>
    {
        /// <summary>
        /// Converts this collection to a core model collection.
        /// </summary>
        /// <returns>Core model collection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is not a property")]
        BaseCollection<TCoreModelClass> ConvertToCoreModel();

        /// <summary>
        /// Converts this collection into the given core model collection.
        /// </summary>
        /// <param name="collection">Core model collection to fill.</param>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is not a property")]
        void ConvertCollectionToCoreModel(BaseCollection<TCoreModelClass> collection);

        /// <summary>
        /// Converts a core model collection to this collection.
        /// </summary>
        /// <param name="coreBaseCollection">Core model collection.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "Object is the best word for this parameter")]
        void ConvertFromCoreModel(BaseCollection<TCoreModelClass> coreBaseCollection);
    }
}
