using System;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Interfaces.CoreModelConversion
{
    /// <summary>
    /// Defines conversion of an SDK object to and from its core model counterpart.
    /// </summary>
    /// <typeparam name="TCoreModelClass">The core model type.</typeparam>
    public interface ICoreModelConvertible<TCoreModelClass>
    {
        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        /// <returns>Core model object.</returns>
        TCoreModelClass ConvertToCoreModel();

        /// <summary>
        /// Converts a core model object to this object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "Object is the best word for this parameter")]
        void ConvertFromCoreModel(TCoreModelClass coreModelObject);
    }
}
