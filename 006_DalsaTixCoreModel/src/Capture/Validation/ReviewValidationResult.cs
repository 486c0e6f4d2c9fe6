/*
 * Carries a review outcome that starts as valid with an empty error description, so validators
 * need to set it only on failure.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    [DataContract]
    public class ReviewValidationResult
    {
        public ReviewValidationResult()
        {
            ErrorDescription = string.Empty;
            ReviewValid = true;
        }

        #region Properties
        [DataMember]
        public string ErrorDescription { get; set; }
        [DataMember]
        public bool ReviewValid { get; set; }
        #endregion Properties
    }
}
