/*
 * Serializable list of document validators. ConvertToValidatorCollection copies each element, in
 * order, into a new ValidatorCollection typed on the Validator base, leaving this collection
 * unchanged.
 */
using DalsaTix.Core.Model.Capture.Validation;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [CollectionDataContract]
    public class DocumentValidatorCollection : BaseCollection<DocumentValidator>
    {
        public ValidatorCollection ConvertToValidatorCollection()
        {
            var validatorCollection = new ValidatorCollection();
            foreach (Validator validator in this)
            {
                validatorCollection.Add(validator);
            }
            return validatorCollection;
        }
    }
}
