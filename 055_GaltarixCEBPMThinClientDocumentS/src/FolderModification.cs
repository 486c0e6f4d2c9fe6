/*
 * Holds the validation state of one folder for the client. The constructor sets every value at
 * once and the private setters keep them fixed, except ValidInActivity. Code in the same assembly
 * can set that one afterwards.
 */
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Validation state of one folder that a change touched, returned to the client with the
    /// validation data.
    /// </summary>
    [DataContract]
    public class FolderModification
    {
        /// <summary>
        /// The arguments are stored as given, with no check between them, so a folder can be
        /// reported as verified while not valid.
        /// </summary>
        public FolderModification(string id, string displayName, bool valid, bool reviewValid, bool reviewForceValid, bool verified, string errorMsg)
        {
            Id = id;
            DisplayName = displayName;
            Valid = valid;
            ReviewValid = reviewValid;
            ReviewForceValid = reviewForceValid;
            Verified = verified;
            ErrorMsg = errorMsg;
        }

        [DataMember(Name = "id")]
        public string Id { get; private set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; private set; }

        [DataMember(Name = "valid")]
        public bool Valid { get; private set; }

        /// <summary>
        /// The constructor does not take this value, so it stays false until the internal setter
        /// changes it.
        /// </summary>
        [DataMember(Name = "validInActivity")]
        public bool ValidInActivity { get; internal set; }

        [DataMember(Name = "reviewValid")]
        public bool ReviewValid { get; private set; }

        [DataMember(Name = "reviewForceValid")]
        public bool ReviewForceValid { get; private set; }

        [DataMember(Name = "verified")]
        public bool Verified { get; private set; }

        [DataMember(Name = "errorMsg")]
        public string ErrorMsg { get; private set; }
    }
}
