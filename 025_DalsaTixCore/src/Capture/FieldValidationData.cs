using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using model = DalsaTix.Core.Model;

namespace DalsaTix.Core.Capture
{
    using DalsaTix.Core.Model.Capture.Validation;

    /// <summary>
    /// Class to wrap dictionaries containing field validation results and verification states.
    /// </summary>
    public class FieldValidationData
    {
        /// <summary>
        /// Gets or sets the field validation data items.
        /// </summary>
        /// <value>
        /// The field validation data items.
        /// </value>
        public List<FieldValidationDataItem> FieldValidationDataItems
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the validation results.
        /// </summary>
        /// <value>
        /// The validation results.
        /// </value>
        public RuleResultDictionary ValidationResults
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the activity variant validity states.
        /// </summary>
        /// <value>
        /// The activity variant validity states.
        /// </value>
        public IDictionary<string, bool> ActivityVariantValidityStates
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the activity variant verification states.
        /// </summary>
        /// <value>
        /// The activity variant verification states.
        /// </value>
        public IDictionary<string, bool> ActivityVariantVerificationStates
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the fields verified.
        /// </summary>
        /// <value>
        /// The fields verified.
        /// </value>
        public IDictionary<FieldIdentity, bool> FieldsVerified
        {
            get; set;
        }
    }
}
