/*
 * Passes conversion between an SDK object and its core model type to the object's own
 * ICoreModelConvertible methods, with null handling around each direction.
 */
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Interfaces.CoreModelConversion
{
    public class CoreModelConverter<TCoreModelClass>
        where TCoreModelClass : class
    {

        public TCoreModelClass ConvertToCoreModel(ICoreModelConvertible<TCoreModelClass> source)
        {
            if (source == null)
            {
                // Because TCoreModelClass is a class, this yields null, so a null source converts
                // to null and nothing is called on it.
                return default(TCoreModelClass);
            }

            return source.ConvertToCoreModel();
        }

        public void ConvertFromCoreModel(TCoreModelClass coreModelObject, ICoreModelConvertible<TCoreModelClass> target)
        {
            // A null target is rejected before the call, because the core values would have
            // nowhere to go.
            ArgumentValidator.ValidateForNotNull("target", target);
            target.ConvertFromCoreModel(coreModelObject);
        }       
    }
}
