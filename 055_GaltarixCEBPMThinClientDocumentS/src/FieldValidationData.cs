using System;
using System.Collections.Generic;
using System.IO;

using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Field validation data.
    /// </summary>
    public class FieldValidationData 
    {
        /// <summary>
        /// The validation results.
        /// </summary>
        public Stream ValidationResults;

        /// <summary>
        /// The text validation results.
        /// </summary>
        public string TextValidationResults;

        /// <summary>
        /// The field validation data items.
        /// </summary>
        public IEnumerable<FieldValidationDataItem> FieldValidationDataItems;

        /// <summary>
        /// Gets or sets the activity validation states.
        /// </summary>
        /// <value>The activity validation states.</value>
        public IDictionary<string, bool> ActivityVariantValidityStates;

        /// <summary>
        /// Gets or sets the activity verification states.
        /// </summary>
        /// <value>The activity verification states.</value>
        public IDictionary<string, bool> ActivityVariantVerificationStates;

        /// <summary>
        /// Gets or sets a value indicating whether fields verified.
        /// </summary>
        /// <value>The fields verified.</value>
        public IDictionary<FieldIdentity, bool> FieldsVerified { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData"/> class.
        /// </summary>
        public FieldValidationData()
        {
            this.FieldValidationDataItems = new List<FieldValidationDataItem>();
            // The activity variant names are matched ignoring case and culture.
            this.ActivityVariantValidityStates = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
            this.ActivityVariantVerificationStates = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
            // The keys use FieldIdentity's own equality, so lookups depend on how that type
            // compares.
            this.FieldsVerified = new Dictionary<FieldIdentity, bool>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData"/> class.
        /// </summary>
        /// <param name="validationResults">Validation results.</param>
        internal FieldValidationData(Stream validationResults)
            : this()
        {
            // The stream is stored as passed in; this class neither copies nor disposes it.
            this.ValidationResults = validationResults;
        }
    }
}
