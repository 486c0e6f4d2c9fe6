using System;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Field validation data item.
    /// </summary>
    public class FieldValidationDataItem
    {
        /// <summary>
        /// The field identity.
        /// </summary>
        public FieldIdentity FieldIdentity;

        /// <summary>
        /// The is valid.
        /// </summary>
        public bool IsValid;

        /// <summary>
        /// The error description.
        /// </summary>
        public string ErrorDescription;

        /// <summary>
        /// Gets or sets the value of the field.
        /// </summary>
        /// <value>The value of the field.</value>
        public Object FieldValue;

        /// <summary>
        /// Gets or sets the text value of the field.
        /// </summary>
        /// <value>The text value of the field.</value>
        public string FieldTextValue;

        /// <summary>
        /// Gets or sets a value indicating whether to [update value].
        /// </summary>
        /// <value><c>true</c> if [update value]; otherwise, <c>false</c>.</value>
        public bool UpdateValue;

        /// <summary>
        /// Gets or sets a value indicating whether to set [extraction confident].
        /// </summary>
        /// <value><c>true</c> if [ set extraction confident]; otherwise, <c>false</c>.</value>
        public bool SetExtractionConfident;

        /// <summary>
        /// Every flag starts false and every reference starts null. The value is not applied until
        /// UpdateValue is set, and extraction is not marked confident until SetExtractionConfident
        /// is set.
        /// </summary>
        public FieldValidationDataItem()
        {}
    }
}
