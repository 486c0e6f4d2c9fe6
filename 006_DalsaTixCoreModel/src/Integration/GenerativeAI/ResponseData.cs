namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    using System.Runtime.Serialization;

    /// <summary>
    ///  Represents a response data object
    /// </summary>
    [DataContract]
    public class ResponseData
    {
        /// <summary>
        /// Gets the id
        /// </summary>
        [DataMember]
        public string id { get; set; }

        /// <summary>
        /// Gets the text
        /// </summary>
        [DataMember]
        public string text { get; set; }
    }

    /// <summary>
    ///  Represents a collection of response data
    /// </summary>
    [CollectionDataContract]
    public class ResponseDataCollection : BaseCollection<ResponseData>
    {
    }
}
