/*
 * A data-contract collection of FormActionIdentity items, with a copy constructor that builds a
 * new collection from an existing one.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Forms.Events
{
    [CollectionDataContract]
    public class FormActionIdentityCollection : BaseCollection<FormActionIdentity>
    {
        public FormActionIdentityCollection()
        {
        }

        public FormActionIdentityCollection(FormActionIdentityCollection formActionIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("formActionIdentityCollection", formActionIdentityCollection);

            // Each item goes through FormActionIdentity's copy constructor and is added in source
            // order, after ArgumentValidator has checked the source for null.
            foreach (FormActionIdentity currentAction in formActionIdentityCollection)
            {
                FormActionIdentity newActionSignature = new FormActionIdentity(currentAction);
                Add(newActionSignature);
            }
        }
    }
}
