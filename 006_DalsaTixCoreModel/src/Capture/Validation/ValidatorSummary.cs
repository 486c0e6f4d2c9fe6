/*
 * Lightweight data-contract record that names a validator, its category and its validator type.
 * The constructor creates empty identities, so Identity and Category are not null right after
 * construction.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract]
    public class ValidatorSummary
    {

        public ValidatorSummary()
        {
            Identity = new ValidatorIdentity();
            Category = new CategoryIdentity();
        }

        [DataMember]
        public ValidatorIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public FieldValidatorType ValidatorType { get; set; }
    }
}
