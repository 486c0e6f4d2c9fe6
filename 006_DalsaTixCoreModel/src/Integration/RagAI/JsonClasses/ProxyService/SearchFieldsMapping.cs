using DalsaTix.Common.Xml;
using Newtonsoft.Json;
using JsonConverter = DalsaTix.Common.Xml.JsonConverter;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
    /// <summary>
    /// Class - used while calling web service to perform parsing.
    /// This represents parse input/output arguments
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class SearchFieldsMapping
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchFieldsMapping"/> class.
        /// </summary>
        public SearchFieldsMapping()
        {
            // All mappings start empty so unset mappings serialize as empty values, not nulls.
            ContentFieldsSeparator = string.Empty;
            // Content fields are a list; the separator above is sent alongside them unchanged.
            ContentFields = new StringCollection(); 
            TitleField = string.Empty;
            FilePathField = string.Empty;
            UrlField = string.Empty;
            // Vector fields start as an empty collection that callers add names to.
            VectorFields = new StringCollection();
        }

        /// <summary>
        /// Gets or sets CotentFieldsSeparator property
        /// </summary>
        [JsonProperty("ContentFieldsSeparator")]
        public string ContentFieldsSeparator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ContentFields property
        /// </summary>
        [JsonProperty("ContentFields")]
        public StringCollection ContentFields
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets TitleField property
        /// </summary>
        [JsonProperty("TitleField")]
        public string TitleField
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets FilepathField property
        /// </summary>
        [JsonProperty("FilePathField")]
        public string FilePathField
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets UrlField property
        /// </summary>
        [JsonProperty("UrlField")]
        public string UrlField
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets VectorFields property
        /// </summary>
        [JsonProperty("VectorFields")]
        public StringCollection VectorFields
        {
            get;
            set;
        }

        /// <summary>
        /// Uses JsonConverter to convert Placeholder to string
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a method as we dont want it to be part of json serialization")]
        public string GetAsJson()
        {

            // Kept as a method so the serializer skips it.
            return JsonConverter.ConvertToJson(this, false, false, false);
        }
    }
}
