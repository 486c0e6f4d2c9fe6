using System;
using System.IO;
using System.Linq;
using System.Text;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Document validation data summary.
    /// </summary>
    public class DocumentValidationSummary:Document
    {
        /// <summary>
        /// Gets or sets the validation results stream.
        /// </summary>
        /// <value>The validation results stream.</value>
        public Stream ValidationResults { get; set; }

        /// <summary>
        /// The text validation results.
        /// </summary>
        public string TextValidationResults;

        /// <summary>
        /// Gets or sets the type identity.
        /// </summary>
        /// <value>The type identity.</value>
        public DocTypeIdentity DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the number of pages.
        /// </summary>
        /// <value>The number of pages.</value>
        public int NoOfPages { get; set; }

        /// <summary>
        /// Gets or sets the data layer document.
        /// </summary>
        /// <value>The data layer document.</value>
        public IDocument DataLayerDocument { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.DocumentValidationSummary"/> class.
        /// </summary>
        public DocumentValidationSummary(IDocument dlDoc, ActivityType activity)
            : base(dlDoc, activity, DocumentLoadOptions.NoPages, false)
        {
            // The base constructor loads the document without pages, so the type comes from the
            // base class and may be null; DocumentType then stays null and ToString prints it as
            // empty.
            var t = this.Type;
            if (t != null)
            {
                DocumentType = new DocTypeIdentity(t);
            }
            // Pages were not loaded into this instance, so the count is read from the data layer
            // document passed in; dlDoc must not be null here.
            NoOfPages = dlDoc.Pages.Count;
            // Keeps the data layer document so callers can reach it after construction; the
            // summary holds a reference to it and does not copy it.
            DataLayerDocument = dlDoc;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // StringBuilder.Append of a null object appends nothing, so a missing DocumentType
            // shows as "DocumentType=" with no value.
            sb.Append("DocId=").Append(Id).Append(",DocumentType=").Append(DocumentType).Append(", NoOfPages=").Append(NoOfPages);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Document type identity.
    /// </summary>
    public class DocTypeIdentity
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public double Version { get; set; }

        /// <summary>
        /// Parameterless constructor for serializers and callers that fill the properties
        /// themselves.
        /// </summary>
        public DocTypeIdentity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.DocTypeIdentity"/> class.
        /// </summary>
        public DocTypeIdentity(DocumentType docType)
        {
            // A null document type leaves Id and Name null and Version at 0.0 rather than
            // throwing.
            if (docType != null)
            {
                this.Id = docType.Id;
                this.Name = docType.Name;
                this.Version = docType.Version;
            }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Id=").Append(Id).Append(", Name=").Append(Name).Append(", Version=").Append(Version);
            return sb.ToString ();
        }
    }

    /// <summary>
    /// Field identity value pair.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class FieldIdentityValuePair
    {
        /// <summary>
        /// The data contract names "identity", "value" and "text" are the wire names; renaming them
        /// breaks existing clients.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "identity")]
        public FieldIdentity FieldIdentity
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember(Name = "value")]
        public object Value
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember(Name = "text")]
        public string Text
        {
            get;
            set;
        }

        public FieldIdentityValuePair()
        {
        }


        /// <summary>
        /// A plain field id is wrapped with row and column -1, marking a field value that is not a
        /// table cell.
        /// </summary>
        public FieldIdentityValuePair(string fieldId, object value, string text = null) : this(new FieldIdentity(fieldId, -1, -1), value, text)
        {
        }

        public FieldIdentityValuePair(FieldIdentity fieldIdentity, object value, string text = null)
        {
            this.FieldIdentity = fieldIdentity;
            this.Value = value;
            this.Text = text;
        }

        public string GetId()
        {
            // Throws NullReferenceException when FieldIdentity was never set, for example after
            // the parameterless constructor.
            return FieldIdentity.FieldId;
        }

        public override string ToString()
        {
            return string.Format("[FieldIdentityValuePair: identity={0} : value={1} : text={2} : FieldIdentityValuePair]", FieldIdentity, Value, Text);
        }
    }
}
