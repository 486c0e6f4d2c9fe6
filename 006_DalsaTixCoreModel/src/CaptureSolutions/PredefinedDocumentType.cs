/*
 * Describes a predefined document type: its name, description, premium flag, field list and
 * required license. Initialize runs from the constructor and again before deserialization, so the
 * field list and license object exist even when a payload omits them.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Predefined document type model class.</summary>
    [DataContract]
    public class PredefinedDocumentType
    {
        /// <summary>Constructor.</summary>
        public PredefinedDocumentType()
        {
            Initialize();
        }

        #region public

        /// <summary>Document Name.</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>Predefined Document Type description.</summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>IsPremium property, true if document type is premium</summary>
        [DataMember]
        public bool IsPremium { get; set; }

        /// <summary>list of fields</summary>
        [DataMember]
        public PredefinedFieldCollection Fields { get; set; }

        /// <summary>Required license</summary>
        [DataMember]
        public Capture.Projects.LicenseIdentity RequiredLicense { get; set; }

        #endregion

        #region private

        private void Initialize()
        {
            Name = string.Empty;
            Description = string.Empty;
            IsPremium = false;
            // Fields and RequiredLicense get new objects instead of null, so callers can add
            // fields or read the license without first checking for null.
            Fields = new PredefinedFieldCollection();
            RequiredLicense = new Capture.Projects.LicenseIdentity();
        }

        /// <summary>
        /// Runs before the serializer fills members and in place of the constructor it skips; any
        /// member missing from the payload keeps the defaults set above.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
