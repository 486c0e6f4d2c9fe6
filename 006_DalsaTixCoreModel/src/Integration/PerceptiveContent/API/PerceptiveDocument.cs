/*
 * Newtonsoft.Json shapes for documents on the content server: the document with its info, keys and
 * custom property values, its page list, and the bodies for checkout, for adding to version
 * control and for check-in. CustomPropertyInstance.ConvertFrom is the only member here that turns
 * integration data into one of these shapes, and AddDocumentInput calls it once for each custom
 * property.
 */
#pragma warning disable 1591
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    /// <summary>
    /// A document of the PerceptiveContent Integration Server: its information and custom
    /// properties, as sent to and read from the document endpoints.
    /// </summary>
    public class PerceptiveDocument
    {
        [JsonProperty("info")]
        public DocumentInfo Info { get; set; }

        [JsonProperty("properties")]
        public List<CustomPropertyInstance> Properties { get; set; }
    }

    /// <summary>
    /// LocationId and Keys.Drawer are alternative destinations: AddDocumentInput sets one of them,
    /// the folder id or the drawer name, and leaves the other null.
    /// </summary>
    public class DocumentInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("locationId")]
        public string LocationId { get; set; }

        [JsonProperty("keys")]
        public DocumentKeys Keys { get; set; }
    }

    /// <summary>
    /// The standard document keys: drawer, the five fields and the document type.
    /// </summary>
    public class DocumentKeys
    {
        /// <summary>
        /// AddDocumentInput fills only Drawer and never DrawerId.
        /// </summary>
        [JsonProperty("drawer")]
        public string Drawer { get; set; }

        [JsonProperty("drawerId")]
        public string DrawerId { get; set; }

        [JsonProperty("field1")]
        public string Field1 { get; set; }

        [JsonProperty("field2")]
        public string Field2 { get; set; }

        [JsonProperty("field3")]
        public string Field3 { get; set; }

        [JsonProperty("field4")]
        public string Field4 { get; set; }

        [JsonProperty("field5")]
        public string Field5 { get; set; }

        [JsonProperty("documentType")]
        public string DocumentType { get; set; }
    }

    /// <summary>
    /// The value of one custom property on a document.
    /// </summary>
    public class CustomPropertyInstance
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// Fills this instance from integration data: its runtime name is the property id.
        /// </summary>
        public CustomPropertyInstance ConvertFrom(IntegrationData integrationData)
        {
            // On null input the instance comes back unchanged, so a new instance keeps a null Id
            // and a null Value.
            if (integrationData != null)
            {
                this.Id = integrationData.RuntimeName;
                // The null check keeps null as null, because Convert.ToString would turn null into
                // an empty string; other values are formatted with the invariant culture, so a
                // double 1234.5 becomes "1234.5" whatever the thread culture.
                this.Value = integrationData.Value != null ? System.Convert.ToString(integrationData.Value, System.Globalization.CultureInfo.InvariantCulture) : null;
            }

            // Returning this lets a caller create and fill an instance in one expression, as in
            // new CustomPropertyInstance().ConvertFrom(item).
            return this;
        }
    }

    /// <summary>
    /// Page list of a document, where each page has an id, a name and a file extension.
    /// </summary>
    public class DocumentPages
    {
        [JsonProperty("pages")]
        public List<Page> Pages { get; set; }
    }

    public class Page
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("extension")]
        public string Extension { get; set; }
    }

    /// <summary>
    /// Checkout body with comments and a version number, both held as text.
    /// </summary>
    public class DocumentCheckoutInfo
    {
        [JsonProperty("comments")]
        public string Comments { get; set; }

        [JsonProperty("versionNumber")]
        public string VersionNumber { get; set; }
    }

    /// <summary>
    /// Version control body with comments, a version number held as text, and whether to keep
    /// history.
    /// </summary>
    public class DocumentAddToVersionControl
    {
        [JsonProperty("comments")]
        public string Comments { get; set; }

        [JsonProperty("keepHistory")]
        public bool KeepHistory { get; set; }

        [JsonProperty("versionNumber")]
        public string VersionNumber { get; set; }
    }

    public class DocumentCheckIn
    {
        [JsonProperty("comments")]
        public string Comments { get; set; }
    }
}
