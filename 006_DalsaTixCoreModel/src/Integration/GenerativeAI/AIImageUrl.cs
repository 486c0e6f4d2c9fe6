/*
 * Wraps a single URL string as the image_url object of a message content part; its only
 * constructor takes the URL, which Json.NET binds by matching the parameter name url.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Diagnostics.CodeAnalysis;

    [DataContract]
    public class AIImageUrl
    {
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "Required")]
        public AIImageUrl(string url) 
        {
            this.Url = url;
        }

        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Required")]
        [DataMember(Name = "url")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "url")]
        public string Url { get; set; }
    }
}
