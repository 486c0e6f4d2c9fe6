/*
 * Defines the serializable documents of a GarroTix signing template and their fields, with a
 * collection type for each. A SigningDocument carries an id, a name, an input document variable
 * and separate text and checkbox field lists, and each field has a PropertyValueSource value and a
 * signer id. SignDocumentsActivitySettings reads these when filling DocumentProperties and
 * rewrites field values in place when resolving variables.
 */
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Common;

namespace DalsaTix.Core.Model.Integration.Garrotix
{
    /// <summary>
    /// A document in a GarroTix signing template; text and checkbox field values may be resolved
    /// from process variables before sending.
    /// </summary>
    [DataContract]
    public class SigningDocument
    {
        /// <summary>
        /// Both field collections start empty, so a new document has no null lists. A document
        /// built by a serializer that skips constructors may still lack them, and the
        /// field-resolving loop tests for that.
        /// </summary>
        public SigningDocument()
        {
            TextFields = new SigningDocumentFieldCollection();
            CheckboxFields = new SigningDocumentFieldCollection();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public SigningDocumentFieldCollection TextFields { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Needed", MessageId = "Checkbox")]
        [DataMember]
        public SigningDocumentFieldCollection CheckboxFields { get; set; }

        [DataMember]
        public VariableIdentity InputDocument { get; set; }
    }

    [CollectionDataContract]
    public class SigningDocumentCollection : BaseCollection<SigningDocument>
    {
    }

    [DataContract]
    public class SigningDocumentField
    {
        public SigningDocumentField()
        {
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// When Source is Dynamic, PropertyValue holds a variable id until resolution replaces it
        /// with that variable's value.
        /// </summary>
        [DataMember]
        public PropertyValueSource Value { get; set; }

        [DataMember]
        public string SignerId { get; set; }
    }

    [CollectionDataContract]
    public class SigningDocumentFieldCollection : BaseCollection<SigningDocumentField>
    {
    }
}
